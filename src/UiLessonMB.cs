/*
 * Loads a lesson XML once locale and monetization data are ready, builds packet, lesson and
 * difficulty menus from its tables, and picks the next lesson for the player from a saved rotation
 * queue. Update starts the load, and AssetBundleReady parses the tables and fills the packet menu.
 * Show or SelectLevelForcably must run only after that, because they read the parsed tables. The
 * queue is stored in pair data as ';'-joined "packet-lesson" entries. Each selection takes the
 * front entry, rebuilds the queue when the front is "NULL" or a filter or purchase flag is set,
 * and writes the shifted queue back. The chosen packet, lesson and difficulty are copied into the
 * static CmLessonData for the game to read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UiLessonMB : MonoBehaviour
{
	public GameObject _GameMsgObject = null;
	public Texture _LockTexture = null;
	public AudioClip _MembersOnlyVo = null;
	public Texture2D _CheckedTexure = null;
	public Texture2D _UnCheckedTexure = null;
	public Vector2[] _CheckMarkOffsets = null;
	public UiLessonMBLoading _WaitUI;

	public UtTable pPacketTable
	{
		get	{	return mPacketTable;		}
	}
	public bool pIsReady
	{
		get	{	return mIsLessonsDataLoaded;	}
	}

	/// <summary>
	/// Rotation queue of "packet-lesson" entries padded with "NULL"; index 0 is the next lesson to
	/// play, and a "NULL" there makes SelectLevelForcably rebuild the queue.
	/// </summary>
	private string[] mSavedChapters = null;
	public AudioClip _IntroPacket = null;
	public AudioClip _IntroLevel = null;
	public AudioClip _IntroDiffculity = null;
	public static bool mIntroPlayedLevel = false;
    public static bool mIntroPlayedPacket = false;
    public static bool mIntroPlayedDiff = false;

	public AudioClip _BackgroundMusic = null;

	private int mCurSubject = 0;
	public int mCurPacket = 0;
	public int mCurLevel = 0;
	protected int mDifficultyLevel = 0;
	public int mCurHSLevelID = 1;
	
	private UtTable mActivityTable = null;
	private UtTable mSubjectTable = null;
	private UtTable mPacketTable = null;
	private UtTable mLessonTable = null;
	private UtTable mDifficultyTable = null;
    private UtTableXMLReader mLessonFile = null;
	private string mCaptureFile = "";
	private string mActName	= "";
    private int mMinQuestionsPerRound = 5;
	public bool _UseNextBtn = false;
	public bool _UsePrevBtnToClose = false;
	
	public string _LessonResName = "RS_CONTENT/TbZapperLessons.xml";
    public string _LessonResNameLite = "RS_CONTENT/TbZapperLessons.xml";
    private string mChapterSaveName = "PSChapter";
    /// <summary>
    /// Length of mSavedChapters; reset from the saved string in Start and from the rebuilt queue in
    /// SelectLevelForcably.
    /// </summary>
    private int mMaxChapterSaveCount = 60;

	private UiItem mLoadingGears = null;
	private UiGenericDB mGenericDB = null;
    [System.NonSerialized]
    public List<UiItem> mPacketMenu = new List<UiItem>();
	[System.NonSerialized]
    public List<UiItem> mLevelSelect = new List<UiItem>();
	[System.NonSerialized]
	public List<UiItem> mDiffSelect = new List<UiItem>();

	/// <summary>
	/// The menu that IsMenuValid inspects; set through SelectMenu and cleared again after Show.
	/// </summary>
	List<UiItem> mSelectedMenu = null;

    /// <summary>
    /// Together with mIsLessonsDataLoaded, keeps Update from requesting the lesson file more than
    /// once.
    /// </summary>
    bool mIsLessonsDataLoading = false;
    bool mIsLessonsDataLoaded = false;

	/// <summary>
	/// Rebuilds the packet menu on every call, so locks reflect the current purchase and selection
	/// settings; this reads the parsed tables, so AssetBundleReady must have run first. Showing
	/// starts the background music looping on "Music_Pool", and hiding stops that pool.
	/// </summary>
	public virtual void SetVisibility(bool t)
	{
        InitPacketMenu();
		if (_BackgroundMusic != null)
		{
			if ( t ) {
			SnIChannel channelModule = SnChannel.Play(_BackgroundMusic,"Music_Pool",0,true);
			channelModule.pLoop= true;
			}
			else {
			SnChannel.StopPool("Music_Pool");
			}
		}
	}

    void Update()
    {
        // Polls each frame until locale and monetization data are ready; the loading flag then
        // blocks further requests until AssetBundleReady completes.
        if ( LocaleTable.pIsReady && !mIsLessonsDataLoaded && !mIsLessonsDataLoading && MonetizationData.pIsReady)
        {
            RsResourceManager.Load(_LessonResName, AssetBundleReady);
            mIsLessonsDataLoading = true;
        }
    }
	

	
	// Use this for initialization
	public virtual void Start ()
	{
       // The editor-set name is replaced by the lite name before Update can request it, so the
       // lite file is the one loaded.
       _LessonResName = _LessonResNameLite;
       

        // The key is the user ID when a user exists, otherwise "GUEST" joined with
        // mChapterSaveName; the same expression is used when saving. The default of five "NULL"
        // entries makes the first selection build a new queue.
        string chaptersAsCSV = GameSettings.pInstance.pPairData.GetStringValue(  ( UserInfo.pInstance != null ) ? UserInfo.pInstance.UserID : "GUEST" + mChapterSaveName,
                                                                                  "NULL;NULL;NULL;NULL;NULL");
        
        mSavedChapters = chaptersAsCSV.Split(';');
        mMaxChapterSaveCount = mSavedChapters.Length;
        UtDebug.Log("Random Chapters Count:" + mMaxChapterSaveCount + " :" + chaptersAsCSV);
	}
	
	public void Show()
	{
        // Only logs; the selection below still runs.
        if (!pIsReady)
        {
            UtDebug.LogError("SelectLevelForcably is called before Lessons Data XML is loaded");
        }
        SelectLevelForcably(true);
        mSelectedMenu = null;
    }

    /// <summary>
    /// Plays the front of the rotation queue. It rebuilds the queue if needed and selects that
    /// packet and lesson. It then either finishes the selection (startCountDown) or only fills
    /// CmLessonData. Finally it drops the front entry and saves the rest.
    /// </summary>
    public void SelectLevelForcably(bool startCountDown)
    {
        SelectMenu(mPacketMenu);

        if (!IsMenuValid(mSelectedMenu))
        {
            UtDebug.LogError("InValid Menu items");
            return;
        }

        // Rebuild when the queue is exhausted (front is "NULL"), when lessons were filtered, or
        // when new content was bought.
        if (mSavedChapters[0] == "NULL" || 
            GameSettings.pInstance.pPairData.GetBoolValue("LESSONS_FILTERED", false) ||
            GameSettings.pInstance.pPairData.GetStringValue("LAST_PURCHASED_CONTENT", string.Empty) != string.Empty)
        {
            List<int> unlockedMenuIndexes = new List<int>(GetUnlockedMenuItemIndexes(mSelectedMenu));
            int largestElement = 0;
            for (int i = 0; i < unlockedMenuIndexes.Count; i++)
            {
                largestElement = (largestElement > unlockedMenuIndexes[i]) ? largestElement : unlockedMenuIndexes[i];
            }
            // Indexed by packet position, so it is sized by the largest unlocked index; slots for
            // locked packets stay null.
            List<int>[] lessonIndexes = new List<int>[largestElement + 1];
            int maxLessons = 0;
            for (int i = 0; i < unlockedMenuIndexes.Count; i++)
            {
                int packetIdx = unlockedMenuIndexes[i];
                lessonIndexes[packetIdx] = new List<int>();
                string tableName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), packetIdx);
                UtTable tmpTable = mLessonFile[tableName];
                // Each unlocked packet starts with its lesson indices 0 to n-1.
                for (int k = 0; k < tmpTable.GetRecordCount(); k++)
                {
                    lessonIndexes[packetIdx].Add(k);
                }
                maxLessons = (maxLessons < tmpTable.GetRecordCount()) ? tmpTable.GetRecordCount() : maxLessons;
            }

            //Pad all the lesson Indexes. so all lessons are touched equally
            for (int i = 0; i < unlockedMenuIndexes.Count; i++)
            {   /// we want to pad all the packet/lesson indexes
                // Each unlocked packet's lesson list is shuffled and cycled up to maxLessons, so
                // every packet can serve maxLessons picks. For example, lessons [0,1] with
                // maxLessons 3 may become [1,0,1].
                IncSizeOfList(lessonIndexes[unlockedMenuIndexes[i]], maxLessons, true);
            }

            //if the packet flag is set, reset it to false
            if (GameSettings.pInstance.pPairData.GetBoolValue("LESSONS_FILTERED", false))
            {
                GameSettings.pInstance.pPairData.SetValue("LESSONS_FILTERED", "false");
            }

            //check if there is purchased item, and if that index is there in the unlockedMenuIndexes
            if (GameSettings.pInstance.pPairData.GetStringValue("LAST_PURCHASED_CONTENT", string.Empty) != string.Empty)
            {
                string lastPurchasedLesson = GameSettings.pInstance.pPairData.GetStringValue("LAST_PURCHASED_CONTENT", string.Empty);
                int lastPurchasedPacketIdx = 0;
                // Finds the menu position whose label equals the purchased name; if none matches,
                // the index stays 0 and the setting is not cleared.
                for (int i = 0; i < mSelectedMenu.Count; i++)
                {
                    if (mSelectedMenu[i].GetText() == lastPurchasedLesson)
                    {
                        GameSettings.pInstance.pPairData.SetValue("LAST_PURCHASED_CONTENT", string.Empty);
                        lastPurchasedPacketIdx = i;
                        break;
                    }
                }
                UtDebug.Log("Last_Purchased:" + GameSettings.pInstance.pPairData.GetStringValue("LAST_PURCHASED_CONTENT", string.Empty));
                // Shuffle, then move the bought packet to the front; the padding below does not
                // shuffle again, so this order repeats and the bought packet leads every cycle.
                UtUtilities.Shuffle(unlockedMenuIndexes);
                if (!unlockedMenuIndexes.Contains(lastPurchasedPacketIdx))
                {
                    Debug.LogError("===== New Chapter id is not in the list. some issue with algorithm");
                }
                unlockedMenuIndexes.Remove(lastPurchasedPacketIdx);
                //put the recently purchased chapter in the front
                unlockedMenuIndexes.Insert(0, lastPurchasedPacketIdx);

                //pad it with max size.
                IncSizeOfList(unlockedMenuIndexes, unlockedMenuIndexes.Count * maxLessons, false);
            }
            else //normal flow if no new content/ filters applied
            {
                // Each unlocked packet appears exactly maxLessons times, matching the length of
                // its lesson list, so taking from the fronts never empties a lesson list. Example:
                // packets [0,2], packet 0 with 3 lessons and packet 2 with 2, gives maxLessons 3
                // and six entries such as [2,0,2,0,2,0].
                IncSizeOfList(unlockedMenuIndexes, unlockedMenuIndexes.Count * maxLessons, true);
            }

            // The queue length becomes the number of unlocked packets times maxLessons.
            mMaxChapterSaveCount = unlockedMenuIndexes.Count; //at some point we may have lesser members than 60
            mSavedChapters = new string[mMaxChapterSaveCount];
            //first index is the index of subject
            //second index is the index of chapter within the subject.
            for (int i = 0; i < mMaxChapterSaveCount; i++)
            {
                if (unlockedMenuIndexes.Count > 0)
                {
                    int packetIdx = unlockedMenuIndexes[0];
                    // Pairs the next packet with that packet's next lesson; with the example above
                    // the queue could begin "2-1;0-2;2-0;0-0".
                    mSavedChapters[i] = packetIdx + "-" + lessonIndexes[packetIdx][0];
                    unlockedMenuIndexes.RemoveAt(0);
                    lessonIndexes[packetIdx].RemoveAt(0);
                }
                else //we don't have any more values to add.. just fill it with NULL
                {
                    mSavedChapters[i] = "NULL";
                }
            }
            if (unlockedMenuIndexes.Count > 0)
            {
                Debug.LogError("Saving incomplete");
            }


			
        }
        // The front entry is "packet-lesson". The packet is selected first because SelectedPacket
        // builds the level menu that the lesson index refers to.
        int selectedPacket = ( int.Parse(mSavedChapters[0].Split('-')[0]));
        UtDebug.Log("Selected Chapter:" + selectedPacket);
        SelectedPacket(selectedPacket);
        SelectMenu(mLevelSelect);
        int selectedLevel = (int.Parse(mSavedChapters[0].Split('-')[1]));
        UtDebug.Log("Selected Lesson:" + selectedLevel);
        SelectedLevel(selectedLevel);
        UtDebug.Log("All Selections Done");
        if (startCountDown)
        {
            SelectionDone();
        }
        else
        {
            PrepareLessonData();
        }

		//shift the array by one
		for (int i = 1; i < mMaxChapterSaveCount; i++)
		{
			mSavedChapters[i - 1] = mSavedChapters[i];
		}
		mSavedChapters[mMaxChapterSaveCount-1] = "NULL";

		string storeString = "";
		for (int i = 0; i < mMaxChapterSaveCount; i++)
		{
			storeString+=mSavedChapters[i];
			if (i < mMaxChapterSaveCount - 1) {
				storeString += ";";
			}
		}
        // Same key expression as in Start, so the next session reads this queue.
        GameSettings.pInstance.pPairData.SetValue((UserInfo.pInstance != null) ? UserInfo.pInstance.UserID : "GUEST" + mChapterSaveName,
                                                    storeString);
		UtDebug.Log ("Saved List : " + storeString);
    }

    /// <summary>
    /// Looks at mSelectedMenu, set by SelectMenu: true only when it has items and at least one of
    /// them is unlocked. Every item's user data must be a LessonMenuItemData.
    /// </summary>
    private bool IsMenuValid(List<UiItem> menu)
    {
        int menuCount = mSelectedMenu.Count;
        if (menuCount <= 0) { return false; }
        for (int i = 0; i < menuCount; i++)
        {
            UiItem item = mSelectedMenu[i];
            LessonMenuItemData menuItemData = (LessonMenuItemData)(item.GetUserData());
            if (menuItemData.pLocked == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Refills list by cycling a copy, shuffled first when Shuffle is set, until it holds finalSize
    /// items. For example, [3,1] with finalSize 5 becomes [3,1,3,1,3]. A finalSize below the
    /// current count truncates.
    /// </summary>
    private void IncSizeOfList(List<int> list, int finalSize, bool Shuffle)
    {
        if (list.Count < finalSize)
        {
            UtDebug.LogError("The Menu list has too less elements");
        }
        List<int> tmpList = new List<int>(list);
        if (Shuffle)
        {
            UtUtilities.Shuffle(tmpList);
        }
        list.Clear();
        bool isFull = false;
        while (!isFull)
        {
            for (int i = 0; i < tmpList.Count && !isFull; i++)
            {
                list.Add(tmpList[i]);
                if (list.Count == finalSize)
                {
                    isFull = true;
                }
            }
        }
    }
    /// <summary>
    /// Two passes: the first counts unlocked items to size the array, and the second stores their
    /// menu positions in ascending order.
    /// </summary>
    private int[] GetUnlockedMenuItemIndexes(List<UiItem> menu)
    {
        int unLockedCount = 0;
        for (int i = 0; i < menu.Count; i++)
        {
            LessonMenuItemData menuItemData = (LessonMenuItemData)(menu[i].GetUserData());
            if (menuItemData.pLocked == false)
            {
                unLockedCount ++;
            }
        }
        int[] indexes = new int[unLockedCount];

        unLockedCount = 0;
        for (int i = 0; i < menu.Count; i++)
        {
            LessonMenuItemData menuItemData = (LessonMenuItemData)(menu[i].GetUserData());
            if (menuItemData.pLocked == false)
            {
                indexes[unLockedCount] = i;
                unLockedCount++;
            }
        }

        return indexes;
    }
    /// <summary>
    /// Sets every element to -1.
    /// </summary>
    private void FlushArray(int[] array)
    {
        for (int i = 0; i < array.Length; i ++)
        {
			array[i] = -1;
        }
    }
    /// <summary>
    /// Acts only on the completed load of the lesson resource; other events and URLs are ignored.
    /// It parses the XML and reads activity-wide values from row 0 of the subject and activity
    /// tables. It resets the selection to the first subject, packet, lesson and difficulty, and
    /// seeds CmLessonData with defaults.
    /// </summary>
    public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE && inURL == _LessonResName)
        {
            string data = (string)inFile;
            mLessonFile = new UtTableXMLReader();
            mLessonFile.LoadString(data);

            mSubjectTable = mLessonFile["tnSubjectList"];
            CmLessonData.pActivityID = mSubjectTable.GetValue<int>(mSubjectTable.GetFieldIndex("tfActivityID"), 0);
            mDifficultyTable = mLessonFile["tnGamePlay"];
            mActivityTable = mLessonFile["tnActList"];
            mCaptureFile = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfCaptureFile"), 0);
            mActName = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfActivityName"), 0);
            mMinQuestionsPerRound = mActivityTable.GetValue<int>(mActivityTable.GetFieldIndex("tfMinQuestionsPerRound"), 0);
            mCurSubject = 0;
            mCurPacket = 0;
            mCurLevel = 0;
            mDifficultyLevel = 0;
            CmLessonData.pSetByLessonMenu = true;
            CmLessonData.pActivityName = mActName;
            CmLessonData.pContentFile = mCaptureFile;
            CmLessonData.pContentTableName = "tnTable1";
            CmLessonData.pMinQuestionsPerRound = mMinQuestionsPerRound;

            string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
            UtTable tmpTable = mLessonFile[tableName];
            int totalPackets = tmpTable.GetRecordCount();
            int totalPacketsLastEncountered = GameSettings.pInstance.pPairData.GetIntValue("Total_Packets", 0);
            // When the packet count differs from the last stored count, the queue front is set to
            // "NULL" so the next selection rebuilds it with the current packets; this writes into
            // the array Start filled.
            if (totalPacketsLastEncountered != totalPackets)
            {
                mSavedChapters[0] = "NULL"; //will force the saved chapter list to reset
                UtDebug.Log(" resetting the saved chapters list with new chapters");
                GameSettings.pInstance.pPairData.SetValue("Total_Packets", totalPackets.ToString());
                GameSettings.pInstance.SavePairData();
            }


            InitPacketMenu();
            
            
            // Set after InitPacketMenu, so pIsReady turns true only once the packet menu exists.
            mIsLessonsDataLoaded = true;
            mIsLessonsDataLoading = false;


        }
    }


	public void SelectMenu(List<UiItem> menu)
	{
		mSelectedMenu = menu;
	}

	
	/// <summary>
	/// An item is locked only when it carries a LessonMenuItemData with pLocked set; items with no
	/// data count as unlocked.
	/// </summary>
	public bool CheckLocked(UiItem item, bool playVO)
	{
		LessonMenuItemData  menuItemData = (LessonMenuItemData)item.GetUserData();
        if (menuItemData == null) { return false; }
		if(menuItemData.pLocked)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates an item at the origin, uses the text as both its name and its label, and appends it
	/// to menu.
	/// </summary>
	public UiItem AddMBItem(List<UiItem> menu, string itemText)
	{
		UiItem item = new UiItem(0.0f, 0.0f, 20);
		item.SetName(itemText);
		item.SetVisibility(true);
		item.SetText(itemText);

		menu.Add(item);

	
		return item;
	}

	/// <summary>
	/// Reloads mPacketTable for the current subject. It returns the display label, a colon, two
	/// newlines and the parent label of the row whose lesson table name equals topicID, or null
	/// when no row matches.
	/// </summary>
	public string GetTopicDescription(string topicID)
	{
        string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		mPacketTable = mLessonFile[tableName];
		int categoryCount = mPacketTable.GetRecordCount();
		for (int i = 0; i < categoryCount; i++)
		{
			if (mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), i) == topicID)
			{
				return (mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), i) +
						':' + '\n' + '\n' +
					   mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillParentLabel"), i));
				

			}
		}
		return null;
	}


	/// <summary>
	/// Rebuilds mPacketMenu with one item per packet row of the current subject and shares the
	/// table through CmLessonData.
	/// </summary>
	public void InitPacketMenu()
	{
        string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		mPacketTable = mLessonFile[tableName];

		CmLessonData.pPacketTable = mPacketTable;
		int categoryCount = mPacketTable.GetRecordCount();
		mPacketMenu.Clear();
		for (int i = 0; i < categoryCount; i++)
		{
			LessonMenuItemData  menuItemData = new LessonMenuItemData ();
			menuItemData.pLocked = false;
			menuItemData.pParentText = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillParentLabel"), i);
			menuItemData.pChildText = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), i);
            bool selectedCheck = GameSettings.pInstance.pPairData.GetBoolValue("SELECTED" + menuItemData.pChildText, true);
			UiItem childItem = AddMBItem(mPacketMenu, menuItemData.pChildText);
			childItem.SetName("PacketName" + i);
			bool nonFreeItemCheck = false;
            string lessonCtrlID = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), i);
			// A packet is locked when its "SELECTED"+label setting is false (default true), or
			// when the app is not the full version and the packet is neither purchased nor free.
			// Locked items show their BtnBuy child when it exists.
			if(( ! GameSettings.pInstance.pIsFullVersion ) && ( ! CommonInventoryDataOffline.pInstance.IsItemPurchased(lessonCtrlID)) && ! MonetizationData.IsContentFree(lessonCtrlID))
			{
				nonFreeItemCheck = true;
			}
			if (nonFreeItemCheck || (! selectedCheck) )
			{
				menuItemData.pLocked = true;
                UiItem btnBuy = childItem.FindChildItem("BtnBuy");
                if (btnBuy != null)
                {
                    btnBuy.SetVisibility(true);
                }
			}
			childItem.SetUserData(menuItemData);
		}
	}
	/// <summary>
	/// Builds the lesson menu for mCurPacket and sets mLessonTable; lessons with tfMemberOnly equal
	/// to 1 are locked for non-members.
	/// </summary>
	public void InitLevelMenu()
	{
		mLevelSelect.Clear();
        string lessonTableName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), mCurPacket);
        mLessonTable = mLessonFile[lessonTableName];

		CmLessonData.pLessonTable = mLessonTable;
		UtDebug.Log("======InitLevelMenu");
        UtDebug.Log("mCurPacket:" + mCurPacket + " lessonTableName:" + lessonTableName);
		int categoryCount = mLessonTable.GetRecordCount();
		for (int i = 0; i < categoryCount; i++)
		{
			LessonMenuItemData menuItemData = new LessonMenuItemData();
			menuItemData.pLocked = false;
			menuItemData.pParentText = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfLessonLabel"), i);
			menuItemData.pChildText = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfLessonLabel"), i);
			UiItem childItem = AddMBItem(mLevelSelect, menuItemData.pChildText);
			childItem.SetName("LevelName" + i);
			int memberOnlyFlag = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfMemberOnly"), i);
			if (memberOnlyFlag == 1 && ! SubscriptionInfo.pIsMember)
			{
				menuItemData.pLocked = true;
			}
			childItem.SetUserData(menuItemData);
		}
	}
	
	/// <summary>
	/// Always reads three rows from the gameplay table, row i being difficulty i, with the same
	/// member-only lock rule.
	/// </summary>
	public void InitDifficultyMenu()
	{
		if(mDiffSelect == null) return;
		mDiffSelect.Clear();
		int categoryCount = 3;
		int i;
		for (i = 0; i < categoryCount; i ++)
		{
			LessonMenuItemData  menuItemData = new LessonMenuItemData ();
			menuItemData.pLocked = false;
			string txtValue =  mDifficultyTable.GetValue<string>(mDifficultyTable.GetFieldIndex("tfLessonLabel"), i);
			UiItem childItem = AddMBItem(mDiffSelect, txtValue);
			int memberOnlyFlag = mDifficultyTable.GetValue<int>(mDifficultyTable.GetFieldIndex("tfMemberOnly"), i);
			if (memberOnlyFlag == 1 && ! SubscriptionInfo.pIsMember)
			{
				menuItemData.pLocked = true;
			}

			childItem.SetUserData(menuItemData);
		}
	}


    /// <summary>
    /// Must come before SelectedLevel, since it sets mLessonTable, which the lesson index and
    /// PrepareLessonData use.
    /// </summary>
    public void SelectedPacket(int idx)
    {
        mCurPacket = idx;
        InitLevelMenu();
    }

	public void SelectedLevel(int idx)
	{
        mCurLevel = idx;
	}
	
	/// <summary>
	/// Without the next button, picking a difficulty finishes the selection at once.
	/// </summary>
	public void SelectedDiff(int idx)
	{
		mDifficultyLevel = idx;
		if (!_UseNextBtn)
		{
			SelectionDone();
		}
	}
	
	/// <summary>
	/// Data is prepared before the message is sent, so the receiver of OnLessonMenuDone sees a
	/// filled CmLessonData.
	/// </summary>
	private void SelectionDone()
	{
		PrepareLessonData();
		_WaitUI.SetVisibility(true);
		SetVisibility(false);
		if (_GameMsgObject != null) { _GameMsgObject.SendMessage("OnLessonMenuDone", this); }
	}
	

	
	/// <summary>
	/// Copies the current subject, packet, lesson and difficulty into CmLessonData, along with
	/// their table values. Packet values come from mPacketTable at mCurPacket, and lesson values
	/// from mLessonTable at mCurLevel.
	/// </summary>
	private void PrepareLessonData()
	{
		CmLessonData.pSetByLessonMenu = true;
		CmLessonData.pActivityName = mActName;
		CmLessonData.pContentFile = mCaptureFile;
        string contentTableName = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfCapture"), mCurLevel);
		CmLessonData.pContentTableName = contentTableName;
		UtDebug.Log("=========PrepareLessonData");
		UtDebug.Log("contentTableName:" + contentTableName + " mCurLevel:" + mCurLevel + " CmLessonData.pContentFile:" + CmLessonData.pContentFile);
        CmLessonData.pSubject = mCurSubject;
		CmLessonData.pPacket = mCurPacket;
		CmLessonData.pContentLevel = mCurLevel;
		CmLessonData.pGamePlayLevel = mDifficultyLevel;
        CmLessonData.pMinQuestionsPerRound = mMinQuestionsPerRound;
        
        CmLessonData.pCaptureBundleName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfCaptureBundle"), mCurPacket);
        CmLessonData.pAssetBundleName = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfAssetBundle"), mCurLevel);
		CmLessonData.pLessonID = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfLessonID"), mCurLevel);
        CmLessonData.pLessonDisplayName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), mCurPacket);

        int qTypeFieldIdx = mLessonTable.GetFieldIndex("tfQuestionType");
        // The question type is optional and is copied only when the lesson table has that column.
        if (qTypeFieldIdx >= 0)
        {
            CmLessonData.pLessonType = mLessonTable.GetValue<string>(qTypeFieldIdx, mCurLevel);
        }
	}

	/// <summary>
	/// Adds a non-interactive check image at 70% scale, placed by the offset for level; level must
	/// be a valid index into _CheckMarkOffsets.
	/// </summary>
	private void AddCheckBox(UiItem item, int level, Texture2D tex, bool DisableFlag)
	{
		UiItem item2 = new UiItem(tex, _CheckMarkOffsets[level].x, _CheckMarkOffsets[level].y, 0);
		item2.SetInteractive(false);
		item2.SetScale(0.7f,0.7f);
		item.AddChildItem(item2);
		if (DisableFlag)
		item2.Disable();
	}
	
	private void ShowLoading(bool show)
	{
		mLoadingGears.SetVisibility(show);
	}
    /// <summary>
    /// Unlocks the item in place and hides its buy button, without rebuilding the menu.
    /// </summary>
    public void MarkItemBought(UiItem itemSelected)
    {
        itemSelected.SetInteractive(true);
        LessonMenuItemData menuData = itemSelected.GetUserData() as LessonMenuItemData;
        if (menuData != null)
        {
            menuData.pLocked = false;
        }
        UiItem btnBuy = itemSelected.FindChildItem("BtnBuy");
        if (btnBuy != null)
        {
            btnBuy.SetVisibility(false);
        }

    }

    /// <summary>
    /// Re-enables the component and shows the menu again, which rebuilds the packet menu so locks
    /// reflect any purchase.
    /// </summary>
    private void OnIAPClosed()
    {
        base.enabled = true;
        SetVisibility(true);
    }

}
