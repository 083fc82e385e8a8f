/*
 * In-game HUD for the cycle game: it steers the bike from a slider, shows and replays each
 * question, runs the pause menu and handles the first-session help screen. Initialize looks up the
 * UI items, and Start builds slide animations from them, so Start relies on Initialize having run
 * first. Update runs the per-frame timers: the answer highlight blink, the auto-close of the
 * first-session help screen, the short countdown started by StartWOCountDown, and re-enabling the
 * pause button once the voice-over channel is idle. StartCountDown shows the help screen once per
 * session, unless returning from a game, and the countdown proper begins only after that help
 * closes. Drags and slider changes both end in OnSliderChanged, which maps a 0..1 slider position
 * onto a steering angle between -_SliderRestrictionAngle and +_SliderRestrictionAngle.
 */
using UnityEngine;
using System.Collections.Generic;

// This class handles the Hud in game.
public class UiCycleHUD : UiGameHUD, ITouchCallback 
{
    /// <summary>
    /// Offset handed to each UiCycleSlideItem: the slider and question group get +230, while the
    /// pause button, score group and timer get -230, so the two sets move in opposite directions.
    /// </summary>
    const int                   slideAmount = 230;
    
    public bool                 IsQuestionaire = false;
    private UiItem              mPauseBtn;
    private UiItem              mHelpScreen;
    private UiItem              mBtnSpeaker;
    private UiItem              mQuestionImage;                     // The image to display for the questions. In case of shape question, display the shape here.
    private UiItem              mAnswerHighlight;                   // The button to show answer to the question

    /// <summary>
    /// Steering slider; its 0..1 position maps linearly onto the cycle controller's allowed angle
    /// range.
    /// </summary>
    private UiSliderBar         mSlideSlider;

    public  AudioClip[]         _CollectStarsVO;
    private AudioClip[]         mQuestionVo;                        // vo to play when user touch on the quetion area

    /// <summary>
    /// Set by Slide and SlideContent; pause clicks are ignored while this is false.
    /// </summary>
    private bool                mSlidedHUDdown = false;
    public  float               _SlideOffsetOnTap = 0.2f;

    /// <summary>
    /// Items moved together by Slide and reset by Restart; the question and timer slide items are
    /// kept out of this list, so they move only through SlideContent.
    /// </summary>
    private List< UiCycleSlideItem > mSlideItems = new List< UiCycleSlideItem >();

    private UiItem              mBkgHelpTilt;
    private UiItem              mBkgHelpSlider;

    private UiItem              mBtnHelpClose;

    public  float               _MaxTimeDur = 60;                   // the countdown duration
    public  float               _WarningVOTime = 10;                // the time left to trigger the countdown voice over
    public  float               _WarningTime = 5;                   // the time left to trigger the timer blinking
    public  AudioClip           _WarningSound;                      // the sound for the warning time
    public  AudioClip           _OnCountDown;

    private UiItem              mLoading;

    private UiAnim2D            mAnimSpeaker;

    public  AudioClip           _PowerUpVO;

    private UiCycleSlideItem    mPauseSlideItem;
    private UiCycleSlideItem    mSlideControlSlideItem;
    private UiCycleSlideItem    mQuestionSlideItem;
    private UiCycleSlideItem    mTimerSlideItem;
    private bool                mIsWarningSoundPlayed = false;
    /// <summary>
    /// Seconds until the answer highlight next toggles; zero means blinking is off.
    /// </summary>
    private float               mAnswerBlinkTimer = 0;
    /// <summary>
    /// Reload value for mAnswerBlinkTimer, set to 0.2 s by UpdateCorrectAnswerDisplay.
    /// </summary>
    private float               mAnswerBlinkDuration = 0;

    /// <summary>
    /// Gates the help screen in StartCountDown; cleared once the first help screen has closed and
    /// the countdown has started.
    /// </summary>
    private bool                mIsFirstTimePerSession = true;
    /// <summary>
    /// True while the first-session help screen is open; Update then closes it after
    /// _HelpBfrGameTime seconds or as soon as it is hidden.
    /// </summary>
    private bool                mStartGameAfterHelp = false;
    public  AudioClip           _TiltControlHelpVO;
    public  AudioClip           _SlideControlHelpVO;
    public  Texture             _HelpScreenTexture;
    public  float               _HelpBfrGameTime = 5;
    private float               mHelpBfrGameTimer = 0;

    /// <summary>
    /// When true, Update waits for the VO channel to go idle before showing and enabling the pause
    /// button, and EndMoveTo leaves the button disabled.
    /// </summary>
    private bool                mbEnableHUDOnVOsDone = false;

    /// <summary>
    /// Set to 0.5 by StartWOCountDown and counted down in Update; zero means idle, and below zero
    /// means the wait is over but the game has not started yet.
    /// </summary>
    private float               mFakeCountDownTimer = 0;

    public UiPauseDB            _UiPauseDB;

    /// <summary>
    /// NonSerialized keeps this public flag out of Unity serialization, so it always starts as
    /// false.
    /// </summary>
    [System.NonSerialized]
    public bool                 _Paused = false;                    // true when the game is paused
    public  bool                _InGameState = false;

    public override void Initialize()
    {
        base.Initialize();

        base.useGUILayout = false;
        AvAvatar.pToolbar = this.gameObject;

        mLoading = FindItem("AniLoading");

        mPauseBtn = FindItem("BtnScPause");
        mHelpScreen = FindItem("AniScHelpScreen");

        mBtnSpeaker = FindItem("BtnSpeaker");
        // The speaker item is fetched a second time as a UiAnim2D so its animation can be played
        // and stopped; the cast throws if the item is of another type.
        mAnimSpeaker = (UiAnim2D)FindItem("BtnSpeaker");

        // mQuestionGroup comes from the base class and is searched only after base.Initialize has
        // run.
        mQuestionImage = mQuestionGroup.FindChildItem("ImageQuestion");
        mAnswerHighlight = mQuestionGroup.FindChildItem("AnswerHighlight");

        mSlideSlider = (UiSliderBar)FindItem("SlideSlider");

        mBkgHelpTilt = FindItem("HelpImageTilt");
        mBkgHelpSlider = FindItem("HelpImageSlider");

        mBtnHelpClose = FindItem("BtnClose");
    }

    public override void Start()
    {
        base.Start();

        // Registers for touch callbacks so OnDrag can steer the bike; OnDestroy removes the
        // listener again.
        TouchManager.AddListener(this, 20);

        // Only the slider, pause button and score group go into mSlideItems and move in Slide; the
        // question and timer items are created separately.
        mSlideControlSlideItem = new UiCycleSlideItem(mSlideSlider, 0, slideAmount, true);
        mSlideItems.Add(mSlideControlSlideItem);

        mPauseSlideItem = new UiCycleSlideItem(mPauseBtn, 0, -slideAmount, true);
        mSlideItems.Add(mPauseSlideItem);
        mSlideItems.Add(new UiCycleSlideItem(mScoreGroup, 0, -slideAmount, true));
        
        mQuestionSlideItem = new UiCycleSlideItem(mQuestionGroup, 0, slideAmount, true);

        mTimerSlideItem = new UiCycleSlideItem(mTimerGroup, 0, -slideAmount, true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        TouchManager.RemoveListener(this);
    }

    /// <summary>
    /// Returns true when the back press is consumed. An open help screen is closed as if clicked.
    /// When the game is not paused, the press opens the pause menu only in game with an interactive
    /// pause button. When paused, the press tries to resume but is consumed in every case.
    /// </summary>
    public bool OnBackButtonPressed()
    {
        if (mHelpScreen.IsVisible())
        {
            ProcessClicked(mHelpScreen);
            return true;
        }
        else if (!_Paused)
        {
            if (_InGameState && _Visible && !_NotInteractive && mPauseBtn.IsVisible() && mPauseBtn.IsInteractive())
            {
                ProcessClicked(mPauseBtn);
                return true;
            }
        }
        else
        {
            if (!_NotInteractive && mPauseBtn.IsVisible() && mPauseBtn.IsInteractive())
            {
                ProcessClicked(mPauseBtn);
            }
            return true;
        }
        return false;
    }

    public override void Update()
    {
        base.Update();

        // Blink timer
        if (mAnswerBlinkTimer > 0)
        {
            mAnswerBlinkTimer -= Time.deltaTime;
            if (mAnswerBlinkTimer <= 0)
            {
                mAnswerBlinkTimer = mAnswerBlinkDuration;
                mAnswerHighlight.SetVisibility(!mAnswerHighlight.IsVisible());
            }
        }

        // When first time gameplay session started, the help screen comes up.
        // if user decide not to ready, once it hits the _HelpBfrGameTime time limit,
        //      game will start automatically
        // Once user tap on help screen, timer will reset and game will start
        if (mStartGameAfterHelp)
        {
            mHelpBfrGameTimer += Time.deltaTime;
            if (mHelpBfrGameTimer > _HelpBfrGameTime || !mHelpScreen.IsVisible())
            {
                CloseHelp();
                mStartGameAfterHelp = false;
                mHelpBfrGameTimer = 0;
                mIsFirstTimePerSession = false;
                StartCountDown();
            }
        }

        // Wait while the game is updating tracks, then start the game once the short countdown is complete
        if (mFakeCountDownTimer > 0)
        {
            mFakeCountDownTimer -= Time.deltaTime;
        }
        // The game starts only once the timer has gone below zero and the bike has left the
        // transition tunnel; until then the timer stays negative and this check repeats each
        // frame.
        if ((mFakeCountDownTimer < 0) && !CycleGameManager.pInstance.IsCycleInTransitionTunnel())
        {
            mFakeCountDownTimer = 0f;
            mbEnableHUDOnVOsDone = true;
            // The pause button stays disabled until the block below sees the VO channel idle with
            // no queued clips.
            mPauseBtn.SetDisabled(true);
            Slide(true);
            CycleGameManager.pInstance.OnStartGame();
        }

        if (mbEnableHUDOnVOsDone && !SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying && SnChannel.FindChannel("VO_Pool", "VOChannel").pClipQueue == null)
        {
            mbEnableHUDOnVOsDone = false;
            mPauseBtn.SetVisibility(true);
            mPauseBtn.SetDisabled(false);
        }
    }

    public void UpdateSliderPosition(float angle)
    {
        float restrictionAngle = CycleGameManager.pInstance._CycleController._SliderRestrictionAngle;
        // Maps an angle in [-r, r] onto [0, 1]; with r = 30, an angle of -30 gives 0, 0 gives 0.5
        // and 30 gives 1.
        float sliderVal = (angle + restrictionAngle) / (2 * restrictionAngle);
        mSlideSlider.SetSliderPosition(sliderVal);
    }

    public override void OnSliderChanged(UiSliderBar item, float newVal)
    {
        base.OnSliderChanged(item, newVal);

        // Reads the position from the slider itself rather than newVal, then inverts the mapping
        // of UpdateSliderPosition: with r = 30, position 0.25 gives 2*30*0.25 - 30 = -15.
        float sliderPos = item.GetSliderPosition();
        float restrictionAngle = CycleGameManager.pInstance._CycleController._SliderRestrictionAngle;
        float finalTargetAngle = (2 * restrictionAngle * sliderPos) - restrictionAngle;
        CycleGameManager.pInstance._CycleController.pFinalRotation = finalTargetAngle;
        // Flags that the target rotation came from the UI slider.
        CycleGameManager.pInstance._CycleController.pUISliderSliding = true;
    }

    public void ProcessLocaleTextures()
    {
        // Swaps in localized textures: the help screen bitmap and only the last frame of the
        // countdown's first animation.
        mHelpScreen.mItemInfo._Bitmap = 
            (Texture2D)LoTextureSwapper.GetLocalizedTexture(mHelpScreen.mItemInfo._Bitmap);

        Texture t = mCountDown.mItemInfo._AnimInfo[0]._Bitmaps[mCountDown.mItemInfo._AnimInfo[0]._Bitmaps.Length - 1];
        mCountDown.mItemInfo._AnimInfo[0]._Bitmaps[mCountDown.mItemInfo._AnimInfo[0]._Bitmaps.Length - 1] =
            (Texture2D)LoTextureSwapper.GetLocalizedTexture(t);
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        if (item == mHelpScreen || item == mBtnHelpClose)
        {
            CloseHelp();

            // During the first-session help flow, Update starts the countdown on the next frame;
            // otherwise the countdown starts here, or, if help was opened from the pause menu, the
            // pause dialog and its buttons are restored.
            if (!mStartGameAfterHelp)
            {
                if (!_Paused)
                    StartCountDown();
                else
                {
                    _UiPauseDB._IsHelpShown = false;
                    mBtnSpeaker.SetInteractive(true);
                    mPauseBtn.SetInteractive(true);
                    _UiPauseDB.SetVisibility(true);
                }
            }
        }
        else if (item == mBtnSpeaker)
        {
            //if the speaker button is pressed
            if (CycleGameManager.pInstance.pIsAnswerInputEnabled && !SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying)
            {
                SnChannel.Play(mQuestionVo, "VO_Pool", 0, true, gameObject);
                mAnimSpeaker.Play();
            }
        }
        else if (item == mPauseBtn)
        {
            // Pausing is refused while help is showing or before the HUD has slid down.
            if (mHelpScreen.IsVisible() || !mSlidedHUDdown)
                return;

            _Paused = !_Paused;

            // The cursor auto-hides during play and stays visible while paused.
            UiCursorManager.SetAutoHide(!_Paused);

            if (!_Paused)
            {
                UiCursorManager.SetHoverAutoHide(true);
                UiCursorManager.pCursorManager.mHideCursorTimer = 0;
            }

            _EventObject.SendMessage("PauseGame", _Paused);
            // The HUD is hidden here on both pausing and resuming.
            ShowHUD(false);
            _UiPauseDB.SetVisibility(_Paused);

            // Clears the input axes so the click does not carry over into gameplay input.
            Input.ResetInputAxes();

            AnalyticAgent.LogScreenEvent("Pause Menu");
            
            if(_Paused)
            {
                // The ad is requested only when entering the pause menu.
                AdManager.pInstance.ShowAd(AdEventType.MENU_ENTER, AdOption.MODE_MENU_OVERLAY_IN_N_OUT, _UiPauseDB);
            }
        }
        else if (item == mBackBtn)
        {
            Restart();
        }
    }

    public void Restart()
    {
        // Resets every slide item, including the question and timer items kept outside the list,
        // then hides the back and help buttons and stops the answer blink.
        foreach (UiCycleSlideItem slideItem in mSlideItems)
        {
            slideItem.Reset();
        }

        mQuestionSlideItem.Reset();
        mTimerSlideItem.Reset();

        if (mBackBtn != null)
        {
            mBackBtn.SetVisibility(false);
        }

        if (mHelpBtn != null)
        {
            mHelpBtn.SetVisibility(false);
        }

        mAnswerBlinkTimer = 0;
        if (mAnswerHighlight != null)
        {
            mAnswerHighlight.SetVisibility(false);
        }
    }

    public void ShowHelp()
    {
        // Makes this HUD the exclusive UI behind the mask texture and shows the help image that
        // matches the active control scheme.
        UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);

        bool usesSlider = GameSettings.pInstance.IsSlideControlEnabled();
        mBkgHelpTilt.SetVisibility(!usesSlider);
        mBkgHelpSlider.SetVisibility(usesSlider);

        if (_Paused)
        {
            // When help is opened from the pause menu, the speaker and pause buttons are hidden;
            // ProcessClicked restores them when help closes.
            mBtnSpeaker.SetVisibility(false);
            mPauseBtn.SetVisibility(false);
        }
        
            mHelpScreen.SetVisibility(true);


        //zero out velocity incase the bike is in momentum while the help screen is on
        if (CycleGameManager.pInstance != null && CycleGameManager.pInstance._TrackManager != null)
        {
            CycleGameManager.pInstance._TrackManager.OnPause();
        }
    }

    public void CloseHelp()
    {
        // Releases exclusivity and resumes the track that ShowHelp paused.
        UiInterface.SetExclusive(null, null);
        mHelpScreen.SetVisibility(false);

        // resume momentum speed
        if (CycleGameManager.pInstance != null && CycleGameManager.pInstance._TrackManager != null)
        {
            CycleGameManager.pInstance._TrackManager.OnResume();
        }
    }

    public override void OnAnimEnd(UiAnim2D item, int aidx)
    {
        base.OnAnimEnd(item, aidx);

        // When the countdown animation ends, the HUD slides down, and the pause button stays
        // disabled until the VOs that follow have finished.
        if (item == mCountDown)
        {
            if (mPauseBtn != null)
            {
                mPauseBtn.SetDisabled(true);
            }
            
            mbEnableHUDOnVOsDone = true;
            mPauseBtn.SetDisabled(true);
            Slide(true);
        }
    }

    public void Slide(bool down)
    {
        // Moves only the items in mSlideItems; question and timer positions are left to
        // SlideContent.
        mSlidedHUDdown = down;

        foreach (UiCycleSlideItem slideItem in mSlideItems)
        {
            slideItem.Slide(down, _SlideDuration);
        }
    }

    public void SlideContent(bool down)
    {
        // Shows the question and score groups, then moves the question group, pause button and
        // timer; the score group's own slide item is moved only by Slide.
        mSlidedHUDdown = down;

        mQuestionGroup.SetVisibility(true);
        mQuestionSlideItem.Slide(down, _SlideDuration);

        mScoreGroup.SetVisibility(true);
        mPauseSlideItem.Slide(down, _SlideDuration);

        mTimerSlideItem.Slide(down, _SlideDuration);
    }

    public void ShowSlideControl(bool down)
    {
        mSlideControlSlideItem.Slide(down, _SlideDuration);
    }

    public override void EndMoveTo(UiItem item)
    {
        // Once the pause button finishes moving it is re-enabled, unless the HUD is still waiting
        // for VOs, in which case Update enables it later.
        if (item == mPauseBtn)
        {
            if (!mbEnableHUDOnVOsDone)
                mPauseBtn.SetDisabled(false);
        }
    }

    // Remove the exisiting question
    public void ClearQuestion()
    {
        mQuestionImage.SetTexture(null);
        mQuestionVo = null;
        mQuestionText.SetText(string.Empty);
        // Disabling the speaker prevents a replay while no question VO is set.
        mAnimSpeaker.SetDisabled(true);
    }

    // Set the question to this texture
    public void SetQuestion(Texture question)
    {
        if (mQuestionImage != null)
        {
            mQuestionImage.SetTexture(question);
        }
    }

    // Set the question to voice over
    public void SetQuestion(AudioClip[] clip)
    {
        mQuestionVo = clip;
        // Play is called before the null check; the speaker is enabled and animated only for a
        // non-null clip array.
        SnChannel.Play(mQuestionVo, "VO_Pool", 0, true, gameObject);

        if (clip != null)
        {
            mAnimSpeaker.SetDisabled(false);
            mAnimSpeaker.Play();
        }
        else
        {
            mAnimSpeaker.SetDisabled(true);
        }
    }

    /// <summary>
    /// Stops the speaker animation started by SetQuestion or a replay when a STOP event arrives.
    /// </summary>
    void OnSnEvent(SnEvent sndEvent)
    {
        if (sndEvent.mType == SnEventType.STOP)
            mAnimSpeaker.Stop();
    }

    public void RepeatQuestionVO()
    {
        // Uses the same guard as the speaker button: answers must be accepted and the VO channel
        // must be idle.
        if (CycleGameManager.pInstance.pIsAnswerInputEnabled && !SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying)
        {
            SnChannel.Play(mQuestionVo, "VO_Pool", 0, true, gameObject);
            mAnimSpeaker.Play();
        }
    }

    public void StopQuestionVO()
    {
        if (CycleGameManager.pInstance.pIsAnswerInputEnabled && SnChannel.FindChannel("VO_Pool", "VOChannel").pIsPlaying)
        {
            // Stops the whole VO pool, not only the question clip.
            SnChannel.StopPool("VO_Pool");
        }
    }

    // Remove the text to display for the question
    public void RemoveQuestionText()
    {
        if (mQuestionText != null)
        {
            mQuestionText.SetText(string.Empty);
        }
    }

    public void RemoveQuestionTexture()
    {
        if (mQuestionImage != null)
        {
            mQuestionImage.SetTexture(null);
        }
    }

    public void ShowHUD(bool isVisible)
    {
        mPauseBtn.SetVisibility(isVisible);
        mBtnSpeaker.SetVisibility(isVisible);
        
        // The slider's visibility is changed only while the controller is showing slide control.
        if (CycleGameManager.pInstance._CycleController.pShowingSlideControl)
            mSlideSlider.SetVisibility(isVisible);
        FindItem("AniScScoreBkg").SetVisibility(isVisible);
        FindItem("AniScQuestionAreaBkg").SetVisibility(isVisible);
    }

    public void DisableSpeakerBtn(bool isDisabled)
    {
        mBtnSpeaker.SetDisabled(isDisabled);
    }

    // Turn on or turn off the highlight around the correct button.
    public void UpdateCorrectAnswerDisplay(bool isDisplayCorrectAnswer)
    {
        // Blink immediately 
        if (isDisplayCorrectAnswer)
        {
            // Both values are set to 0.2, so the highlight is shown at once and Update hides it
            // 0.2 s later, flipping it on every reload after that.
            mAnswerBlinkDuration = mAnswerBlinkTimer = 0.2f;
        }
        else
        {
            mAnswerBlinkTimer = 0;
        }

        mAnswerHighlight.SetVisibility(isDisplayCorrectAnswer);
        // The game timer is held while the correct answer is displayed and resumes when the
        // display is turned off.
        this.PauseTimer(isDisplayCorrectAnswer);
    }

    public void StartLoading()
    {
    }

    // Start the countdown to start the game.
    public override void StartCountDown()
    {
        mLoading.SetVisibility(false);

        // On the first run of a session, unless returning from a game, this shows help, arms the
        // auto-start timer and plays the help VO for the active control scheme, then returns
        // without starting the base countdown.
        if (mIsFirstTimePerSession && !GameSettings.pInstance._IsReturningFromGame)
        {
            ShowHelp();
            mStartGameAfterHelp = true;
            mHelpBfrGameTimer = 0;

            bool usesSlider = GameSettings.pInstance.IsSlideControlEnabled();
            SnChannel.Play(usesSlider ? _SlideControlHelpVO : _TiltControlHelpVO, "VO_Pool", true);
            return;             
        }

        base.StartCountDown();

        mPauseBtn.SetVisibility(false);

        if (_OnCountDown != null)
        {
                // Queues three clips in order: the countdown sound, the go sound and one
                // collect-stars VO picked at random; Random.Range with int arguments excludes the
                // upper bound, so the index is always between 0 and Length-1.
                SnChannel.Play(new AudioClip[] { _OnCountDown, 
            CycleGameManager.pInstance._CycleGoSound, _CollectStarsVO[Random.Range(0, _CollectStarsVO.Length)] }, "VO_Pool", 0, true, null);
        }
    }

    public void StartWOCountDown()
    {
        mLoading.SetVisibility(false);
        // Skips the visual countdown; Update starts the game 0.5 s later, once the bike is out of
        // the transition tunnel.
        CycleGameManager.pInstance.OnStartCountDown(true);

        mFakeCountDownTimer = 0.5f;
    }

    public void EnableSlideControl(bool isVisible)
    {
        mSlideSlider.SetVisibility(isVisible);
    }

    // touch interface function
    public void OnTouch()
    {
    }

    public void OnFingerUp(int inFingerID, Vector2 inVecPosition)
    {
    }

    public void OnFingerDown(int inFingerId, Vector2 inVecPosition)
    {
    }

    public void OnTap(int inFingerID, Vector2 inVecPosition)
    {
    }

    public void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude)
    {
    }

    public void OnZoom(bool inZoomIn, float inDist)
    {
    }

    public void OnRotate(bool inRight)
    {
    }

    public void OnDragStart(Vector2 inPosition, int inFingerID)
    {
    }

    public void OnDragEnd(Vector2 inPosition, int inFingerID)
    {
    }

    public void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
    {
        if (_Paused)
            return;

        if (mSlideSlider != null && CycleGameManager.pInstance._CycleController != null)
        {
            // Half the slider width, scaled to screen size, gives the slider's edges around its
            // center.
            float offset = mSlideSlider.GetWidth() * 0.5f;
            offset *= GetScreenScale();

            Vector2 sliderCenter = mSlideSlider.GetPosition();
            float right = Mathf.Abs(sliderCenter.x + offset);
            float left = Mathf.Abs(sliderCenter.x - offset);

            // Calculate new angle
            float newSlideVal;
            // Finger x is clamped to the slider edges and mapped linearly onto 0..1. Example:
            // center 500, width 200, scale 1 gives left 400 and right 600, so x = 450 yields 0.25,
            // which OnSliderChanged turns into -15 when r = 30.
            if (inNewPosition.x < left)
            {
                newSlideVal = 0;
            }
            else if (inNewPosition.x > right)
            {
                newSlideVal = 1;
            }
            else
            {
                newSlideVal = (inNewPosition.x - left) / (offset * 2);
            }

            mSlideSlider.SetSliderPosition(newSlideVal);
            OnSliderChanged(mSlideSlider, newSlideVal);           
        }
    }

    public void OnGesture(string inGesture)
    {
    }
}
