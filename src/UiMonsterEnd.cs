/*
 * Runs a reward screen where the player picks one of three unlockable stickers and shows a star
 * count. Confirming with OK adds the pick to the inventory sticker page, clears effects and moves
 * on to level-up.
 */
using UnityEngine;

public class UiMonsterEnd : UiUnlocked
{
	UiItem mTxtStarCount;

	public override void Initialize ()
	{
		base.Initialize();
		
		mTxtStarCount = FindItem("TxtStarsCount");
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy();
	}
	
	public override void ProcessClicked (UiItem item)
	{
		if (item.GetName() == "BtnOK")
		{
			// OK does nothing until no stickers are available or one has been picked.
			if(mAvailableStickerCount == 0 || mItemUnlocked)
			{
				if (mStickerSelected == true)
				{
					StickerItemData sid = (StickerItemData)mSelectedItem.GetUserData();
					// The picked sticker's bundle goes onto the INVENTORY page, and the list is
					// saved at once.
					StickerList.AddSticker(StickerPageName.INVENTORY, sid._BundleName, true);
					StickerList.Save();
				}
		
				SnChannel.StopPool("VO_Pool");
				((UiButton)mBtnOK).StopFlashing();
				DestroyCongratParticle();
		
				SetVisibility(false);
		
				CycleGameManager.pInstance.ProcessLevelUp();
		
				mSelectedItem = null;
				
				Destroy (gameObject);
			}
		}
		else if (item == mUnlockableSticker[0] || item == mUnlockableSticker[1] || item == mUnlockableSticker[2])
		{
			mItemUnlocked = true;
			mStickerSelected = true;
		
			// Picking a different sticker moves the IcoUnlockable marker from the old choice to
			// the new one.
			if (mSelectedItem == null || mSelectedItem != item)
			{
				if (mSelectedItem != null)
				{
					mSelectedItem.FindChildItem("IcoUnlockable").SetVisibility(false);
				}
				mSelectedItem = item;
				mSelectedItem.FindChildItem("IcoUnlockable").SetVisibility(true);
			}
		
			if (_OnStickerClicked != null)
			{
				SnChannel.Play(_OnStickerClicked, "SFX_Pool", true);
			}
		
			// Only the first pick reveals OK, starts its flashing and turns off the sticker
			// highlights; later picks only move the marker.
			if (!mBtnOK.IsVisible())
			{
				mBtnOK.SetVisibility(true);
				((UiButton)mBtnOK).StartFlashing(0.5f, -1, true);
			
				HighlightStickers(false);
			
				SnChannel.StopPool( "VO_Pool");
			}
		}
	}

	public void SetStarCountTxt(int score)
	{
		mTxtStarCount.SetText(score.ToString());
	}
	public override void LoadBackFromStickerBook()
	{
		CycleGameManager.pInstance.LoadBackFromStickerBook();
		// Returning from the sticker book triggers level-up only under the same condition that OK
		// requires.
		if(mAvailableStickerCount == 0 || mItemUnlocked)
		{
			DestroyCongratParticle();
			CycleGameManager.pInstance.ProcessLevelUp();
		}
	}
}
