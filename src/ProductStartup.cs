/*
 * Drives app startup as a per-frame state machine that moves through each loading stage until
 * READY, which other screens poll through pIsReady. Awake first resets the state and clears the
 * asset cache when the stored app version differs from the current one. Update then waits for
 * product config and starts the bundle preloader. Next it initializes product data, the token
 * check, logging and locale tables. It then waits for those and the game settings pair data to
 * report ready, and finally waits for subscription packages.
 */
using UnityEngine;

public class ProductStartup : MonoBehaviour
{
	public string[] _Packages;
	
    /// <summary>
    /// Update advances with mState++, so the stages must stay declared in the order they run.
    /// </summary>
    enum State
    {
        UNINITIALIZED,
        WAITING_FOR_NEWUSER_CHECK,
        WAITING_FOR_PRELOAD,
        WAITING_FOR_INITIALIZATION,
        WAITING_FOR_PACKAGES,
        READY,
    }
    /// <summary>
    /// Static, so pIsReady is shared by every instance; Awake sets it back to the start.
    /// </summary>
    static State mState = State.UNINITIALIZED;

    private string[] mPreloadBundles = new string[0];
    private RsAssetLoader mPreloader;
    private bool mNewUser;
    
    public static bool pIsReady
    {
        get
        {
            return mState == State.READY;
        }
    }
    
    public void Awake()
    {
        mState = State.UNINITIALIZED;
        mPreloader = null;

        // if app version changed, then clear the cache
        // The cache is saved across uninstalls
        string kAppVersionKey = ProductConfig.pAppName + "_Version";
        if ( PlayerPrefs.HasKey(kAppVersionKey) )
        {
            string appVersion = PlayerPrefs.GetString(kAppVersionKey);
            if ( appVersion != ProductConfig.pProductVersion )
            {
                UtDebug.Log("app version changed");
                Caching.CleanCache();

                PlayerPrefs.SetString(kAppVersionKey, ProductConfig.pProductVersion);
                
                // Also nuke the bundle data version list we've stored away
                UtWWWAsync.ClearDefaultAssetVersionData();
            }
        }
        else
        {
            // On first run nothing is cleared; the current version is only stored so a later
            // change can be detected.
            PlayerPrefs.SetString(kAppVersionKey, ProductConfig.pProductVersion);
        }
    }

    private void Update()
    {
        switch (mState)
        {
            case State.UNINITIALIZED:
                if (ProductConfig.pIsReady)
                    mState++;
                break;
            
            case State.WAITING_FOR_NEWUSER_CHECK:
                mPreloader = new RsAssetLoader();
                mPreloader.Load(mPreloadBundles, true);
                mState++;
                break;

            case State.WAITING_FOR_PRELOAD:
                // mNewUser skips the wait on the preloader; otherwise this stage holds until the
                // bundles in mPreloadBundles have loaded.
                if (mNewUser || mPreloader.pIsReady)
                {
                    ProductData.Init();
                    WsTokenMonitor.CheckToken();
                    LogEvent.Init();
                    LocaleTable.Init();
                    mState++;
                }
                break;

            case State.WAITING_FOR_INITIALIZATION:
                if (ProductData.pIsReady && 
		            LocaleData.pIsReady && 
		            GameSettings.pInstance != null && GameSettings.pInstance._IsPairDataReady &&
		            LocaleTable.pIsReady)
                {
                    mState++;
                }
                break;
            
            case State.WAITING_FOR_PACKAGES:
	            if (UserSubscriptionPackage.pIsReady)
		            mState++;
                break;
        }
    }
    
    private void OnGetToken(string inToken)
    {
        ProductConfig.OnGetToken(inToken);
    }
}
