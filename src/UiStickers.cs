/************* Please do not delete the unintended blank lines *****************/
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Sticker book screen that turns touches into sticker drags between an inventory scroll menu and
/// the current sticker page, switches theme pages by toggle, arrow or horizontal swipe, and lets
/// the player replace a page background with a camera photo. InitThemes must run before
/// UpdateThemeMenuItems and LoadPage, because those index _ToggleButtonLinks, which InitThemes
/// creates.
/// </summary>
public class UiStickers : UiInterface, ITouchCallback 
{
	/// <summary>
	/// One entry per theme, where link k belongs to stickerThemeDataList[k + 1]; entry 0 of that
	/// list never gets a link.
	/// </summary>
	public class TogglePage
	{
		/// <summary>
		/// Page number of the theme, filled in by UpdateThemeMenuItems; UpdateThemeIconTexture,
		/// LoadPage and ToggleButtonClicked look links up by it.
		/// </summary>
		public int 				_StickerPageNumber;
		/// <summary>
		/// The "AniThemeIconHighlight" child of the duplicated theme icon; its parent item is what
		/// goes into mThemeMenu and what click handlers compare against.
		/// </summary>
		[NonSerialized]
		public UiToggleButton 	_UiItem;
		/// <summary>
		/// Starts locked; InitThemes clears it only for themes found in the unlocked list.
		/// </summary>
		public bool 			_Disabled = true;
	};
	/************public member variables*************/
	public StickerBook			_StickerBook;
	
	public string[] 			_DefaultStickerNames;
	public Texture 				_DefaultImageForSticker;
	public Texture2D			_LockedIcon;
	/// <summary>
	/// Pixel position of the lock icon inside a locked theme button, used by AddLockedIcon.
	/// </summary>
	public Vector2				_LockIconOffset			= new Vector2(25,25);
	/// <summary>
	/// Pixel size the lock icon is scaled to.
	/// </summary>
	public Vector2				_LockIconScale			= new Vector2(40,40); 
	public TogglePage[] 		_ToggleButtonLinks;
	public float 				_OnHoverStickerScale	= 1.2f;
	
 
	public AudioClip 			_FirstTimeVO;
	public AudioClip 			_FirstTimeAfterDragVO;
	public AudioClip 			_FirstTimeDoubleThemeVO;
	public AudioClip 			_PressBackBtnVO;
	/// <summary>
	/// One clip is picked at random each time a sticker is picked up, so this array needs at least
	/// one entry.
	/// </summary>
	public AudioClip[] 			_StickerDragSound;
	
	
	/***********private member variables*************/

	private UiItem 				mUiStickerItem = null;
	/// <summary>
	/// Inventory menu, set by MenuInitialized; holds the stickers that can be dragged onto the
	/// page.
	/// </summary>
	private UiScrollMenu 		mMenu = null;
	/// <summary>
	/// Non-interactive copy that follows the finger during a drag; null when nothing is being
	/// dragged, which OnDrag uses to tell a drag from a swipe.
	/// </summary>
	private UiItem 				mSelectedDupItem = null;
	/// <summary>
	/// Sticker being dragged, either the inventory item or the page item; OnFingerUp clears it
	/// after the drop.
	/// </summary>
	private UiItem 				mSelectedItem = null;
	/// <summary>
	/// Theme icon menu; its item order follows page numbers, so a slot index is what mCurrentTheme
	/// holds.
	/// </summary>
	[NonSerialized]
	public 	UiMenu 				mThemeMenu = null;
	private UiItem 				mBtnThemeIcon;
	private UiButton 			mBackBtn;
	private UiButton 			mBtnThemeLeft;
	private UiButton 			mBtnThemeRight;
	private UiButton 			mBtnRemovePicture;
	private UiButton 			mBtnTakePicture;
	
	/// <summary>
	/// Real time at which the current swipe measurement started; OnDrag restarts it every half
	/// second while nothing is dragged.
	/// </summary>
	private float				mDragStartTime;
	
	/// <summary>
	/// Finger offset from the dragged sticker's origin, in UI units with y pointing up.
	/// </summary>
	private Vector3 			mOffset = new Vector3();
	/// <summary>
	/// Drop position handed to StickerDroppedOutOfMenu, with x clamped between the theme arrows and
	/// y measured from the top of the screen.
	/// </summary>
	private Vector3				mTempVector = new Vector3();
	/// <summary>
	/// Start point that OnFingerUp measures a swipe from.
	/// </summary>
	private Vector2 			mDragStartPoint = new Vector2();

	/// <summary>
	/// Set on every pickup so that a sticker not dropped out of the menu is put back into it.
	/// </summary>
	private bool 				mDragReverse = false;
	
	/// <summary>
	/// Counts unlocked-theme matches made by InitThemes; a value above 1 adds the double-theme
	/// voice line.
	/// </summary>
	private int 				mNumberOfPagesEnabled;
	
	private float				mTimeSpentInStickerBook;
	/// <summary>
	/// Menu slot the dragged sticker came from, or -1 when it was picked from the page.
	/// </summary>
	private int					mStickerPickedFromMenuIDX = -1;
	/// <summary>
	/// Seconds since the back-button prompt last fired; Update resets it.
	/// </summary>
	private float 				mTimerForBackVO = 0;
	public float				_BackBtnVORepeatTime = 20f;
	
	/// <summary>
	/// Leftmost x a dropped sticker may take, the left arrow position plus mBoundLeftOffset.
	/// </summary>
	private float 				mBoundLeft;
	private float				mBoundLeftOffset = 30;
	/// <summary>
	/// Rightmost x a dropped sticker may take, the right arrow position.
	/// </summary>
	private float				mBoundRight;
	
	private int					mCurrentTheme;
	// Which current page is being displayed.
	
	private bool				mIsHelpClicked = false;
	// Did the player click the help button
	
	private UiGenericDB			mGenericDB; 
	/// <summary>
	/// Items built by the last LoadInventoryStickers call.
	/// </summary>
	private List<UiItem>		mAllInventoryItems				= new List<UiItem>();
	public LocaleString			_CameraPermissionDeniedText		= new LocaleString("Permission to take pictures and record video is required to access this feature.");
	/**************public methods******************/
	public override void Start()
	{
		// Buttons are found by name from the base interface, so base.Start must run first.
		base.Start();
		TouchManager.AddListener(this, TouchManager.Layer.UiMid);
		

		mBtnThemeIcon 			= FindItem("BtnThemeIconTemplate");
		mBackBtn 				= (UiButton)FindItem("BtnBack");
		// Back stays disabled until LoadPage has built a page.
		mBackBtn.SetDisabled(true);
		mBtnThemeLeft			= (UiButton)FindItem("BtnThemeArrowLeft");
		mBtnThemeRight			= (UiButton)FindItem("BtnThemeArrowRight");
		mBtnRemovePicture		= (UiButton)FindItem("BtnRemovePicture");
		mBtnTakePicture			= (UiButton)FindItem("BtnTakePicture");

		// Drop bounds are taken once here, so later moves of the arrow buttons do not change them.
		mBoundLeft				= mBtnThemeLeft.GetPosition().x + mBoundLeftOffset;
		mBoundRight				= mBtnThemeRight.GetPosition().x;
		
		mTimeSpentInStickerBook = 0;
	
		// ShowPictureBtn decides later which camera button to show.
		mBtnTakePicture.SetVisibility(false);
		mBtnRemovePicture.SetVisibility(false);
	}


	void OnEnable()
	{
		UtDebug.LogError("on enable called");
		// These two callbacks end the camera flow begun in OpenCameraView; subscribing here and
		// unsubscribing in OnDisable avoids double calls after repeated enables.
		PhotoManager.cameraTextureLoaded += cameraTextureLoaded;
		PhotoManager.cameraCancelled += cameraCancelled;
	}


	void OnDisable()
	{
		UtDebug.LogError("OnDisable called");
		PhotoManager.cameraTextureLoaded -= cameraTextureLoaded;
		PhotoManager.cameraCancelled -= cameraCancelled;
	}
	
	
	/// <summary>
	/// Removes the current page's custom photo: the saved key, both cached textures and both files.
	/// The key stores only the suffix that follows pFullImageName, so the full path is rebuilt here
	/// and the thumbnail path is that path with pThumbnailName in place of pFullImageName.
	/// </summary>
	void ClearBackgroundTexture() 
	{
		// Delete stored string data.
		string photoFileName = GameSettings.pInstance.pPairData.GetStringValue("CUSTOM_BKG_" + _StickerBook._StickerPage.pStickerPageNum, string.Empty);
		if (!string.IsNullOrEmpty(photoFileName)) {
			photoFileName = Application.persistentDataPath + "/" + PhotoManager.pFullImageName + photoFileName;
		}
		// When no photo was saved both names stay empty and the file deletes below are skipped.
		string thumbFileName = photoFileName.Replace(PhotoManager.pFullImageName, PhotoManager.pThumbnailName);
		GameSettings.pInstance.pPairData.SetValue("CUSTOM_BKG_" + _StickerBook._StickerPage.pStickerPageNum, string.Empty);
		GameSettings.pInstance.SavePairData();

		
		// Delete custom backgrounds from memory.
		Texture tempTexture = _StickerBook._StickerPageCustomBkgTex[_StickerBook._StickerPage.pStickerPageNum - 1];
		if (tempTexture != null) {
			Destroy(tempTexture);
			tempTexture = null;
			// Unloading and collecting right after Destroy releases the photo memory now rather
			// than at the next scene change.
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		
		// Delete custom backgrounds from filesystem.
		if (!string.IsNullOrEmpty(photoFileName)
			&& File.Exists(photoFileName)) {
			File.Delete(photoFileName);
		}
		// Delete custom icons from memory.
		tempTexture = _StickerBook._StickerPageCustomThumbTex[_StickerBook._StickerPage.pStickerPageNum - 1];
		if (tempTexture != null) {
			Destroy(tempTexture);
			tempTexture = null;
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		
		// Delete custom icons from filesystem.
		if (!string.IsNullOrEmpty(thumbFileName)
			&& File.Exists(thumbFileName)) {
			File.Delete(thumbFileName);
		}
	}
	
	/// <summary>
	/// Loads the current page's background: the saved photo when its file still exists, otherwise
	/// the page's built-in texture. The key uses the current page's number; pageNum is only logged.
	/// </summary>
	public void UpdateStickerPageBackground(int pageNum) 
	{
		UtDebug.Log(_StickerBook._StickerPage.pStickerPageNum + " :UpdateStickerPageBackground: " + pageNum);
		string fileName		= GameSettings.pInstance.pPairData.GetStringValue("CUSTOM_BKG_" + _StickerBook._StickerPage.pStickerPageNum, string.Empty);
		bool loadedCustom	= false;
		
		if(!string.IsNullOrEmpty(fileName)) {
			string completePath = Application.persistentDataPath  + "/" + PhotoManager.pFullImageName + fileName;

			if (File.Exists(completePath)) 
			{
				// The custom photo exists; its texture then loads asynchronously through OnTextureLoaded.
				loadedCustom = true;
				UtDebug.Log("image loaded = " + completePath);
				// The texture comes back later through OnTextureLoaded, so the default is not
				// applied in this case.
				StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(completePath, OnTextureLoaded, null));
			} 
		}
				
		// load default texture , 
		if (!loadedCustom) 
		{
			StickerPageBkg stickerPage 		= _StickerBook._StickerPage.GetComponentInChildren<StickerPageBkg>();
			Texture2D orgTexture 			= stickerPage._StickerPageBkgTex;
			
			UtUtilities.SetObjectTexture(stickerPage.gameObject, 0, orgTexture);
			Debug.Log("image not loaded, no saved image exist");
		}
	}
	
	/// <summary>
	/// Buttons change only on devices with at least one camera; elsewhere both stay as they are.
	/// </summary>
	public void ShowPictureBtn(bool isCustomeImage) 
	{
		UtDebug.Log("num cams : " + WebCamTexture.devices.Length);
		if (WebCamTexture.devices.Length > 0) {
			mBtnRemovePicture.SetVisibility(isCustomeImage);
			mBtnTakePicture.SetVisibility(!isCustomeImage);
		}

		ParticleEmitter[] particles = _StickerBook._StickerPage.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter item in particles)
		{
			// Page particles stop emitting and are cleared while a custom photo is shown, and
			// resume when it is removed.
			item.emit = !isCustomeImage;
			item.ClearParticles();
		}
	}
	
	public void OnTextureLoaded (Texture2D tex) 
	{
		UtDebug.Log("Texture loaded ");
		StickerPageBkg stickerPage 	= _StickerBook._StickerPage.GetComponentInChildren<StickerPageBkg>();
		UtUtilities.SetObjectTexture(stickerPage.gameObject, 0, tex);
	}
	
	public void cameraCancelled()
	{
		GameSettings.pInstance.ShowLoadingGears(false);
		Debug.Log("cameraCancelled");
	}
	
	/// <summary>
	/// Called by PhotoManager after a photo is taken: shows it, saves its key, switches to the
	/// remove button and starts loading the thumbnail for the theme icon.
	/// </summary>
	public void cameraTextureLoaded(string name, Texture2D tex)
	{		
		UtDebug.Log("cameraTextureLoaded");
		StickerPageBkg stickerPage 		= _StickerBook._StickerPage.GetComponentInChildren<StickerPageBkg>();
		UtUtilities.SetObjectTexture(stickerPage.gameObject, 0, tex);

		UtDebug.Log(_StickerBook._StickerPage.pStickerPageNum + " :UpdateStickerPageBackground");
	
		int prefixLength				= PhotoManager.pFullImageName.Length;
		// Keeps the part after the first pFullImageName, so a name of the form path + prefix + S
		// stores S; if the prefix is absent, IndexOf gives -1 and the cut starts at prefix length
		// minus one.
		string fileName					= name.Substring(name.IndexOf(PhotoManager.pFullImageName) + prefixLength);
		
		// Only the pair value is set here; it is written to disk when SavePairData runs.
		GameSettings.pInstance.pPairData.SetValue("CUSTOM_BKG_" + _StickerBook._StickerPage.pStickerPageNum, fileName);
		ShowPictureBtn(true);

		AnalyticAgent.LogEvent("StickerBook", "Camera Mode:Picture Used");
		
		// Load thumnail from file system
		string thumbnailFileName				= name.Replace(PhotoManager.pFullImageName, PhotoManager.pThumbnailName);
		UtDebug.Log("thumbnailFileName = " + thumbnailFileName);

		if (!string.IsNullOrEmpty(thumbnailFileName)) {
			// The thumbnail is loaded only when no custom background texture is cached for this
			// page.
			if (_StickerBook._StickerPageCustomBkgTex[_StickerBook._StickerPage.pStickerPageNum - 1] == null) {
				StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(thumbnailFileName, OnIconTextureLoaded, null));
			}
		}
		
		// Hides the gears shown by OpenCameraView.
		GameSettings.pInstance.ShowLoadingGears(false);
	}
	
	public void OnIconTextureLoaded (Texture2D tex) 
	{
		UtDebug.Log("Texture loaded ");
		// Cached by page slot so that UpdateThemeMenuItems can reuse it when the icons are
		// rebuilt.
		_StickerBook._StickerPageCustomThumbTex[_StickerBook._StickerPage.pStickerPageNum - 1] = tex;

		UpdateThemeIconTexture(_StickerBook._StickerPage.pStickerPageNum, true);
	}	

	public override void Update()
	{
		base.Update();
		
		mTimeSpentInStickerBook += Time.deltaTime;
		// Back-button prompt repeats every _BackBtnVORepeatTime seconds, but only for a book
		// opened from in game.
		mTimerForBackVO += Time.deltaTime;
		
		if(_StickerBook._FromInGame == true)
		{	
			if(mTimerForBackVO > _BackBtnVORepeatTime)
			{
				// The timer resets even when the voice channel is busy, so a skipped prompt waits
				// a full interval.
				mTimerForBackVO = 0;
				if(!SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying)
				{
					SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
					mBackBtn.StartFlashing(0.5f, 5, true);
				}
			}
		}
	}	
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		// Saves the sticker list when the screen goes away.
		StickerList.Save();
		
		TouchManager.RemoveListener(this);
	}

	void MenuInitialized()
	{
		// Gets the UiStickerMenu component and uses it as a UiScrollMenu.
		mMenu = (UiScrollMenu)gameObject.GetComponent(typeof(UiStickerMenu));
		if (mMenu == null)
		{
			Debug.Log("dfsgdfsdgfdgsfdgsdfsgdfsgdsfgdsf");
		}	
		
		mUiStickerItem = FindItem("AniStickerTemplate");
		if (mUiStickerItem == null)
		{
			Debug.LogError("Menu Template item is not found");
		}
	}

	/// <summary>
	/// Builds one locked TogglePage per theme after entry 0 and unlocks each one whose themeID is
	/// in _UnlockedThemes. With four themes in the list this gives three links, and theme 2 maps to
	/// link 1.
	/// </summary>
	public void InitThemes()
	{
		_ToggleButtonLinks = new TogglePage[StickerBookData.pStickerBookData.stickerThemeDataList.Length - 1];
		if (_StickerBook._UnlockedThemes != null)
		{
			for (int i = 1; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++)
			{
				_ToggleButtonLinks[i - 1] = new TogglePage();
				for (int j = 0; j < _StickerBook._UnlockedThemes.Count; j++)
				{
					if (StickerBookData.pStickerBookData.stickerThemeDataList[i].themeID == _StickerBook._UnlockedThemes[j])
					{
						// Each match adds one, so a duplicate ID in the unlocked list counts
						// twice; the count is never reset here.
						mNumberOfPagesEnabled++;
						_ToggleButtonLinks[i - 1]._Disabled = false;
					}
				}
			}

			// Clearing the list makes a second call leave every link locked.
			_StickerBook._UnlockedThemes = null;
		}

	}

	/// <summary>
	/// Sets a theme icon to the page's custom thumbnail or to its bundle icon. If no link has this
	/// page number, index stays 0 and the first link's icon is changed.
	/// </summary>
	public void UpdateThemeIconTexture(int pageNum, bool isCustom)
	{
		int index = 0;
		for (int i = 0; i < _ToggleButtonLinks.Length; i++)
		{
			if (pageNum == _ToggleButtonLinks[i]._StickerPageNumber)
			{
				index = i;
				break;
			}
		}

		// Link k belongs to theme k + 1.
		StickerThemeData info 		= StickerBookData.pStickerBookData.stickerThemeDataList[index + 1];
		UiItem item 				= _ToggleButtonLinks[index]._UiItem;
		UiItem parentIcon			= item.GetParentItem();
		
		if (isCustom)
		{
			parentIcon.SetTexture(_StickerBook._StickerPageCustomThumbTex[info.pageNum - 1]);
		}
		else if (!string.IsNullOrEmpty(info.buttonIconName))
		{
			Texture texture 	= (Texture)RsResourceManager.LoadAssetFromBundle(info.buttonIconName);
			parentIcon.SetTexture(texture);
		}

	}

	/// <summary>
	/// Rebuilds the theme icon menu: it duplicates one icon per theme, locks the disabled ones,
	/// then adds them sorted by page number.
	/// </summary>
	public void UpdateThemeMenuItems()
	{
		mThemeMenu.ClearItems();
		if (mBtnThemeIcon != null) {
			if (mThemeMenu == null)
				Debug.LogWarning("Theme Menu not found in UiSticker");
			
			for (int i = 1; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++) {
				StickerThemeData info 	= StickerBookData.pStickerBookData.stickerThemeDataList[i];
				
				UiItem button 			= DuplicateItem(mBtnThemeIcon);
				button.SetName(info.toggleButtonName);
			
				if (!string.IsNullOrEmpty(info.buttonIconName))
				{
					Texture texture;
					// A cached custom thumbnail takes precedence over the bundle icon.
					if (_StickerBook._StickerPageCustomThumbTex[info.pageNum - 1] != null)
					{
						texture 	= _StickerBook._StickerPageCustomThumbTex[info.pageNum - 1];
					}
					else
					{
						texture 	= (Texture)RsResourceManager.LoadAssetFromBundle(info.buttonIconName);
					}
					button.SetTexture(texture);
				}
			
				button.SetPosition(0, 0);
				button.SetVisibility(true);
				
				if (_ToggleButtonLinks[i - 1]._Disabled)
				{
					// Locked themes get a lock overlay but stay in the menu.
					AddLockedIcon(button);
				}
				
				// The icon's parent item, not this highlight child, is what the menu holds.
				_ToggleButtonLinks[i - 1]._UiItem 		= (UiToggleButton)button.FindChildItem("AniThemeIconHighlight");
			}
			
			// Slot i takes the theme whose pageNum is i + 1; with theme pageNums 2, 1, 3, slot 0
			// gets link 1, slot 1 gets link 0 and slot 2 gets link 2. A slot with no matching page
			// adds nothing.
			for (int i = 0; i < _ToggleButtonLinks.Length; i++) {
				for (int j = 1; j < StickerBookData.pStickerBookData.stickerThemeDataList.Length; j++) {
					StickerThemeData info = StickerBookData.pStickerBookData.stickerThemeDataList[j];
					if (i == info.pageNum - 1)
					{
						mThemeMenu.AddItem(_ToggleButtonLinks[j - 1]._UiItem.GetParentItem());
						_ToggleButtonLinks[j - 1]._StickerPageNumber 	= info.pageNum;
						break;
					}
				}
			} 
		}
	}
		
	/// <summary>
	/// The lock icon is non-interactive, so clicks still reach the theme button under it.
	/// </summary>
	private void AddLockedIcon(UiItem item)
	{
		UiItem lockIcon 	= new UiItem(_LockedIcon, _LockIconOffset.x, _LockIconOffset.y, 0);
		lockIcon.SetInteractive(false);
		lockIcon.SetCenterReg(true);
		lockIcon.SetScaleInPixels(_LockIconScale.x, _LockIconScale.y);
		item.AddChildItem(lockIcon);
	}
	
	/// <summary>
	/// Returns true only when a theme with this page number has a locked link; unknown page numbers
	/// count as unlocked.
	/// </summary>
	public bool IsPageLocked(int PageNumber)
	{
		for (int i = 1; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++) 
		{	
			if (PageNumber == StickerBookData.pStickerBookData.stickerThemeDataList[i].pageNum)
			{
				if (_ToggleButtonLinks[i - 1]._Disabled)
					return true;
			}
		}
		return false;
	}
									  
	/// <summary>
	/// Shows a page: rebuilds the theme menu, presses the matching toggle, syncs the arrows,
	/// refills the inventory and plays the welcome or back prompts.
	/// </summary>
	public void LoadPage(int PageNumber)
	{
		int i = 1;
		for (; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++) 
		{	
			// If no theme has this page number, i ends at the list length, so the index passed to
			// EnableToggleButton matches no link and no toggle is pressed.
			if (PageNumber == StickerBookData.pStickerBookData.stickerThemeDataList[i].pageNum)
			{
				break;
			}
		}
		
		UpdateThemeMenuItems();
		EnableToggleButton(i - 1);
		for (i = 0; i < _ToggleButtonLinks.Length; i++)
		{
			if(_ToggleButtonLinks[i]._StickerPageNumber == PageNumber)
			{
				// mCurrentTheme is the menu slot, which can differ from the link index because the
				// menu is sorted by page.
				mCurrentTheme		= mThemeMenu.FindItemIndex(_ToggleButtonLinks[i]._UiItem.GetParentItem());
			}
		}
		UpdateThemeArrowButtons(mCurrentTheme);
		LoadInventoryStickers();
		
		if (mBackBtn.IsDisabled())
		{
			mBackBtn.SetDisabled(false);
		}
		
		// The first visit plays the intro, plus the double-theme line when more than one theme is
		// unlocked, and sets both flags so that neither line repeats.
		if (GameSettings.pInstance.pPairData.GetIntValue("StickerBookFirst", 0) != 1)
		{
			//FirstTime player is alerted to the stickers he has just collected
			if (mNumberOfPagesEnabled > 1)
			{	
				SnChannel.Play(new AudioClip[]{_FirstTimeVO, _FirstTimeDoubleThemeVO}, "VO_Pool", 0, true, gameObject);
			
				GameSettings.pInstance.pPairData.SetValue("StickerBookDP", "1");
			}
			else
			{
				SnChannel.Play(new AudioClip[]{_FirstTimeVO}, "VO_Pool", 0, true, gameObject);
			}
			GameSettings.pInstance.pPairData.SetValue("StickerBookFirst", "1");
		}
			//Stickerbook is visited after the player has won as well, but should the user see the double theme?
		else if (mNumberOfPagesEnabled > 1 && GameSettings.pInstance.pPairData.GetIntValue("StickerBookDP", 0) != 1)
		{
			GameSettings.pInstance.pPairData.SetValue("StickerBookDP", "1");
			SnChannel.Play(new AudioClip[]{_FirstTimeDoubleThemeVO}, "VO_Pool", 0, true, gameObject);
		}	
			//If it is not the first time, the player will be alerted to go back if he has been brought to sticker book after an interstitial
		else if ((mFirstSessionFromGame == true && _StickerBook._FromInGame == true))
		{
			mFirstSessionFromGame = false;
			SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
			mBackBtn.StartFlashing(0.5f, 5, true);
		}	
			//If it is not the first time, the player will be alerted to go back if he has been brought to sticker book in the main menu.
		else if (mFirstSessionFromMenu == true && _StickerBook._FromInGame == false)
		{
			mFirstSessionFromMenu = false;
			SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
			mBackBtn.StartFlashing(0.5f, 5, true);
		}
	}
	
	/// <summary>
	/// Static, so shared by every UiStickers and kept when a new one starts: the back prompt plays
	/// once per origin, in game or menu.
	/// </summary>
	private static bool mFirstSessionFromGame 		= true;
	private static bool mFirstSessionFromMenu 		= true;
	
	/// <summary>
	/// At the end of a conversation it plays the back prompt after help was used, or the
	/// first-session prompt for this origin if it has not played yet.
	/// </summary>
	void OnSnEvent(SnEvent snEvent)
	{
		if (snEvent.mType == SnEventType.SnConversation_End)
		{
			if (mIsHelpClicked == true)
			{
				mIsHelpClicked = false;
				SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
				mBackBtn.StartFlashing(0.5f, 5, true);
			}
			else if ((mFirstSessionFromGame == true && _StickerBook._FromInGame == true))
			{
				mFirstSessionFromGame = false;
				SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
				mBackBtn.StartFlashing(0.5f, 5, true);
			}
			else if ((mFirstSessionFromMenu == true && _StickerBook._FromInGame == false))
			{
				mFirstSessionFromMenu = false;
				SnChannel.Play(_PressBackBtnVO, "VO_Pool", 0, true);
				mBackBtn.StartFlashing(0.5f, 5, true);
			}
		}
	}
	
	/// <summary>
	/// Holding Space logs the item counts.
	/// </summary>
	public override void OnGUI()
	{
		base.OnGUI();

		if (Input.GetKey(KeyCode.Space))
		{
			Debug.Log("size:" + mItems.Count + " sizeOfMenu:" + mMenu.GetNumItems());
		}
	}
	
	/// <summary>
	/// Makes a new inventory card from the template, sets its texture and keeps the bundle name as
	/// user data.
	/// </summary>
	public UiItem GenDuplicateUiItem(Texture StickerTex, string CompleteTextureName)
	{
		UiItem NewCard 								= DuplicateItem(mUiStickerItem);
		NewCard.FindChildItem("AniSticker").SetTexture(StickerTex);
		NewCard.SetVisibility(true);
		
		StickerItemData stickerItemData 			= new StickerItemData();
		stickerItemData._BundleName 				= CompleteTextureName;
		NewCard.SetUserData(stickerItemData);
		
		return NewCard;
	}

	/// <summary>
	/// Searches every theme's sticker list for this bundle name and loads the first match. A name
	/// that is missing or fails to load only logs an error, and the card is still made with a null
	/// texture.
	/// </summary>
	private UiItem GenDuplicateUiItem(string StickerName)
	{
		bool found 			= false;
		Texture tex  		= null;
		foreach (var data in StickerBookData.pStickerBookData.stickerThemeDataList)
		{
			foreach (var stickerData in data.stickerDataList)
			{					
				
				if (stickerData.BundleName == StickerName)
				{
					tex		= (Texture)RsResourceManager.LoadAssetFromBundle(stickerData.BundleName);
					found	= true;
					break;
				}
			}
			if (found == true)
				break;
		}
		
		if (found == false || tex == null)
		{
			Debug.LogError("Check the sticker name = " + StickerName);
		}
		return GenDuplicateUiItem(tex, StickerName);
	}

	/// <summary>
	/// Called when a sticker on the page is picked up; a copy of it follows the finger and the
	/// original stays in mSelectedItem.
	/// </summary>
	public void PickedStickerFromPage(UiItem item, Vector3 ScreenPosition, Vector3 Offset)
	{
		SnChannel.Play(_StickerDragSound[UnityEngine.Random.Range(0,_StickerDragSound.Length)], true);

		mOffset 						= Offset;
		// Screen y grows downward and UI y upward, hence the sign flip.
		mOffset.y 						= -mOffset.y;// because screen coordinates started from top and ui interface y coordinates start from bottom
		mSelectedItem 				    = item;  

		mSelectedDupItem 				= AddItem(DuplicateItem(item));
		mSelectedDupItem.SetInteractive(false);
		

		Vector3 pos						= ToUiInterfacePointReverse(new Vector2(ScreenPosition.x, ScreenPosition.y));
		mSelectedDupItem.SetPosition(pos.x - mOffset.x - _Pos.x, pos.y - mOffset.y -_Pos.y);

		mDragReverse 					= true;
		// -1 marks a page pickup, so a drop that does not leave the menu puts the sticker into the
		// menu rather than back at an old slot.
		mStickerPickedFromMenuIDX		= -1;
	}
	/// <summary>
	/// Walks up to the root item and reports whether it is one of this interface's own items, which
	/// means a press on it must not start a sticker drag.
	/// </summary>
	bool IsItemInInterface(UiItem item)
	{		
		UiItem tempItem = item;
		while (tempItem.GetParentItem() != null)
		{
			tempItem = tempItem.GetParentItem();
		}
		for (int i = 0; i < mItems.Count; i++)
		{
			if (tempItem == mItems[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Matches by name against every theme's toggle button name, so theme icons never start a drag.
	/// </summary>
	bool IsItemInThemeMenu(UiItem item)
	{
		foreach (StickerThemeData info in StickerBookData.pStickerBookData.stickerThemeDataList)
		{
			if (info.toggleButtonName == item.GetName())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clicks are ignored until StickerBook._Ready; each named button is handled, and the toggle
	/// search at the end runs for every click.
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		if (StickerBook._Ready == false)
		{
			return;
		}
		base.ProcessClicked(item);	
		if (item.GetName() == "BtnBack")
		{			
			// Closing is refused until the book's music channel is playing.
			if (_StickerBook.mPlayMusicChnl == null || _StickerBook.mPlayMusicChnl.pAudioSource.isPlaying == false)
			{
				return;   //early bailout - not ready to close stickerbook yet
			}
			
			// The page number is saved zero-based.
			GameSettings.pInstance.pPairData.SetValue("STICKER_PAGE_VISITED", (_StickerBook.pPageNumber - 1).ToString());		
		
			_StickerBook.CloseStickerBook();
			// Rounded up to whole minutes, so 61 seconds logs as 2.
			float minutes = Mathf.Ceil(mTimeSpentInStickerBook / 60f);
			AnalyticAgent.LogEvent("StickerBook", "Time :" + minutes.ToString());
			AnalyticAgent.LogEvent("StickerBook", "Time Bucketed :" + GameSettings.pInstance.GetBucketedTime(minutes));
			SnChannel.StopPool("VO_Pool");
		}
		else if (item.GetName() == "BtnHelp")
		{
			AnalyticAgent.LogEvent("Help Selected", "Location:StickerBook");
			mBackBtn.StopFlashing();
			// Makes OnSnEvent play the back prompt once the help voice ends.
			mIsHelpClicked = true;

			if (mNumberOfPagesEnabled > 1)
			{	
				SnChannel.Play(new AudioClip[]{_FirstTimeVO, _FirstTimeDoubleThemeVO}, "VO_Pool", 0, true, gameObject);
			}
			else
			{
				SnChannel.Play(new AudioClip[]{_FirstTimeVO},  "VO_Pool", 0, true, gameObject);
			}
			
		}
		//switch theme to the left
		else if (item.GetName() == "BtnThemeArrowLeft")
		{
			// The arrow moves one menu slot, then finds the link whose icon sits in that slot and
			// loads its page.
			if (mCurrentTheme > 0)
			{
				mCurrentTheme--;
				UiItem parent		= mThemeMenu.FindItemAt(mCurrentTheme);
				for (int i = 0; i < _ToggleButtonLinks.Length; i++)
				{
					if (_ToggleButtonLinks[i]._UiItem.GetParentItem() == parent)
					{
						ToggleButtonClicked(i);
						UpdateThemeArrowButtons(mCurrentTheme);
						break;
					}
				}
			}
		}
		//switch theme to the right
		else if (item.GetName() == "BtnThemeArrowRight")
		{			
			if (mCurrentTheme < mThemeMenu.GetNumItems() - 1)
			{
				mCurrentTheme++;
				UiItem parent		= mThemeMenu.FindItemAt(mCurrentTheme);
				for (int i = 0; i < _ToggleButtonLinks.Length; i++)
				{
					if (_ToggleButtonLinks[i]._UiItem.GetParentItem() == parent)
					{
						ToggleButtonClicked(i);
						UpdateThemeArrowButtons(mCurrentTheme);
						break;
					}
				}
			}
		}
		else if (item.GetName() == "BtnTakePicture")
		{	
			// Android asks for camera permission first; other platforms open the camera at once.
			if (Application.platform == RuntimePlatform.Android)
			{
				RequestCameraPermission();
			}
			else
			{	
				OpenCameraView();
			}
		}
		else if (item.GetName() == "BtnRemovePicture")
		{	
			// Puts back the page's built-in texture and icon, then removes the photo key, textures
			// and files.
			Resources.UnloadUnusedAssets();
			
			AnalyticAgent.LogEvent("StickerBook", "Camera Mode:Picture Deleted");
			
			StickerPageBkg stickerPage 		= _StickerBook._StickerPage.GetComponentInChildren<StickerPageBkg>();
			
			Texture2D orgTexture 			= stickerPage._StickerPageBkgTex;
			UtUtilities.SetObjectTexture(stickerPage.gameObject, 0, orgTexture);

			_StickerBook._UiStickers.UpdateThemeIconTexture(_StickerBook._StickerPage.pStickerPageNum, false);
			ClearBackgroundTexture();
			ShowPictureBtn(false);
		}
		
		//find toggle button clicked
		//because the clickedItem is the gameobject
		if (_ToggleButtonLinks != null)
		{
			// A theme icon was clicked: its parent item is compared because the menu holds the
			// parent.
			for (int i = 0; i < _ToggleButtonLinks.Length; i++)
			{
				if (_ToggleButtonLinks[i]._UiItem.GetParentItem() == item)
				{						
					ToggleButtonClicked(i);
					mCurrentTheme		= mThemeMenu.FindItemIndex(_ToggleButtonLinks[i]._UiItem.GetParentItem());
					UpdateThemeArrowButtons(mCurrentTheme);
					break;
				}
			}
		} 
	}
	
	/// <summary>
	/// Closes any open dialog, then opens the camera if permission is already granted or else asks
	/// for it.
	/// </summary>
	private void RequestCameraPermission()
	{
		DestroyGenericDB();
		if (AndroidPermissionsManager.IsPermissionGranted("android.permission.CAMERA") == false)
		{
			StartCoroutine("RequestCameraPermissionEndOfFrame");
		}
		else
		{
			OpenCameraView();
		}
	}
	
	/// <summary>
	/// Waits for the end of the frame before asking; granted opens the camera and denied shows a
	/// dialog.
	/// </summary>
	private IEnumerator RequestCameraPermissionEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		AndroidPermissionsManager.RequestPermission(new string[]{"android.permission.CAMERA"},
			new AndroidPermissionCallback(grantedPermission =>
		{				
			OpenCameraView();
		}
		,deniedPermission =>
		{
			StartCoroutine("ShowPermissionDeniedDB");
		}));
	}
	
	private IEnumerator ShowPermissionDeniedDB()
	{
		yield return new WaitForEndOfFrame();
		// The dialog calls DestroyGenericDB on this object when it is closed.
		mGenericDB = GameUtilities.DisplayGenericDB("PfUiGenericDB", _CameraPermissionDeniedText.GetLocalizedString(), null, gameObject, null, null, "DestroyGenericDB", null, false);
	}
	
	private void DestroyGenericDB()
	{
		if (mGenericDB != null)
		{
			// Clears the exclusive input state the dialog held before destroying it.
			SetExclusive(null, null);
			GameObject.Destroy(mGenericDB.gameObject);
		}
		mGenericDB = null;
	}
	
	private void OpenCameraView()
	{
		// Frees unused assets before the camera view allocates its own.
		Resources.UnloadUnusedAssets();

		AnalyticAgent.LogEvent("StickerBook", "Camera Mode:Camera View Opened");
		
		if (!Application.isEditor) {
			// The gears stay up until cameraTextureLoaded or cameraCancelled hides them.
			GameSettings.pInstance.ShowLoadingGears(true);
		}

		PhotoManager.OpenCameraView();
	}
	
	/// <summary>
	/// Presses down the toggle at index and raises the others; locked ones are disabled instead.
	/// </summary>
	private void EnableToggleButton(int index)
	{
		for (int i = 0; i < _ToggleButtonLinks.Length; i++)
		{
			if (i == index)
			{
				_ToggleButtonLinks[i]._UiItem.SetStateUp(false);
			}
			else if (_ToggleButtonLinks[i]._Disabled)
			{
				_ToggleButtonLinks[i]._UiItem.GetParentItem().SetDisabled(true);
			}
			else
			{
				_ToggleButtonLinks[i]._UiItem.SetStateUp(true);
			}
		}
	}

	private void ToggleButtonClicked(int index)
	{
		UtDebug.Log("ToggleButton Clicked " + index);
		EnableToggleButton(index);
		// Loads the page stored on the link, not the menu slot.
		_StickerBook.LoadStickerPage(_ToggleButtonLinks[index]._StickerPageNumber);
	}

	/// <summary>
	/// Both arrows are disabled when there is one theme or no full version; otherwise the first
	/// slot disables left and the last disables right.
	/// </summary>
	private void UpdateThemeArrowButtons(int themeIndex)
	{
		//If there is only one theme or if the player doesn't have full version, then don't allow him to switch themes
		if (mThemeMenu.GetNumItems() == 1 || GameSettings.pInstance.pIsFullVersion == false)
		{
			mBtnThemeLeft.SetDisabled(true);
			mBtnThemeRight.SetDisabled(true);
		}
		
		else if (themeIndex == 0)
		{
			mBtnThemeLeft.SetDisabled(true);
			mBtnThemeRight.SetDisabled(false);
		}
		
		else if (themeIndex == mThemeMenu.GetNumItems() - 1)
		{
			mBtnThemeLeft.SetDisabled(false);
			mBtnThemeRight.SetDisabled(true);
		}
		else
		{
			mBtnThemeLeft.SetDisabled(false);
			mBtnThemeRight.SetDisabled(false);
		}
	}
	
	/// <summary>
	/// A press on an inventory sticker starts a drag: a copy follows the finger and the original
	/// leaves the menu, keeping its slot index.
	/// </summary>
	public override void ProcessMousePress(UiItem item)
	{
		if (StickerBook._Ready == false)
		{
			return;
		}
		base.ProcessMousePress(item);
		
		if (item.GetName() == "BtnScrollDown" || item.GetName() == "BtnScrollUp" )
		{
			return;
		}
		// Scroll buttons, root interface items and theme icons do not create a dragged sticker.
		if (IsItemInInterface(item) || IsItemInThemeMenu(item))
		{//clicking a background item or other part of the interface doesn't create dragged sticker
			return;
		}

		SnChannel.Play(_StickerDragSound[UnityEngine.Random.Range(0,_StickerDragSound.Length)], true);
		// The pressed item is a child; its parent is the menu card that moves.
		mSelectedItem 					= item.GetParentItem();
		
		UiItem itemNew					= AddItem(DuplicateItem(mSelectedItem));
		mSelectedDupItem 				= itemNew;
		mSelectedDupItem.SetInteractive(false);		
		
		
		Vector3 pos						= ToUiInterfacePointReverse(Input.mousePosition);
		itemNew.SetPosition(pos.x - mOffset.x - _Pos.x, pos.y - mOffset.y -_Pos.y, true);
		itemNew.FindChildItem("AniNew").SetVisibility(false);
		// The offset is used for this first placement and then zeroed, so OnDrag keeps the copy's
		// origin under the finger.
		mOffset.x						= 0;
		mOffset.y						= 0;
		
		mStickerPickedFromMenuIDX		= mMenu.FindItemIndex(mSelectedItem);
		
		//remove item from the mMenu
		mMenu.RemoveItem(mSelectedItem);
		
		mDragReverse = true;
	}

	public void OnTouch() {}
	

	/// <summary>
	/// With no sticker held, this judges a swipe to change pages; otherwise it drops the held
	/// sticker on the page or returns it to the menu.
	/// </summary>
	public void OnFingerUp(int inFingerID, Vector2 inVecPosition)
	{
		if (StickerBook._Ready == false)
		{
			return;
		}

		if (mSelectedItem == null)
		{
			// Touches over the menu rect, or whose y is beyond three quarters of Screen.height,
			// are not swipes.
			if (mMenu._Position.Contains(inVecPosition) 
				|| inVecPosition.y > Screen.height * 3f / 4f) // Don't allow swiping in the asset method area
			{// only react to the swipe if DupItem is null - not dragging item
				return;
			}
			
			Vector2 direction								= inVecPosition - mDragStartPoint;
			// Only the horizontal sign matters; taking |y| lets the ratio test work for upward and
			// downward drift alike.
			direction.y										= Math.Abs(direction.y);
			
			// Needs |x| more than three times |y| and over 50 pixels. Moving from (400,300) to
			// (300,320) gives x = -100 and y = 20, a ratio of 5, so it counts as a left swipe and
			// goes to the next page. A y of 0 makes the ratio infinite, so a flat swipe also
			// passes.
			if (Mathf.Abs(direction.x / direction.y) > 3 &&  Mathf.Abs(direction.x) > 50)
			{
				//this is a good horizontal swipe
				if (direction.x < 0)
				{
					if (mCurrentTheme < mThemeMenu.GetNumItems() - 1)
					{
						mCurrentTheme++;
						_StickerBook.GoToNextPage();
					}
				}
				else
				{
					if (mCurrentTheme > 0)
					{
						mCurrentTheme--;
						_StickerBook.GoToPreviousPage();
					}
				}
			}
			return;
		}
	
		// x is clamped between the arrows, and the finger offset is applied only inside the
		// bounds.
		if (inVecPosition.x > mBoundLeft && inVecPosition.x < mBoundRight)
			mTempVector.x 					= inVecPosition.x - mOffset.x;
		else if (inVecPosition.x < mBoundLeft)
			mTempVector.x 					= mBoundLeft;
		else 
			mTempVector.x 					= mBoundRight;
			
		// Turns the y into a distance from the top, as in PickedStickerFromPage.
		mTempVector.y						= Screen.height - inVecPosition.y + mOffset.y;
		mTempVector.z						= 0;
			
		bool centerItems					= true;
		int topIndex						= mMenu.GetTopItemIdx();
		int numItemsPerPage					= mMenu.GetNumItemsPerPage();
		
		// Integer half page: with 5 items per page, fewer than 2 items means the menu is not
		// re-centred.
		if (mMenu.GetNumItems() < numItemsPerPage / 2)
		{
			centerItems						= false;
		}
		
		// The page decides whether the drop lands outside the menu; if so the sticker leaves the
		// menu and only the dragged copy is removed here.
		if (_StickerBook._StickerPage.StickerDroppedOutOfMenu(mSelectedItem, mTempVector))
		{// Delete sticker POOF!!
			mMenu.RemoveItem(mSelectedItem);
			mSelectedItem 				    = null; // keep it so that it is not dragged again
			
			RemoveItem(mSelectedDupItem);	// remove the duped (dragged item)
			
			if (centerItems)
			{
				mMenu.UpdatePosition();
				mMenu.SetTopItemIdx(topIndex);

			}
			
			mSelectedDupItem 				= null;		
			
		}
		else
		{
			// A miss puts the sticker back into the menu.
			if (mDragReverse)
			{
				if (mStickerPickedFromMenuIDX != -1)
				{//restore the previously held sticker back into the menu
					mSelectedItem 					= mMenu.AddItemAt(mStickerPickedFromMenuIDX, mSelectedItem);
				}
				else
				{// put sticker back as the top sticker on the menu
					if (centerItems)
					{
						// A page pickup goes into the middle of the visible run: top 3 with 6 per
						// page inserts at slot 6.
						mSelectedItem 				= mMenu.AddItemAt(topIndex + numItemsPerPage / 2, mSelectedItem);
					}
					else
					{
						mSelectedItem 				= mMenu.AddItem(mSelectedItem);
					}
				}
				mMenu.UpdatePosition();

				if (centerItems)
				{
					mMenu.SetTopItemIdx(topIndex);
					
				}
			}
			
			
			mSelectedItem 					    = null; // keep it so that it is not dragged again
			
			RemoveItem(mSelectedDupItem);	// remove the duped (dragged item)
			mSelectedDupItem 					= null;
		}
		// Reset so that the next drag starts from a known origin.
		mStickerPickedFromMenuIDX				= -1;
	}	
	
	public void OnFingerDown(int inFingerId, Vector2 inVecPosition)
	{
		mDragStartPoint							= inVecPosition;
	}
	

	public void OnTap(int inFingerID, Vector2 inVecPosition) {}
	
	public void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude) {}
	
	
	public void OnZoom(bool inZoomIn, float inDist) {}
	public void OnRotate(bool inRight) {}
	

	public void OnDragStart(Vector2 inPosition, int inFingerID)
	{
		if (StickerBook._Ready == false)
		{
			return;
		}
		mDragStartPoint							= inPosition;
		mDragStartTime							= Time.realtimeSinceStartup;
	}


	public void OnDragEnd(Vector2 inPosition, int inFingerID) {}
	
	
	public void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
	{
		if (StickerBook._Ready == false)
		{
			return;
		}
		if (mSelectedDupItem == null)
		{
			// With nothing dragged, the swipe start moves forward every half second, so OnFingerUp
			// measures only the last part of a long drag.
			if (Time.realtimeSinceStartup > mDragStartTime + 0.5f)
			{
				mDragStartTime					= Time.realtimeSinceStartup;
				mDragStartPoint					= inNewPosition;
			}
			// only react to the drag if DupItem is null - not dragging item
			return;
		}
		
		// The finger position is used without a y flip here, unlike the drop and pickup paths.
		Vector3 pos								= ToUiInterfacePoint(inNewPosition);
		
		mSelectedDupItem.SetPosition(pos.x - mOffset.x - _Pos.x, pos.y - mOffset.y -_Pos.y, true);
	}


	public void OnGesture(string inGesture) {}

	/// <summary>
	/// Refills the menu from the saved inventory list, showing the "new" badge for stickers flagged
	/// new.
	/// </summary>
	private void LoadInventoryStickers()
	{
		mMenu.ClearItems();
		mAllInventoryItems.Clear();
		List<StickerInfo> stickers = StickerList.GetStickers(StickerPageName.INVENTORY);
		if (stickers != null)
		{
			for (int i = 0; i < stickers.Count; i++)
			{
				UiItem newItem = GenDuplicateUiItem(stickers[i].StickerName);
				if (stickers[i].IsNew == 1)
				{
					newItem.FindChildItem("AniNew").SetVisibility(true);
				}
				mMenu.AddItem(newItem);
				mAllInventoryItems.Add(newItem);
			}
		}
		mMenu.UpdatePosition();
	}
	
	/// <summary>
	/// Scales UI units to pixels and flips y: with _ScreenHorRes 1024 on a 2048-pixel screen, x 512
	/// maps to 1024.
	/// </summary>
	public Vector3 ToScreenPoint(Vector3 uiInterfacePoint)
	{
		return new Vector3(uiInterfacePoint.x / _ScreenHorRes * Screen.width, Screen.height - uiInterfacePoint.y / _ScreenVerRes * Screen.height, 0);
	}
	
	/// <summary>
	/// Divides by the screen scale: with scale 2, (800,600) becomes (400,300).
	/// </summary>
	public Vector3 ToUiInterfacePoint(Vector2 screenPoint)
	{
		screenPoint								*= 1.0f / GetScreenScale();
		return new Vector3(screenPoint.x, screenPoint.y, 0);
	}
	
	public Vector3 ToUiInterfacePointReverse(Vector3 screenPointReverse)
	{
		// Flips y before scaling: with a 768-pixel screen, y 100 becomes 668.
		screenPointReverse.y					= Screen.height - screenPointReverse.y;
		screenPointReverse *= 1.0f / GetScreenScale();
		return new Vector3(screenPointReverse.x, screenPointReverse.y, 0);
	}
};
