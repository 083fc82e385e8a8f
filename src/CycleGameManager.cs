using UnityEngine;

/// <summary>
/// Runs the ride level: loading, counting down, riding and pausing, the distance ridden and the
/// lesson of the ride. The ride itself comes with the ride-level issue; members that need it throw.
/// </summary>
public class CycleGameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the parents' area so the title goes straight on to Play.
	/// </summary>
	public static bool _IsFromParentScreen = false;

	public TrackManager _TrackManager;
	public CycleController _CycleController;
	public GameObject _HUDObject;
	public AudioClip _MenuMusic;
	public AudioClip _CycleGoSound;
	public LocaleString _SyncErrMsg;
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

	public void PauseGame(bool inPause)
	{
		throw new System.NotImplementedException();
	}

	public bool IsAllReadyToLoadContent()
	{
		throw new System.NotImplementedException();
	}

	public bool IsAllReadyToStartCountDown()
	{
		throw new System.NotImplementedException();
	}

	public bool IsCycleInTransitionTunnel()
	{
		throw new System.NotImplementedException();
	}

	public void ResetCycleController()
	{
		throw new System.NotImplementedException();
	}

	public void ResetCycleOrientaion()
	{
		throw new System.NotImplementedException();
	}

	public void SelectLesson()
	{
		throw new System.NotImplementedException();
	}

	public void OnLessonMenuDone(UiLessonMB inLessonMenu)
	{
		throw new System.NotImplementedException();
	}

	public void OnUIInventoryDone()
	{
		throw new System.NotImplementedException();
	}

	public void OnStartLoadingScreen()
	{
		throw new System.NotImplementedException();
	}

	public void OnLoadingScreenDestroyed()
	{
		throw new System.NotImplementedException();
	}

	public void OnStartCountDown(bool inStart)
	{
		throw new System.NotImplementedException();
	}

	public void OnStartGame()
	{
		throw new System.NotImplementedException();
	}

	public void ResetGame()
	{
		throw new System.NotImplementedException();
	}

	public void ProcessLevelUp()
	{
		throw new System.NotImplementedException();
	}

	public void LoadBackFromStickerBook()
	{
		throw new System.NotImplementedException();
	}
}
