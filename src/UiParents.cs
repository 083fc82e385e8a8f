/*
 * Drives the parents' menu: each time it is enabled it redraws the login, registration and
 * child-selection controls from LoginManager state and the network status, and it recomputes the
 * coin total shown. Coins stored under the plain Coins key are moved under the logged-in user's
 * key in GameSettings pair data. The sync button sends the total to the web service, and the reply
 * either zeroes the stored value or re-enables syncing. Update waits out a shared static delay,
 * then once per visit fetches a monetization prompt, shows it every Frequency-th check and
 * afterwards requests one ad. Prompt dialogs call back by method name into OnPromptMsgDBOK or
 * OnPromptMsgDBClose, which act on the static last prompt.
 */
using System;
using UnityEngine;

public class UiParents : UiInterface
{
    public UiCycleOptions   _UiCycleOptions = null;
    public UiLessonSelection _UiLessonSelection = null;
    public UiNotificationNews _UiNotificationNews = null;
    public LocaleString     _NoNetworkForNews = new LocaleString("You need to be online to view the news");
    public AudioClip        _MenuMusic = null;
    public bool             _IsChartBoostMoreAppsShown = false;
    public LocaleString     _SyncInfoTxt = null;
    public LocaleString     _SyncErrMsg = new LocaleString("The coins could not be synced. Please try again.");

    private UiItem mBtnRegistration = null;
    private UiItem mBtnLogin = null;
    private UiItem mBtnLogout = null;
    private UiItem mWheelLoading = null;
    private UiItem mBtnBuyFullVersion = null;
    private UiItem mBtnSettings = null;
    private UiItem mBtnLessons = null;
    private UiItem mBtnNews = null;
    private UiItem mBtnBack = null;
    private UiItem mBtnSyncInfo = null;
    private UiItem mTxtPlayerName = null;
    private UiItem mBtnPlayerName = null;
    private UiItem mBtnGuestName = null;
    private UiItem mAniDropBackground = null;
    private UiItem mBtnAddPlayer = null;

    private UiItem mTxtProductVersion = null;

    private UiChildLogInMenu mChildSelectMenu = null;

    private UiItem mTxtCoins = null;
    private UiItem mBtnSync = null;

    /// <summary>
    /// False until Update has run the prompt step for this visit; OnEnable clears it, so one prompt
    /// check happens per visit.
    /// </summary>
    private bool mMsgShown = false;
    /// <summary>
    /// Static, so the count of prompt checks carries across instances; Update compares it against
    /// the prompt's Frequency.
    /// </summary>
    private static int mMsgCounter = 0;
    /// <summary>
    /// Static seconds accumulated by Update while visible; it is not reset in this class, so once
    /// it reaches mMsgDelayTime, later visits check for prompts at once.
    /// </summary>
    public static float mMsgDelay = 0.0f;
    public static float mMsgDelayTime = 0.0f;
    /// <summary>
    /// Last prompt fetched by Update; it is static because OnPromptMsgDBOK reads it after the
    /// dialog closes.
    /// </summary>
    private static PromptMsg mPromptMsg;

    /// <summary>
    /// Set once the ad has been requested for this visit, so Update asks only once.
    /// </summary>
    private bool mShowAd = false;

    /// <summary>
    /// Holds the most recently created prompt dialog so the close handlers can destroy it; a new
    /// dialog overwrites the reference.
    /// </summary>
    public static GameObject mGenericDB = null;

    public override void Initialize()
    {
        base.Initialize();

        // Items are found by name in the layout; ShowButtons at the end dereferences them, so each
        // name must resolve before the first call.
        mBtnRegistration = FindItem("BtnRegister");
        mBtnLogin = FindItem("BtnLogin");
        mBtnLogout = FindItem("BtnLogout");
        mWheelLoading = FindItem("AniWaitForLoad");
        mBtnBuyFullVersion = FindItem("BtnBuyFullVersion");
        mBtnSettings = FindItem("BtnSettings");
        mBtnLessons = FindItem("BtnLessons");
        mBtnNews = FindItem("BtnNews");
        mBtnBack = FindItem("BtnBack");
        mBtnSyncInfo = FindItem("BtnInfo");
        mTxtCoins = FindItem("TxtCoins");
        mBtnSync = FindItem("BtnSync");

        mTxtPlayerName = FindItem("TxtPlayerName");
        mBtnPlayerName = FindItem("BtnPlayerName");
        mAniDropBackground = FindItem("AniDropBackground");
        mBtnGuestName = FindItem("BtnGuestName");
        mBtnAddPlayer = FindItem("BtnAddPlayer");
        mTxtProductVersion = FindItem( "TxtProductVersion" );
        
		// The child list menu is a component on the same GameObject, not an item found by name.
		mChildSelectMenu = GetComponent<UiChildLogInMenu>();
        
        ShowButtons(true);
    }

    public override void Start()
    {
        base.Start();

        // Registers this instance so other interfaces reach it through ObjRefManager.
        ObjRefManager.pInstance._UiParents = this;

		// Set the product Version!
		if ( mTxtProductVersion != null )
			mTxtProductVersion.SetText( "V" + ProductConfig.pProductVersion + ProductConfig.pServerType );
    }

	/// <summary>
	/// Computes the coin total for display. When a user is logged in, coins under the plain Coins
	/// key are added, that key is zeroed, and the sum is stored under UserID + Coins. Example: 40
	/// from CreditsGained plus 10 under Coins gives 50 stored for the user and 0 left under Coins.
	/// </summary>
	public void UpdatedCreditsEarned()
    {
        int coins = CycleGameManager.CreditsGained();

        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {
            coins += GameSettings.pInstance.pPairData.GetIntValue("Coins", 0);
            GameSettings.pInstance.pPairData.SetValue("Coins", "0");
            GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "Coins", coins.ToString());
            GameSettings.pInstance.SavePairData();
        }

        mTxtCoins.SetText("" + coins);
        // Sync is offered only for a nonzero total and a logged-in parent who is not flagged
        // unauthorized; every other case disables it.
        if (coins != 0)
        {

            if (!LoginManager.pInstance.pIsParentLoggedIn || LoginManager.pInstance._IsUnauthorizedUser)
            {
                mBtnSync.SetDisabled(true);
            }
            else
            {
                mBtnSync.SetDisabled(false);
            }       
        }
        else mBtnSync.SetDisabled(true);
    }

    /// <summary>
    /// Runs on each return to this menu and redraws buttons and coins from the current login state.
    /// </summary>
    public void OnEnable()
    {
        ShowButtons( true );
        UpdatedCreditsEarned();
        SnChannel.SetGlobalVolumeReduction("VO_Pool", "VOChannel", GameSettings.pInstance._GlobalVolumeReduction);
        // Clears held input axes so a press carried over from the previous screen does not act
        // here.
        Input.ResetInputAxes();
        // Lets Update check for a prompt and show the ad again on each new visit.
        mMsgShown = false;
        mShowAd = false;
    }

    public override void SetVisibility( bool t )
    {
        base.SetVisibility( t );

        if ( t == true )
        {
            // The rate-this-app check runs every time the menu becomes visible.
            GameSettings.pInstance.ShowRateThisApp();
        }
        SetBuyBtnVisibility();        
    }

    public void SetBuyBtnVisibility()
    {
        // Hidden once the full version is owned.
        mBtnBuyFullVersion.SetVisibility(!GameSettings.pInstance.pIsFullVersion);
    }

    public override void Update()
    {
        // The prompt step runs only while visible and with no exclusive interface active;
        // otherwise both the step and the delay wait.
        if (!mMsgShown && IsVisible() && _GlobalExclusiveInt == null)
        {
            // Until the shared delay reaches mMsgDelayTime, frame time accumulates instead.
            if (mMsgDelay >= mMsgDelayTime)
            {
                mPromptMsg = MonetizationData.GetMonetizationMessagePrompt();

                if (mPromptMsg != null)
                {
                    UtDebug.Log("mMsgCounter = " + mMsgCounter + " mMsgFrequency = " + mPromptMsg.Frequency);
                    // The prompt shows on checks whose counter is a multiple of Frequency; with
                    // Frequency 3 it shows on checks 0, 3 and 6 and skips the rest.
                    if (mMsgCounter % mPromptMsg.Frequency == 0)
                    {
                        // A register prompt is skipped when a remembered user name exists or a
                        // user is already logged in.
                        if (mPromptMsg.actionType == PromptMessageAction.REGISTER)
                        {
                            if (!PlayerPrefs.HasKey("REM_USER_NAME"))
                            {
                                if (UserInfo.pInstance == null || UserInfo.pInstance.UserID == null)
                                {
                                    ShowPromptMsgDB(mPromptMsg.message, gameObject);
                                }
                            }
                        }
                        else if (mPromptMsg.actionType == PromptMessageAction.UPGRADE_PRODUCT)
                        {
                            // An upgrade prompt is skipped when everything in the store has been
                            // bought.
                            if (GameSettings.pInstance.pAllPurchasedInStore)
                            {
                                UtDebug.Log("all items purchased");
                            }
                            else
                            {
                                ShowPromptMsgDB(mPromptMsg.message, gameObject);
                            }
                        }
                        else
                        {
                            ShowPromptMsgDB(mPromptMsg.message, gameObject);
                        }
                    }
                }
                else
                {
                    UtDebug.Log("PromptMsg is null");
                }

                // Marked shown and counted even when nothing was displayed, so skipped checks
                // still advance the Frequency cycle.
                mMsgShown = true;
                mMsgCounter++;
            }
            else
            {
                mMsgDelay += Time.deltaTime;
            }
        }

        // The ad request waits for the prompt step, so any prompt dialog comes first; it is sent
        // once per visit.
        if (mMsgShown && !mShowAd && AdManager.pInstance != null && IsVisible() && _GlobalExclusiveInt == null)
        {
            AdManager.pInstance.ShowAd(AdEventType.MRECT, AdOption.NETWORK_NATIVE);
            mShowAd = true;
        }

        base.Update();
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        // Child entries are matched by the ChildItem_ prefix that PopulateChildList puts on each
        // clone's name.
        if (item.GetName().Contains("ChildItem_"))
        {   
            mTxtPlayerName.SetText(item.GetText());
            ToggleChildMenu();
            // LoginChild reads the menu's selected item, not the clicked one.
            LoginChild();
        }
 
        else if (item == mBtnLogin)
        {
            // Hides this menu before the title shows the registration prompt, then passes this
            // menu to the register interface as its master.
            Show(false);
            ObjRefManager.pInstance._UiTitle.PromptRegistration(true, false);
            RegisterUI(this);
        }
        else if (item == mBtnLogout)
        {
            // Clearing user info first makes the following coin refresh take the no-user path, and
            // ShowButtons then shows the logged-out controls.
            UiTitle.ResetUserInfo();
            CommonInventoryData.Destroy();
            GameSettings.pInstance.InitUserBasedPersistanceData();
            UpdatedCreditsEarned();
            ShowButtons( true );
        }
        else if (item == mBtnRegistration)
        {
            ObjRefManager.pInstance._UiTitle.PromptRegistration(true, true);
            RegisterUI(this);
        }
        else if (item == mBtnBuyFullVersion)
        {

            UtDebug.Log("InApp");
            KAUiUpgrade.pInstance.PopUp(this.gameObject);
        }
        
       
        // This check is separate from the chain above; the remaining branches form a second
        // else-if chain starting here.
        if (item == mBtnSync)
            {
                if (UtUtilities.IsConnectedToWWW())
                {
                    // The loading wheel blocks interaction until ServiceEventHandler gets the
                    // reply.
                    ShowLoadingGears(true);
                    // Sends the stored total that is on display: CreditsGained reads the user's key,
                    // where UpdatedCreditsEarned folded the guest coins in.
                    int coins = CycleGameManager.CreditsGained();
                    AddMoney(coins);
                    // Disabled so the same total is not sent twice; only an ERROR reply re-enables
                    // it.
                    mBtnSync.SetDisabled(true);

                    AnalyticAgent.LogEvent("Coins Synced");
                }
                else
                {
                    // When offline, nothing is sent and the sync button stays enabled.
                    UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
                    
                }


            }

        else if (item == mBtnSyncInfo)
        {
            AnalyticAgent.LogEvent("Help Selected", "Location:Coins Transfer Info Screen");
            GameSettings.pInstance.ShowOkMessageDialog(_SyncInfoTxt.GetLocalizedString(), "OnDBClose", gameObject);
        }
        else if (item == mBtnSettings)
        {
            AnalyticAgent.LogScreenEvent("Options Menu");
            if (_UiCycleOptions != null)
            {
                _UiCycleOptions.enabled = true;
            }
        }
        else if (item == mBtnLessons)
        {
            AnalyticAgent.LogScreenEvent("Lesson Selection Menu");
            // Lesson selection opens only once the lesson data reports ready.
            if (_UiLessonSelection != null && UiCycleLessonMB.pInstance.pIsReady)
            {
                _UiLessonSelection.enabled = true;
            }
            else
            {
                UtDebug.Log("check the instance of chapter selection and lessonMB");
            }
        }
        else if (item == mBtnNews)
        {
            if (UtUtilities.IsConnectedToWWW())
            {
                if (_UiNotificationNews != null)
                {
                    AnalyticAgent.LogScreenEvent("News");
                    _UiNotificationNews.enabled = true;
                    // Opening the news clears the notifications flag.
                    GameSettings.pInstance.pNotifcationsAvailable = false;
                    
                }           

            }
            else
            {
                UtDebug.Log("Couldn't connect to the server");
                GameSettings.pInstance.ShowOkMessageDialog(_NoNetworkForNews.GetLocalizedString(), "OnDBClose", gameObject);
            }
            
        }
        else if (item == mBtnPlayerName)
        {
            ToggleChildMenu();
        }
        else if (item == mBtnBack)
        {
            GoBack();
        }
        else if (item == mBtnAddPlayer)
        {
            // Hides this menu and hands control to the authorize interface for adding a player.
            SetVisibility(false);
            ObjRefManager.pInstance._UiAuthorize.enabled = true;
            ObjRefManager.pInstance._UiAuthorize.SetVisibility(true);
        }
        
    }

    /// <summary>
    /// Toggles the child list and its backdrop separately; PopulateChildList leaves both hidden, so
    /// they stay in step.
    /// </summary>
    private void ToggleChildMenu()
    {
        mChildSelectMenu.SetVisibility(!mChildSelectMenu.IsVisible());
        mAniDropBackground.SetVisibility(!mAniDropBackground.IsVisible());
    }


    /// <summary>
    /// Does nothing when no register interface is referenced; otherwise hides this menu and passes
    /// master to it through SetMasterDB.
    /// </summary>
    public void RegisterUI(UiInterface master)
    {
        if (ObjRefManager.pInstance._UiRegister != null)
        {
            Show(false);
            ObjRefManager.pInstance._UiRegister.SetMasterDB(master);
        }
    }

    /// <summary>
    /// Shows or hides the buttons together with the menu, and refreshes coins only when showing.
    /// </summary>
    public override void Show( bool t )
    {
        base.Show( t );

        ShowButtons(t);
        
        if ( t == true )
        {
            UpdatedCreditsEarned();
        }
    }

    /// <summary>
    /// Settings and Back follow isVisible in every case. Online, the account controls follow login
    /// state; offline, the account and child controls are hidden and adding a player is disabled.
    /// </summary>
    public void ShowButtons( bool isVisible )
    {
        mBtnSettings.SetVisibility( isVisible );
        mBtnBack.SetVisibility( isVisible );

        if (UtUtilities.IsConnectedToWWW() == true)
        {
            mBtnRegistration.SetVisibility( isVisible );
            mBtnLogin.SetVisibility( isVisible ? !LoginManager.pInstance.pIsParentLoggedIn : false );
            mBtnLogout.SetVisibility( isVisible ? LoginManager.pInstance.pIsParentLoggedIn : false );
            mBtnAddPlayer.SetVisibility(isVisible);

            // Cleared before PopulateChildList duplicates the template again, so repeated calls do
            // not stack entries.
            mChildSelectMenu.ClearItems();
            if ( LoginManager.pInstance.pIsParentLoggedIn == true )
            {
                PopulateChildList();
                mTxtPlayerName.SetVisibility( true );
                mBtnPlayerName.SetVisibility( true );
                mBtnGuestName.SetVisibility(false);

                if (LoginManager.pInstance._IsUnauthorizedUser)
                {
                    mBtnSync.SetDisabled(true);
                    mBtnAddPlayer.SetDisabled(true);
                }
                else
                {
                    // Adding a player is allowed while fewer than six children are listed: five
                    // children enable it, six disable it.
                    mBtnAddPlayer.SetDisabled(mChildSelectMenu.GetNumItems() < 6 ? false : true);
                    mBtnSync.SetDisabled(false);
                }
            }
                else 
                {
               
                
                mTxtPlayerName.SetVisibility(false);
                mBtnPlayerName.SetVisibility(false);
                mBtnGuestName.SetVisibility(true);
                // The guest label is written into the guest button's first child item.
                mBtnGuestName.FindChildItemAt(0).SetText("Guest");
                mBtnGuestName.SetVisibility(true);
                mBtnSync.SetDisabled(true);
                mBtnAddPlayer.SetDisabled(true);
            }
        }
        else
        {
            mBtnRegistration.SetVisibility( false );
            mBtnLogin.SetVisibility( false);
            mBtnLogout.SetVisibility( false);
            mChildSelectMenu.ClearItems();
            mTxtPlayerName.SetVisibility( false );
            mBtnPlayerName.SetVisibility( false );
            mBtnGuestName.SetVisibility( false );
            mBtnAddPlayer.SetDisabled(true);
        }
    }

    /// <summary>
    /// Builds one menu entry per child from the template and marks the first child as current,
    /// then, for authorized users, selects the last-played child. The list and its backdrop both
    /// end hidden.
    /// </summary>
    private void PopulateChildList()
    {   
        mTxtPlayerName.SetText( string.Empty );
        bool isFirstSet = false;

        if (LoginManager.pInstance.pParentInfo.ChildList != null)
        {
            foreach (UserLoginInfo child in LoginManager.pInstance.pParentInfo.ChildList )
            {
                UiItem clone = DuplicateItem( "TemplateName" );
                string userName = child.UserName;
                // Only the displayed text is cut to 15 characters; a 20-character name shows its
                // first 15.
                if ( userName.Length > 15 )
                {
                    userName = userName.Substring(0, 15);
                }
                clone.SetText( userName );
                // The item name keeps the full user name, which SetSelectedChild looks up.
                clone.SetName( "ChildItem_" + child.UserName );
                clone.SetVisibility( true );
                clone.SetInteractive( true );

                ChildData data = new ChildData();
                data._Info = child;
                clone.SetUserData( data );

                mChildSelectMenu.AddItem( clone );
                

                // pChildID is set from the first child only; the later last-played selection
                // changes the menu selection and label but not pChildID.
                if ( isFirstSet == false )
                {
                    LoginManager.pInstance.pChildID = data._Info.UserID; 
                    mTxtPlayerName.SetText(userName);
                    
                    isFirstSet = true;
                }
            }

            if (!LoginManager.pInstance._IsUnauthorizedUser)
            {
                string lastPlayedChild = LoginManager.pInstance.GetLastPlayedChildName();

                if (lastPlayedChild == string.Empty && LoginManager.pInstance.pParentInfo.ChildList.Length > 0)
                {
                    // With no last-played name the first child is used, when there is one.
                    lastPlayedChild = LoginManager.pInstance.pParentInfo.ChildList[0].UserName;
                }
                // A name with no matching item leaves the selection unchanged.
                SetSelectedChild(lastPlayedChild);

                UpdatedCreditsEarned();
            }

        }
        
        mAniDropBackground.SetVisibility(false);
        mChildSelectMenu.SetVisibility(false);
        
    }

    public void SetSelectedChild(string s)
    {
        // Looks up by full user name; the label gets the item's text, which may be the
        // 15-character cut.
        UiItem childItem = mChildSelectMenu.FindItem("ChildItem_" + s);
        
        if (childItem != null)
        {
            mChildSelectMenu.SetSelectedItem(childItem);
            mTxtPlayerName.SetText(childItem.GetText());
        }
    }


    /// <summary>
    /// Static so Update can open the dialog without an instance. The dialog becomes exclusive over
    /// a mask and is told which methods to call on inCallbackObj for OK and Close.
    /// </summary>
    public static void ShowPromptMsgDB(string inMessage, GameObject inCallbackObj)
    {
        mGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        mGenericDB.name = "MadSlides";
        UiGenericDB uiGenericDB = mGenericDB.GetComponent<UiGenericDB>();
        SetExclusive(uiGenericDB, GameSettings.pInstance._MaskTexture);

        uiGenericDB.SetButtonVisibility(false, false, true, true);
        uiGenericDB._MessageObject = inCallbackObj;
        uiGenericDB._OKMessage = "OnPromptMsgDBOK";
        uiGenericDB._CloseMessage = "OnPromptMsgDBClose";
        uiGenericDB.SetText(inMessage, false);
    }

    /// <summary>
    /// Destroys the dialog, re-enables this menu and clears the exclusive interface.
    /// </summary>
    public void OnPromptMsgDBClose()
    {
        Destroy(mGenericDB);
        SetDisabled(false);
        SetExclusive(null, null);
    }

    /// <summary>
    /// Closes the dialog first, then acts on the last prompt fetched by Update; external-link and
    /// rate-app prompts open the prompt's action string as a URL.
    /// </summary>
    public void OnPromptMsgDBOK()
    {
		OnPromptMsgDBClose();

        if (mPromptMsg != null)
        {

            AnalyticAgent.LogEvent( "Monetization Msg", "Type : " + mPromptMsg.actionType.ToString() );
            
            if (mPromptMsg.actionType == PromptMessageAction.EXTERNAL_LINK)
            {
                UnityEngine.Application.OpenURL(mPromptMsg.action);
            }
            
            else if (mPromptMsg.actionType == PromptMessageAction.REGISTER)
            {
                if (!PlayerPrefs.HasKey("REM_USER_NAME"))
                {
                    ObjRefManager.pInstance._UiTitle.PromptRegistration(true, true);
                    RegisterUI(this);
                }
            }      
            else if (mPromptMsg.actionType == PromptMessageAction.UPGRADE_PRODUCT)
                KAUiUpgrade.pInstance.PopUp(gameObject);
            else if(mPromptMsg.actionType == PromptMessageAction.RATE_APP)
            {
                UnityEngine.Application.OpenURL(mPromptMsg.action);
            }
        else
        {
            Debug.LogError("Invalid Action Type!!!");
        }
            
        }
        
    }

    /// <summary>
    /// After the purchase screen closes, the title refreshes store lock info if the full version is
    /// now owned. This menu is then re-enabled and shown, which also refreshes the buy button, and
    /// exclusivity is cleared.
    /// </summary>
    public void OnIAPClosed()
    {
        UtDebug.Log( "UiParents: OnIAPClosed" );
        if ( GameSettings.pInstance.pIsFullVersion )
        {
            ObjRefManager.pInstance._UiTitle.GetStoreItemsLockInfo();
        }
        enabled = true;

        SetVisibility(true);
        SetExclusive(null, null);
    }


    /// <summary>
    /// Disables this component and re-enables the title interface, which returns the player there.
    /// </summary>
    private void GoBack()
    {
        mAniDropBackground.SetVisibility(false);
        enabled = false;
        ObjRefManager.pInstance._UiTitle.enabled = true;
        SocialGameNetwork.ShowIcon(true);

        AnalyticAgent.LogScreenEvent("Title");
    }

    private void AddMoney(int money)
    {
        // The reply arrives in ServiceEventHandler.
        WsWebService.SetGameCurrency(money, new WsServiceEventHandler(ServiceEventHandler), null);
        

    }

    private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // Only currency replies are handled; other events, such as progress, fall through the
        // switch.
        if (inType != WsServiceType.SET_GAME_CURRENCY) return;

        switch (inEvent)
        {
            case WsServiceEvent.COMPLETE:

                // On success the shown total and the user's stored coins become zero, and the sync
                // button stays disabled.
                mTxtCoins.SetText("" + 0);
                //Save 0 to coin of the this user because we have sent over coin value
                if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                {
                    GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "Coins", "0");
                    GameSettings.pInstance.SavePairData();
                }

                ShowLoadingGears(false);
                break;

            case WsServiceEvent.ERROR:
                UtDebug.LogError("WEB SERVICE CALL SetGameCurrency FAILED!!!");
                // On failure the stored total is shown again, sync is re-enabled and an error
                // dialog opens.
                mTxtCoins.SetText("" + CycleGameManager.CreditsGained());
                mBtnSync.SetDisabled(false);
                ShowLoadingGears(false);

                GameSettings.pInstance.ShowOkMessageDialog(_SyncErrMsg._Text, "OnDBClose", gameObject);
                break;


        }

    }
    
    
    
    // -----------------------   Loading Mechanic --------------

    public void ShowLoadingGears(bool visible)
    {
        // Interaction is off exactly while the loading wheel shows.
        SetInteractive(!visible);
        mWheelLoading.SetVisibility(visible);
    }

    

    // ------------------ Database Stuff -------------
    public void OnDBClose()
    {
        GameSettings.DestroyGenericDB();
    }

    public void LoginChild()
    {
        // Current user info is destroyed before the selected child's login is requested, so coin
        // lookups no longer use the previous user.
        UserInfo.Destroy();

        UiItem item = mChildSelectMenu.GetSelectedItem();
        ChildData data = ( ChildData )item.GetUserData();

        LoginManager.pInstance.LoginChild( LoginManager.pInstance.pParentInfo.ApiToken
                                , data._Info.UserID
                                , LoginManager.pInstance.pLocale
                                , data._Info.UserID
                                , gameObject);

    }


    /// <summary>
    /// Refreshes coins once user info has loaded, so the per-user coin key is used.
    /// </summary>
    private void OnServiceEvent_GetUserInfo_Complete()
    {
        UtDebug.LogWarning("UiParents ........ GetUserInfo_Complete");
        UpdatedCreditsEarned();
    }
    
}
