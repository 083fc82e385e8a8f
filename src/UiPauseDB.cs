/*
 * Runs the in-game pause menu. Showing it tells the track manager to pause, makes the menu
 * exclusive over a mask and mutes the voice, music and effect pools. Hiding it resumes the track
 * and unmutes pools according to the stored sound settings. When help was requested, the track
 * stays paused and only voice is unmuted, so the help voice-over plays. Continue resumes the game,
 * Quit resets it and loads _MainScene, and holding the store button for _LongPressTime seconds
 * opens the upgrade popup.
 */
using UnityEngine;

public class UiPauseDB : UiInterface
{
    public UiCycleHUD   _UiCycleHUD = null;
    public AudioClip    _SliderControlHelpVO = null;
    public AudioClip    _TiltControlHelpVO = null;
    public string       _MainScene = null;

    public LocaleString _QuitMsg = new LocaleString( "Do you really Want to quit the Game" );

    private UiItem mBtnContinue = null;
    private UiItem mBtnQuit = null;
    private UiItem mBtnHelp = null;
    private UiItem mBtnStore = null;

    public bool     _IsHelpShown = false;
    /// <summary>
    /// True between a press and either a long click or a hover exit; ProcessMouseDown counts time
    /// only while it is set.
    /// </summary>
    private bool    mIsItemPressed = false;
    /// <summary>
    /// Seconds the current press has been held.
    /// </summary>
    private float   mSecElapsed = 0f;
    /// <summary>
    /// Hold length, in seconds, that turns a press into a long click.
    /// </summary>
    public float    _LongPressTime = 3f;

    public override void Initialize()
    {
        base.Initialize();
        mBtnContinue = FindItem( "ContinueBtn" );
        mBtnQuit = FindItem( "QuitBtn" );
        mBtnHelp = FindItem( "HelpBtn" );
        mBtnStore = FindItem( "StoreBtn" );
        SetBuyBtnVisibility();
    }

	/// <summary>
	/// Lets the back key act as Quit, but only while the menu is visible and interactive and Quit
	/// is shown; returns whether the key was handled.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if (_Visible && !_NotInteractive && mBtnQuit.IsVisible() )
		{
			ProcessClicked(mBtnQuit);
			return true;
		}
		return false;
	}	

	public void QuitToMainMenu()
	{
		ProcessClicked(mBtnQuit);	
	}


    public override void ProcessClicked( UiItem item )
    {
        base.ProcessClicked( item );
        if ( item == mBtnContinue )
        {
            // Hiding with _IsHelpShown false resumes the track and restores the sound pools before
            // the game itself is unpaused.
            SetVisibility( false );

            UiCursorManager.SetAutoHide( true );
            UiCursorManager.SetHoverAutoHide( true );
            
            // Restarts the cursor auto-hide timer from zero.
            UiCursorManager.pCursorManager.mHideCursorTimer = 0.0f;
            
            CycleGameManager.pInstance.PauseGame( false );

            _UiCycleHUD._Paused = false;
            _UiCycleHUD.ShowHUD( true );
        }
        else if ( item == mBtnQuit )
        {
            SnChannel.StopPool( "VO_Pool" );
        	QuitGame();
            
        }
        else if ( item == mBtnHelp )
        {

            AnalyticAgent.LogEvent( "Help Selected", "Location:Pause Menu" );

            // Set before hiding, so SetVisibility keeps the track paused and unmutes only the
            // voice pool for the help voice-over.
            _IsHelpShown = true;
            SetVisibility( false );
            bool isSliderControlEnabled = GameSettings.pInstance.IsSlideControlEnabled();
            // The help voice-over matches the active control scheme, either slider or tilt.
            SnChannel.Play(isSliderControlEnabled ? _SliderControlHelpVO : _TiltControlHelpVO , "VO_Pool", true);

            _UiCycleHUD.ShowHelp();
        }
        // Marked after every click, whether or not it matched a button.
        UiInterface.MarkInputProcessed();
    }

    public override void ProcessMousePress( UiItem item )
    {
        base.ProcessMousePress( item );

        mIsItemPressed = true;
        mSecElapsed = 0f;
    }

    public override void ProcessHoverExit( UiItem item )
    {
        base.ProcessHoverExit( item );

       mIsItemPressed = false;
       mSecElapsed = 0f;
    }
    
    /// <summary>
    /// Time is added on each call while the press is held. With the default 3 seconds at 60 calls
    /// per second, the long click fires after about 181 calls, and only once, because the flag is
    /// then cleared.
    /// </summary>
    public override void ProcessMouseDown( UiItem item )
    {
        base.ProcessMouseDown( item );

        if ( mIsItemPressed == true ) 
        {
            mSecElapsed += Time.deltaTime;    

            if ( mSecElapsed > _LongPressTime )
            {
                mIsItemPressed = false;
                mSecElapsed = 0f;
                ProcessLongClick( item );
            }
        }
    }

    private void ProcessLongClick( UiItem item )
    {
        // Only the store button has a long-press action.
        if ( item == mBtnStore )
        {
            KAUiUpgrade.pInstance.PopUp(gameObject);
        }
    }
    
    public override void SetVisibility( bool t )
    {
        base.SetVisibility( t );
        if ( _GlobalExclusiveInt != null && t == true )
        {
            Debug.LogError( "This condition is not handled:" + _GlobalExclusiveInt.name );
        }
        if ( t == true )
        {
            CycleGameManager.pInstance._TrackManager.OnPause(); // Tell the trackmanager we are pausing game
			SetExclusive( this, GameSettings.pInstance._MaskTexture );
            MutePools(true);

        }
        else
        {
			SetExclusive( null, null );
            if ( _IsHelpShown == false )
            {
                CycleGameManager.pInstance._TrackManager.OnResume(); // Tell the trackmanager we are restarting game
                MutePools(false);
            }
            else
            {
                // Voice is unmuted only if sound effects are on, read from the user's key when
                // logged in and otherwise from the global key; music stays muted.
                if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                {
                    if( GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "SFXOn", true) )
                    {
                        SnChannel.MutePool( "VO_Pool", false );
                    }
                }
                else if ( GameSettings.pInstance.pPairData.GetBoolValue( "SFXOn", true ) )
                {
                    SnChannel.MutePool( "VO_Pool", false );
                }
            }
        }
    }

    /// <summary>
    /// Muting silences voice, music and effects and stops the default pool. Unmuting lifts each
    /// pool only where its setting allows, so a pool whose setting is off stays muted; missing keys
    /// count as on.
    /// </summary>
    public void MutePools( bool mute )
    {
        if (mute){
            SnChannel.MutePool( "VO_Pool", mute );
            SnChannel.MutePool( "Music_Pool", mute );
            SnChannel.MutePool( "SFX_Pool", mute );

            SnChannel.StopPool("DEFAULT_POOL"); //stop idle music on title menu
        }
        else 
        {
            if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
            {

                if (GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "SFXOn", true))
                {
                    SnChannel.MutePool("VO_Pool", mute);
                    SnChannel.MutePool("SFX_Pool", mute);
                }

                if( GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "MusicOn", true) )
                {
                    SnChannel.MutePool( "Music_Pool", mute );
                }
            }
            else
            {
                if ( GameSettings.pInstance.pPairData.GetBoolValue("SFXOn", true) )
                {
                    SnChannel.MutePool( "VO_Pool", mute );
                    SnChannel.MutePool( "SFX_Pool", mute );
                }

                if( GameSettings.pInstance.pPairData.GetBoolValue( "MusicOn", true ) )
                {
                    SnChannel.MutePool( "Music_Pool", mute );
                }
            }
       }
    }

    public void SetBuyBtnVisibility()
    {
        mBtnStore.SetVisibility(!GameSettings.pInstance.pIsFullVersion);
    }

	/// <summary>
	/// Returns from the purchase screen to the pause menu as the exclusive interface, and refreshes
	/// the store button, which hides once the full version is owned.
	/// </summary>
	private void OnIAPClosed()
	{
        UtDebug.Log( "UiPauseDB: OnIAPClosed" );
		SetExclusive( this, GameSettings.pInstance._MaskTexture );
		enabled = true;
		SetVisibility( true );
        SetBuyBtnVisibility();
	}

    /// <summary>
    /// The HUD slide duration is saved, cut to 0.01 so the slide-out finishes almost at once, and
    /// then restored.
    /// </summary>
    public void QuitGame()
    {
        SetVisibility( false );
        float slideDuration = _UiCycleHUD._SlideDuration;
        _UiCycleHUD._SlideDuration = 0.01f;
        _UiCycleHUD.Slide( false );
        SnChannel.SetGlobalVolumeReduction("VO_Pool", "VOChannel", GameSettings.pInstance._GlobalVolumeReduction);
        _UiCycleHUD.ShowHUD( true );
        _UiCycleHUD.SlideContent( false );
        _UiCycleHUD._SlideDuration = slideDuration;

        _UiCycleHUD._Paused = false;
        _UiCycleHUD._InGameState = false;

        GameSettings.pInstance._IsReturningFromGame = false;

        CycleGameManager.pInstance.ResetGame();

        GameSettings.pInstance.pStartGameTimer = false;

        AnalyticAgent.LogEvent("Pause Quit");

        // Minutes played, rounded up: 130 seconds gives 2.17, which is logged as 3.
        float timePlayed = Mathf.Ceil(GameSettings.pInstance.pTimeSpentInGame / 60f );
    
        AnalyticAgent.LogEvent("Slide Played", "Time :" + timePlayed.ToString());
        AnalyticAgent.LogEvent("Slide Played", "Time Bucketed :" + GameSettings.pInstance.GetBucketedTime(timePlayed));

        if (CycleGameManager.pInstance != null)
            CycleGameManager.pInstance.OnStartLoadingScreen();

        // The loading screen starts before the main scene load.
        RsResourceManager.LoadLevel( _MainScene );
    }

    /// <summary>
    /// Destroys the shared dialog referenced by UiTitle, then quits.
    /// </summary>
    public void OnPromptMsgDBOK()
    {
        Destroy( UiTitle.mGenericDB );
        SetDisabled(false);
        SetExclusive(null, null);
        QuitGame();
    }

    /// <summary>
    /// Closing the dialog keeps the pause menu exclusive.
    /// </summary>
    public void OnPromptMsgDBClose()
    {
        Destroy(UiTitle.mGenericDB);
        SetDisabled(false);
        SetExclusive(this, GameSettings.pInstance._MaskTexture);
    }

}
