using UnityEngine;

/// <summary>
/// Base of the end-of-level screen that unlocks a sticker: the stickers on offer (AniSticker1..3), the OK button and
/// the selection state that the screen's clicks keep.
/// </summary>
public class UiUnlocked : UiInterface
{
	public AudioClip _OnStickerClicked;

	protected UiItem mBtnOK;
	protected UiItem[] mUnlockableSticker = new UiItem[3];
	protected UiItem mSelectedItem;
	protected int mAvailableStickerCount = 0;
	protected bool mItemUnlocked = false;
	protected bool mStickerSelected = false;

	public override void Initialize()
	{
		base.Initialize();
		mBtnOK = FindItem("BtnOK");
		for (int i = 0; i < mUnlockableSticker.Length; i++)
			mUnlockableSticker[i] = FindItem("AniSticker" + (i + 1));
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>Flashes (or stops flashing) the stickers on offer. The unlock job is a later issue.</summary>
	public void HighlightStickers(bool inHighlight)
	{
		throw new System.NotImplementedException();
	}

	public void DestroyCongratParticle()
	{
		throw new System.NotImplementedException();
	}

	public virtual void LoadBackFromStickerBook()
	{
		throw new System.NotImplementedException();
	}
}
