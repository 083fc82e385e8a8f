using UnityEngine;

//----------------------------------------------------------------------------------------------------
// Implements the UiTutorialDB user interface here, which is an instruction/instructional text box.
//----------------------------------------------------------------------------------------------------
public class UiTutorialDB:UiInterface
{
	/// <summary>
	/// Small layout positions used when no demo item is shown.
	/// </summary>
	public Vector2 _SmallScale;
	public Vector2 _SmallBtnOKPosition;	// The smaller OK button position
	public Vector2 _SmallTxtMessagePosition;	// The tutorial text position
	public AudioClip _SndControls;	// The sound effect to play when prompted what the controls are.

	// The parent of all UI sprites
	public UiCycleHUD _UiCycleHUD;
	
	private UiItem mBtnOK;
	private UiItem mTxtMessage;	// The tutorial text message

	private UiItem mItem;	// The sprite UI item.
	private string[] mFlashItems;
	private Vector2 mOriginalBtnOKPosition;	// The larger OK button position
	private Vector2 mOriginalTxtMessagePosition;	// The larger tutorial message text position.
	
	/// <summary>
	/// Initializes stuffs coming in from UiBaseBehaviour
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		
		mBtnOK = FindItem("BtnOK");
		mTxtMessage = FindItem("TxtMessage");
		// Positions are captured at start so that the full layout can be restored after the small
		// one.
		mOriginalBtnOKPosition = mBtnOK.GetPosition();
		mOriginalTxtMessagePosition = mTxtMessage.GetPosition();
	}

	/// <summary>
	/// Handle events when mBtnOK is clicked
	/// </summary>
	/// <param name="item">Item clicked</param>
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked( item );
	}

	/// <summary>
	/// Show the instructional text and supporting UI
	/// </summary>
	/// <param name="text">The instructions text</param>
	/// <param name="uiItem">The item (e.g. drum) that needs to be demo'd to the player</param>
	/// <param name="flashItems">The UI items in the HUD to flash while the tutorial is shown</param>
	public void Show(string text, string uiItem, string[] flashItems)
	{
		mTxtMessage.SetText(text);
		// Null or empty means no demo item, which selects the small layout.
		if(!string.IsNullOrEmpty(uiItem))
		{
			mItem = FindItem(uiItem);
		}
		else
		{
			mItem = null;
		}
		mFlashItems = flashItems;

		if(mItem == null)
		{
			mBtnOK.SetPosition(_SmallBtnOKPosition.x, _SmallBtnOKPosition.y);
			mTxtMessage.SetPosition(_SmallTxtMessagePosition.x, _SmallTxtMessagePosition.y);
		}
		else
		{
			mBtnOK.SetPosition(mOriginalBtnOKPosition.x, mOriginalBtnOKPosition.y);
			mTxtMessage.SetPosition(mOriginalTxtMessagePosition.x, mOriginalTxtMessagePosition.y);
		}

		Show(true);
	}

	/// <summary>
	/// Hide or unhide the tutorial and control visibility of other UI objects.
	/// </summary>
	/// <param name="t">Show the tutorial if true, otherwise hide it.</param>
	public override void Show(bool t)
	{
		base.Show(t);
		ControlVisibility(t);
		// The game is paused for as long as the tutorial is visible.
		CycleGameManager.pInstance.PauseGame(t);
	}

	public void ControlVisibility(bool t)
	{
		// Disable the UICycleHUD interactive controls
		_UiCycleHUD.SetInteractive(!t);
		
		// Enable the cursor to auto-hide
		UiCursorManager.SetAutoHide(!t);
		// Cursor auto-hide and its timer are reset only on hide, so the cursor fades again once
		// gameplay resumes.
		if(!t)
		{
			UiCursorManager.SetHoverAutoHide(true);
			UiCursorManager.pCursorManager.mHideCursorTimer = 0.0f;
		}

		// If there are some UI items to make flash, do it now
		if(mFlashItems != null)
		{
			// loop through the UI items that need to be flashed.
			foreach(string s in mFlashItems)
			{
				// The cast throws if a named HUD item is not a UiButton.
				UiButton item = (UiButton)_UiCycleHUD.FindItem(s);	// The UI item.
				if(item != null)	// If the UI item exists in the UICycleHUD
				{
					if(t)	// If the tutorial is to be shown, make the UI items flash.
					{
						// A count of -1 is passed so the controls flash until StopFlashing is
						// called on hide.
						item.StartFlashing(0.5f, -1, true);
					}
					else	// Otherwise, stop the flashing.
					{
						item.StopFlashing();
					}
				}
			}
		}
		
		// If an item was specified in the UICycleHUD that the player must interact with.
		if(mItem != null)
		{
			mItem.SetVisibility(t);	// Show or hide this item.
			if(_SndControls != null && t)	// Play a voiceover if there is one and if the tutorial is being shown.
			{
				SnChannel.Play(_SndControls, "VO_Pool", true);
			}
		}
	}
}
