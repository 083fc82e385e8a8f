using UnityEngine;

/// <summary>
/// Runs the ride level: loading, counting down, riding and pausing, the distance ridden and the
/// lesson of the ride; the reward screen when the ride has run UiCycleHUD._MaxTimeDur seconds unpaused.
/// </summary>
public class CycleGameManager : MonoBehaviour
{
	/// <summary>
	/// When set, the title clears it and goes straight on to Play once it is ready.
	/// </summary>
	public static bool _IsFromParentScreen = false;

	public TrackManager _TrackManager;
	public CycleController _CycleController;
	public GameObject _HUDObject;
	public AudioClip _MenuMusic;
	public AudioClip _CycleGoSound;
	/// <summary>
	/// Distance ridden so far along the track.
	/// </summary>
	public float _TotalDistance = 0.0f;

	private static CycleGameManager mInstance = null;
	public static CycleGameManager pInstance
	{
		get { return mInstance; }
	}

	public bool pIsAnswerInputEnabled { get; set; }

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	/// <summary>
	/// Coins earned and not yet synced: the player's own key when a user is logged in, else the
	/// guest key.
	/// </summary>
	public static int CreditsGained()
	{
		string lKey = GameSettings.PAYOUT_PREFS_KEY;
		if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
			lKey = UserInfo.pInstance.UserID + lKey;
		return GameSettings.pInstance.pPairData.GetIntValue(lKey, 0);
	}

	/// <summary>
	/// The reward screen opened when a ride ends (a prefab with UiMonsterEnd), loaded by name.
	/// </summary>
	public string _LevelEndPrefab = "PfUiMonsterEnd";

	enum State { LOADING, SELECTING, COUNTING_DOWN, RIDING, PAUSED, ENDED }
	State mState = State.LOADING;
	State mStateBeforePause = State.LOADING;
	float mRideTime = 0.0f;
	bool mContentLoaded = false;
	bool mLevelUpPending = false;
	UiCycleHUD mHUD;

	UiCycleHUD pHUD
	{
		get
		{
			if (mHUD == null && _HUDObject != null)
				mHUD = _HUDObject.GetComponent<UiCycleHUD>();
			return mHUD;
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && pHUD != null && (pHUD._UiPauseDB == null || !pHUD._UiPauseDB.OnBackButtonPressed()))
			pHUD.OnBackButtonPressed();
		if (mLevelUpPending && mContentLoaded)
		{
			mLevelUpPending = false;
			pHUD.StartWOCountDown();
		}
		if (mState != State.RIDING)
			return;
		if (!pHUD.pIsTimerPaused)
			mRideTime += Time.deltaTime;
		_TotalDistance += _TrackManager.pSpeed * Time.deltaTime;
		if (mRideTime >= pHUD._MaxTimeDur)
			EndRide();
	}

	/// <summary>
	/// The ride has run its time: riding stops and the reward screen offers stickers.
	/// </summary>
	void EndRide()
	{
		mState = State.ENDED;
		pIsAnswerInputEnabled = false;
		GameSettings.pInstance.pStartGameTimer = false;
		pHUD._InGameState = false;
		pHUD.Slide(false);
		pHUD.SlideContent(false);
		UtDebug.Log("Ride ended at distance " + _TotalDistance);
		GameObject lEnd = (GameObject)Instantiate(Resources.Load(_LevelEndPrefab));
		lEnd.GetComponent<UiMonsterEnd>().SetStarCountTxt(pHUD.pScore);
	}

	public void PauseGame(bool inPause)
	{
		if (inPause && mState != State.PAUSED)
		{
			mStateBeforePause = mState;
			mState = State.PAUSED;
		}
		else if (!inPause && mState == State.PAUSED)
		{
			mState = mStateBeforePause;
		}
		if (pHUD != null)
			pHUD.PauseTimer(inPause);
		UtDebug.Log("Ride " + (inPause ? "paused" : "resumed") + " at distance " + _TotalDistance);
	}

	/// <summary>
	/// The lesson catalogue and the slide settings are loaded, so a lesson can be chosen.
	/// </summary>
	public bool IsAllReadyToLoadContent()
	{
		return UiCycleLessonMB.pInstance != null && UiCycleLessonMB.pInstance.pIsReady && PSSlideSettings.pIsReady;
	}

	/// <summary>
	/// The chosen lesson's content is loaded.
	/// </summary>
	public bool IsAllReadyToStartCountDown()
	{
		return mContentLoaded;
	}

	/// <summary>
	/// True while the ride waits for the next stretch of track.
	/// </summary>
	public bool IsCycleInTransitionTunnel()
	{
		return !_TrackManager.IsStartTrackLoaded();
	}

	/// <summary>
	/// Puts the ride back at the start with no steering.
	/// </summary>
	public void ResetCycleController()
	{
		_TotalDistance = 0.0f;
		mRideTime = 0.0f;
		_CycleController.pFinalRotation = 0.0f;
		_CycleController.pUISliderSliding = false;
		_CycleController.pShowingSlideControl = GameSettings.pInstance.IsSlideControlEnabled();
	}

	public void ResetCycleOrientaion()
	{
		_CycleController.transform.rotation = Quaternion.identity;
		_CycleController._Cycle.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Takes the next lesson from the lesson menu's queue; OnLessonMenuDone follows.
	/// </summary>
	public void SelectLesson()
	{
		mContentLoaded = false;
		UiCycleLessonMB.pInstance._GameMsgObject = gameObject;
		UiCycleLessonMB.pInstance.Show();
	}

	/// <summary>
	/// The lesson is chosen (CmLessonData): its content file is loaded, then the wait screen goes.
	/// </summary>
	public void OnLessonMenuDone(UiLessonMB inLessonMenu)
	{
		UtDebug.Log("Lesson chosen: " + CmLessonData.pLessonDisplayName + " / " + CmLessonData.pContentTableName);
		RsResourceManager.Load("RS_CONTENT/" + CmLessonData.pContentFile, delegate(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
		{
			if (inEvent == RsResourceLoadEvent.COMPLETE)
			{
				UtTableXMLReader lContent = new UtTableXMLReader();
				lContent.LoadString((string)inFile);
				UtTable lTable = lContent[CmLessonData.pContentTableName];
				UtDebug.Log("Lesson content loaded: " + (lTable != null ? lTable.GetRecordCount() : 0) + " questions");
			}
			if (inLessonMenu._WaitUI != null)
				inLessonMenu._WaitUI.SetVisibility(false);
			mContentLoaded = true;
		});
	}

	/// <summary>
	/// The rider and ride are chosen: the selection screen goes and the ride starts.
	/// </summary>
	public void OnUIInventoryDone()
	{
		UiInventory lInventory = (UiInventory)FindObjectOfType(typeof(UiInventory));
		if (lInventory != null)
			lInventory.SetVisibility(false);
		pHUD.SetVisibility(true);
		if (GameSettings.pInstance._IsReturningFromGame)
			pHUD.StartWOCountDown();
		else
		{
			OnStartCountDown(true);
			pHUD.StartCountDown();
		}
	}

	public void OnStartLoadingScreen()
	{
		mState = State.LOADING;
		GameSettings.pInstance.pStartGameTimer = false;
		SnChannel.StopPool("Music_Pool");
	}

	public void OnLoadingScreenDestroyed()
	{
		mState = State.SELECTING;
	}

	public void OnStartCountDown(bool inStart)
	{
		mState = inStart ? State.COUNTING_DOWN : State.SELECTING;
	}

	/// <summary>
	/// The countdown is over: the HUD's content slides in and riding starts.
	/// </summary>
	public void OnStartGame()
	{
		mState = State.RIDING;
		mRideTime = 0.0f;
		pIsAnswerInputEnabled = true;
		pHUD._InGameState = true;
		pHUD.SlideContent(true);
		pHUD.EnableSlideControl(_CycleController.pShowingSlideControl);
		GameSettings.pInstance.pStartGameTimer = true;
		UtDebug.Log("Riding");
	}

	public void ResetGame()
	{
		mState = State.LOADING;
		mLevelUpPending = false;
		pIsAnswerInputEnabled = false;
		pHUD.Restart();
		ResetCycleController();
	}

	/// <summary>
	/// After the reward: the next lesson is chosen and the ride goes on without a countdown.
	/// </summary>
	public void ProcessLevelUp()
	{
		UtDebug.Log("Level up");
		ResetGame();
		pHUD.SetVisibility(true);
		mLevelUpPending = true;
		SelectLesson();
	}

	/// <summary>
	/// Back from the sticker book that the reward screen opened: the ride's screen shows again.
	/// </summary>
	public void LoadBackFromStickerBook()
	{
		pHUD.SetVisibility(true);
		GameSettings.pInstance._IsReturningFromGame = false;
	}
}
