/*
 * Runs an in-game store screen with five tabs: gem packs bought with real money, and characters,
 * rides, themes and content unlocked by spending the saved gem balance. Start loads the item lists
 * from IAPStoreData into mTabsList, asks IAPManager for gem products outside the editor and loads
 * an icon bundle; the first Update then reads purchase status, orders the tab buttons and opens a
 * default tab. Opening a tab clears the menu and builds rows from a template, and UiIAPMenu's
 * selected index drives the detail pane through SelectItem. Gem purchases finish in private result
 * handlers that add to pGemCount, while other unlocks subtract the price, record the item in
 * offline inventory and rebuild the tab. mTabsList, mItemTextures and mAddedItems are all indexed
 * by Tabs value and item position, so a reorder in one must be matched by the others.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class UiIAP : UiInterface
{
	/// <summary>
	/// Closing sends OnIAPClosed here with DontRequireReceiver, so a target without that method is
	/// allowed; a null field skips the message.
	/// </summary>
	public GameObject _MessageObject;                 //Object to send messages on close and purchases
	private int mGemCount;
	/// <summary>
	/// Every assignment, including += and -= elsewhere in this class, writes the new value to pair
	/// data under GEMCOUNT and saves at once, so the balance persists after each change; the setter
	/// does no range check.
	/// </summary>
	public int pGemCount {
		get { return mGemCount; }
		set 
		{ 
			mGemCount = value; 
			GameSettings.pInstance.pPairData.SetValue("GEMCOUNT", value.ToString()); 
			GameSettings.pInstance.SavePairData();			
		}
	}	
	
	private string[] mIAPStrings;			//List of products to show in store
	
	public GoldItem[] _GoldItems;	
	/// <summary>
	/// Index into _GemsDataList of the gem pack flagged _DefaultItem; if several are flagged the
	/// last one wins, and if none are it stays 0.
	/// </summary>
	private int _DefaultGoldItem;
	
	public StoreItem _UnlockAllChapters;
	
	private bool mBillingSupported;	
	/// <summary>
	/// Set on left mouse press and cleared on release by Update; the Buy button only acts while
	/// this is set.
	/// </summary>
	private bool _ConsiderInput;
	/// <summary>
	/// Lets OnPurchaseSuccessful accept a transaction that did not start from the Buy button; it is
	/// cleared once a matching product is credited.
	/// </summary>
	private bool mIsVGPPurchase;
	
	private enum IAP
	{
		NOADS,
		BUYTIER1,
		BUYTIER2,
		BUYTIER3,
		BUYTIER4,
		BUYTIER5,
		BUYTIER6
	}
	
	/// <summary>
	/// GEMS through CONTENT (0 to 4) index mTabsList, mItemTextures and mOrderedTabs; NONE (5) is
	/// both the array size and the "no tab open" marker.
	/// </summary>
	public enum Tabs
	{
		GEMS,
		CHARACTERS,
		RIDES,
		THEMES,
		CONTENT,
		NONE		
	}
	
	
	private Tabs mSelectedTab = Tabs.NONE;
	private UiIAPMenu mIAPMenu;
	
	//UI references
	private UiItem mBtnClose;
	private UiItem mTxtHeader;
	private UiItem mTxtItemCost;
	private UiItem mTxtDescription;
	
	private UiToggleButton mTabGems;
	private UiToggleButton mTabCharacters;
	private UiToggleButton mTabRides;
	private UiToggleButton mTabThemes;
	private UiToggleButton mTabContent;
	
	/// <summary>
	/// Built in Tabs order in Initialize, so (int)tab picks the button for that tab.
	/// </summary>
	private UiToggleButton[] mOrderedTabs;
	
	private bool mDefaultTabSelected = false;
	
	private UiItem mTxtGemCounter;	
	private UiItem mAniPreviewIcon;
	private UiItem mBtnBuy;	
	private UiItem mLoadingGears;
	private UiItem mBtnMoreGames;
	
	private UiItem[] mAddedItems;	//prefab duplicates
	
	public AudioClip _StoreTapVO;
	public AudioClip _BuyTapVO;
// Localized String Data
	public LocaleString _FreeCoins = new LocaleString("Free Coins");
	public LocaleString _TxtActivate = new LocaleString("Activate");		//swap button
	public LocaleString _TxtActive = new LocaleString("Active");
	public LocaleString _TxtUnlock = new LocaleString("Unlock");
	public LocaleString _TxtConnectionError = new LocaleString("Couldn't connect to server");
	public string _Currency = "$";
	public LocaleString _TxtConfirmUnlock = new LocaleString("Are you sure you want to unlock {0}");
	public LocaleString _ConnectingMsg = new LocaleString("Connecting to server...");
	public LocaleString _NoCoinsMsg = new LocaleString("You don't have enough money to unlock the item");
	public LocaleString _UnlockedItemMsg = new LocaleString("Congratulations! you unlocked ");
	public LocaleString _PurchasedCoinsMsg = new LocaleString("Congratulations! you have purchased {0} coins");
	public LocaleString _NoNetworkMsg = new LocaleString("No internet connection detected.");
	/// Added for new data driven IAP
	
	//store asset bundle
	public string _IconsBundleName ="RS_DATA/StoreIcons.unity3d";
	private IAPCategory[] mTabsList = new IAPCategory[(int)Tabs.NONE]; 
	
	private Tabs mFirstTab = Tabs.NONE;
	public int _GemItemSelCoins = 125;
	private Tabs mDefaultTabShown;
	
	public IAPCategory[] _CategoryOrderList;
	public IAPItemData[] _GemsDataList;
	public IAPItemData[] _CharacterDataList;
	public IAPItemData[] _RideDataList;
	public IAPItemData[] _ThemeDataList;
	public IAPItemData[] _ContentDataList;
	/// <summary>
	/// Maps a display slot to the tab shown there; filled by GetItemsLockInfo and read by
	/// SetTabsPosition.
	/// </summary>
	private Tabs[] mTabsOrder;
	
	
	/// <summary>
	/// One row per tab, one entry per item; every entry starts as _LoadingGears and is replaced by
	/// SetTabTextures once the icon bundle is available.
	/// </summary>
	private Texture[][] mItemTextures = new Texture[(int)Tabs.NONE][];
	public Texture _LoadingGears;
	/// <summary>
	/// An empty string means no store price yet; mGemsDefaultPrice holds "$" plus the configured
	/// price as the fallback text.
	/// </summary>
	private string[] mGemsPrice;
	private string[] mGemsDefaultPrice;
	
	
    private UiItem mTemplate;
    /// <summary>
    /// Row whose frame was last pressed; ClearMenu resets it to null whenever rows are rebuilt.
    /// </summary>
    private UiItem mPrevSelected;
    private static UiIAP mInstance;
    public static UiIAP pInstance
    {
        get { return mInstance; }
    }

    /// Methods
    public override void Initialize()
    {
        base.Initialize();
        mBtnClose = FindItem("BtnClose");
        mTxtHeader = FindItem("TxtItemName");
        mTxtItemCost = FindItem("TxtItemCost");
        mTxtDescription = FindItem("TxtItemDescription");
        mTabGems = (UiToggleButton)FindItem("BtnTabGems");
        mTabCharacters = (UiToggleButton)FindItem("BtnTabCharacters");
        mTabRides = (UiToggleButton)FindItem("BtnTabRides");
        mTabThemes = (UiToggleButton)FindItem("BtnTabThemes");
        mTabContent = (UiToggleButton)FindItem("BtnTabContent");
        mTxtGemCounter = FindItem("TxtGemConter");
        mAniPreviewIcon = FindItem("AniItemPic");
        mTemplate = FindItem("TemplateItem");
        mBtnMoreGames = FindItem("BtnMoreGames");

        mBtnBuy = FindItem("BtnBuy");
        mLoadingGears = FindItem("AniLoading");

        mOrderedTabs = new UiToggleButton[] { 
		 mTabGems,mTabCharacters,mTabRides,mTabThemes,mTabContent
		 };
        mIAPMenu = GetComponent<UiIAPMenu>();

        // Loading goes through the pGemCount setter, so the loaded value is written back and pair
        // data saved; 0 is used when GEMCOUNT is absent.
        pGemCount = GameSettings.pInstance.pPairData.GetIntValue("GEMCOUNT", 0);
        // Gem details show the button again when selected, and billingSupportedEvent or
        // OnProductListReceived show it when the gems tab is open.
        mBtnBuy.SetVisibility(false);		//show buy button once billing support alert is received
    }
	
	public override void Awake()
	{
		base.Awake();
		// Last instance to run Awake is the one returned by pInstance.
		mInstance = this;
	}
    public void OnEnable()
    {
        UpdateGemCounter();
        // Runs each time the object is enabled, refreshing the balance and asking AdManager for an
        // ad with this screen as the source.
        AdManager.pInstance.ShowAd(AdEventType.SHOW_AD_FROM_TI_IAP_INVOKE, AdOption.VGP_AD, this);
    }
	
	public override void Start()
	{
		// GetStoreDataList must come first: GetProductPriceList reads _GemsDataList and writes
		// mGemsPrice, and the bundle callback indexes mItemTextures, all of which it creates.
		base.Start();
		/// Added for new data driven IAP
		GetStoreDataList();
		IAPManager.pInstance.AddToMsglist(gameObject);

		// In the editor no products are requested, so mGemsPrice stays all empty strings;
		// DisplayGemDetails and BuyProduct have editor branches that cope with that.
		if(!Application.isEditor)
			GetProductPriceList();
		
		// mSelectedTab is still NONE until the first Update, so if the load completes earlier
		// SetTabTextures only fills mItemTextures and touches no rows.
		RsResourceManager.Load(_IconsBundleName, StoreAssetLoaded);

		UpdateGemCounter();
		
		ClearDescription();		//setup store view
		
	}
	
	/// <summary>
	/// Only takes effect if called before the first Update opens a tab; if never called the field
	/// keeps default(Tabs), which is GEMS.
	/// </summary>
	public void SetDefaultTab(Tabs inTab)
	{
		mDefaultTabShown = inTab;
	}
	
    /// <summary>
    /// The tab setup below runs once, on the first frame after Start, and is guarded by
    /// mDefaultTabSelected.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (Input.GetMouseButtonUp(0))
            _ConsiderInput = false;
        else if (Input.GetMouseButtonDown(0))
            _ConsiderInput = true;

		if (!mDefaultTabSelected)
		{
			// Lock info must be read before SetTabsPosition, which uses the mTabsOrder it builds.
			GetItemsLockInfo();
			SetTabsPosition();			//position tabs based on unlock status
			
			if (!UtUtilities.IsConnectedToWWW())			//gems a non consumables - not allowed to have default active state unless purchased
			{
				ProcessClicked(mOrderedTabs[((int)Tabs.THEMES)]);		//##select defualt tab
				ProcessHoverExit(mOrderedTabs[((int)Tabs.THEMES)]);		//open default tab
			}
			else
			{
				// Both branches open the same tab when the two values match, so the tab opened
				// online is mDefaultTabShown either way.
				if (mDefaultTabShown == mFirstTab)
				{
					ProcessClicked(mOrderedTabs[((int)mFirstTab)]);		//##select defualt tab
					ProcessHoverExit(mOrderedTabs[((int)mFirstTab)]);		//open default tab
				}
				else
				{
					ProcessClicked(mOrderedTabs[((int)mDefaultTabShown)]);		//##select defualt tab
					ProcessHoverExit(mOrderedTabs[((int)mDefaultTabShown)]);		//open default tab
				}
			}
			
			mDefaultTabSelected = true;
		}
    }
	
	/// <summary>
	/// Returns false at the first non-gem item that is neither purchased nor a default item,
	/// logging its ID; tabs with empty lists count as fully purchased.
	/// </summary>
	public bool IsAllItemsPurchased()
	{
		for (int i=0; i < mTabsList.Length; ++i)
		{
			if (i != (int)Tabs.GEMS)
			{
				for (int j=0; j<mTabsList[i]._ItemDataArray.Length; ++j)
				{
					bool itemPurcashed = CommonInventoryDataOffline.pInstance.IsItemPurchased(mTabsList[i]._ItemDataArray[j]._ItemID);
					if (!itemPurcashed && !mTabsList[i]._ItemDataArray[j]._DefaultItem)
					{
						UtDebug.Log("not purchased item id = " + mTabsList[i]._ItemDataArray[j]._ItemID);
						return false;
					}
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Category i with 1-based _Position p sets mTabsOrder[p - 1] = i, and the unlock refresh and
	/// sort act on mTabsList[p - 1]. Example: category 0 at position 3 gives mTabsOrder[2] = GEMS
	/// and refreshes tab 2 (RIDES). When the positions are 1 to 5 once each, every tab is refreshed
	/// exactly once; a missing or out-of-range position throws IndexOutOfRangeException. mFirstTab
	/// becomes the category whose position is 1. Gem items are never sorted.
	/// </summary>
	public void GetItemsLockInfo()
	{
		mTabsOrder = new Tabs[mTabsList.Length];
		for (int i=0; i < mTabsList.Length; ++i)
		{	
			int index = _CategoryOrderList[i]._Position - 1;
			mTabsOrder[index] = (Tabs)i;

			for (int j=0; j<mTabsList[index]._ItemDataArray.Length; ++j)
				mTabsList[index]._ItemDataArray[j]._ItemUnlocked = CommonInventoryDataOffline.pInstance.IsItemPurchased(mTabsList[index]._ItemDataArray[j]._ItemID);
			
			if (index != (int)Tabs.GEMS)
				SortItemsInTab(index);			
			
			if (index == (int)Tabs.GEMS)
				mFirstTab = (Tabs)i;
		}
		
		SetTabTextures();
		
	}
	
	// ====== store asset ======
	
	public void StoreAssetLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			SetTabTextures();
			
			//play vo
			if (!GameSettings.pInstance.pPairData.KeyExists("STORE_TAPPED_VO"))
			{
				// The key is written before playing, so the two voice-over clips are queued only
				// while STORE_TAPPED_VO is absent.
				GameSettings.pInstance.pPairData.SetValue("STORE_TAPPED_VO", "1");
		
				SnChannel.Play(new AudioClip[] { _StoreTapVO, _BuyTapVO }, "VO_Pool", 0, true, null);
			}	
			
			
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.LogError("Failed to load store asset data");
		}
	}
	
	// ====== store asset ======
	
	public void GetProductPriceList()
	{
		mIAPStrings = new string[_GemsDataList.Length];
		for (int i=0; i < _GemsDataList.Length; ++i)
		{
			mIAPStrings[i] = _GemsDataList[i]._ProductID;
		}
		ShowLoadingGears(true);
		// This hides the gears just shown and fills mGemsPrice from configured prices before
		// IAPInit is called.
		SetProductPriceList();
		IAPManager.pInstance.IAPInit(mIAPStrings);		
	}
	
	/// <summary>
	/// Counts items not flagged _DefaultItem, or every item when inWithDefaultItems is true; for
	/// four items with one default the results are 3 and 4.
	/// </summary>
	public int GetActualItemsCount(IAPItemData[] inItemData, bool inWithDefaultItems)
	{
		int count = 0;
		for (int i=0; i < inItemData.Length; ++i)
		{
			if (!inItemData[i]._DefaultItem || inWithDefaultItems)
				count++;
		}
		return count;
	}
	
	//use this to get the IAP item data list
	public void GetStoreDataList()
	{
		IAPItemData[] tempCharData = CopyItemsForCategory("CharacterData");
		IAPItemData[] tempRideData = CopyItemsForCategory("RideData");
		IAPItemData[] tempThemeData = CopyItemsForCategory("ThemeData");
		IAPItemData[] tempContentData = CopyItemsForCategory("ContentData");
			
		//order of loading character data from XML config file
		_CategoryOrderList = IAPStoreData.pCategoryArray;
		_GemsDataList = IAPStoreData.GetItemsForCategory("GemsData");
		_CharacterDataList = tempCharData;
		_RideDataList = tempRideData;
		_ThemeDataList = tempThemeData;
		_ContentDataList = tempContentData;
		
		//order for display tabs in store menu
		for (int i=0; i < mTabsList.Length; ++i)
		{
			mTabsList[i] = new IAPCategory();
		}
		
		// Each tab slot holds the same array as its _...DataList field, so in-place sorting of
		// mTabsList also reorders the list fields, and the row names built from
		// _CharacterDataList[i] and the others match the tab's item at i.
		mTabsList[((int)Tabs.GEMS)]._ItemDataArray = _GemsDataList;
		mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray = tempCharData;
		mTabsList[((int)Tabs.RIDES)]._ItemDataArray = tempRideData;
		mTabsList[((int)Tabs.THEMES)]._ItemDataArray = tempThemeData;
		mTabsList[((int)Tabs.CONTENT)]._ItemDataArray = tempContentData;
		
		mGemsPrice = new string[_GemsDataList.Length];
		mGemsDefaultPrice = new string[_GemsDataList.Length];
		for(int i =0; i < mGemsPrice.Length; ++i)
		{
			mGemsPrice[i] = string.Empty;
			if (_GemsDataList[i]._DefaultItem)
				_DefaultGoldItem = i;
			
			//use default prices
			mGemsDefaultPrice[i] = "$" + _GemsDataList[i]._Price;
		}
		
		//init textures
		for (int i=0; i < _CategoryOrderList.Length; ++i)
		{
			mItemTextures[i] = new Texture[mTabsList[i]._ItemDataArray.Length];
			for (int j=0; j < mItemTextures[i].Length; ++j)
				mItemTextures[i][j] = _LoadingGears;
		}		
	}
	
	/// <summary>
	/// Returns a new array of the same items, so in-place sorting acts on this array and not on the
	/// one returned by IAPStoreData; passing true counts default items, so the new array is the
	/// full length.
	/// </summary>
	private IAPItemData[] CopyItemsForCategory(string inCategoryName)
	{
		IAPItemData[] categoryItems = IAPStoreData.GetItemsForCategory(inCategoryName);
		int itemCount = GetActualItemsCount(categoryItems, true);
		IAPItemData[] itemsCopy = new IAPItemData[itemCount];
		int j = 0;
		for(int i=0; i < categoryItems.Length; ++i)
		{
			itemsCopy[j] = categoryItems[i];
			++j;
		}
		return itemsCopy;
		
	}
	
	/// <summary>
	/// Loads every icon from the bundle using its name plus "/" plus the item's _IconURL. For the
	/// tab currently shown it also updates each row's icon and the preview, which shows the
	/// selected item or the first item when nothing is selected; this requires mAddedItems to hold
	/// one row per item of that tab.
	/// </summary>
	public void SetTabTextures()
	{
		for (int i=0; i < mTabsList.Length; ++i)
		{
			for (int j=0; j < mTabsList[i]._ItemDataArray.Length; ++j)
			{
				mItemTextures[i][j] = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName + "/" + mTabsList[i]._ItemDataArray[j]._IconURL);
				
				if (i == ((int)mSelectedTab))
				{
					mAddedItems[j].FindChildItem("AniIcon").SetTexture(mItemTextures[i][j]);
					int selIndex = mIAPMenu.GetSelectedItemIndex();
					if (j == selIndex)
						mAniPreviewIcon.SetTexture(mItemTextures[i][j]);
					else if (selIndex == -1)
						mAniPreviewIcon.SetTexture(mItemTextures[i][0]);
				}
			}
		}
	}	
	
	/// <summary>
	/// Spacing comes from the design positions of the first two buttons: first at x = 100 and
	/// second at x = 180 give slots at 100, 180, 260, 340 and 420. Slot i gets the button for
	/// mTabsOrder[i] and keeps its own y, but takes the anchor side of the button that was designed
	/// for slot i.
	/// </summary>
	public void SetTabsPosition()
	{
		float start = mOrderedTabs[0].mItemInfo._Pos.x;
		float increment = mOrderedTabs[1].mItemInfo._Pos.x - mOrderedTabs[0].mItemInfo._Pos.x;
		for (int i=0; i < mOrderedTabs.Length; ++i)
		{
			UiToggleButton tab = mOrderedTabs[((int)mTabsOrder[i])];	//find based on loaded lock/unlock info
			tab.SetPosition(start, tab.mItemInfo._Pos.y, mOrderedTabs[i].GetAnchorSide());
			start += increment;
		}
	}
	
		
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// Closing stops the voice-over pool, notifies _MessageObject, then destroys this screen,
		// which runs OnDestroy and unregisters from IAPManager.
		if ((item == mBtnClose))
		{
			//kill VO
			SnChannel.StopPool("VO_Pool");
			
			if (_MessageObject != null)
				_MessageObject.SendMessage("OnIAPClosed", null, SendMessageOptions.DontRequireReceiver);
			
			Destroy(gameObject);													
		}
		else if ((item == mTabRides))
		{
			SelectRidesTab();
		}
		else if ((item == mTabGems))
		{
			SelectGemsTab();
		}
		else if ((item == mTabCharacters))
		{
			SelectCharactersTab();
		}
		else if ((item == mTabThemes))
		{
			SelectThemesTab();
		}
		else if ((item == mTabContent))
		{
			SelectContentTab();
		}
		else if (item == mBtnBuy)
		{
			if (_ConsiderInput)
			{
				// Gem packs cost real money and need a network connection; every other tab spends
				// gems through PromptUnlock without one.
				if (mSelectedTab == Tabs.GEMS)
				{
					if(!UtUtilities.IsConnectedToWWW())
			        {
						UiTitle.ShowPromptMsgDB(_NoNetworkMsg.GetLocalizedString(), gameObject);
			        }
					else
					{
						BuyProduct();
					}
				}
				else
				{
					PromptUnlock();
				}
			}
		}
		else if ((item == mBtnMoreGames))
		{
		}
		
	}

	/// <summary>
	/// Rows are rebuilt only when the tab changes, so clicking the open tab keeps the current
	/// selection; the button states are refreshed either way.
	/// </summary>
	private void SelectGemsTab()
	{
		if (mSelectedTab != Tabs.GEMS)
		{
			mSelectedTab = Tabs.GEMS;
			AddGemsItems();
		}
		HighlightTab();
	}
	
	private void SelectCharactersTab()
	{
		if (mSelectedTab != Tabs.CHARACTERS)
		{
			mSelectedTab = Tabs.CHARACTERS;
			AddCharacterItems();
		}
		HighlightTab();
	}
	
	private void SelectRidesTab()
	{
		if (mSelectedTab != Tabs.RIDES)
		{
			mSelectedTab = Tabs.RIDES;
			AddRideItems();
		}
		HighlightTab();
	}
	
	private void SelectThemesTab()
	{
		if (mSelectedTab != Tabs.THEMES)
		{
			mSelectedTab = Tabs.THEMES;
			AddThemeItems();
		}
		HighlightTab();
	}
	
	private void SelectContentTab()
	{
		if (mSelectedTab != Tabs.CONTENT)
		{
			mSelectedTab = Tabs.CONTENT;
			AddContentItems();
		}
		HighlightTab();
	}
	
	/// <summary>
	/// SetStateUp(true) on every other tab leaves only the selected tab pressed; with NONE selected
	/// all five are up.
	/// </summary>
	private void HighlightTab()
	{
		mTabGems.SetStateUp(mSelectedTab != Tabs.GEMS);
		mTabCharacters.SetStateUp(mSelectedTab != Tabs.CHARACTERS);
		mTabRides.SetStateUp(mSelectedTab != Tabs.RIDES);
		mTabThemes.SetStateUp(mSelectedTab != Tabs.THEMES);
		mTabContent.SetStateUp(mSelectedTab != Tabs.CONTENT);
	}
	
	/// <summary>
	/// With no row selected, locked items move to the front in their original order and unlocked
	/// items fill from the back in reverse: [A unlocked, B locked, C unlocked, D locked] becomes
	/// [B, D, C, A]. The result is copied back only if some item is locked, so a fully unlocked tab
	/// keeps its order. With a row selected, that item moves to the end and later items shift left:
	/// selecting index 1 of [A, B, C, D] gives [A, C, D, B]. The selected index comes from the menu
	/// rows currently shown, whichever tab index names.
	/// </summary>
	private void SortItemsInTab(int index)
	{
		int totalItems = mTabsList[index]._ItemDataArray.Length;
		int selectedIndex = mIAPMenu.GetSelectedItemIndex();
		
		//if no item is selected
		if(selectedIndex == -1)
		{
			int nxtLockedIndex = 0;
			int nxtUnlockedIndex = totalItems - 1;
			IAPItemData[] tempDataArr = new IAPItemData[totalItems];
			
			for (int i=0; i < totalItems; ++i)
			{
				if (mTabsList[index]._ItemDataArray[i]._ItemUnlocked)
				{
					tempDataArr[nxtUnlockedIndex] = mTabsList[index]._ItemDataArray[i];
					--nxtUnlockedIndex;
				}
				else
				{
					tempDataArr[nxtLockedIndex] = mTabsList[index]._ItemDataArray[i];
					++nxtLockedIndex;
				}
			}
			
			if (nxtLockedIndex > 0)
			{
				for (int i=0; i < totalItems; ++i)
				{
					mTabsList[index]._ItemDataArray[i] = tempDataArr[i];
				}
			}
		}
		else //an item is selected - put it at the end of the list
		{
			bool moveItem = false;
			IAPItemData iapItemData = mTabsList[index]._ItemDataArray[selectedIndex];
			for (int i=selectedIndex; i < (totalItems -1); ++i)
			{
				mTabsList[index]._ItemDataArray[i] = mTabsList[index]._ItemDataArray[i+1];
				moveItem = true;
			}
			
			if (moveItem)
				mTabsList[index]._ItemDataArray[totalItems - 1] = iapItemData;
			
		}
		
		
	}
	
	/// <summary>
	/// Each row shows the store price once known, else the default "$" price, and the default gem
	/// pack is selected after the rows are added.
	/// </summary>
	private void AddGemsItems()
	{
		ClearMenu();
		
		int itemCount = mTabsList[((int)Tabs.GEMS)]._ItemDataArray.Length;
        mAddedItems = new UiItem[itemCount];

        for (int i = 0; i < itemCount; ++i)
        {
			UiItem item = DuplicateItem(mTemplate);
			mAddedItems[i] = item;
			item.SetVisibility(true);	
			item.FindChildItem("AniIcon").SetTexture(mItemTextures[((int)Tabs.GEMS)][i]);
			if (mGemsPrice[i] != string.Empty)
				item.FindChildItem("TxtCost").SetText(mGemsPrice[i]);
			else
				item.FindChildItem("TxtCost").SetText(mGemsDefaultPrice[i]);			

			mIAPMenu.AddItem(item);
        }
		if (itemCount > 0)
			mIAPMenu.ProcessSelected(mAddedItems[_DefaultGoldItem].FindChildItem("BtnFrame"), -1);
	}
	
	
	/// <summary>
	/// Rows are named "Character_" plus the title; UnlockItem finds the row again by this name, so
	/// titles should be distinct within a tab. Unlocked items hide the currency icon and read
	/// "Free" for default items or "Purchased" otherwise; locked ones show the gem price. The first
	/// row is selected.
	/// </summary>
	private void AddCharacterItems()
	{
		ClearMenu();

		int itemCount = mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray.Length;
        mAddedItems = new UiItem[itemCount];

        for (int i = 0; i < itemCount; ++i)
        {
			UiItem item = DuplicateItem(mTemplate);
			mAddedItems[i] = item;
			item.SetVisibility(true);	
			item.SetName("Character_" + _CharacterDataList[i]._Title);
			item.FindChildItem("AniIcon").SetTexture(mItemTextures[((int)Tabs.CHARACTERS)][i]);

			if (mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[i]._ItemUnlocked)
			{
				item.FindChildItem("AniCurrency").SetVisibility(false);
				if (mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[i]._DefaultItem)
					item.FindChildItem("TxtCost").SetText("Free");
				else
					item.FindChildItem("TxtCost").SetText("Purchased");
			}
			else
			{
				item.FindChildItem("AniCurrency").SetVisibility(true);
				item.FindChildItem("TxtCost").SetText(mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[i]._Price +" ");
				

			}


			mIAPMenu.AddItem(item);
        }
		if (itemCount > 0)
			mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

	}
	
	/// <summary>
	/// Same row layout and selection as AddCharacterItems, with rows named "Ride_" plus the title.
	/// </summary>
	private void AddRideItems()
	{
		ClearMenu();

		int itemCount = mTabsList[((int)Tabs.RIDES)]._ItemDataArray.Length;
        mAddedItems = new UiItem[itemCount];

        for (int i = 0; i < itemCount; ++i)
        {
			UiItem item = DuplicateItem(mTemplate);
			mAddedItems[i] = item;
			item.SetVisibility(true);	
			item.SetName("Ride_" + _RideDataList[i]._Title);

			item.FindChildItem("AniIcon").SetTexture(mItemTextures[((int)Tabs.RIDES)][i]);
			if (mTabsList[((int)Tabs.RIDES)]._ItemDataArray[i]._ItemUnlocked)
			{
				item.FindChildItem("AniCurrency").SetVisibility(false);
				if (mTabsList[((int)Tabs.RIDES)]._ItemDataArray[i]._DefaultItem)
					item.FindChildItem("TxtCost").SetText("Free");
				else
					item.FindChildItem("TxtCost").SetText("Purchased");
			}
			else
			{
				item.FindChildItem("AniCurrency").SetVisibility(true);
				item.FindChildItem("TxtCost").SetText(mTabsList[((int)Tabs.RIDES)]._ItemDataArray[i]._Price + " ");
			}


			mIAPMenu.AddItem(item);
        }
		if (itemCount > 0)
			mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

	}
	
	/// <summary>
	/// Same row layout and selection as AddCharacterItems, with rows named "Theme_" plus the title.
	/// </summary>
	private void AddThemeItems()
	{
		ClearMenu();

		int itemCount = mTabsList[((int)Tabs.THEMES)]._ItemDataArray.Length;
        mAddedItems = new UiItem[itemCount];

        for (int i = 0; i < itemCount; ++i)
        {
			UiItem item = DuplicateItem(mTemplate);
			mAddedItems[i] = item;
			item.SetVisibility(true);
			item.SetName("Theme_" + _ThemeDataList[i]._Title);
			item.FindChildItem("AniIcon").SetTexture(mItemTextures[((int)Tabs.THEMES)][i]);
			
			if (mTabsList[((int)Tabs.THEMES)]._ItemDataArray[i]._ItemUnlocked)
			{
				item.FindChildItem("AniCurrency").SetVisibility(false);
				if (mTabsList[((int)Tabs.THEMES)]._ItemDataArray[i]._DefaultItem)
					item.FindChildItem("TxtCost").SetText("Free");
				else
					item.FindChildItem("TxtCost").SetText("Purchased");
			}
			else
			{
				item.FindChildItem("TxtCost").SetText(mTabsList[((int)Tabs.THEMES)]._ItemDataArray[i]._Price +" ");
				item.FindChildItem("AniCurrency").SetVisibility(true);
				
			}
			mIAPMenu.AddItem(item);
        }
		if (itemCount > 0)
			mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

	}
	
	/// <summary>
	/// Same row layout and selection as AddCharacterItems, with rows named "Content_" plus the
	/// title.
	/// </summary>
	private void AddContentItems()
	{
		ClearMenu();

		
		int itemCount = mTabsList[((int)Tabs.CONTENT)]._ItemDataArray.Length;
        mAddedItems = new UiItem[itemCount];

        for (int i = 0; i < itemCount; ++i)
        {
			UiItem item = DuplicateItem(mTemplate);
			mAddedItems[i] = item;
			item.SetVisibility(true);
			item.SetName("Content_" + _ContentDataList[i]._Title);
			item.FindChildItem("AniIcon").SetTexture(mItemTextures[((int)Tabs.CONTENT)][i]);

			if (mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[i]._ItemUnlocked)
			{
				item.FindChildItem("AniCurrency").SetVisibility(false);
				if (mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[i]._DefaultItem)
					item.FindChildItem("TxtCost").SetText("Free");
				else
					item.FindChildItem("TxtCost").SetText("Purchased");
			}
			else
			{
				item.FindChildItem("TxtCost").SetText(mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[i]._Price +" ");
				item.FindChildItem("AniCurrency").SetVisibility(true);
				
			}
			mIAPMenu.AddItem(item);
        }	
		if (itemCount > 0)
			mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);
	}
	
	//selection ***************
	public void SelectItem()
	{

		int itemIndex = mIAPMenu.GetSelectedItemIndex();
		UiItem selectedItem = mIAPMenu.GetSelectedItem();
		HighlightItem(selectedItem);
		
		if (mSelectedTab == Tabs.GEMS)
			DisplayGemDetails(itemIndex);
		else if (mSelectedTab == Tabs.CHARACTERS)
			DisplayCharacterDetails(itemIndex);
		else if (mSelectedTab == Tabs.RIDES)
			DisplayRideDetails(itemIndex);
		else if (mSelectedTab == Tabs.THEMES)
			DisplayThemeDetails(itemIndex);
		else if (mSelectedTab == Tabs.CONTENT)
			DisplayContentDetails(itemIndex);

		if (mSelectedTab != Tabs.GEMS)
		{
			bool hideCost = mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._ItemUnlocked;
			mAniPreviewIcon.FindChildItem("TxtItemCost").SetVisibility(!hideCost);
			mAniPreviewIcon.FindChildItem("AniCurrency").SetVisibility(!hideCost);
			mBtnBuy.SetVisibility(!hideCost);
		}
		
        
        
	}
	
    /// <summary>
    /// When a previous row exists only its frame is released; the new row's frame is pressed
    /// directly only when mPrevSelected is null, as it is after ClearMenu.
    /// </summary>
    private void HighlightItem(UiItem selectedItem)
    {
        UiToggleButton tButton = null;

        if (mPrevSelected != null)
        {
            tButton = (UiToggleButton)mPrevSelected.FindChildItem("BtnFrame");
            tButton.SetStateUp(true);
        }
        else
        {
            tButton = (UiToggleButton)selectedItem.FindChildItem("BtnFrame");
            tButton.SetStateUp(false);
        }

        mPrevSelected = selectedItem;
    }
	
	/// <summary>
	/// Outside the editor, unsupported billing blanks the description and hides Buy; a missing
	/// store price shows the connection error text with the default price and also hides Buy. In
	/// the editor the stored price and description are shown as they are.
	/// </summary>
	private void DisplayGemDetails(int selected)
	{
		string description = mTabsList[((int)Tabs.GEMS)]._ItemDataArray[selected]._Description;
		string itemCost = mGemsPrice[selected];
		mBtnBuy.SetVisibility(true);
		
		mAniPreviewIcon.FindChildItem("AniCurrency").SetVisibility(false);
		
		if(!Application.isEditor)
		{
			if (!mBillingSupported)
			{
				description = string.Empty;
				mBtnBuy.SetVisibility(false);
			}
			else if (mGemsPrice[selected] == string.Empty)		//no network present, us default prices
			{
				description = _TxtConnectionError.GetLocalizedString();
				itemCost = mGemsDefaultPrice[selected];
				mBtnBuy.SetVisibility(false);
			}
		}
		
		DisplayDetails(mTabsList[((int)Tabs.GEMS)]._ItemDataArray[selected]._Title, description, mItemTextures[((int)Tabs.GEMS)][selected],  itemCost);
	}
	
	private void DisplayCharacterDetails(int selected)
	{
        
		DisplayDetails(mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[selected]._Title, mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[selected]._Description, mItemTextures[((int)Tabs.CHARACTERS)][selected], mTabsList[((int)Tabs.CHARACTERS)]._ItemDataArray[selected]._Price + " ");
	}
	
	private void DisplayRideDetails(int selected)
	{
		// Rides get a fixed sentence appended to their description.
		DisplayDetails(mTabsList[((int)Tabs.RIDES)]._ItemDataArray[selected]._Title, mTabsList[((int)Tabs.RIDES)]._ItemDataArray[selected]._Description + " Ride is also available to use online at www.games-portal.example", mItemTextures[((int)Tabs.RIDES)][selected], mTabsList[((int)Tabs.RIDES)]._ItemDataArray[selected]._Price + " ");
	}
	
	private void DisplayThemeDetails(int selected)
	{
		DisplayDetails(mTabsList[((int)Tabs.THEMES)]._ItemDataArray[selected]._Title, mTabsList[((int)Tabs.THEMES)]._ItemDataArray[selected]._Description, mItemTextures[((int)Tabs.THEMES)][selected], mTabsList[((int)Tabs.THEMES)]._ItemDataArray[selected]._Price + " ");
	}
	
	private void DisplayContentDetails(int selected)
	{
		DisplayDetails(mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[selected]._Title, mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[selected]._Description,  mItemTextures[((int)Tabs.CONTENT)][selected], mTabsList[((int)Tabs.CONTENT)]._ItemDataArray[selected]._Price + " ");
	}	
	
	
	/// Item Info
	private void ClearMenu()
	{
		mIAPMenu.ClearItems();
		ClearDescription();
		mPrevSelected = null;
	}
	
	
	private bool AllChaptersUnlocked()
	{
		return true;
	}

	private void DisplayDetails(string header, string description, Texture t, string itemCost)
	{
		mTxtHeader.SetText(header);
		mTxtDescription.SetText(description);
		mAniPreviewIcon.SetTexture(t);
		mTxtItemCost.SetText(itemCost);
		
	}
		
	
	public void SetActiveBeaverItem()
	{
	}
	
	public void SetActiveEnemyItem()
	{
	}
	



	/// Unlock/Purchase




	public void BuyProduct()
	{
		int index = mIAPMenu.GetSelectedItemIndex();
		
		if (Application.isEditor)
		{
			pGemCount += 200;
			UpdateGemCounter();
		
		
			UiTitle.ShowPromptMsgDB(string.Format(_PurchasedCoinsMsg.GetLocalizedString(),200), gameObject);
		}
		else
		{
			mBtnBuy.SetDisabled(true);
			ShowLoadingGears(true);
			IAPManager.pInstance.PurchaseProduct(_GemsDataList[index]._ProductID, 1);
		}
	}
	
	/// <summary>
	/// Showing the gears also turns off input on this screen and its menu; hiding them restores
	/// both.
	/// </summary>
	public void ShowLoadingGears(bool visible)
	{
		mLoadingGears.SetVisibility(visible);
		SetInteractive(!visible);
		mIAPMenu.SetInteractive(!visible);
	}
	
	
	/// <summary>
	/// Compares the selected item's gem price with the balance. Example: price "150" with 120 gems
	/// shows the no-coins dialog, whose OK goes to NoCoinsMsgDBOk; with 200 gems the item is
	/// unlocked. If the price text isn't an integer, TryParse leaves coins at 0 and the check
	/// passes.
	/// </summary>
	public void PromptUnlock()
	{
        int coins = 0;
		int itemIndex = mIAPMenu.GetSelectedItemIndex();
		string itemName = string.Empty;
		string productID = string.Empty;
		
		int.TryParse(mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Price, out coins);
		itemName = mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Title;
		productID = mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._ItemID;
				
		if (coins > pGemCount)
		{
		   UiGenericDB db =  UiTitle.ShowPromptMsgDB(_NoCoinsMsg.GetLocalizedString(), gameObject);
		   db._OKMessage = "NoCoinsMsgDBOk"; 
		   return;
		}	
		
		string confirmationMessage = StringTable.GetStringData(_TxtConfirmUnlock._ID, _TxtConfirmUnlock._Text);
		confirmationMessage = string.Format(confirmationMessage, itemName);

		// Content records the title and themes record the item ID; the values are saved by
		// SavePairData after UnlockItem.
		if (mSelectedTab == Tabs.CONTENT)
			GameSettings.pInstance.pPairData.SetValue("LAST_PURCHASED_CONTENT", itemName); 
		else if (mSelectedTab == Tabs.THEMES)
			GameSettings.pInstance.pPairData.SetValue("LAST_PURCHASED_THEME", productID);		
			
		UnlockItem();
		GameSettings.pInstance.SavePairData();
	}
	
	/// <summary>
	/// Opens the gems tab by the same path as a tab click, selects the default gem pack and closes
	/// the dialog.
	/// </summary>
	public void NoCoinsMsgDBOk()
	{
		ProcessClicked(mOrderedTabs[((int)Tabs.GEMS)]);		//##select defualt tab
		ProcessHoverExit(mOrderedTabs[((int)Tabs.GEMS)]);		//open default tab
		
		for (int i=0; i < _GemsDataList.Length; ++i)
		{
			if (_GemsDataList[i]._Quantity == _GemItemSelCoins)
				break;
		}
		
		mIAPMenu.ProcessSelected(mAddedItems[_DefaultGoldItem].FindChildItem("BtnFrame"), -1);
		DestroyDB();
	}
		
	public void OnPromptMsgDBOK()
	{
	
		DestroyDB();
	}
	
	public void OnPromptMsgDBClose()
	{
	
		DestroyDB();
	}
	
	
	/// <summary>
	/// Destroys the shared dialog held by UiTitle, then re-enables this screen and makes it
	/// exclusive behind the mask texture.
	/// </summary>
	public void DestroyDB()
	{
		Destroy(UiTitle.mGenericDB);
		SetDisabled(false);
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}		

	
	/// <summary>
	/// The row name is read before anything changes so the item can be found again after the tab is
	/// sorted and rebuilt.
	/// </summary>
	private void UnlockItem()
	{
		int itemIndex = mIAPMenu.GetSelectedItemIndex();
		string itemName = mIAPMenu.GetSelectedItem().GetName();
		// The setter saves the reduced balance at once; a price that isn't an integer makes
		// int.Parse throw FormatException here.
		pGemCount -= int.Parse(mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Price);
				
		UpdateGemCounter();
		mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._ItemUnlocked = true;
		CommonInventoryDataOffline.AddPurchasedItem((mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._ItemID));
		
		AnalyticAgent.LogEvent("IAP Store", "Buy NonIAP Item : " + mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Title);
		
		if (mSelectedTab == Tabs.RIDES)
			UiTitle.ShowPromptMsgDB(_UnlockedItemMsg.GetLocalizedString() + mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Title + ".\n Your ride is also available to use online at www.games-portal.example", gameObject);
		else
			UiTitle.ShowPromptMsgDB(_UnlockedItemMsg.GetLocalizedString() + mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._Title, gameObject);
		
		//set for syncing
		if (mSelectedTab == Tabs.RIDES)
		{
			// Ride IDs build up as a comma-separated list: empty becomes "R1", then "R1,R2".
			string ridesToSync = GameSettings.pInstance.pPairData.GetStringValue("RIDES_TO_SYNC", string.Empty);
			if (ridesToSync != string.Empty)
				ridesToSync += ",";

			ridesToSync += mTabsList[((int)mSelectedTab)]._ItemDataArray[itemIndex]._ItemID;

			GameSettings.pInstance.pPairData.SetValue("RIDES_TO_SYNC", ridesToSync);
			GameSettings.pInstance.SavePairData();
			if (CommonInventoryData.pIsReady)
				GameSettings.pInstance.UpdateRidesOnlineInfo();
		}
		else if (mSelectedTab == Tabs.THEMES)
		{
			GameSettings.pInstance.InitLockedUnlockedTracks();
		}
		
		// The item is still selected, so this sort moves it to the end of the tab; SetTabTextures
		// then reloads icons for the old rows before they are rebuilt in the new order.
		SortItemsInTab(((int)mSelectedTab));
		SetTabTextures();
		switch(mSelectedTab)
		{
			
		case Tabs.CHARACTERS: 
			AddCharacterItems();
			break;
		case Tabs.RIDES: 
			AddRideItems();
			break;
		case Tabs.THEMES: 
			AddThemeItems();
			break;
		case Tabs.CONTENT: 
			AddContentItems();
			break;
		}

		// Reselects the unlocked item by its saved name and scrolls to it. Example: unlocking
		// index 1 of four items moves it to index 3, which becomes the top index.
		mIAPMenu.ProcessSelected(mIAPMenu.FindItem(itemName).FindChildItem("BtnFrame"), -1);		//select the unlocked item
		mIAPMenu.SetTopItemIdx(mIAPMenu.GetSelectedItemIndex());
		
		// Once every non-gem item is owned, EVERYTHING_PURCHASED is stored and GameSettings is
		// flagged.
		if (IsAllItemsPurchased())
		{
			GameSettings.pInstance.pPairData.SetValue("EVERYTHING_PURCHASED", bool.TrueString);
			GameSettings.pInstance.pAllPurchasedInStore = true;
		}
		
		GameSettings.pInstance.SavePairData();
	}
	
	
	private void UnlockCancelled()
	{
	}
	
	//more coins
	private void ShowBuyMoreCoinsUI()
	{
		SelectGemsTab();
	}
	
	private void DestroyGenericMessage()
	{
	}
	
	// ===== new IAP


	public void SetProductPriceList()
	{
		ShowLoadingGears(false);
		for (int i=0; i < _GemsDataList.Length; ++i)
		{
			mGemsPrice[i] = "$" + _GemsDataList[i]._Price.ToString();
		}
		UpdateGemItemPrice();
	}
		
	/// <summary>
	/// Only acts while the gems tab is open, when mAddedItems holds one row per gem pack.
	/// </summary>
	public void UpdateGemItemPrice()
	{
		if (mSelectedTab == Tabs.GEMS)
		{
			int selIndex = mIAPMenu.GetSelectedItemIndex();
			for (int i=0; i < mGemsPrice.Length; ++i)
			{		
				mAddedItems[i].FindChildItem("TxtCost").SetText(mGemsPrice[i]);
			}
			DisplayGemDetails(selIndex);
		}
		
	}
	
	/// <summary>
	/// Setting the flag first lets the guard in OnPurchaseSuccessful accept a transaction that did
	/// not start from BuyProduct.
	/// </summary>
	public void OnVGPPurchaseSuccessful(KAStoreTransaction inTransaction)
	{
		mIsVGPPurchase = true;
		OnPurchaseSuccessful(inTransaction);		
	}
	
	private void OnPurchaseSuccessful(KAStoreTransaction inTransaction)
	{
		// A purchase is accepted only while BuyProduct's disabled Buy button marks one in
		// progress, or for a VGP purchase.
		if (!mBtnBuy.IsDisabled() && !mIsVGPPurchase)
		{
			Debug.LogError("@@ no transaction in process ");
			return;
		}
		
		string transactionName = inTransaction._ProductIdentifier;
		// Every gem entry whose product ID matches is credited and shows its own dialog, so two
		// entries sharing an ID with quantities 100 and 100 add 200 gems. The analytics event is
		// logged even when no entry matches.
		for (int i=0; i < _GemsDataList.Length; ++i)
		{
			//can be duplicates
			if (transactionName.Equals(_GemsDataList[i]._ProductID))
			{
				pGemCount += _GemsDataList[i]._Quantity;
		
			
				UpdateGemCounter();
				mBtnBuy.SetDisabled(false);
				ShowLoadingGears(false);
				
				UiTitle.ShowPromptMsgDB(string.Format(_PurchasedCoinsMsg.GetLocalizedString(), _GemsDataList[i]._Quantity), gameObject);
				
				mIsVGPPurchase = false;
			}
		}
		
		AnalyticAgent.LogEvent("IAP Store", "Purchased ProductID : " + transactionName);
	}
	
	private void OnPurchaseFailed()
	{
		// Re-enables Buy and input so another purchase can start; the balance is unchanged.
		mBtnBuy.SetDisabled(false);
		ShowLoadingGears(false);
	}

	private void OnPurchaseCancelled()
	{
		mBtnBuy.SetDisabled(false);
		ShowLoadingGears(false);
	}
	
	//billing support alert - should be be set for android
	private void billingSupportedEvent(bool isSupported)
	{
		// DisplayGemDetails reads this flag on the next gem selection; here Buy is only shown, and
		// only when the gems tab is open.
		mBillingSupported = isSupported;
		if (mSelectedTab == Tabs.GEMS && isSupported)
		{
			mBtnBuy.SetVisibility(true);
		}
	}

    private void OnProductListRequestFailed(string error)
    {
    }
    
	//prices received
    private void OnProductListReceived(List<KAIAPStoreInfo> inProductList)
    {
		// The received list is not read; the rows are refreshed from mGemsPrice as it stands.
		UpdateGemItemPrice();
		
		if (mSelectedTab == Tabs.GEMS)
			mBtnBuy.SetVisibility(true);

	}

	
	public void ClearDescription()
	{
	}
	
	public void UpdateGemCounter()
	{
		// Call after every change to pGemCount, since the setter saves but does not redraw.
		mTxtGemCounter.SetText(pGemCount.ToString());
	}

	private void DisableItem(UiItem item)
	{
		item.FindChildItem("BtnFrame").Disable();
		item.FindChildItem("AniIcon").Disable();
		item.FindChildItem("TxtCoins").Disable();
	}
    public override void OnDestroy()
    {
        base.OnDestroy();
		// Unregisters this object from IAPManager so it no longer receives store messages once the
		// screen is destroyed.
		IAPManager.pInstance.RemoveFromMsglist(gameObject);
    }
}
