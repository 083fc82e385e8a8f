/*
 * Runs the rider and ride selection screen. Start reads the saved selection indices for the
 * current user and hides the screen. Update waits until store data is ready, then rebuilds both
 * lists from store categories, builds the two scroll strips and preselects the saved indices.
 * Picking an item loads its bundle asynchronously; the load callbacks instantiate the model, and
 * SetRiderPosition joins rider and ride once both exist, which re-enables Play. Update later
 * destroys the loading screen once the game manager is ready, and Play hands the ride's
 * CycleController and rider prefab to CycleGameManager and disables this component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UiInventory : UiInterface, ITouchCallback
{
	/// <summary>
	/// Passed as the lock icon's x and y position when AddLockedIcon creates it under an item.
	/// </summary>
	public Vector2 _LockIconOffset = new Vector2(25,25);
	public Vector2 _LockIconScale = new Vector2(40, 40);
	public Texture2D _LockedIcon;
	
	/// <summary>
	/// Both scroll components sit on this same GameObject and are fetched in Initialize.
	/// </summary>
	UiScrollInventory 		mRideScroll;
	UiPlayerSelectScroll mRiderScroll;
	
	/// <summary>
	/// Index into the data list of the rider currently loaded or loading; the selection handler
	/// compares it with the scroll index to skip reloading the same item.
	/// </summary>
	private int  mSelectedRider = 0;
	private int  mSelectedRide = 0;
	
	/// <summary>
	/// Values read from pair data in Start; SaveCharacterRidePairData writes only indices that
	/// differ from these, and Play logs analytics only on a change.
	/// </summary>
	int 		 mSavedRider;
	int 		 mSavedRide;
	/// <summary>
	/// Makes the store data copy in Update run once; Start resets it to false.
	/// </summary>
	private bool isDataCopied=false;

	#region Asset Bundle Items

	public string 	 _IconsBundleName="RS_DATA/StoreIcons.unity3d";
	public Texture   _LoadingGears;
	/// <summary>
	/// Replaced in GetStoreDataList by the store entries with non-empty IDs, purchased ones first;
	/// every per-item array below is indexed by the same position.
	/// </summary>
	public IAPItemData[] _RiderDataList;
	public IAPItemData[] _RideDataList;
	
	#endregion

	public AudioClip _CharSelVO;
	
	/// <summary>
	/// Holds the loaded prefab per list index rather than an instance; a null entry makes the
	/// selection handlers load the bundle again.
	/// </summary>
	GameObject[] 	mRiderObjects;
	GameObject[] 	mRideObjects;
	Texture[]    	mRideTextures;
	/// <summary>
	/// Each entry starts as _LoadingGears and is replaced once the icon bundle finishes loading.
	/// </summary>
	Texture[]		mRideIcons;
	Texture[]		mRiderIcons;
	UiItem[]	 	mRideItems;
	UiItem[]	 	mRiderItems;
	/// <summary>
	/// True when the game is the full version or the item is purchased; locked items are disabled
	/// and get a lock icon when built.
	/// </summary>
	bool[] 		 	mRideUnLocked;
	bool[] 		 	mRiderUnLocked;
	// Items	
	UiItem 		mRiderTemplate;
	UiItem 		mRideTemplate;
	UiItem		mBtnPlay;
	UiItem		mBtnBack;
	UiItem		mBtnHelp;
	UiItem		mBkgLeft;
	UiItem		mBkgRight;
	UiItem		mBtnTurnLeft;
	UiItem		mBtnTurnRight;

	/// <summary>
	/// Play, Back and Help move together whenever Slide is called.
	/// </summary>
	List<UiCycleSlideItem> mSlideItems=new List<UiCycleSlideItem>();
	//Number of pixel to slde
	public int 	_SlideAmount = 230;
	
	/// <summary>
	/// Holds the last argument given to Slide; OnDrag rotates the ride only while it is false,
	/// which is what ShowHUDItems(false) leaves at drag start.
	/// </summary>
	bool		mSlidedHUDdown = false;
		
	/// <summary>
	/// Scene instances, not prefabs; both must be non-null before the Update load gates or
	/// SetRiderPosition act.
	/// </summary>
	GameObject	mCurrentRide;
	GameObject  mCurrentRider;
	
	/// <summary>
	/// Rider intro clip held back while the character-select VO plays; OnSnEvent plays it when that
	/// clip's section completes.
	/// </summary>
	AudioClip	mPendingVO;
	/// <summary>
	/// False while the character-select VO plays, so PlayRiderSound defers intros into mPendingVO
	/// instead of playing them.
	/// </summary>
	public bool bCanForceStopVO;
	
	/// <summary>
	/// Multiplied by Time.deltaTime, so each rotation step depends on frame time as well as this
	/// factor.
	/// </summary>
	public float _DragAngle = 2f;
	/// <summary>
	/// Looks up named items and sibling scroll components; it must run before Slide or any handler
	/// uses these fields, and the slide items take _SlideAmount as it is at this moment.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();	

		mRiderTemplate = FindItem("BtnPlayerSelection");
		mRideTemplate  = FindItem("BtnRideSelection");
		mBtnPlay	   = FindItem("BtnPlay");
		mBtnBack 	   = FindItem("BtnBack");
		mBtnHelp 	   = FindItem("BtnHelp");
		mBkgLeft		= FindItem("BkgLeft");
		mBkgRight		= FindItem("BkgRight");
		mBtnTurnLeft	= FindItem("BtnTurnLeft");
		mBtnTurnRight	= FindItem("BtnTurnRight");
		
		mRideScroll	   = GetComponent<UiScrollInventory>();	
		mRiderScroll   = GetComponent<UiPlayerSelectScroll>();	
		
		mSlideItems.Add(new UiCycleSlideItem(mBtnPlay, 0f, _SlideAmount, false));
		mSlideItems.Add(new UiCycleSlideItem(mBtnBack, 0f, _SlideAmount, false));
		mSlideItems.Add(new UiCycleSlideItem(mBtnHelp, 0f, _SlideAmount, false));
	}
	
	/// <summary>
	/// Records the direction and slides each registered button over _SlideDuration.
	/// </summary>
	public void Slide(bool down)
	{
		mSlidedHUDdown = down;
		foreach(var slideItem in mSlideItems)
			slideItem.Slide(down, _SlideDuration);
	}

	public override void Start()
	{
		base.Start();
		isDataCopied=false;
		// Registered here with 20 as its second argument and removed again in OnDisable.
		TouchManager.AddListener(this, 20);
		
		// At this point the lists may still be the inspector-assigned ones, so the lock arrays are
		// sized to them; Update repeats the lock query once store data is ready and the arrays are
		// resized.
		mRiderUnLocked = new bool[_RiderDataList.Length];
		mRideUnLocked = new bool[_RideDataList.Length];
		// While mRiderItems and mRideItems are still null, UpdateItemLockInfo changes nothing.
		GetItemLockInfo(); //Get Item Info and lock/unlock
        UpdateItemLockInfo();

		// Keys are prefixed with the user ID, or with "DefaultUser" when there is no user;
		// SaveCharacterRidePairData writes the same keys.
		if (UserInfo.pInstance != null)
		{
			mSavedRider = GameSettings.pInstance.pPairData.GetIntValue(UserInfo.pInstance.UserID + "SELECTED_RIDER", 0);
			mSavedRide = GameSettings.pInstance.pPairData.GetIntValue(UserInfo.pInstance.UserID + "SELECTED_RIDE", 0);
		}
		else
		{
			mSavedRider = GameSettings.pInstance.pPairData.GetIntValue("DefaultUserSELECTED_RIDER", 0);
			mSavedRide = GameSettings.pInstance.pPairData.GetIntValue("DefaultUserSELECTED_RIDE", 0);
		}
		
		if(CycleGameManager.pInstance._MenuMusic != null)
		{
			SnChannel.Play(CycleGameManager.pInstance._MenuMusic, "Music_Pool", true);	
		}
		
		// Stays hidden until the second load gate in Update shows it or presses Play
		// automatically.
		SetVisibility(false);
	}
	
	/// <summary>
	/// Reacts only to the section-complete event of the clip named like _CharSelVO: it stops the
	/// flashing, allows intros again, and plays a deferred intro if this component is still
	/// enabled.
	/// </summary>
	void OnSnEvent(SnEvent sndEvent)
	{
		if(sndEvent.mType == SnEventType.eSectionComplete)
		{
		 if(sndEvent.mClip.name == _CharSelVO.name)
		 {
			FlashItems(false);
			bCanForceStopVO = true;
			if(enabled && mPendingVO)
			{
				SnChannel.Play(mPendingVO, "VO_Pool", true);
				mPendingVO = null;
			}
		 }
		}
	}
	
	/// <summary>
	/// Each item is cast to UiToggleButton, so both templates must be toggle buttons; nothing
	/// happens until both item arrays are built.
	/// </summary>
	public void FlashItems(bool flash)
	{
		if(mRideItems != null && mRiderItems != null)
		{
			if(flash)
			{
				foreach(UiItem item in mRiderItems)
					((UiToggleButton)item).StartFlashing(0.5f, 50, false);
				foreach(UiItem item in mRideItems)
					((UiToggleButton)item).StartFlashing(0.5f, 50, false);
			}
			else
			{
				foreach(UiItem item in mRiderItems)
					((UiToggleButton)item).StopFlashing();
				foreach(UiItem item in mRideItems)
					((UiToggleButton)item).StopFlashing();
			}
		}
	}

	/// <summary>
	/// Runs after Play as well, because Play sets enabled to false.
	/// </summary>
	public void OnDisable()
	{
		SaveCharacterRidePairData();
		TouchManager.RemoveListener(this);
		RsResourceManager.Unload(_IconsBundleName);
	}
	
    /// <summary>
    /// mTriggeredAdditionalLoading lets the first load gate run once, the second gate requires it,
    /// mAutoRunPlayOnce lets the second run once, and mAdditionalDataLoaded passes the second
    /// gate's result to the idle start below.
    /// </summary>
    bool mAutoRunPlayOnce = false;
    bool mTriggeredAdditionalLoading = false;
    bool mAdditionalDataLoaded = false;
    public override void Update()
    {
        base.Update();
		//we need Character/Ride data by now, so should have already loaded
		if (!isDataCopied && IAPStoreData.pIsReady)
		{
			// From this point on, the data lists come from the store instead of the inspector.
			isDataCopied = true;
			
			GetStoreDataList();
			// Must follow GetStoreDataList, which reallocates the lock arrays to the new list
			// lengths with every flag false.
			GetItemLockInfo(); 
			// Items are built with the loading-gear icons; SetItemTextures swaps in the real icons
			// once the bundle arrives.
			AddRideItems();
			AddRiderItems();  
			
			// No need to load these for quicker load.
			if(GameSettings.pInstance._IsReturningFromGame == false)
			{
				//Start loading of icons
				RsResourceManager.Load(_IconsBundleName, StoreAssetLoaded);
				
			}
			// Get default selected item to load on screen
			//load at first 
			mRideScroll.ProcessSelected(mRideItems[mSavedRide].FindChildItem("AniPlayer1"),-1);
			// Preselects the saved indices, ride first, using -1 as the index argument; each saved
			// index must lie within the rebuilt list's length.
			mRiderScroll.ProcessSelected(mRiderItems[mSavedRider].FindChildItem("AniPlayer1"), -1);
		}
		
		// Load game content as soon as we have all info, cycle, Track
		// Check Ride and rider because those are created instantly once we already called that.

		if(RsResourceManager.pLevelLoadingScreen && mCurrentRide != null && mCurrentRider != null && 
			mAutoRunPlayOnce == false && mTriggeredAdditionalLoading == false && 
			CycleGameManager.pInstance.IsAllReadyToLoadContent() && !CycleGameManager.pInstance.IsAllReadyToStartCountDown() && 
   			CycleGameManager.pInstance._TrackManager.IsStartTrackLoaded())
        {
            // First gate: once per screen, with the loading screen up and both models
            // instantiated, when content can load but the countdown is not yet ready.
            mTriggeredAdditionalLoading = true;
                        
			// Persists the choice before the game manager is reset around the current ride's
			// controller.
			SaveCharacterRidePairData();

			CycleController cycleController = mCurrentRide.GetComponent<CycleController>();
			CycleGameManager.pInstance._CycleController = cycleController;
			CycleGameManager.pInstance.ResetCycleController();
			CycleGameManager.pInstance.SelectLesson();
			CycleGameManager.pInstance.ResetCycleOrientaion();
        }
		
		// Second gate: once the countdown is ready after the first gate has fired.
		if (RsResourceManager.pLevelLoadingScreen && mCurrentRide != null && mCurrentRider != null &&
            mAutoRunPlayOnce == false  && CycleGameManager.pInstance.IsAllReadyToStartCountDown() && 
            mTriggeredAdditionalLoading == true)
		{
			// Read and cleared by the block at the end of this same Update call.
			mAdditionalDataLoaded = true;
			
			// Play character selection VO
			if(_CharSelVO != null)
			{
				// Intros are deferred from here until OnSnEvent sees this clip complete.
				SnChannel.Play(_CharSelVO, "VO_Pool", true, gameObject);
				FlashItems(true);
				bCanForceStopVO = false;
			}
	
			mAutoRunPlayOnce = true;
			//destroy old load screen, jumping loading screen
			RsResourceManager.DestroyLoadScreen();
			
			if (CycleGameManager.pInstance)
				CycleGameManager.pInstance.OnLoadingScreenDestroyed();
			
			// When returning from a game, Play is pressed automatically with the current
			// selection; otherwise the screen and an ad are shown.
			if(GameSettings.pInstance._IsReturningFromGame)
			{
				ProcessClicked(mBtnPlay);
			}
			else
			{
				SetVisibility(true);
				AdManager.pInstance.ShowAd(AdEventType.MenuScreen, AdOption.AD_NONINTERACTIVE);
			}
		}
		
		// Idles start only for a fresh visit, since a returning visit has already pressed Play.
		if(mAdditionalDataLoaded)
		{
			mAdditionalDataLoaded = false;
			if(GameSettings.pInstance._IsReturningFromGame == false)
				GetComponent<CoIdleManager>().StartIdles();
		}
    }

    /// <summary>
    /// Only clears the disabled state of items already built; nothing here re-disables an item, so
    /// locking happens when the items are built.
    /// </summary>
    public void UpdateItemLockInfo(){
        // Loops over the data list length against the lock and item arrays, so all three must have
        // equal lengths.
        for(int i = 0; i < _RiderDataList.Length; i++)
        {
            if(mRiderUnLocked[i] && mRiderItems != null)
                mRiderItems[i].FindChildItem("AniPlayer1").SetDisabled(false);
        }
        for(int i = 0; i < _RideDataList.Length; i++)
        {
            if(mRideUnLocked[i] && mRideItems != null)
                mRideItems[i].FindChildItem("AniPlayer1").SetDisabled(false);
        }
    }
	
    /// <summary>
    /// Writes into the existing lock arrays, which must be at least as long as the data lists.
    /// </summary>
    public void GetItemLockInfo()
    {
		for(int i = 0; i < _RiderDataList.Length;  i++)
		{
			if (GameSettings.pInstance.pIsFullVersion)
			{
				mRiderUnLocked[i] = true;
			}
			else
			{
				mRiderUnLocked[i] = CommonInventoryDataOffline.pInstance.IsItemPurchased(_RiderDataList[i]._ItemID);
			}
		}
		for(int i = 0; i < _RideDataList.Length;  i++)
		{
			if (GameSettings.pInstance.pIsFullVersion)
			{
				mRideUnLocked[i] = true;
			}
			else
			{
				mRideUnLocked[i] = CommonInventoryDataOffline.pInstance.IsItemPurchased(_RideDataList[i]._ItemID);
			}
		}	
    }

	/// <summary>
	/// Counts entries whose _ItemID is neither null nor empty; for example IDs "a", "", null, "b"
	/// give 2.
	/// </summary>
	public int GetActualItemsCount(IAPItemData[] inStoreData)
	{
		int lCount=0;
		for(int i = 0; i < inStoreData.Length;  i++)
		{
			if(inStoreData[i]._ItemID != null && inStoreData[i]._ItemID != string.Empty)
				lCount++;
		}
		return lCount;	
	}
	
	/// <summary>
	/// Builds both lists from the store, then sizes every per-item array to them; anything loaded
	/// for the old lists is dropped.
	/// </summary>
	public void GetStoreDataList()
    {
		IAPItemData[] lRiderStoreList = IAPStoreData.GetItemsForCategory("CharacterData");
		int lRiderCount = GetActualItemsCount(lRiderStoreList);
		_RiderDataList = new IAPItemData[lRiderCount];
		// Arange by this order for 2 times
		// 1. Purchased or Owned Items
		// 2. Not Purchased Items
		bool lIsForPurchased = true;
		// Two passes form a stable partition: store order A (unowned), B (owned), C (owned)
		// becomes B, C, A. lActIdx ends at lRiderCount because each non-empty entry lands in
		// exactly one pass, given IsItemPurchased answers the same way both times.
		for(int iter1 = 0, lActIdx = 0; iter1 < 2; iter1++) 
		{
			for(int i = 0; i < lRiderStoreList.Length;  i++)
			{
				if(lRiderStoreList[i]._ItemID != null && lRiderStoreList[i]._ItemID != string.Empty)
				{
					if(lIsForPurchased == true && CommonInventoryDataOffline.pInstance.IsItemPurchased(lRiderStoreList[i]._ItemID) == true ||
					   lIsForPurchased == false && CommonInventoryDataOffline.pInstance.IsItemPurchased(lRiderStoreList[i]._ItemID) == false)
					{
						_RiderDataList[lActIdx] = lRiderStoreList[i];
						lActIdx++;
					}
				}
			}
			// In first pass we filled all purchased or owned, nw lIsForPurchased gone false
    		//In second pass we filled all not purchased Items
			lIsForPurchased = false;
		}
		
		IAPItemData[] lRideStoreList = IAPStoreData.GetItemsForCategory("RideData");
		int lRideCount = GetActualItemsCount(lRideStoreList);
		_RideDataList = new IAPItemData[lRideCount];
		lIsForPurchased = true;
		for(int iter2 = 0, lActIdx = 0; iter2 < 2; iter2++) 
		{
			for(int i = 0; i < lRideStoreList.Length;  i++)
			{
				if(lRideStoreList[i]._ItemID != null && lRideStoreList[i]._ItemID != string.Empty)
				{
					if(lIsForPurchased == true && CommonInventoryDataOffline.pInstance.IsItemPurchased(lRideStoreList[i]._ItemID) == true ||
					   lIsForPurchased == false && CommonInventoryDataOffline.pInstance.IsItemPurchased(lRideStoreList[i]._ItemID) == false)
					{
						_RideDataList[lActIdx] = lRideStoreList[i];
						lActIdx++;
					}
				}
			}
			// In first pass we filled all purchased or owned, nw lIsForPurchased gone false
    		//In second pass we filled all not purchased Items
			lIsForPurchased = false;
		}

		// Only warnings; entries without asset names stay in the list.
		foreach (IAPItemData lItem in _RiderDataList) 
		{
			if(string.IsNullOrEmpty(lItem._AssetName))
			   Debug.LogWarning(" @@@ RiderData AssetName Is Not Specified for " + lItem._ItemID);				
		}

		foreach (IAPItemData lItem in _RideDataList) 
		{
			if(string.IsNullOrEmpty(lItem._AssetName))
			   Debug.LogWarning(" @@@ RideData AssetName Is Not Specified for " + lItem._ItemID);				
			if(string.IsNullOrEmpty(lItem._TextureName))
			   Debug.LogWarning(" @@@ RideData _TextureName Is Not Specified for " + lItem._ItemID);				
		}

        // Lock flags come back all false here, which is why Update calls GetItemLockInfo next.
        mRideObjects = new GameObject[_RideDataList.Length];
        mRideTextures = new Texture[_RideDataList.Length];
        mRiderObjects = new GameObject[_RiderDataList.Length];
        mRideUnLocked = new bool[_RideDataList.Length];
        mRiderUnLocked = new bool[_RiderDataList.Length];
		mRideIcons = new Texture[_RideDataList.Length];
		for(int i = 0; i < _RideDataList.Length; ++i)
		{
			mRideIcons[i] = _LoadingGears;
		}
		mRiderIcons = new Texture[_RiderDataList.Length];
		for(int i = 0; i < _RiderDataList.Length; ++i)
		{
			mRiderIcons[i] = _LoadingGears;
		}
	}
	
	/// <summary>
	/// Icon bundle callback; on error the items keep the loading-gear icons.
	/// </summary>
	public void StoreAssetLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
			SetItemTextures();
		}
        else if (inEvent == RsResourceLoadEvent.ERROR) 
        {
			Debug.Log("Failed to load store asset data");
        }
	}
    
	/// <summary>
	/// Loads each icon as the bundle name plus "/" plus _IconURL; the item arrays must already be
	/// built with the same lengths as the data lists.
	/// </summary>
	public void SetItemTextures()
	{
		//Set rides
		for(int i = 0; i < _RideDataList.Length; ++i)
		{
			Texture tex = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName+"/"+_RideDataList[i]._IconURL);
			mRideIcons[i]= tex;
			mRideItems[i].FindChildItem("AniPlayer1").SetTexture(tex);
		}
		//Set Riders
		for(int i = 0; i < _RiderDataList.Length; ++i)
		{
			Texture tex = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName+"/"+_RiderDataList[i]._IconURL);
			mRiderIcons[i] = tex;
			mRiderItems[i].FindChildItem("AniPlayer1").SetTexture(tex);
		}
	}

    /// <summary>
    /// Picks a random intro clip; it plays now or, while the character-select VO runs, replaces any
    /// clip already in mPendingVO.
    /// </summary>
    private void PlayRiderSound()
    {
        CycleRider rider = mCurrentRider.GetComponent<CycleRider>();
        if (rider.RiderSndIntro.Length > 0)
        {
            int rndSnd = UnityEngine.Random.Range(0, rider.RiderSndIntro.Length);

			if(bCanForceStopVO)
            {
				SnChannel.Play(rider.RiderSndIntro[rndSnd], "VO_Pool", true);
			}
			else
            {
				mPendingVO = rider.RiderSndIntro[rndSnd];
			}
        }
    }
	
	/// <summary>
	/// Loading shown means the interface is not interactive, and the reverse.
	/// </summary>
	private void ShowLoading(bool show)
	{
		SetInteractive(show == false);
	}
	
	/// <summary>
	/// Reloads when the scroll index changes or that prefab has not been cached; picking index 2
	/// again after its load completed does nothing.
	/// </summary>
	public void SelectedRideItem()
	{
		int selected = mRideScroll.GetSelectedItemIndex();

		if(mSelectedRide != selected || mRideObjects[selected] == null)
		{
			ShowLoading(true);
			DisablePlayBtn(true);

			if(mCurrentRide)
			{	
				// Detaches the avatar before the ride is destroyed, so that if the rider is
				// parented under the ride, Destroy does not take it along.
				AvAvatar.pObject.transform.parent = null;
				Destroy(mCurrentRide);
				mCurrentRide = null;
				// Unloads by the old index's asset name, so this must come before mSelectedRide is
				// overwritten.
				RsResourceManager.Unload (_RideDataList[mSelectedRide]._AssetName);
			}
		
			mSelectedRide = selected;	
			// The bundle is the asset path with its last segment removed.
			string bundleUrl = GetBundlePath(_RideDataList[mSelectedRide]._AssetName);
			UtDebug.Log(" @@ " +_RideDataList[mSelectedRide]._IconURL);
			UtDebug.LogWarning(" Load Ride Object : " +bundleUrl +" mSelectedRide: "+mSelectedRide);
			RsResourceManager.Load(bundleUrl , RideObjectLoaded);
		}
	}

	/// <summary>
	/// For "RS_DATA/Bundles_registry.unity3d/[slope-ride]-slope-ride-env2" this gives
	/// "RS_DATA/Bundles_registry.unity3d"; a path without "/" is returned unchanged.
	/// </summary>
	string GetBundlePath(string inURL)
	{
		string lPath = inURL;
		int cIdx = lPath.LastIndexOf("/");
		if (cIdx < 0)
		{
			UnityEngine.Debug.Log(" @@ Not Proper URL " +inURL);
			return inURL;
		}
		lPath = lPath.Substring(0,cIdx);
		return lPath;
	}
	
	// Sample of Asset URl to check : RS_DATA/Bundles_registry.unity3d/[slope-ride]-slope-ride-env2
	// Here we have prefab name at the end.
	bool IsBundleURLHasAssetName(string inURL)
	{
		// The sample above splits into three segments, so four or more are needed for true.
		string[] tokens = inURL.Split('/');
		return (tokens.Length>3);
	}
	
	/// <summary>
	/// Same flow as SelectedRideItem, but no avatar is detached, because the rider itself is
	/// destroyed.
	/// </summary>
	public void SelectedRiderItem()
	{
		int selected = mRiderScroll.GetSelectedItemIndex();

		if(mSelectedRider != selected || mRiderObjects[selected] == null)
		{
			ShowLoading(true);
			DisablePlayBtn(true);

			if(mCurrentRider)
			{
				Destroy(mCurrentRider);
				mCurrentRider = null;
				// prefab already loaded.
				if (_RiderDataList[mSelectedRider] != null)
					RsResourceManager.Unload (_RiderDataList[mSelectedRider]._AssetName);
			}
			
			mSelectedRider = selected;
			Debug.LogWarning("@@@ SelectedRiderItem "+_RiderDataList[mSelectedRider]._AssetName +" GetBundlePath "+GetBundlePath(_RiderDataList[mSelectedRider]._AssetName));
			
			RsResourceManager.Load(GetBundlePath(_RiderDataList[mSelectedRider]._AssetName), RiderObjectLoaded);			
		}
	}
	
	/// <summary>
	/// Uses mSelectedRide at completion time; the load of an earlier pick, whose bundle is not the
	/// newest selection's, is left for the newest pick's own load.
	/// </summary>
	public void RideObjectLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		// A completion for an earlier pick has a different bundle path and is ignored.
		if (inURL != GetBundlePath(_RideDataList[mSelectedRide]._AssetName))
			return;
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
			string modelname = _RideDataList[mSelectedRide]._AssetName;
			string texturename = _RideDataList[mSelectedRide]._TextureName;
			UtDebug.Log("@@ RideObjectLoaded Load : " +modelname +" _TextureName "+texturename);
			// Caches the prefab under the index read at completion time, then loads the ride
			// texture by name as a Texture.
			mRideObjects[mSelectedRide] =(GameObject)RsResourceManager.LoadAssetFromBundle(modelname);
			
			mRideTextures[mSelectedRide] = (Texture)RsResourceManager.LoadAssetFromBundle(texturename, typeof(Texture));										
			mCurrentRide  = (GameObject)Instantiate(mRideObjects[mSelectedRide]);

			// The texture goes onto the first Renderer found under the controller's _Cycle.
			if(mRideTextures[mSelectedRide] != null)
			{
				GameObject cycle = mCurrentRide.GetComponent<CycleController>()._Cycle;
				cycle.GetComponentInChildren<Renderer>().material.mainTexture =mRideTextures[mSelectedRide];
			}
			
			// Attaches the rider only if the rider has already arrived; otherwise the rider
			// callback does it.
			SetRiderPosition();
			ShowLoading(false);
        } 
        else if (inEvent == RsResourceLoadEvent.ERROR) 
        {
			// On error the interface becomes interactive again, but Play stays disabled until both
			// models are placed.
			ShowLoading(false);
            Debug.Log("Ride Failed to load store asset data : " + inURL);
        }
	}
	
	public void RiderObjectLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		// As for the ride: only the newest pick's load is used.
		if (inURL != GetBundlePath(_RiderDataList[mSelectedRider]._AssetName))
			return;
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			string modelname = _RiderDataList[mSelectedRider]._AssetName;
			
			UtDebug.Log(" @@ RiderObjectLoaded AssetName: " + _RideDataList[mSelectedRide]._AssetName);
			mRiderObjects[mSelectedRider] =(GameObject)RsResourceManager.LoadAssetFromBundle(modelname);
			
			// The instance must be stored before PlayRiderSound, which reads its CycleRider
			// component.
			mCurrentRider = (GameObject)Instantiate(mRiderObjects[mSelectedRider]);
			
			PlayRiderSound();
			
			SetRiderPosition();
			ShowLoading(false);
		} 
		else if (inEvent == RsResourceLoadEvent.ERROR) 
		{
			ShowLoading(false);
            Debug.LogError("rider Failed to load store asset data");
        }
	}
	
	private void DisablePlayBtn(bool val)
	{
		mBtnPlay.SetDisabled(val);
	}
	
	/// <summary>
	/// Called by both load callbacks; whichever finishes second resets the ride's rotation, makes
	/// the rider the global avatar, attaches it and enables Play.
	/// </summary>
	private void SetRiderPosition()
	{
		if(mCurrentRider && mCurrentRide)
		{
			mCurrentRide.transform.rotation = Quaternion.identity;
			DisablePlayBtn(false);
			AvAvatar.pObject 	= mCurrentRider;
			mCurrentRide.GetComponent<CycleController>().AttachAvatarForInventory();
		}
	}
	/// <summary>
	/// Clones the template once per list entry, named "rider_0", "rider_1" and so on. On the first
	/// build AddRideItems runs before this, while mRiderItems is still null, so only this
	/// FlashItems call starts flashing on both strips.
	/// </summary>
	void AddRiderItems()
	{
		mRiderScroll.ClearItems();
		
		int actualCount = _RiderDataList.Length;
		
		mRiderItems = new UiItem[actualCount];
		
		for(int i = 0; i < actualCount; i++)
		{
			UiItem dup = DuplicateItem(mRiderTemplate);
			
			mRiderItems[i] = dup;
			
			dup.SetVisibility(true);
			
			dup.SetName("rider_" + i);
		
			dup.FindChildItem("AniPlayer1").SetTexture(mRiderIcons[i]);
			if(!mRiderUnLocked[i])
			{
				dup.FindChildItem("AniPlayer1").SetDisabled(true);
				AddLockedIcon(dup);
			}
			mRiderScroll.AddItem(dup);
		}
		
		FlashItems(true);
	}
	
	/// <summary>
	/// Mirrors AddRiderItems for rides, with items named "Ride_0", "Ride_1" and so on.
	/// </summary>
	void AddRideItems()
	{
		mRideScroll.ClearItems();
		
		int actualCount = _RideDataList.Length;
		
		mRideItems = new UiItem[actualCount];
		
		for(int i = 0; i < actualCount; i++)
		{
			UiItem dup = DuplicateItem(mRideTemplate);	
			
			mRideItems[i] = dup;
			
			dup.SetVisibility(true);
		
			dup.SetName("Ride_" + i);
		
			dup.FindChildItem("AniPlayer1").SetTexture(mRideIcons[i]);
			if(!mRideUnLocked[i])
			{
				dup.FindChildItem("AniPlayer1").SetDisabled(true);
				AddLockedIcon(dup);
			}

			mRideScroll.AddItem(dup);
		}
		
		FlashItems(true);
	}
	
	/// <summary>
	/// Each mouse-down on a turn button rotates the ride by one step, positive for left and
	/// negative for right.
	/// </summary>
	public override void ProcessMouseDown (UiItem item)
	{
		base.ProcessMouseDown (item);
			if(item == mBtnTurnLeft)
			{
				if (mCurrentRide != null)
				{
					mCurrentRide.transform.RotateAround(Vector3.up, 1f*_DragAngle * Time.deltaTime);
				}
			}
			else if(item == mBtnTurnRight)
			{
				if (mCurrentRide != null)
				{
					mCurrentRide.transform.RotateAround(Vector3.up, -1f *_DragAngle * Time.deltaTime);
				}
			}
	}
	
	public string _MainScene;
	/// <summary>
	/// Play acts only while enabled, and it disables the component, so further Play clicks are
	/// ignored.
	/// </summary>
	public override void ProcessClicked (UiItem item)
	{
		base.ProcessClicked(item);
		if(item == mBtnPlay && enabled == true)
		{
			// Keeps the device from sleeping during gameplay.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			SnChannel.StopPool("VO_Pool");
			
			SaveCharacterRidePairData();

			GameSettings.pInstance.pStartGameTimer = false;
			GameSettings.pInstance.pTimeSpentInGame = 0;
			if(GameSettings.pInstance._IsReturningFromGame == false)
			{
				// Analytics record only changes from the saved choice, and only on a fresh visit.
				if (mSavedRide != mSelectedRide)
					AnalyticAgent.LogEvent("Ride Chosen", "Played : "+_RideDataList[mSelectedRide]._Title);
				
				if (mSavedRider != mSelectedRider)
					AnalyticAgent.LogEvent("Character Chosen", "Played : "+_RiderDataList[mSelectedRider]._Title);

				AnalyticAgent.LogScreenEvent("Ride Selection");
			}

			// Needs mCurrentRider, which is set whenever Play has been enabled by
			// SetRiderPosition; the randomly chosen start clip is stored on the game manager.
			CycleRider  rider = mCurrentRider.GetComponent<CycleRider>();
			if(rider.RiderSndStart.Length > 0)
			{
				int rndSnd = UnityEngine.Random.Range(0, rider.RiderSndStart.Length);
				CycleGameManager.pInstance._CycleGoSound = rider.RiderSndStart[rndSnd];
			}
			
			CycleController cycleController = mCurrentRide.GetComponent<CycleController>();
		
			//unload lower bundle to give memory for new bundle
			RsResourceManager.Unload(_IconsBundleName);
	
			// Both avatar slots get the rider prefab, not the preview instance, which is destroyed
			// next.
			cycleController._AvatarHi = mRiderObjects[mSelectedRider];
			cycleController._AvatarLo = mRiderObjects[mSelectedRider];
			
			Destroy(mCurrentRider);
			mCurrentRider = null;
			
			cycleController.AttachParticles();
			
			CycleGameManager.pInstance._CycleController = cycleController;
			
			CycleGameManager.pInstance.ResetCycleController();
			
			CycleGameManager.pInstance._CycleController._AttachRideParticles = true;
			
			CycleGameManager.pInstance.ResetCycleOrientaion();
			
			CycleGameManager.pInstance.OnUIInventoryDone();

			GetComponent<CoIdleManager>().StopIdles();
		
			// OnDisable runs as a result, saving the pair data again and unloading the icon
			// bundle.
			enabled = false;
		}
		else if(item == mBtnBack)
		{
			// Back saves the pair data but not the current selection, then loads _MainScene.
			GameSettings.pInstance.SavePairData();
			SnChannel.StopPool("VO_Pool");
			AnalyticAgent.LogScreenEvent("Title");
			if (CycleGameManager.pInstance)
				CycleGameManager.pInstance.OnStartLoadingScreen();
			RsResourceManager.LoadLevel(_MainScene); 				
		}
		else if(item == mBtnHelp)
		{
			AnalyticAgent.LogEvent("Help Selected", "Location:MainMenu Selection Screen");
			// Help replays the character-select VO on the same pool.
			SnChannel.Play(_CharSelVO, "VO_Pool", true);
		}
	}
	
	/// <summary>
	/// Empty handlers needed to satisfy ITouchCallback; only the drag callbacks act.
	/// </summary>
	public void OnTouch(){}
    public void OnFingerUp(int inFingerID, Vector2 inVecPosition){}
    public void OnFingerDown(int inFingerId, Vector2 inVecPosition){}
    public void OnTap(int inFingerID, Vector2 inVecPosition){}
	public void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude ){}
    public void OnZoom(bool inZoomIn, float inDist){}
	public void OnRotate(bool inRight){}
	
	/// <summary>
	/// Hides the HUD only when no item is under the pointer, the screen is interactive, no
	/// exclusive interface is open, and the drag starts in the middle 70% of the width, so x must
	/// lie between 150 and 850 on a 1000-pixel screen.
	/// </summary>
	public void OnDragStart(Vector2 inPosition, int inFingerID)
	{
		if(UiInterface.GetGlobalMouseOverItem() == null && _NotInteractive == false &&  UiInterface._GlobalExclusiveInt == null)
		if(inPosition.x > Screen.width*0.15 &&
		   inPosition.x < Screen.width*0.85)
			ShowHUDItems(false);
	}
	/// <summary>
	/// The HUD comes back on drag end whatever the start position was.
	/// </summary>
	public void OnDragEnd(Vector2 inPosition, int inFingerID){
		if(_NotInteractive == false && UiInterface._GlobalExclusiveInt == null)
		{
            ShowHUDItems(true);
		}
	}
	int   mDragDirection;
    
	/// <summary>
	/// A drag to the right yields an angle of 360, giving direction -1; a drag to the left yields
	/// 180, giving +1; drags with no horizontal change do not rotate.
	/// </summary>
	public void OnDrag( Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
	{
		if(mSlidedHUDdown == false && _NotInteractive == false)
		{
			float angle = GetAngle(inNewPosition, inOldPosition);
			if(angle < 270 && angle > 90f)
				mDragDirection = 1;
			else
				mDragDirection = -1;
            
            if(mCurrentRide != null && inNewPosition.x != inOldPosition.x)
			    mCurrentRide.transform.RotateAround(Vector3.up, mDragDirection * _DragAngle * Time.deltaTime);
		}
	}
	
	//Method to return angle between two points
	private float GetAngle(Vector2 P1, Vector2 P2)
	{
		// Measures the angle from (-1,0) to old minus new, which is 0 to 180, and maps it to 360
		// minus that when the new y is at or below the old y; a flat drag of 10 pixels to the
		// right gives 360 - 0 = 360.
		float ang;
		
		Vector3 v1 = new Vector3(P1.x,P1.y,0);
		
		Vector3 v2 = new Vector3(P2.x,P2.y,0);
		
		Vector3 v3 = v2-v1;
		
		Vector3 v4 = new Vector3(-1,0,0);
		
		ang = Vector3.Angle(v3,v4);
		
		if(P1.y <= P2.y)
			ang = 360 - ang;
		
		return ang;
	}

	/// <summary>
	/// Slide(false) on hide also clears mSlidedHUDdown, which lets OnDrag rotate.
	/// </summary>
	void ShowHUDItems(bool val)
	{
		Slide(val);
		mRideScroll.SetVisibility(val);
		mRiderScroll.SetVisibility(val);
		mBkgLeft.SetVisibility(val);
		mBkgRight.SetVisibility(val);
		mBtnTurnRight.SetVisibility(val);
		mBtnTurnLeft.SetVisibility(val);
	}
	
	public void OnGesture(string inGesture){}

	/// <summary>
	/// Writes only the indices that differ from the saved ones, as strings under the keys Start
	/// reads, and saves pair data even when nothing changed; it does nothing if pPairData is null.
	/// </summary>
	public void SaveCharacterRidePairData()
	{
		if (GameSettings.pInstance.pPairData != null)
		{
			if (UserInfo.pInstance != null)
			{
				if (mSavedRider != mSelectedRider)
					GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "SELECTED_RIDER", mSelectedRider.ToString());
				if (mSavedRide != mSelectedRide)
					GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "SELECTED_RIDE", mSelectedRide.ToString());
			}
			else
			{
				if (mSavedRider != mSelectedRider)
					GameSettings.pInstance.pPairData.SetValue("DefaultUserSELECTED_RIDER", mSelectedRider.ToString());
				if (mSavedRide != mSelectedRide)
					GameSettings.pInstance.pPairData.SetValue("DefaultUserSELECTED_RIDE", mSelectedRide.ToString());
			}
			GameSettings.pInstance.SavePairData();
		}
	}
	
	
	//Puts a lock icon on top of the item passed in.
	void AddLockedIcon(UiItem item)
	{
		// The icon is made non-interactive, centred on the offset and scaled in pixels, then added
		// as a child of the item.
		UiItem lLockIcon = new UiItem(_LockedIcon,_LockIconOffset.x, _LockIconOffset.y,0);
		lLockIcon.SetInteractive(false);
		lLockIcon.SetCenterReg(true);
		lLockIcon.SetScaleInPixels(_LockIconScale.x, _LockIconScale.y);
		
		item.AddChildItem(lLockIcon);
	}
}
