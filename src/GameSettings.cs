using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSettings : MonoBehaviour
{
	//Chart boost id's
	public const string _ChartBoostAppID = "YOUR_CHARTBOOST_APP_ID";
	public const string _ChartBoostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	public const string LOCALYTICS_API_KEY = "YOUR_LOCALYTICS_API_KEY"; 
	
	public const string PAYOUT_PREFS_KEY = "Coins";
	
	public const string _RateURL = "com.LanvaNo.PSMadSlideFree";
	
	public int _NumImagesInFreeVersion = 10;
	public int _NumImages = 10;
	
	private bool mIsFullVersion;
	
	private bool mIAPInitialized=false;
	
	public bool _IsPairDataReady=false;
	public int _PairDataID		= 54321;
	public int _PairDataStickerBook = 54322;
	public int _MaxCharsInPairData = 2000;
	
	public float _GlobalVolumeReduction = 0.8f;
	public float _MusicVolumeDuringEvents = 0.25f;
	public float _SmallScrnWidthLimit = 480f;
	public float _SmallScrnHeightLimit = 320f;

	public int[] _DefaultAwardedItems = null; //items that are given to the user when user joins

	public Texture2D _MaskTexture = null;	
	private ErrorType mError = ErrorType.SUCCESS;
	
	public int _RateCount = 4;
	public int _RateHours = 24;
	
	public LocaleString _RateTitle   = new LocaleString("Having Fun!!!");						
    public LocaleString _RateMsg     = new LocaleString("If you enjoyed playing this game, would you mind taking a moment to rate it?");
    public LocaleString _YesMsg      = new LocaleString("Rate It Now");
    public LocaleString _NotNowMsg   = new LocaleString("Remind Me Later ");
    public LocaleString _NeverMsg    = new LocaleString("Never");
    
    public LocaleString _StoragePermissionDeniedText = new LocaleString("Permission to access photos, media and files is required to play the game.");
    
    public LocaleString _ProductUpdateMustUpgrade = new LocaleString(" You need to update the game in order to play");
    public LocaleString _ProductUpdateUpgradeRecommended = new LocaleString(" You need to update the game in order to play");
    public LocaleString _NoNetworkTitleMsg = new LocaleString("Connection Error!");
    public LocaleString _NoNetworkMsg = new LocaleString("No internet connection detected.");
    public LocaleString _StoreUnavailableMsg = new LocaleString("Store Unavailable, try later.");
    
    bool mNotificationsAvailable = false;
    bool mSkipToNewsPage = false;
	
	PairData mPairData = null;
	
	bool mAllPurchasedInStore = false;
	
	private static GameSettings mInstance = null;
	
	[System.NonSerialized]
	public int _TrackRandomCount=0;//keeps track of next track to be played for non full version
	
	private bool mShowRateThisApp = false;
	

    private List<int> mLockedTrackList = new List<int>();
	
	private  List<int> mUnlockedTrackList = new List<int>();
	
	public  int _CurrentSlideNum=1;
	public  int _NextSlideNum=2;
	
	
	private void Awake()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void Start()
	{
		// Google Cloud to messaging stuff
		NtNotificationManager.pNotificationReceievedHandler += NotificationReceivedHandler;
		NtNotificationManager.pNotificationErrorHandler += NotificationErrorHandler;
		NtNotificationManager.RegisterAppInstall();

        if(Application.platform == RuntimePlatform.Android)
		{
            RequestStoragePermission();
        }
        else
        {
            Initialize();
        }
	}
    
    void Initialize()
    {
        PairData.Load(_PairDataID, new PairDataEventHandler(PairDataLoaded));
		
		ChartBoostWrapper.Init(_ChartBoostAppID, _ChartBoostAppSignature);
    }
	
	public bool pIsFullVersion
    {
        get 
		{ 
			return mIsFullVersion; 
		}
        set 
		{ 
			mIsFullVersion = value;
			
			PlayerPrefs.SetString("FULL_VERSION",value.ToString());
			SavePairData();
			
			mAllPurchasedInStore = mIsFullVersion;
			
			UtDebug.Log("mIsFullVersion = "+mIsFullVersion);
			
			InitLockedUnlockedTracks();
		}
    }
	
	public ErrorType pError
    {
        get { return mError; }
    }
	
	
	public bool pNotifcationsAvailable
	{
		get{ return mNotificationsAvailable;}
		set{mNotificationsAvailable=value;}
	}
	
	
	public bool pSkipToNewsPage
	{
		get{ return mSkipToNewsPage;}
		set{mSkipToNewsPage=value;}
	}
	
	public PairData pPairData
	{
		get{return mPairData;}
	}
	
	
	
	public bool pAllPurchasedInStore
	{
		get { return mAllPurchasedInStore; }
		set { mAllPurchasedInStore = value;}
	}
	

	
	public static GameSettings pInstance
	{
		get{ return mInstance;}
	}
	
	public List<int> pLockedTrackList
	{
		get{return mLockedTrackList;}
	}
	
	public List<int> pUnlockedTrackList
	{
		get{return mUnlockedTrackList;}
	}

	
	public void NotificationReceivedHandler( NtNotification notification )
	{
		UtDebug.Log( "Notification received : message = " + notification.mAlertText );
		mNotificationsAvailable = true;
	}


	public void NotificationErrorHandler( object error )
	{
		UtDebug.Log( "Notification error = " + error );
	}
	

	public void PairDataLoaded(PairData pData, object inUserData)
    {
        mPairData = pData;
		_IsPairDataReady = true;
		
		if(pData == null)
		{
			UtDebug.LogError("PairData is null");
		}

		mIsFullVersion = bool.Parse(PlayerPrefs.GetString("FULL_VERSION", false.ToString()));
		
		mAllPurchasedInStore = mIsFullVersion;
		
		UtDebug.Log("PairDataLoaded: is full version "+mIsFullVersion);
		
    }
	
	public void SavePairData()
	{
		PairData.Save(_PairDataID);			
	}
	
	public void Update()
	{
		if(!mCheckedProductVersion && ProductConfig.pIsReady && UtUtilities.IsConnectedToWWW())
		{	
			UtDebug.Log("checking the product version");
        	CheckProductVersion();		
			mCheckedProductVersion = true; 		
		}
		
		if (_WaitingForUserInfo && LoginManager.pInstance.pIsParentLoggedIn && UserInfo.pIsReady)
		{
			_WaitingForUserInfo = false;
			
			if(!IsRegBonusRewarded())
			{
				AdManager.pInstance.ShowAd(AdEventType.RegisterReward, AdOption.DefaultToInternalAd);
				
				ObjRefManager.pInstance._UiTitle.PlayGame();
			}
			else
			{
				ObjRefManager.pInstance._UiTitle.PlayGame();
			}
		}
		
		
		if(CycleGameManager.pInstance != null && pStartGameTimer){
			mTimeSpentInGame += Time.deltaTime;
		}


		if(IAPManager.pInstance!=null && !pInstance.pIsFullVersion && !mIAPInitialized && _IsPairDataReady)
		{		
			mIAPInitialized = true;//only once
			IAPManager.pInstance.IAPInit(IAPManager.pInstance.pIAPStrings);
		}
	}
	
	public string GetBucketedTime(float inTime)
	{
		string time = string.Empty;
		int bucketInd = -1;
		
		if(_BucketedTimeLimits.Length > 0)
		{	
			for(int i=0;i< _BucketedTimeLimits.Length;i++)
			{
				if(inTime <= _BucketedTimeLimits[i])
				{
					bucketInd = i;
					break;
				}
			}
			
			if(bucketInd == -1)
			{
				time = _BucketedTimeLimits[_BucketedTimeLimits.Length - 1]+ "+m";
			}
			else if(bucketInd == 0)
			{
				time = "0-" + _BucketedTimeLimits[bucketInd] + "m";
			}
			else
			{
				time = _BucketedTimeLimits[bucketInd-1]+"-"+_BucketedTimeLimits[bucketInd]+"m";
			}
		}
		else
		{
			UtDebug.Log("Bucketed Time Limits are not given");
		}
			
		return time;
	}
	
	
	
	void CheckProductVersion()
	{
		WsWebService.CheckProductVersionV2(ProductConfig.pProductVersion, 
							   			   UtUtilities.GetLocaleLanguage(), 
							   			  new WsServiceEventHandler(ServiceEventHandler), null);
	}

	
	public bool	pIsCheckProductVersionComplete = false;
	bool mCheckedProductVersion = false;

	
	
	static GameObject mGenericDB = null;
	static UiGenericDB mGenericDBScript = null;
	
	
	public void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if(inType == WsServiceType.CHECK_PRODUCT_VERSION_V2)
        {
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					VersionStatus versionStatus = (VersionStatus)((int)inObject);
					UtDebug.Log(" Status : " + versionStatus);
					
					if(versionStatus == VersionStatus.MustUpgrade)
					{
						mError = ErrorType.MUST_UPGRADE;
						ShowUpgradeMsg();						
					}
					else if(versionStatus == VersionStatus.UpgradeRecommended)
					{
						mError = ErrorType.UPGRADE_RECOMMENDED;
						ShowUpgradeMsg();
					}
					else if(versionStatus == VersionStatus.UnknownVersion)
					{
						Debug.LogError("this is UnknownVersion");
						pIsCheckProductVersionComplete = true;
					}
					else 
					{
						pIsCheckProductVersionComplete = true;
					}
				
					break;
				}
				case WsServiceEvent.ERROR:
				{
					Debug.LogError("error.......Product version check failed !!");
					pIsCheckProductVersionComplete = true;
					break;
				}
			}            
        }
    }

	
	public void ShowUpgradeMsg()
    {
		UtDebug.Log("Product Upgrade message = "+mError);
		
        if (mError == ErrorType.MUST_UPGRADE)
        {  
            if (Application.isEditor)
            {
                 ShowOkMessageDialog(_ProductUpdateMustUpgrade.GetLocalizedString(),
                                             "OnPromptMsgDBClose",
                                             gameObject);
            }
            else
            {
                 ShowOkMessageDialog(_ProductUpdateMustUpgrade.GetLocalizedString(),
                                             "OnQuitYes",
                                             gameObject);
            }
        }
        else if (mError == ErrorType.UPGRADE_RECOMMENDED)
        {
            ShowOkMessageDialog(_ProductUpdateUpgradeRecommended.GetLocalizedString(),
		                        "OnPromptMsgDBClose",
		                        gameObject);
        }
    }
	
	public void OnPromptMsgDBClose()
    {
        DestroyGenericDB();
		pIsCheckProductVersionComplete = true;
    }
	
	public void OnQuitYes()
    {
        if (mError == ErrorType.MUST_UPGRADE)
		{
			Application.OpenURL("market://details?id="+_RateURL);
		}
		Application.Quit();
    }

      
	public void ShowRateThisApp()
	{
		if(!mShowRateThisApp)
		{
			mShowRateThisApp = true;
#if (!UNITY_EDITOR && UNITY_ANDROID)
			EtceteraAndroid.askForReview(_RateCount, _RateHours, _RateHours, _RateTitle.GetLocalizedString(), _RateMsg.GetLocalizedString(), false);
#endif			
		}
		
	}
	

	public void InitUserBasedPersistanceData()
    {
		ProductData.ReInit();
		CommonInventoryDataOffline.ReInit();		
		UpdateDefaultAwardedItems();
               
    }
	
	public void UpdateDefaultAwardedItems()
	{
	}
	
	
	public void MuteSFXs(bool mute)
    {
        SnChannel.MutePool("SFX_Pool", mute);
        SnChannel.MutePool("DEFAULT_POOL", mute);
        SnChannel.MutePool("VO_Pool", mute);
        SnChannel.MutePool("SFXAnimals_Pool", mute);
    }

    public void MuteSounds(bool mute)
    {
        SnChannel.MutePool("Music_Pool", mute);
    }
	
	public void InitLockedUnlockedTracks()
	{
		if(IAPStoreData.pIsReady)
		{
			mUnlockedTrackList.Clear();
			mLockedTrackList.Clear();
			
			IAPItemData[] themeItemData = IAPStoreData.GetItemsForCategory("ThemeData");
			
			if(SubscriptionInfo.pIsMember)
			{
				for(int i=0;i<themeItemData.Length;i++)
				{
					if(IsItemAvailable(int.Parse(themeItemData[i]._ItemID)))
					{
						mUnlockedTrackList.Add(int.Parse(themeItemData[i]._ItemID));
					}
					else
					{	
						mLockedTrackList.Add(int.Parse(themeItemData[i]._ItemID));
					}
				}
			}
			else
			{
				//for free user only free trach should be unlocked
				mUnlockedTrackList.Add(int.Parse(themeItemData[0]._ItemID));
			}
			
			UtUtilities.Shuffle(mUnlockedTrackList);
			UtUtilities.Shuffle(mLockedTrackList);
			
			_TrackRandomCount=0;
		}
		
	}
	
	
	public static bool IsItemAvailable(int inItemID)//can be used by game scripts to know whether an item is purchased
	{
		bool isPurchased = false;
		
		if(pInstance.pIsFullVersion)
		{
			isPurchased = true;
		}
		else
		{
			isPurchased = (CommonInventoryDataOffline.pInstance.IsItemPurchased(""+inItemID) || 
								CommonInventoryDataOffline.pInstance.FindItem(inItemID) != null);
		}
		
		return isPurchased;
	}
	
	public bool ProcessUnlockNextTheme()
	{
		
		if(mLockedTrackList.Count > 0)
		{
			int nexUnlockItemId = -1;
			for(int i=0;i<mLockedTrackList.Count;i++)
			{
				if(IsItemAvailable(mLockedTrackList[i]))
				{
					nexUnlockItemId = mLockedTrackList[i];				
				}
			}
			
			if(nexUnlockItemId != -1)
			{
				mLockedTrackList.Remove (nexUnlockItemId);
				mUnlockedTrackList.Add (nexUnlockItemId);
				
				if(CommonInventoryDataOffline.pInstance.FindItem(nexUnlockItemId) == null)
				{
					CommonInventoryDataOffline.pInstance.AddItem(nexUnlockItemId, true);
				}
				
				return true;
			}
		}
		return false;//means no locked item exist (eg: in full version)
	}
	
	public bool IsSlideControlEnabled()
	{
		return bool.Parse(pInstance.pPairData.GetStringValue("SLIDE_CONTROL_ENABLED", bool.FalseString));
	}
   
	public bool IsSmallScreenDevice()
	{
		if(Screen.width <= _SmallScrnWidthLimit && Screen.height <= _SmallScrnHeightLimit)
		{
			return true;
		}
		return false;
	}
    
	
	public void AddGems(int gems)
	{
		int gemCount = mPairData.GetIntValue("GEMCOUNT",0);
		gemCount += gems;
		
		mPairData.SetValue("GEMCOUNT", gemCount.ToString());
		
		SavePairData();
	}
	
	
	public void GiveRegisterReward(PlayHaven.Reward reward)
	{
		UtDebug.LogWarning("OnRewardGiven......  REWARD : name = " + reward.name + ",   qnty = " + reward.quantity );
		
		if(reward.name == "rewardcoins" && UserInfo.pInstance!=null && UserInfo.pInstance.UserID!=null)
		{	
			PlayerPrefs.SetInt(LoginManager.pInstance.pUserName+"REG_BONUS", 1);	
			
			int coinCount = mPairData.GetIntValue(UserInfo.pInstance.UserID+PAYOUT_PREFS_KEY,0);
			//add regbonus...
			
			coinCount += reward.quantity;
			
			mPairData.SetValue(UserInfo.pInstance.UserID+PAYOUT_PREFS_KEY, coinCount.ToString());	
			
			SavePairData();
		}
		
		if(reward.name == "rewardgems")
		{	
			AddGems(reward.quantity);
		}
	}

	
	
	public bool IsRegBonusRewarded()
	{
		UtDebug.Log("IsRegBonusRewarded.... check "+LoginManager.pInstance.pUserName+"REG_PARENT ("+PlayerPrefs.GetInt(LoginManager.pInstance.pUserName+"REG_PARENT")+") == 1");
		if(LoginManager.pInstance.pUserName!=null && 
			PlayerPrefs.GetInt(LoginManager.pInstance.pUserName+"REG_PARENT")==1 
			&& UserInfo.pInstance!=null//bonus given only for registered user with parent's PIN
			&& PlayerPrefs.GetInt(LoginManager.pInstance.pUserName+"REG_BONUS") != 1)
		{
			return false;			
		}
		
		return true;
	}

	
	public void ShowOkMessageDialog(string displayMsg, string okMsg, GameObject messageObject)
	{
		mGenericDB = (GameObject)Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        mGenericDB.name = "PfUiGenericDB";

        mGenericDBScript = mGenericDB.GetComponent<UiGenericDB>();
		UiInterface.SetExclusive(mGenericDBScript, _MaskTexture);
		mGenericDBScript.SetText(displayMsg,false);
        mGenericDBScript._MessageObject = messageObject;
        mGenericDBScript.SetButtonVisibility(false, false, true, false);
        mGenericDBScript._OKMessage = okMsg;
	}
	
	public static void DestroyGenericDB()
	{
		Destroy(mGenericDB);
        UiInterface.SetExclusive(null, null);
	}

      
    public bool pStartGameTimer = false;
    private float mTimeSpentInGame = 0;
    public float pTimeSpentInGame {
        get { return mTimeSpentInGame; }
        set { mTimeSpentInGame = value; }
    }
	
	public bool pCheckedProductVersion
	{
		get { return mCheckedProductVersion; }
	}
	
	public bool _IsReturningFromGame = false;
	// sync local play rides with online ride information
	public void UpdateRidesOnlineInfo()
	{
		string strIdList = pInstance.pPairData.GetStringValue("RIDES_TO_SYNC", string.Empty);
		
		UtDebug.Log("Ride names to add online = " + strIdList);
		
		string[] ids = strIdList.Split(',');
		
		bool saveStatus = false;
		for (int i=0;i<ids.Length ; i++)
		{
			if(ids[i] != string.Empty)
			{	
				int id = int.Parse(ids[i]);
				if(CommonInventoryData.pInstance.FindItemIndex(id) ==-1)
				{
					CommonInventoryData.pInstance.AddItem(id);
					saveStatus = true;
				}
			}
		}
		
		if(saveStatus)
		{
			CommonInventoryData.pInstance.Save(new InventorySaveEventHandler(AllRidesUpdated));
		}
		
	}
	
	public void AllRidesUpdated(bool success, object inUserData)
	{
		UtDebug.Log("all rides updated");
		if(success)
			pInstance.pPairData.SetValue("RIDES_TO_SYNC", string.Empty);
	}
	
	// sync rides from online info to local rides
	public void UpdateRidesLocalInfo()
	{		
		IAPItemData[] rideItemData = IAPStoreData.GetItemsForCategory("RideData");
		
		for(int i=0; i < rideItemData.Length; i++)
		{
			int id = CommonInventoryData.pInstance.FindItemIndex(int.Parse(rideItemData[i]._ItemID));
			if(id != -1)
			{	
				CommonInventoryDataOffline.AddPurchasedItem(rideItemData[i]._ItemID);
			}
		}
	}
	
	
	
	public  int[] _BucketedTimeLimits = {5, 10, 15, 20, 30, 40};
	
	
	public bool IsItemInDefaultItemsList(int inItemId)
	{
		for(int i=0;i<_DefaultAwardedItems.Length;i++)
		{
			if(_DefaultAwardedItems[i] == inItemId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void OnApplicationQuit()
	{
		AnalyticAgent.EndSession();
		
		SavePairData();
	}
	
	
	public void ShowLoadingGears(bool visible)
	{
        UtDebug.Log("ShowLoadingGears is :"+visible);
		if(mLoadingObj == null)
		{
			if(visible)
			{
				mLoadingObj = (GameObject)Instantiate(_LoadingObj);
				
				mMSLoading = mLoadingObj.GetComponent<UiMSLoading>();
			}
		}
		else
		{
			mLoadingObj.SetActive(visible);
		}
		
		if(visible)
		{
			UiInterface.SetExclusive(mMSLoading, _MaskTexture);
		}
		else
		{
			UiInterface.SetExclusive(null, null);
		}
	}
	
	public GameObject _LoadingObj;
	GameObject mLoadingObj = null;
	UiMSLoading mMSLoading;
    
    public bool _WaitingForUserInfo = false;
    public bool _CheckRegReward = false;

    void RequestStoragePermission()
    {
        DestroyGenericDB();
        if(!AndroidPermissionsManager.IsPermissionGranted ("android.permission.READ_EXTERNAL_STORAGE"))
        {
            StartCoroutine("RequestStoragePermissionEndOfFrame");
        }
        else
        {
            Initialize();
        }
    }

    IEnumerator RequestStoragePermissionEndOfFrame()
    {
        // let everything (coroutines and game scenes) ends first then request the permission in the game title
        yield return new WaitForEndOfFrame ();

        AndroidPermissionsManager.RequestPermission(new string[] {"android.permission.READ_EXTERNAL_STORAGE"},
                                                    new AndroidPermissionCallback(grantedPermission => 
                                                    {
                                                        Initialize();
                                                    },
                                                    deniedPermission => 
                                                    {
                                                        StartCoroutine("ShowPermissionDeniedDB");

                                                    })
                                                     );
    }

    IEnumerator ShowPermissionDeniedDB()
    {
        yield return new WaitForEndOfFrame ();
        mGenericDB = GameUtilities.DisplayGenericDB("PfUiGenericDB",_StoragePermissionDeniedText.GetLocalizedString(),null,gameObject, null,null,  "RequestStoragePermission" , null, false).gameObject;
    }

}
