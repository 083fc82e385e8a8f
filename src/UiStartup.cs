/*
 * Starts the social network layer. Once ProductStartup reports ready, it loads the first scene
 * exactly once, switching to the skip-ahead level and the news page when notifications are
 * available.
 */
using UnityEngine;

public class UiStartup : UiInterface
{
	public string			_StartLevel;
	public ProductStartup	_ProductStartup;
	public WsTokenMonitor	_TokenMonitor;
	public string			_FirstTimeUserStartLevel;
	
	public string			_SkipIntoToLevel;
	private bool            mLoadingFirstScene = false;
	
	private bool mLoadFirstScene;
	public override void Start()
	{
		SocialGameNetwork.Init();
	}

	void OnLevelWasLoaded()
	{
	}
	
	public override void Update()
	{	
		base.Update();
		
		// mLoadingFirstScene stops further checks once loading has begun.
		if (!ProductStartup.pIsReady || mLoadingFirstScene)
        {
			return;
        }
		
		if (!mLoadFirstScene && GameSettings.pInstance != null)
		{
			// Waits only when a product version check was requested and has not completed.
			if (!GameSettings.pInstance.pCheckedProductVersion || GameSettings.pInstance.pIsCheckProductVersionComplete)
			{
				LoadFirstScene();
			}
		}
	}
	
	public override void ProcessClicked( UiItem item )
	{
		base.ProcessClicked(item);
	}
	
	private void LoadFirstScene()
	{
		mLoadFirstScene = true;
		
		mLoadingFirstScene = true;
		if (GameSettings.pInstance.pNotifcationsAvailable)
		{
			_FirstTimeUserStartLevel = _SkipIntoToLevel;
			GameSettings.pInstance.pSkipToNewsPage = true;
		}
	
		RsResourceManager.DestroyLoadScreen();
		// Keeps the device awake from here on, before the level load.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		RsResourceManager.LoadLevel(_FirstTimeUserStartLevel);
	}
	
	private bool StringContainsAny(string str, string[] arr)
	{
		foreach(string word in arr)
			if(str.Contains(word))
				return true;
		return false;
	}
}
