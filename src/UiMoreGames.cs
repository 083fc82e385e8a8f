/*
 * Drives a more-games button whose icon cycles through other apps' animated icons, and opens a
 * scrollable more-games screen when it is pressed. Once KAMoreGamesData reports ready, Update
 * starts a single bundle load. MoreGamesAssetReady then takes both screen prefabs from the bundle,
 * and LoadGameIconTextures builds the GameInfo array, sets up the button animation and marks the
 * bundle ready. A click before that point only shows loading gears and is replayed afterwards.
 * Opening the screen hides this interface through a coroutine, and OnMoreGamesClosed, reached by
 * the screen's message, reverses that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiMoreGames : UiInterface
{
    /// <summary>
    /// Set once the bundle load has been requested, so Update starts it only one time.
    /// </summary>
    private bool mBundleInitialized;
    private bool mBundleReady;
    /// <summary>
    /// Set by a click that arrives before the bundle is ready; LoadGameIconTextures checks it to
    /// hide the gears and replay that click.
    /// </summary>
    private bool mWaitingForBundle;
    /// <summary>
    /// True when the config has no apps array or no app with a Google store path; clicks then only
    /// log.
    /// </summary>
    private bool mNoMoreGames;

    private UiItem mBtnMoreGames;
    private UiItem mBtnBkgTransition;
    private UiAnim2D mAnimGames;
    /// <summary>
    /// Starts at -1 so the first icon refresh advances to index 0.
    /// </summary>
    private int mCurrentApp = -1;
    /// <summary>
    /// Seconds accumulated since the last icon change; compared against mAppRefreshTime in Update.
    /// </summary>
    private float mAppRefreshedTime;
    private float mAppRefreshTime;
    private UiMoreGamesScreen mMoreGamesScript;
    /// <summary>
    /// Set when the portrait prefab is chosen; ShowMoreGamesScreen then switches orientation and
    /// uses the transition background.
    /// </summary>
    private bool mIsPortrait;
    private string mMoreGamesScreenName = "PfUiMoreGamesScrollPage";
    private string mMoreGamesScreenNamePortrait = "PfUiMoreGamesScrollPagePortrait";
    private GameInfo[] mMoreGamesInfo;
    /// <summary>
    /// Receives OnMoreGamesOpened and OnMoreGamesClosed; may be left null.
    /// </summary>
    public GameObject _MessageObject;
    private GameObject mMoreGamesScreenObj;
    private GameObject mMoreGamesScreenObjPortrait;

    public bool pBundleReady
    {
        get
        {
            return mBundleReady;
        }
    }

    public bool pNoMoreGames
    {
        get
        {
            return mNoMoreGames;
        }
    }

    public GameInfo[] pMoreGamesInfo
    {
        get
        {
            return mMoreGamesInfo;
        }
    }

    override public void Awake()
    {
        base.Awake();
        ObjRefManager.pInstance._UiMoreGames = this;
        mBtnMoreGames = FindItem("BtnMoreGames");
        mBtnBkgTransition = FindItem("BkgTransition");
        mAnimGames = mBtnMoreGames.FindChildItem("AnimGames") as UiAnim2D;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
        UtDebug.Log("item name is " + inItem.GetName());

        if (inItem == mBtnMoreGames)
        {
            if (mBundleReady)
            {
                if (mNoMoreGames)
                {
                    UtDebug.Log("No More Games");
                }
                else
                {
                    AnalyticAgent.LogScreenEvent("MoreGames");

                    GameObject screenObj = null;

                    // The editor skips the display measurement and always uses the landscape
                    // prefab.
                    if (Application.isEditor)
                    {
                        screenObj = Instantiate(mMoreGamesScreenObj) as GameObject;
                    }
                    else
                    {
                        // Inches per axis are pixels over DPI, and the diagonal is rounded before
                        // the test. For example, 1600/320 = 5 and 960/320 = 3 give sqrt(34) ≈
                        // 5.83, which rounds to 6, so the landscape prefab is used.
                        float lWidthInch = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
                        float lHeightInch = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
                        float lScreenInches = Mathf.Sqrt(lWidthInch * lWidthInch + lHeightInch * lHeightInch);
                        Debug.Log("screenInches = " + lScreenInches);

                        if (Mathf.Round(lScreenInches) >= 6)
                        {
                            screenObj = Instantiate(mMoreGamesScreenObj) as GameObject;
                        }
                        else
                        {
                            mIsPortrait = true;
                            screenObj = Instantiate(mMoreGamesScreenObjPortrait) as GameObject;
                        }
                    }
                    mMoreGamesScript = screenObj.GetComponent<UiMoreGamesScreen>();
                    // The screen sends OnMoreGamesClosed to this object when its close button is
                    // clicked.
                    mMoreGamesScript._MessageObject = this.gameObject;

                    UiInterface.SetExclusive(mMoreGamesScript, GameSettings.pInstance._MaskTexture);

                    if (_MessageObject != null)
                    {
                        _MessageObject.SendMessage("OnMoreGamesOpened", SendMessageOptions.DontRequireReceiver);
                    }
                    // Visibility is swapped in a coroutine because the portrait path waits before
                    // finishing.
                    StartCoroutine(ShowMoreGamesScreen(true));
                }
            }
            else
            {
                UtDebug.Log("waiting for bundle to download");
                mWaitingForBundle = true;
                // The click is remembered instead of dropped; it is replayed once the bundle is
                // ready.
                GameSettings.pInstance.ShowLoadingGears(true);
            }
        }
    }

    /// <summary>
    /// On the portrait path, opening shows the transition background and sets portrait. Closing
    /// shows this interface again, sets landscape, waits one second and then hides the transition
    /// background. Either way, this interface ends up hidden while the screen is shown and visible
    /// after it closes.
    /// </summary>
    private IEnumerator ShowMoreGamesScreen(bool isShown)
    {
        if (mIsPortrait)
        {
            if (isShown)
            {
                mBtnBkgTransition.SetVisibility(true);
                if (Orientation.pInstance != null)
                {
                    Orientation.pInstance.SetPortrait();
                }
            }
            else
            {
                SetVisibility(true);
                if (Orientation.pInstance != null)
                {
                    Orientation.pInstance.SetLandscape();
                }
            }
            // The one-second wait happens only on the portrait path, so the transition background
            // stays up across the orientation change.
            yield return new WaitForSeconds(1.0f);
            if (isShown == false)
            {
                mBtnBkgTransition.SetVisibility(false);
            }
        }

        if (isShown)
        {
            mMoreGamesScript.SetVisibility(true);
        }
        SetVisibility(!isShown);
    }

    public override void Update()
    {
        base.Update();
        if (KAMoreGamesData.pIsReady && !mBundleInitialized)
        {
            mBundleInitialized = true;
            UtDebug.Log("bundle is : " + KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath);
            RsResourceManager.Load(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath, MoreGamesAssetReady);
        }
        if (mBundleReady && !mNoMoreGames)
        {
            mAppRefreshedTime += Time.deltaTime;
            // mAppRefreshedTime starts equal to the refresh time and the test is strict, so the
            // first icon change happens on the first frame after the bundle is ready.
            if (mAppRefreshedTime > mAppRefreshTime)
            {
                // The search runs at most Length steps, so it wraps around the array once. With 3
                // entries, the current index at 1 and no usable first frame in any of them, it
                // visits 2, 0 and 1 and plays entry 1 again.
                for (int i = 0; i < mMoreGamesInfo.Length; i++)
                {
                    mCurrentApp++;
                    mCurrentApp = mCurrentApp >= mMoreGamesInfo.Length ? 0 : mCurrentApp;
                    // Only the first frame is checked; an entry with no anim icons has an empty
                    // one and is skipped.
                    if (mMoreGamesInfo[mCurrentApp]._IconTex[0] != null)
                    {
                        break;
                    }
                }

                mAppRefreshedTime = 0;
                // Animation indices match mMoreGamesInfo indices because UpdateAnim2dTextures
                // builds one animation per entry in the same order.
                mAnimGames.Play(mCurrentApp, -1, mMoreGamesInfo[mCurrentApp]._IconRefreshSpeed);
            }
        }
    }

    private void OnMoreGamesClosed()
    {
        StartCoroutine(ShowMoreGamesScreen(false));
        UtDebug.Log("More games screen closed");
        if (_MessageObject != null)
        {
            _MessageObject.SendMessage("OnMoreGamesClosed", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Public entry point that runs the same close handling as the screen's message.
    /// </summary>
    public void OnNookMoreAppsClosed()
    {
        UtDebug.Log("Nook MoreApps Closed");
        OnMoreGamesClosed();
    }

    /// <summary>
    /// Two passes over the config: the first counts apps with a non-empty Google store path, and
    /// the second copies them in config order. For example, 5 apps of which 3 have a path yield an
    /// array of 3. Returns null when none qualify.
    /// </summary>
    private App[] GetAppList()
    {
        int lSize = 0;
        for (int i = 0; i < KAMoreGamesData.pMoreGamesData._Game._AppsArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(KAMoreGamesData.pMoreGamesData._Game._AppsArray[i]._StoreURLS._GoogleStorePath))
            {
                lSize++;
            }
        }

        if (lSize > 0)
        {
            App[] lApps = new App[lSize];
            int j = 0;
            int lAppSize = 0;
            for (j = 0; j < KAMoreGamesData.pMoreGamesData._Game._AppsArray.Length; j++)
            {
                if (!string.IsNullOrEmpty(KAMoreGamesData.pMoreGamesData._Game._AppsArray[j]._StoreURLS._GoogleStorePath))
                {
                    lApps[lAppSize++] = KAMoreGamesData.pMoreGamesData._Game._AppsArray[j];
                }
            }
            return lApps;

        }
        return null;
    }

    private void LoadGameIconTextures()
    {
        if (KAMoreGamesData.pMoreGamesData._Game._AppsArray != null)
        {
            App[] lAppObj = GetAppList();

            if (lAppObj != null)
            {
                int lArrayLength = lAppObj.Length;
                // Entry i corresponds to lAppObj[i], so the indices used by the screen follow the
                // filtered app order.
                mMoreGamesInfo = new GameInfo[lArrayLength];
                for (int i = 0; i < lArrayLength; i++)
                {
                    App lApp = lAppObj[i];
                    // With no anim icons the entry keeps one empty frame, which the icon cycling
                    // skips.
                    mMoreGamesInfo[i] = new GameInfo();
                    mMoreGamesInfo[i]._IconTex = new Texture[1];
                    if (lApp._AnimIcons != null)
                    {
                        int lIconsLength = lApp._AnimIcons._IconNames.Length;
                        mMoreGamesInfo[i]._IconTex = new Texture[lIconsLength];

                        for (int j = 0; j < lIconsLength; j++)
                        {
                            mMoreGamesInfo[i]._IconTex[j] = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + lApp._AnimIcons._IconNames[j]) as Texture;
                        }
                    }

                    if (!string.IsNullOrEmpty(lApp._Banner))
                    {
                        mMoreGamesInfo[i]._BannerTex = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + lApp._Banner) as Texture;
                    }

                    if (!string.IsNullOrEmpty(lApp._StoreIcon))
                    {
                        mMoreGamesInfo[i]._StoreIconTex = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + lApp._StoreIcon) as Texture;
                    }

                    // Store URL slots: 0 is iOS, 1 is Google, 2 is Amazon and 3 is Verizon. The
                    // screen reads slot 0 on iPhone builds and slot 1 otherwise.
                    mMoreGamesInfo[i]._StoreUrl = new string[4];
                    mMoreGamesInfo[i]._StoreUrl[0] = lApp._StoreURLS._iOSStorePath;
                    mMoreGamesInfo[i]._StoreUrl[1] = lApp._StoreURLS._GoogleStorePath;
                    mMoreGamesInfo[i]._StoreUrl[2] = lApp._StoreURLS._AmazonStorePath;
                    mMoreGamesInfo[i]._StoreUrl[3] = lApp._StoreURLS._VerizonStorePath;

                    mMoreGamesInfo[i]._IconRefreshSpeed = lAppObj[i]._IconRefreshSpeed;
                    mMoreGamesInfo[i]._AppName = lAppObj[i]._AppName;
                }
                UpdateAnim2dTextures();
            }
            else
            {
                mNoMoreGames = true;
            }
        }
        else
        {
            mNoMoreGames = true;
        }
        // Set even when there are no games, so a pending click stops waiting and takes the
        // no-games branch.
        mBundleReady = true;
        mAppRefreshTime = KAMoreGamesData.pMoreGamesData._AppRefreshTime;
        mAppRefreshedTime = mAppRefreshTime;
        
        // Runs after mBundleReady is set, so the replayed click reaches the open-screen branch
        // instead of waiting again.
        if (mWaitingForBundle)
        {
            GameSettings.pInstance.ShowLoadingGears(false);
            ProcessClicked(mBtnMoreGames);
        }
    }

    /// <summary>
    /// Copies each entry's icon frames into a UiAnimInfo, one per app and in the same order. It
    /// then reinitializes the button animation at its current position and priority.
    /// </summary>
    void UpdateAnim2dTextures()
    {
        if (mMoreGamesInfo.Length > 0)
        {

            UiAnimInfo[] lAnimInfoArray = new UiAnimInfo[mMoreGamesInfo.Length];
            for (int i = 0; i < mMoreGamesInfo.Length; i++)
            {
                lAnimInfoArray[i] = new UiAnimInfo();
                lAnimInfoArray[i]._Bitmaps = new Texture[mMoreGamesInfo[i]._IconTex.Length];
                lAnimInfoArray[i]._Length = mMoreGamesInfo[i]._IconTex.Length;
                for (int j = 0; j < mMoreGamesInfo[i]._IconTex.Length; j++)
                {
                    lAnimInfoArray[i]._Bitmaps[j] = mMoreGamesInfo[i]._IconTex[j];
                }
            }

            mAnimGames.Initialize(lAnimInfoArray, mAnimGames.GetPosition().x, mAnimGames.GetPosition().y, mAnimGames.GetPriority());
        }
    }

    /// <summary>
    /// Callback for RsResourceManager.Load, which only acts on COMPLETE and ERROR. On ERROR only a
    /// log entry is written; mBundleReady stays false, so later clicks keep taking the waiting
    /// branch.
    /// </summary>
    public void MoreGamesAssetReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            UtDebug.Log("loaded moregames asset bundle" + inURL);
            // Both prefabs are fetched regardless of screen size; the choice between them is made
            // at click time.
            mMoreGamesScreenObj = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + mMoreGamesScreenName) as GameObject;
            mMoreGamesScreenObjPortrait = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + mMoreGamesScreenNamePortrait) as GameObject;
            LoadGameIconTextures();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Failed to load Moregames asset bundle : " + inURL);
        }
    }
}
