using UnityEngine;

/// <summary>
/// Base of the end-of-level screen that unlocks a sticker: the stickers on offer (AniSticker1..3, each with its
/// StickerItemData), the OK button and the selection state that the screen's clicks keep. On offer are up to three
/// stickers, at random, of the sticker-book themes the player owns; with none, OK shows at once.
/// </summary>
public class UiUnlocked : UiInterface
{
	public AudioClip _OnStickerClicked;
	/// <summary>Voice that asks the player to pick a sticker.</summary>
	public AudioClip _PickStickerVO;
	/// <summary>Celebration effect shown with the screen.</summary>
	public GameObject _CongratParticle;

	GameObject mCongratParticle;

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

	public override void Start()
	{
		base.Start();
		System.Collections.Generic.List<string> lOffer = new System.Collections.Generic.List<string>();
		foreach (StickerThemeData lTheme in StickerBookData.pStickerBookData.stickerThemeDataList)
			if (lTheme.themeID > 0 && lTheme.stickerDataList != null && CommonInventoryDataOffline.pInstance.IsItemPurchased(lTheme.themeID.ToString()))
				foreach (StickerData lSticker in lTheme.stickerDataList)
					lOffer.Add(lSticker.BundleName);
		UtUtilities.Shuffle(lOffer);
		mAvailableStickerCount = Mathf.Min(lOffer.Count, mUnlockableSticker.Length);
		for (int i = 0; i < mUnlockableSticker.Length; i++)
		{
			mUnlockableSticker[i].SetVisibility(i < mAvailableStickerCount);
			if (i >= mAvailableStickerCount)
				continue;
			StickerItemData lData = new StickerItemData();
			lData._BundleName = lOffer[i];
			mUnlockableSticker[i].SetUserData(lData);
			mUnlockableSticker[i].SetText(lOffer[i].Substring(lOffer[i].LastIndexOf('/') + 1));
			mUnlockableSticker[i].SetTexture((Texture)RsResourceManager.LoadAssetFromBundle(lOffer[i], typeof(Texture2D)));
		}
		mBtnOK.SetVisibility(mAvailableStickerCount == 0);
		if (mAvailableStickerCount > 0)
		{
			HighlightStickers(true);
			SnChannel.Play(_PickStickerVO, "VO_Pool", true);
		}
		if (_CongratParticle != null)
			mCongratParticle = (GameObject)Instantiate(_CongratParticle);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		DestroyCongratParticle();
	}

	/// <summary>Flashes (or stops flashing) the stickers on offer.</summary>
	public void HighlightStickers(bool inHighlight)
	{
		for (int i = 0; i < mAvailableStickerCount; i++)
		{
			UiButton lSticker = mUnlockableSticker[i] as UiButton;
			if (lSticker == null)
				continue;
			if (inHighlight)
				lSticker.StartFlashing(0.5f, -1, true);
			else
				lSticker.StopFlashing();
		}
	}

	public void DestroyCongratParticle()
	{
		if (mCongratParticle != null)
			Destroy(mCongratParticle);
		mCongratParticle = null;
	}

	/// <summary>Back from the sticker book opened over this screen: the screen shows again.</summary>
	public virtual void LoadBackFromStickerBook()
	{
		SetVisibility(true);
	}
}
