/*
 * Drives the title screen. Start restores the per-user or global mute settings and starts looping
 * menu music, and Initialize looks up the buttons and starts loading the data tables. Update waits
 * until those tables report ready and the music is playing, then hides the load screen, grants
 * default store items and shows the buttons. The Play button branches on connectivity and saved
 * login into auto-login, guest play, a registration prompt or loading the game scene, which may
 * first wait for a display name. Holding the parents button opens the parents panel, the back key
 * asks whether to quit through a shared dialog, and every visibility change also toggles the
 * social and more-games icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

//--------------------------------------------
// Implements the buttons UiTitle of the game
//--------------------------------------------
public class UiTitle : UiInterface
{
	/// <summary>
	/// Gets whether the UI has finished loading.
	/// </summary>
	public bool _Ready = false;
	public AudioClip _StoreTapVO;
	/// <summary>
	/// Set the first time both inventory and store data are ready, so Update refreshes the rides
	/// online and local info only once per instance.
	/// </summary>
	bool _ridesSynced = false;
	/// <summary>
	/// Cleared by both more-apps callbacks, whether loading failed or the panel finished.
	/// </summary>
	public bool _IsChartBoostMoreAppsShown = false;
	/// <summary>
	/// Records whether the parents button is flashing, so Update starts or stops the flashing only
	/// when the notification state changes.
	/// </summary>
	public bool _FlashingParents = false;
	public string _MathBlasterLink;

	private UiItem mBtnPlay;
	private UiItem mBtnPlayMovie;
	private UiItem mBtnRegistration;
	private UiToggleButton mBtnSFX;
	private UiToggleButton mBtnMusic;
	private UiItem mLoadScreen;
	private UiItem mWheelLoading;
	private UiItem mBtnBuyFullVersion;
	private UiItem mBtnSticker;
	private UiItem mBtnParent;

	public UiInventory _UIInventory;
	public UiParents _UIParents;

	public AudioClip _MenuMusic;
	
	/// <summary>
	/// Besides playing the menu music, this channel gates readiness: if _MenuMusic is unset it
	/// stays null, and Update never sets _Ready.
	/// </summary>
	SnIChannel mPlayMusicChnl = null;
	
	// The name of the next level to load
	public string _GameScene;
	/// <summary>
	/// Shown by CheckAvatarDisplayName when the display name is still empty after the username
	/// screen reports a selection.
	/// </summary>
	public LocaleString _NoNameSavedTxt= new LocaleString("No Internet Connection. PlayerName has not been saved.");
    public string _CutSceneName;

	/// <summary>
	/// GameObject reference to Genericbd.
	/// </summary>
	public static GameObject mGenericDB = null;

	/// <summary>
	/// Long-press state: set by a press, cleared by hover exit or when a long press fires.
	/// </summary>
	private bool mIsItemPressed = false;
	/// <summary>
	/// Seconds the current press has been held, summed from Time.deltaTime in ProcessMouseDown.
	/// </summary>
	private float mSecElapsed = 0;

	// How long in seconds a button must be held down to count as a long press
	public float _LongPressTime = 3.0f;
	/// <summary>
	/// Static, so the launch ad is requested once per app session, even if the title scene is
	/// loaded again.
	/// </summary>
	public static bool mAdShownFirstLaunch = false;
	/// <summary>
	/// Guest-play count read from PlayerPrefs. On Play, a count of 1 stores 2 and plays, 2 stores 3
	/// and plays, and 3 is excluded from the guest path and from the short registration prompt.
	/// </summary>
	private int mPlayedAsGuest = 0;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		// Restores the system sleep timeout, which the movie button switches to NeverSleep before
		// loading the cutscene.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		base.Start();

		// When a user is known, mute keys carry the user ID as a prefix, so ID "42" reads
		// "42SFXOn". A missing key defaults to true (on), so nothing is muted on first run.
		if(UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
		{
			GameSettings.pInstance.MuteSFXs( !GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "SFXOn", true));
			GameSettings.pInstance.MuteSounds( !GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "MusicOn", true));
		}
		else
		{
			GameSettings.pInstance.MuteSFXs( !GameSettings.pInstance.pPairData.GetBoolValue("SFXOn", true));
			GameSettings.pInstance.MuteSounds( !GameSettings.pInstance.pPairData.GetBoolValue("MusicOn", true));
		}
	
		if(_MenuMusic != null)
		{
			mPlayMusicChnl = SnChannel.Play(_MenuMusic, "Music_Pool", 0, true);
			// Loops the menu music so the channel keeps playing, which Update requires before the
			// screen becomes ready.
			mPlayMusicChnl.pLoop = true;
		}

		mPlayedAsGuest = PlayerPrefs.GetInt("PLAYED_AS_GUEST", 0);

		// Registers this screen so other screens can reach it through ObjRefManager.
		ObjRefManager.pInstance._UiTitle = this;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		Application.targetFrameRate = 60;

		mBtnPlay			 		= FindItem("BtnPlay");
		mBtnPlayMovie		 		= FindItem("PlayMovieBtn");
		mBtnRegistration		    = FindItem("BtnRegister");
		mLoadScreen					= FindItem("BkgWaitForLoad");
		mWheelLoading		 		= FindItem("AniWaitForLoad");
		mBtnBuyFullVersion		    = FindItem("BtnBuyFullVersion");
		mBtnParent					= FindItem("BtnParent");
		mBtnSticker					= FindItem("BtnSticker");
		// The SFX and music entries are cast to toggle buttons. Initialize hides both at its end,
		// so nothing else on this screen shows them.
		mBtnSFX					    = (UiToggleButton)FindItem("BtnSFX");
		mBtnMusic					= (UiToggleButton)FindItem("BtnMusic");
		
		ProductData.Init();   // Load Product data table in memory


		Input.ResetInputAxes();

		MonetizationData.Init();			// Init monetization data for ads
		PSSlideSettings.Init();
		IAPStoreData.Init();
		StickerBookData.Init ();
		Money.InitDefault();

		CommonInventoryDataOffline.Init(); //<-- must be after all pdata init's.

		KAMoreGamesData.Init();

		mBtnSFX.SetVisibility(false);
		mBtnMusic.SetVisibility(false);
	}
	
	public void OnEnable()
	{
		// Re-enabling the screen brings its buttons back.
		ShowButtons(true);
	}

	public void OnDisable()
	{
		// Disabling hides only the more-games icon; the buttons keep their visibility.
		ShowMoreGamesIcon(false);
	}
	
	public override void Update()
	{
		if(!_Ready)
		{
			// Polled every frame until all these data systems report ready and the menu music is
			// actually playing.
			if(ProductConfig.pIsReady && IAPStoreData.pIsReady 
			&& StickerBookData.pStickerBookData != null 
			&& MonetizationData.pIsReady && mPlayMusicChnl != null 
			&& mPlayMusicChnl.pAudioSource.isPlaying 
			&& StickerList.pIsReady 
			&& KAMoreGamesData.pIsReady)
			{
				RsResourceManager.DestroyLoadScreen();

				if(ObjRefManager.pInstance._UiMoreGames != null)
				{
					ObjRefManager.pInstance._UiMoreGames._MessageObject = gameObject;
				}

				ShowMoreGamesIcon(true);
				// Marks input as processed and shows the screen, which also turns on the social
				// and more-games icons.
				OnLoadingScreenDestroyed();
				// Default store items are granted here, before _Ready is set, so later Play clicks
				// see the restored inventory.
				GetStoreItemsLockInfo();
				_Ready = true; // READY!

				ShowButtons(true);
				mLoadScreen.SetVisibility(false);
				mWheelLoading.SetVisibility(false);
				SocialGameNetwork.ShowIcon(true);

				//if going to a teacher or other data change / reset-y screen, go there now
				if(CycleGameManager._IsFromParentScreen)
				{
					// Clearing the flag here keeps the later check in this same Update from
					// replaying the Play click.
					CycleGameManager._IsFromParentScreen = false;
					enabled = false;
					ProcessClicked(mBtnPlay);
				}
			}
		}
		
		//Interstitial / FullScreen Ad
		if(_Ready && !mAdShownFirstLaunch && AdManager.pInstance != null)
		{
			// Requests the launch ad once, after readiness.
			AdManager.pInstance.ShowAd(AdEventType.Launch, AdOption.PlayAds);
			mAdShownFirstLaunch = true;
		}

		// Handle back button as cancel
		if(Input.GetKeyUp(KeyCode.Escape) && !Application.isLoadingLevel)
		{
			// Escape is how the Android back button arrives. It is ignored while a level is
			// loading.
			ProcessDroidBackBtnClick();
		}

//if going to a teacher or other data change / reset-y screen, go there now
		if(_Ready && CycleGameManager._IsFromParentScreen)
		{
			// Catches the parent-screen flag when it is set after the screen is already ready.
			CycleGameManager._IsFromParentScreen = false;
			enabled = false;
			ProcessClicked(mBtnPlay);
		}
		else if(_Ready)
		{
			// With notifications pending, the screen either jumps straight to the parents panel or
			// flashes the parents button. When notifications go away, the flashing stops.
			if(GameSettings.pInstance.pNotifcationsAvailable)
			{
                if(GameSettings.pInstance.pSkipToNewsPage)
                {
					// The hover exit after the forced long click resets the press timer, as a real
					// release would.
					ProcessLongClick(mBtnParent);
					ProcessHoverExit(mBtnParent);
                }
                else if(!_FlashingParents)
                {
                    ((UiButton)mBtnParent).StartFlashing(0.5f, 500, true);
                    _FlashingParents = true;
                }
                
			}
			else if(_FlashingParents)
			{
				_FlashingParents = false;
				((UiButton)mBtnParent).StopFlashing();
			}
		}
		// Runs independently of _Ready, as soon as inventory and store data both report ready.
		if(!_ridesSynced && CommonInventoryData.pIsReady && IAPStoreData.pIsReady)
		{
			_ridesSynced = true;

			GameSettings.pInstance.UpdateRidesOnlineInfo();
			GameSettings.pInstance.UpdateRidesLocalInfo();
		}
		
		base.Update();
	}

	/// <summary>
	/// Grants default items when the "DEF_RIDE_RIDER_UNLOCKED" key is absent, or when it exists but
	/// a default character or a required ride is not owned. In the full version every ride is
	/// required; otherwise only default rides are. Track lock state is initialized in every case.
	/// </summary>
	public void GetStoreItemsLockInfo()
	{
		bool restoreDefault = false;
		//Restore the default characters and rides if any of them are not unlocked.
		IAPItemData[] charItems = IAPStoreData.GetItemsForCategory("CharacterData");
		IAPItemData[] rideItems = IAPStoreData.GetItemsForCategory("RideData");

		if(GameSettings.pInstance.pPairData.KeyExists("DEF_RIDE_RIDER_UNLOCKED"))
		{
			//Check to see if we have all the core items defined in the store. Restore them if not.
			for(int charIndex = 0; charIndex < charItems.Length; charIndex++)
			{
				if(charItems[charIndex]._DefaultItem)
				{
					// The first missing default character is enough; the break stops the scan.
					bool hasCharItem = CommonInventoryDataOffline.pInstance.IsItemPurchased(charItems[charIndex]._ItemID);
					if(!hasCharItem)
					{
						restoreDefault = true;
						break;
					}
				}
			}

			// Rides are checked only if every default character is owned.
			if(!restoreDefault)
			{
				for(int rideIndex = 0; rideIndex < rideItems.Length; rideIndex++)
				{
					if(GameSettings.pInstance.pIsFullVersion || rideItems[rideIndex]._DefaultItem)
					{

						bool hasRideItem = CommonInventoryDataOffline.pInstance.IsItemPurchased(rideItems[rideIndex]._ItemID);
						if(!hasRideItem)
						{
							restoreDefault = true;
							break;
						}
					}
				}
			}
		}

		if(!GameSettings.pInstance.pPairData.KeyExists("DEF_RIDE_RIDER_UNLOCKED") || restoreDefault)
		{

			//Add default characters and rides to the store
			for(int charIndex = 0; charIndex < charItems.Length; charIndex++)
			{
				if(charItems[charIndex]._DefaultItem)
				{
					// Characters are added without an ownership check, unlike rides below.
					CommonInventoryDataOffline.AddPurchasedItem(charItems[charIndex]._ItemID);
				}
			}

			//Add the newly unlocked rides to the list of rides to sync.
			string ridesToSync = GameSettings.pInstance.pPairData.GetStringValue("RIDES_TO_SYNC", string.Empty);

			for(int rideIndex = 0; rideIndex < rideItems.Length; rideIndex++)
			{
				if(GameSettings.pInstance.pIsFullVersion || rideItems[rideIndex]._DefaultItem)
				{

					//If this ride is already unlocked don't unlock it. Add it to the push list for any game to get it.
					//If this is the first time this release is being used, make all default rides and riders as available
					bool hasRideItem = CommonInventoryDataOffline.pInstance.IsItemPurchased(rideItems[rideIndex]._ItemID);
					// Only rides not yet owned are granted and added to the sync list.
					if(!hasRideItem)
					{
						CommonInventoryDataOffline.AddPurchasedItem(rideItems[rideIndex]._ItemID);

						if(ridesToSync != string.Empty)
						{
							// The list is comma separated. Starting from "r1" and granting "r2"
							// then "r3" gives "r1,r2,r3"; an empty start gives no leading comma.
							ridesToSync += ",";
						}
						ridesToSync += rideItems[rideIndex]._ItemID;
					}
				}
			}

			//Save the total list of ride to sync for any game backend.
			GameSettings.pInstance.pPairData.SetValue("RIDES_TO_SYNC", ridesToSync);
			
			//Add default themes to store
			IAPItemData[] themeItems = IAPStoreData.GetItemsForCategory("ThemeData");
			for(int themeIndex = 0; themeIndex < themeItems.Length; themeIndex++)
			{
				if(themeItems[themeIndex]._DefaultItem)
				{
					CommonInventoryDataOffline.AddPurchasedItem(themeItems[themeIndex]._ItemID);
				}
			}

			//Add default music packs to store
			IAPItemData[] playSetItems = IAPStoreData.GetItemsForCategory("ContentData");
			for(int psIndex = 0; psIndex < playSetItems.Length; psIndex++)
			{
				if(playSetItems[psIndex]._DefaultItem)
				{
					CommonInventoryDataOffline.AddPurchasedItem(playSetItems[psIndex]._ItemID);
				}
			}

			//Don't restore the defaults next time
			GameSettings.pInstance.pPairData.SetValue("DEF_RIDE_RIDER_UNLOCKED", "true");

			// Persists the ride sync list and the restored flag together.
			GameSettings.pInstance.SavePairData();
		}
		
		// Track locks are refreshed on both paths, after any grants.
		GameSettings.pInstance.InitLockedUnlockedTracks();
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		if(item == mBtnPlay)
		{
			MarkInputProcessed();
			SocialGameNetwork.ShowIcon(false);
			// Offline, Play skips login and registration and goes straight to PlayGame.
			if(UtUtilities.IsConnectedToWWW())
			{
				// Auto-login happens when a remembered username exists, or when the parent is
				// logged in with a non-empty name and password.
				if(PlayerPrefs.HasKey("REM_USER_NAME") || (LoginManager.pInstance.pIsParentLoggedIn && 
				   LoginManager.pInstance.pUserName != string.Empty && LoginManager.pInstance.pPassword != string.Empty))
				{
					AutoLogin();
				}
				else if(mPlayedAsGuest == 1 || mPlayedAsGuest == 2)
				{
					// The incremented count is saved before playing, so guest play without
					// registering stops once it reaches 3.
					mPlayedAsGuest++;
					PlayerPrefs.SetInt("PLAYED_AS_GUEST", mPlayedAsGuest);
					PlayGame();
				}
				else if(PlayerPrefs.GetInt("LOGGED_IN_BEFORE", 0) == 1 && mPlayedAsGuest != 3)
				{
					// Players who logged in before, with a guest count other than 3, get the
					// prompt with false as the second argument. Everyone else falls to the next
					// branch, which passes true.
					PromptRegistration(true, false);
				}
				else
				{
					PromptRegistration(true, true);
				}
			}
			else
			{
				PlayGame ();
			}
		}
		else if(item == mBtnRegistration)
		{
			SocialGameNetwork.ShowIcon(false);
			// Passes this screen as master so the register UI can hand control back.
			RegisterUI(this);
		}
		else if(item.GetName() == "KALogo")
		{
			if(_MathBlasterLink != string.Empty)
			{
				UtDebug.Log("_MathBlasterLink " + _MathBlasterLink);
				string resolvedPath = RsResourceManager.ParseURL(RsResourceManager.ResolveURL(_MathBlasterLink), false);
				UtDebug.Log("ResolveURL " + resolvedPath);	
				// Any locale other than en-US swaps the locale segment in the resolved path.
				string lang = UtUtilities.GetLocaleLanguageV2();
				if(lang != "en-US" && lang != string.Empty)
				{
					resolvedPath = resolvedPath.Replace("en-US", lang);
				}
				// Replaces the RS_DATA placeholder with the packaged Android asset path under
				// en-US; the web view opens this path.
				string androidPath = _MathBlasterLink.Replace("RS_DATA","file:///android_asset/Locale/en-US/Data");

				UtDebug.Log("_MathBlasterLink from streaming assets = " + androidPath);
				EtceteraAndroid.showCustomWebView(androidPath, true, false);

				AnalyticAgent.LogScreenEvent("Upsell");
                AdManager.pInstance.ShowAd(AdEventType.KaLogo, AdOption.PlayAds);
			}
		}
		else if(item == mBtnSticker)
		{
			// Hides the title before loading the sticker scene.
			OnStartLoadingScreen();
			RsResourceManager.LoadLevel("Stickers");
		}
		else if(item == mBtnPlayMovie)
		{
			AnalyticAgent.LogScreenEvent("Play Movie");

			// Keeps the screen awake during the cutscene; Start restores the system setting when
			// the title loads again.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			OnStartLoadingScreen();
			RsResourceManager.LoadLevel(_CutSceneName);
		}
	}

	/// <summary>
	/// A press starts the long-press timer from zero.
	/// </summary>
	public override void ProcessMousePress(UiItem item)
	{
		base.ProcessMousePress(item);
		mIsItemPressed = true;
		mSecElapsed = 0;                        
	}

	public override void ProcessHoverExit(UiItem item)
	{
		base.ProcessHoverExit(item);
		mIsItemPressed = false;
		mSecElapsed = 0;                        
	}
    
	/// <summary>
	/// Each call adds one frame's Time.deltaTime, so held time is measured when this runs once per
	/// frame. At 60 fps with _LongPressTime 3, the long click fires on about the 181st call, the
	/// first sum above 3.
	/// </summary>
	public override void ProcessMouseDown(UiItem item)
	{
		base.ProcessMouseDown(item);
		if(mIsItemPressed)
		{
			mSecElapsed += Time.deltaTime;

			if(mSecElapsed > _LongPressTime)
			{
				// Resetting before the long click makes it fire once per hold.
				mIsItemPressed = false;
				mSecElapsed = 0;
				ProcessLongClick(item);                        
			}
		}
	}

	/// <summary>
	/// Handles long presses: the parents button opens the parents panel, and the buy button opens
	/// the upgrade popup.
	/// </summary>
	private void ProcessLongClick(UiItem item)
	{
		if(item == mBtnParent)
		{
			AnalyticAgent.LogScreenEvent("Parents");
		        
			// The title disables itself and hands control to the parents panel.
			enabled = false;
			_UIParents.enabled = true;
			_UIParents.SetVisibility(true);
			_UIParents.ShowButtons(true);
		        
			SocialGameNetwork.ShowIcon(false);
			ShowMoreGamesIcon(false);
		}
		else if(item == mBtnBuyFullVersion)
		{
			UtDebug.Log("InApp");
			
			SocialGameNetwork.ShowIcon(false);
			ShowMoreGamesIcon(false);

			if(KAUiUpgrade.pInstance != null)
			{
				KAUiUpgrade.pInstance.PopUp(gameObject);
			}
		}
	}

	private void ShowMoreGamesIcon(bool isShown)
	{
		if(ObjRefManager.pInstance._UiMoreGames != null)
		{
			ObjRefManager.pInstance._UiMoreGames.enabled = isShown;
		}
	}
	
	/// <summary>
	/// The more-games panel callbacks hide the social icon while it is open and restore it when it
	/// closes.
	/// </summary>
	private void OnMoreGamesClosed()
	{
		SocialGameNetwork.ShowIcon(true);
	}
	
	private void OnMoreGamesOpened()
	{
		SocialGameNetwork.ShowIcon(false);
	}

	public void DisplayNookMoreGames()
	{
	}
	
	public void PromptRegistration(bool show, bool showRegisterPage)
	{
		// Stops title Update, including back-key handling, while the register UI is up.
		enabled = false;

		ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(show, showRegisterPage);
	    ObjRefManager.pInstance._UiRegister.SetMasterDB(this);
	}
	
	public void PlayGame()
	{
        Debug.Log("UIiTItle : Load GamePlay");
		enabled = false;
		// The coroutine may wait for a display name before loading the game scene.
		StartCoroutine(CheckAvatarDisplayName());
	}
	
	private void AutoLogin()
	{
		UiRegister._FromPlayBtn = true;
		// Credentials already in LoginManager take precedence; otherwise the remembered
		// PlayerPrefs values are decrypted with the product secret. This gameObject is passed as
		// the receiver of the login result.
		if(LoginManager.pInstance.pUserName != string.Empty && LoginManager.pInstance.pPassword != string.Empty)
		{
				UtDebug.Log("AUTO LOGIN  :  using entered username and pswrd");
			// Input stays disabled until one of the login result handlers re-enables it.
			SetDisabled(true);
				LoginManager.pInstance.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, string.Empty, LoginManager.pInstance.pLocale, null, gameObject);
		}
		else
		{
				UtDebug.Log("AUTO LOGIN  : using remembered username and pswrd");
			string username = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_USER_NAME", string.Empty), ProductConfig.pSecret);
			string pswrd = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_PASSWORD", string.Empty), ProductConfig.pSecret);
			// Stores the decrypted name in LoginManager so later code sees it.
			LoginManager.pInstance.pUserName = username;
			SetDisabled(true);
				LoginManager.pInstance.LoginParent(username, pswrd, string.Empty, LoginManager.pInstance.pLocale, null, gameObject);
		}
	}
	
	public void OnServiceEvent_LoginParent_Complete(System.Object inObject)
	{
		// On success, the title hides and the register UI's handler takes over.
		Show(false);
		SetDisabled(false);
		UiRegister._FromPlayBtn = true;
		ObjRefManager.pInstance._UiRegister.OnServiceEvent_LoginParent_Complete(inObject);
	}

	public void OnServiceEvent_LoginParent_Error(System.Object inObject)
	{
		Debug.LogError("Error logging in.");
		SetDisabled(false);
		// A failed login falls back to playing without logging in.
		PlayGame();
	}

	public void LoadBackFromStickerBook()
	{
		CycleGameManager.pInstance.LoadBackFromStickerBook();
	}
	
	private void DidFailToLoadMoreApps()
	{
		_IsChartBoostMoreAppsShown = false;
	}

	private void DidFinishMoreApps()
	{
		_IsChartBoostMoreAppsShown = false;
	}
	
	public void RegisterUI(UiInterface master)
	{
		Show(false);
		// Opens the register UI showing the registration page; the given master gets control back
		// afterwards.
		ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(true, true);
	    ObjRefManager.pInstance._UiRegister.SetMasterDB(master);
	}

	public override void Show(bool t)
	{
		// Showing or hiding the screen also toggles its buttons.
		base.Show(t);
		
		ShowButtons(t);
	}
	
	public void ShowButtons(bool isVisible)
	{
		mBtnPlay.SetVisibility(isVisible);
		mBtnPlayMovie.SetVisibility(isVisible);

		// The registration button appears only when online.
		if(UtUtilities.IsConnectedToWWW())
		{
			mBtnRegistration.SetVisibility(isVisible);
		}
		else
		{
			mBtnRegistration.SetVisibility(false);
		}
			
		mBtnParent.SetVisibility(isVisible);
		mBtnSticker.SetVisibility(isVisible);

		// The buy button follows only the full-version state, not isVisible, so hiding the buttons
		// leaves it shown outside the full version.
		mBtnBuyFullVersion.SetVisibility(!GameSettings.pInstance.pIsFullVersion);

		ShowMoreGamesIcon(isVisible);
	}
	
	public void ShowLoadingGears(bool visible)
	{
		// While the loading wheel shows, the screen is not interactive.
		SetInteractive(!visible);
		mWheelLoading.SetVisibility(visible);
	}

	/// <summary>
	/// Clears the user ID, child ID and parent info so the next login starts fresh.
	/// </summary>
	public static void ResetUserInfo()
	{
		if(UserInfo.pInstance != null)
		{
			UserInfo.pInstance.UserID = null;
		}
		LoginManager.pInstance.pChildID = string.Empty;
		LoginManager.pInstance.pParentInfo = null;
	}
	
	/// <summary>
	/// Displays the prompt message DB.
	/// </summary>
	/// <returns>
	/// The prompt message DB.
	/// </returns>
	/// <param name='inMessage'>
	/// In message.
	/// </param>
	/// <param name='inCallbackObj'>
	/// In callback object.
	/// </param>
	public static UiGenericDB ShowPromptMsgDB(string inMessage, GameObject inCallbackObj)
	{	
		// The dialog is kept in the static mGenericDB so OnPromptMsgDBClose can destroy it. A
		// second call replaces the reference to the first dialog.
		mGenericDB = (GameObject)GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
		mGenericDB.name = "UiSlideGenricDB";
		UiGenericDB genericDB = mGenericDB.GetComponent<UiGenericDB>();
		
        // Makes the dialog exclusive behind the mask texture; its OK and close messages go to
        // inCallbackObj.
        SetExclusive(genericDB, GameSettings.pInstance._MaskTexture);
		genericDB.SetButtonVisibility(false, false, true, true);
		genericDB._MessageObject = inCallbackObj;
		genericDB._OKMessage = "OnPromptMsgDBOK";
		genericDB._CloseMessage = "OnPromptMsgDBClose";
		genericDB.SetText(inMessage,false);
		return genericDB;
	}
	
	/// <summary>
	/// Raises the prompt message DB Close event.
	/// </summary>
	public void OnPromptMsgDBClose()
	{
		// Destroys the dialog, re-enables input, releases exclusivity and restores the social
		// icon.
		Destroy(mGenericDB);
		SetDisabled(false);
		
		// Releases the exclusive hold set in ShowPromptMsgDB.
		SetExclusive(null, null);
		SocialGameNetwork.ShowIcon(true);
	}
	
	/// <summary>
	/// Raises the prompt message DBOK event.
	/// </summary>
	public void OnPromptMsgDBOK()
	{
		// OK and close share one handler.
		OnPromptMsgDBClose();
	}

	public IEnumerator CheckAvatarDisplayName()
	{
		bool nameNotSaved = false;
		// The username screen appears only online, with a parent logged in, user info ready and an
		// empty display name.
		if(UtUtilities.IsConnectedToWWW() && LoginManager.pInstance.pIsParentLoggedIn)
		{
			UtDebug.Log (" ----------  ShowUsernameSelectionUI   ----------- username = " + UserInfo.pDisplayName);
				if(UserInfo.pIsReady && string.IsNullOrEmpty(UserInfo.pDisplayName))
				{
					UtDebug.LogWarning(">>>>>>>>>>>   INISTANTIATING  PfUiIsername <<<<<<<<<< ");
					GameObject uiUserNameSelect = Instantiate(RsResourceManager.LoadAssetFromResources("PfUiUsername")) as GameObject;
					UiUsernameMain usernameMain = (UiUsernameMain)uiUserNameSelect.GetComponent("UiUsernameMain");
					
					// hide close button
					UiItem closeBtn = usernameMain.FindItem("CloseBtn");
					closeBtn.SetVisibility(false);
					
					while(usernameMain.IsUsernameSelected() == false)
					{
						// Waits one frame per poll until the username screen reports a selection.
						yield return 0;
					}
					
					if(string.IsNullOrEmpty(UserInfo.pDisplayName))
					{
						UtDebug.LogWarning("***********BLASTER NAME WAS NOT SAVED***********");
						// If the name is still empty, the dialog's close loads the game scene
						// through OnDBClose instead of the code below.
						LoginManager.pInstance.ShowOkMessageDialog(_NoNameSavedTxt.GetLocalizedString(), "OnDBClose", gameObject);
						nameNotSaved = true;
					}
					
					Destroy(uiUserNameSelect);
				}
		}
		
		if(!nameNotSaved)
		{
			OnStartLoadingScreen();
			RsResourceManager.LoadLevel(_GameScene);
		}
	}
	
	private void ProcessDroidBackBtnClick()
	{
		// The quit prompt appears only when the title and its Play button are visible and no
		// exclusive UI is open, so a back press while a dialog is up does nothing.
		if(IsVisible() && mBtnPlay.IsVisible() && _GlobalExclusiveInt == null)
		{

			SocialGameNetwork.ShowIcon(false);
			UiGenericDB db = ShowPromptMsgDB("Do you want to quit the game ?", gameObject);
			// Switches the dialog to Yes and No. Yes quits; No closes through the shared close
			// handler.
			db.SetButtonVisibility(true, true, false, false);
			db._YesMessage = "OnQuitYes";
			db._NoMessage = "OnPromptMsgDBClose";
		}
	}

	public void OnQuitYes()
	{
		Application.Quit();
	}

	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(null);
		OnStartLoadingScreen();
		// Loads the game scene after the unsaved-name message is dismissed.
		RsResourceManager.LoadLevel(_GameScene);
	}

	public void OnIAPClosed()
	{
		UtDebug.Log("UiTitle: OnIAPClosed");
		// Returning from the upgrade popup re-enables and shows the title.
		enabled = true;
		SetVisibility(true);
		SetExclusive(null, null);

		if(GameSettings.pInstance.pIsFullVersion)
		{
			mBtnBuyFullVersion.SetVisibility(false);
			// After an upgrade, running this again grants every ride, since full-version checks
			// now include all rides.
			GetStoreItemsLockInfo();
		}
	}

	public void OnUIUpsellClosed()
	{
		enabled = true;
		SetVisibility(true);
		// Closing the upsell restores the more-games icon and releases exclusivity.
		ShowMoreGamesIcon(true);
		SetExclusive(null, null);
	}

	private void OnLoadingScreenDestroyed()
	{
		// Marks pending input as processed before the title becomes visible.
		MarkInputProcessed();
		SetVisibility(true);
	}
	
	private void OnStartLoadingScreen()
	{
		SetVisibility(false);
	}

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        // Each visibility change also toggles the social and more-games icons.
        SocialGameNetwork.ShowIcon(inVisible);
		ShowMoreGamesIcon(inVisible);
    }
}
