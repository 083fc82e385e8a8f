using UnityEngine;

/// <summary>
/// Base of a game's HUD: its back and help buttons, the countdown animation (AniCountDown), the question group
/// with its text, and the score and timer groups; _EventObject receives the HUD's game messages.
/// </summary>
public class UiGameHUD : UiInterface
{
	public GameObject _EventObject;

	protected UiButton mBackBtn;
	protected UiItem mHelpBtn;
	protected UiAnim2D mCountDown;
	protected UiItem mQuestionGroup;
	protected UiItem mQuestionText;
	protected UiItem mScoreGroup;
	protected UiItem mTimerGroup;
	protected UiItem mScoreText;
	protected int mScore = 0;
	protected bool mTimerPaused = false;

	public int pScore { get { return mScore; } }
	/// <summary>True while the game's time limit is stopped (PauseTimer).</summary>
	public bool pIsTimerPaused { get { return mTimerPaused; } }

	public override void Initialize()
	{
		base.Initialize();
		mBackBtn = FindItem("BtnBack") as UiButton;
		mHelpBtn = FindItem("BtnHelp");
		mCountDown = FindItem("AniCountDown") as UiAnim2D;
		mQuestionGroup = FindItem("QuestionGroup");
		mQuestionText = FindItem("TxtQuestion");
		mScoreGroup = FindItem("ScoreGroup");
		mTimerGroup = FindItem("TimerGroup");
		mScoreText = FindItem("TxtScore");
	}

	/// <summary>Shows the countdown and plays it once; OnAnimEnd follows, and _EventObject gets OnStartGame.</summary>
	public virtual void StartCountDown()
	{
		if (mCountDown == null)
			return;
		mCountDown.SetVisibility(true);
		mCountDown.Play(0, 1, 1f);
	}

	public override void OnAnimEnd(UiAnim2D item, int aidx)
	{
		base.OnAnimEnd(item, aidx);
		if (item == mCountDown)
		{
			mCountDown.SetVisibility(false);
			if (_EventObject != null)
				_EventObject.SendMessage("OnStartGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Stops (or restarts) the game's time limit.</summary>
	public void PauseTimer(bool inPause)
	{
		mTimerPaused = inPause;
	}

	/// <summary>Message from the game: points scored.</summary>
	public void AddScore(int inPoints)
	{
		mScore += inPoints;
		if (mScoreText != null)
			mScoreText.SetText(mScore.ToString());
	}
}
