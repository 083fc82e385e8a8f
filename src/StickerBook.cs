/*
 * Runs the sticker book screen. DisplayStickerBook records the unlocked and locked themes, starts
 * loading every asset bundle the book needs and lowers the music pool. Update then waits for all
 * bundle answers, loads any saved custom page backgrounds and thumbnails from disk, and sets up
 * the UI once, opening the first unlocked page after the last visited one. Page navigation skips
 * locked pages. CloseStickerBook restores the music volume, unloads the bundles, destroys the book
 * and loads a scene.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Description: main script for Sticker Module.
/// Attached with StickerBook prefab.
/// </summary>
public class StickerBook : MonoBehaviour
{
    #region MemberVars
    public StickerPage _StickerPage;
    public UiStickers _UiStickers;
    public AudioClip _StickerMusic;
    public Camera _Camera;
    [NonSerialized] public AssetBundle _StickerBundle;

    /// <summary>
    /// Music pool volume saved by DisplayStickerBook before it applies _VolumeForMusic;
    /// CloseStickerBook puts it back.
    /// </summary>
    float mPreviousMusicVolume;
    [NonSerialized] public SnIChannel mPlayMusicChnl;

    // Customisation for other project
    public string _GameScene;
    public string _MainScene;

    /// <summary>
    /// Index of the page shown now; LoadStickerPage skips loading when asked for this same index.
    /// </summary>
    int nPageNumber;
    /// <summary>
    /// Stays null until DisplayStickerBook sets it, and Update does nothing while it is null.
    /// </summary>
    [NonSerialized] public List<int> _UnlockedThemes;
    public List<int> _LockedThemes;
    [NonSerialized] public bool _FromInGame = false;

    /// <summary>
    /// Bundle paths from the last LoadStickerBookBundles call; UnloadStickerBookBundles unloads
    /// this same list.
    /// </summary>
    List<string> mStickerBundleList = new List<string>();
    public float _VolumeForMusic = 0.25f;
    /// <summary>
    /// Bundles that have answered with COMPLETE or ERROR, compared against mStickerTotalCount, the
    /// number requested.
    /// </summary>
    int mStickerBundleCount = 0;
    int mStickerTotalCount = 0;
    bool mStickerBundlesReady = false;
    /// <summary>
    /// Static, so the value is shared by every StickerBook; this class only ever sets it to true.
    /// </summary>
    [NonSerialized] public static bool _Ready = false;
    bool mCustomImagesLoaded = false;
    bool mCustomImagesLoadInitialized = false;
    /// <summary>
    /// Custom image loads still pending; each OnTextureLoaded or OnIconTextureLoaded call takes one
    /// off.
    /// </summary>
    int mCustomImageCount = 0;
    /// <summary>
    /// Both arrays are indexed by page number minus one, since page 0 never gets a custom image.
    /// </summary>
    public Texture2D[] _StickerPageCustomBkgTex;
    public Texture2D[] _StickerPageCustomThumbTex;
    #endregion

    #region MemberProps
    public int pPageNumber
    {
        get { return nPageNumber; }
    }
    #endregion

    #region UnityFunc

    /// <summary>
    /// The user ID prefixes the sound keys, so each user keeps separate SFX and music settings.
    /// Without a user, the plain keys are used, and missing keys count as on.
    /// </summary>
    void Start()
    {
        // If camera is not set for creating and enabling for different resolution handling
        if (_Camera == null)
        {
            if (GameObject.Find ("Main Camera") != null) 
			{
				_Camera = GameObject.Find("Main Camera").camera;
			}
			else
			{
				Debug.LogError("Camera Not Found for Stickers");
			}
        }
		
        // The page draws with the same camera even if none was found, in which case it gets null.
        _StickerPage._Camera =  _Camera;
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {
            GameSettings.pInstance.MuteSFXs(!GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "SFXOn", true));
            GameSettings.pInstance.MuteSounds(!GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "MusicOn", true));
        }
        else
        {
            GameSettings.pInstance.MuteSFXs(!GameSettings.pInstance.pPairData.GetBoolValue("SFXOn", true));
            GameSettings.pInstance.MuteSounds(!GameSettings.pInstance.pPairData.GetBoolValue("MusicOn", true));
        }

        // If music is set, play it in a loop
        if (_StickerMusic != null)
        {
            // The music plays in "Music_Pool", the same pool whose volume DisplayStickerBook and
            // CloseStickerBook change.
            mPlayMusicChnl = SnChannel.Play(_StickerMusic, "Music_Pool", 0, true);
            mPlayMusicChnl.pLoop = true;
        }
    }

    /// <summary>
    /// Callback for the one full-size background that LoadCustomImages requests. It is always
    /// stored for the page after the last visited one: with a saved visit of 2, visitedPageNo is 3
    /// and the texture goes to index 2.
    /// </summary>
    public void OnTextureLoaded(Texture2D tex)
    {
        UtDebug.Log("bkg loaded " + tex.name);
        int visitedPageNo  = GameSettings.pInstance.pPairData.GetIntValue("STICKER_PAGE_VISITED", 0) + 1;
        _StickerPageCustomBkgTex[visitedPageNo -1] = tex;
        mCustomImageCount--;
        if (mCustomImageCount == 0)
        {
            mCustomImagesLoaded = true;
        }
    }

    /// <summary>
    /// Callback for thumbnails. The texture's name gives no index, so the page is found by checking
    /// which CUSTOM_BKG_i file name the texture name contains; the first match wins.
    /// </summary>
    public void OnIconTextureLoaded(Texture2D tex)
    {
        int count = StickerBookData.pStickerBookData.stickerThemeDataList.Length;
        UtDebug.Log("bkg icons loaded " + tex.name);
        mCustomImageCount--;
        for (int i = 1; i < count; i++)
        {
            string thumbnailFileName = GameSettings.pInstance.pPairData.GetStringValue("CUSTOM_BKG_" + i, string.Empty);
            UtDebug.Log(tex.name + "thumbnailFileName = " + thumbnailFileName);
            if (!string.IsNullOrEmpty(thumbnailFileName) && tex.name.Contains(thumbnailFileName))
            {
                _StickerPageCustomThumbTex[i-1] = tex;
                break;
            }
        }
        if (mCustomImageCount == 0)
        {
            mCustomImagesLoaded = true;
        }
    }

    /// <summary>
    /// Reads the saved file name for each page from 1 up, and starts async loads only when both the
    /// full image and the thumbnail exist under persistentDataPath. mCustomImagesLoaded starts
    /// true, so a book with no custom images goes straight on.
    /// </summary>
    void LoadCustomImages()
    {
        int count = StickerBookData.pStickerBookData.stickerThemeDataList.Length;
        int visitedPageNo = GameSettings.pInstance.pPairData.GetIntValue("STICKER_PAGE_VISITED", 0);
        visitedPageNo  = visitedPageNo + 1;
        mCustomImagesLoaded = true;
        mCustomImageCount = 0;
        _StickerPageCustomBkgTex = new Texture2D[count];
        _StickerPageCustomThumbTex = new Texture2D[count];
        for (int i =1; i < count; i++)
        {            
            string keyValue = GameSettings.pInstance.pPairData.GetStringValue("CUSTOM_BKG_" + i, string.Empty);
            if (!string.IsNullOrEmpty(keyValue))
            {                
                string fullImage = Application.persistentDataPath + "/" + PhotoManager.pFullImageName + "" + keyValue;
                string thumbNail = Application.persistentDataPath + "/" + PhotoManager.pThumbnailName + "" + keyValue;
                
                if (File.Exists(fullImage) && File.Exists(thumbNail))
                {
                    UtDebug.Log("bkgFilePath = " + fullImage);
                    UtDebug.Log("thumbNailFilePath = " + thumbNail);
                    // The arrays were just created, so this slot is always empty here.
                    if (_StickerPageCustomBkgTex[i-1] == null)
                    {
                        // Only the page that Update opens first also gets its full background. For
                        // it, the count rises twice, once for the background and once for the
                        // thumbnail.
                        if (i == visitedPageNo)
                        {
                            StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(fullImage, OnTextureLoaded, null));
                            mCustomImageCount++;
                        }
                        mCustomImageCount++;
                        StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(thumbNail, OnIconTextureLoaded, null));
                        mCustomImagesLoaded = false;
                    }
                }
            }
        }
        UtDebug.Log("mCustomImageCount = " + mCustomImageCount);
    }

    /// <summary>
    /// The gate needs the bundles loaded, DisplayStickerBook called and the theme menu built. The
    /// custom image load is started once, then every frame waits until the count reaches zero.
    /// </summary>
    void Update()
    {
        if (!(mStickerBundlesReady && _UnlockedThemes != null && _UiStickers.mThemeMenu != null))
            return;
        if (!mCustomImagesLoadInitialized)
        {
            mCustomImagesLoadInitialized = true;
            LoadCustomImages();
        }
        if (!mCustomImagesLoaded)
            return;
        _UiStickers.InitThemes();
        // Starting from the last visited page, GoToNextPage opens the first unlocked page after
        // it. That page matches the full background LoadCustomImages requested.
        nPageNumber = GameSettings.pInstance.pPairData.GetIntValue("STICKER_PAGE_VISITED", 0);
        GoToNextPage();
        RsResourceManager.DestroyLoadScreen();
        OnLoadingScreenDestroyed();
        // InitThemes has cleared _UnlockedThemes, so the check at the top stops this setup from
        // running again on later frames.
        _Ready = true;
        if (!_FromInGame)
            AdManager.pInstance.ShowAd(AdEventType.StickerBook, AdOption.FULL_SCREEN);
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Entry point for showing the book. Update stays idle until this sets _UnlockedThemes.
    /// </summary>
    public void DisplayStickerBook(List<int> ThemeList, bool FromInGame)
    {
        // unlocked themes
        _FromInGame = FromInGame;
        _UnlockedThemes = ThemeList;
        _LockedThemes = GameSettings.pInstance.pLockedTrackList;

        // load sticker management resources + generate sticker management UI
        LoadStickerBookBundles();

        // The current music volume is saved before lowering it, so CloseStickerBook can restore
        // it.
        mPreviousMusicVolume = SnChannel.FindChannel("Music_Pool", "MusicChannel").pVolume;
        SnChannel.SetVolumeForPool(_VolumeForMusic, "Music_Pool");

    }

    /// <summary>
    /// Unity destroys the object at the end of the frame, so the scene load below still runs.
    /// _IsReturningFromGame chooses between _GameScene and _MainScene.
    /// </summary>
    public void CloseStickerBook()
    {
        SnChannel.SetVolumeForPool(mPreviousMusicVolume, "Music_Pool");
        // selected stickers are saved in parent stickerdata in the instance so no need to save here
        _UnlockedThemes = null;
        UnloadStickerBookBundles();
        Destroy(this.gameObject);

        if (GameSettings.pInstance._IsReturningFromGame)
        {
            OnStartLoadingScreen();
            RsResourceManager.LoadLevel(_GameScene);
        }
        else
        {
            OnStartLoadingScreen();
            RsResourceManager.LoadLevel(_MainScene);
        }
    }

    void OnLoadingScreenDestroyed()
    {
        _UiStickers.SetVisibility(true);
    }

    void OnStartLoadingScreen()
    {
        _UiStickers.SetVisibility(false);
    }
    #endregion

    #region PageLoads
    /// <summary>
    /// A locked page is only logged as an error and is still loaded. Pair data is saved on every
    /// call, even when the page does not change.
    /// </summary>
    public void LoadStickerPage(int stickerPageNo)
    {
        if (_UiStickers.IsPageLocked(stickerPageNo))
            UtDebug.LogError("Loading a locked stickerPage");
        GameSettings.pInstance.SavePairData();
        UtDebug.Log("Loading Sticker page " + stickerPageNo);
        if (nPageNumber != stickerPageNo)
        {
            _StickerPage.gameObject.SetActive(true);
            _UiStickers.LoadPage(stickerPageNo);
            StartCoroutine(_StickerPage.Load(stickerPageNo));
            nPageNumber = stickerPageNo;
        }
    }

    /// <summary>
    /// Scans forward from the current page up to the last theme index, stopping at the first
    /// unlocked page. If all are locked, nothing changes. With 5 themes, current page 1 and pages 2
    /// and 3 locked, page 4 is loaded.
    /// </summary>
    public void GoToNextPage()
    {
        // Check whether next page is last page or not        
        if (nPageNumber >= StickerBookData.pStickerBookData.stickerThemeDataList.Length - 1)
            return;

        int pageNo = nPageNumber + 1;
        bool pageFound = false;

        // Find the page to navigate
        while (true)
        {
            if (!_UiStickers.IsPageLocked(pageNo))
            {
                pageFound = true;
                break;
            }

            // If page is locked, go to next page
            // Stop at the last page
            if (pageNo >= StickerBookData.pStickerBookData.stickerThemeDataList.Length - 1)
            {
                break;
            }
            pageNo++;
        }

        // Load page
        if (pageFound)
            LoadStickerPage(pageNo);
    }

    /// <summary>
    /// Mirrors GoToNextPage going backwards, but stops at page 1, so page 0 is never a target. From
    /// page 4 with pages 3 and 2 locked, page 1 is loaded.
    /// </summary>
    public void GoToPreviousPage()
    {
        // Check whether previous page is first page or not        
        if (nPageNumber == 0 || nPageNumber == 1)
            return;

        int pageNo = nPageNumber - 1;
        bool pageFound = false;

        // Find the page to navigate
        while (true)
        {
            if (!_UiStickers.IsPageLocked(pageNo))
            {
                pageFound = true;
                break;
            }

            // If page is locked, go to previous page
            // Stop at the first page
            if (pageNo <= 1)
            {
                break;
            }
            pageNo--;
        }

        // Load page
        if (pageFound)
            LoadStickerPage(pageNo);
    }
    #endregion

    #region Load/Unload StickerBook Bundles
    /// <summary>
    /// Ready starts true, so an empty list counts as loaded at once. Any bundle in the list sets it
    /// false until the callbacks catch up.
    /// </summary>
    public void LoadStickerBookBundles()
    {
        // Get the list of sticker bundles to be load
        mStickerBundleList = GetStickersBookBundleList();

        mStickerTotalCount = 0;
        mStickerBundleCount = 0;
        mStickerBundlesReady = true;
        // Load the generated asset bundles
        foreach (string bundleToLoad in mStickerBundleList)
        {
            mStickerBundlesReady = false;
            mStickerTotalCount++;
            RsResourceManager.Load(bundleToLoad, StickerBundlesLoaded);
        }
    }

    /// <summary>
    /// The progress and file arguments are not used. Only the count of final events matters.
    /// </summary>
    public void StickerBundlesLoaded(string inURL, RsResourceLoadEvent inEvent,
                    float inProgress, object inFile)
    {
        // A bundle that fails counts as answered too, so the book does not wait for it forever.
        if (inEvent == RsResourceLoadEvent.COMPLETE || inEvent == RsResourceLoadEvent.ERROR)
        {
            mStickerBundleCount++;
            if (mStickerBundleCount == mStickerTotalCount)
            {
                mStickerBundlesReady = true;
            }
        }
    }

    /// <summary>
    /// Unloads whatever the last LoadStickerBookBundles call listed.
    /// </summary>
    public void UnloadStickerBookBundles()
    {
        foreach (string bundleToUnload in mStickerBundleList)
        {
            RsResourceManager.Unload(bundleToUnload);
        }
    }

    #endregion

    #region AssetBundle_Helpers
    /// <summary>
    /// Builds the list of bundles to load. Each bundle key is made of the first two '/' parts of an
    /// asset path, so "a/b/c" gives "a/b". Every name split here must contain at least one '/'.
    /// </summary>
    public List<string> GetStickersBookBundleList()
    {
        List<string> bundlesToLoad = new List<string>();

        // Load Default background and Add button icon Resources
        foreach (StickerThemeData themeData in StickerBookData.pStickerBookData.stickerThemeDataList)
        {
            // Only the first theme named DEFAULT that has stickers adds its bundle.
            if (themeData.themeName == "DEFAULT" && themeData.stickerDataList.Length > 0)
            {
                string[] strArray = themeData.stickerDataList[0].BundleName.Split('/');
                bundlesToLoad.Add(strArray[0] + "/" + strArray[1]);
                break;
            }
        }

        if (_UnlockedThemes != null)
        {
            for (int i = 0; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++)
            {
                int curTheme = StickerBookData.pStickerBookData.stickerThemeDataList[i].themeID;
                for (int j = 0; j < _UnlockedThemes.Count; j++)
                {
                    if (curTheme == _UnlockedThemes[j])
                    {
                        string[] themeButtonIconArray = StickerBookData.pStickerBookData.stickerThemeDataList[i].buttonIconName.Split('/');
                        string[] themeBackgroundArray = StickerBookData.pStickerBookData.stickerThemeDataList[i].backgroundName.Split('/');

                        // A theme's icon and background must come from one bundle, because only
                        // the icon's bundle is added. A mismatch is logged and loading goes on.
                        if ((themeButtonIconArray[0] + "/" + themeButtonIconArray[1]) != (themeBackgroundArray[0] + "/" + themeBackgroundArray[1]))
                        {
                            UtDebug.LogError("Icon and background names in the stickerbook should be same bundle for theme " + StickerBookData.pStickerBookData.stickerThemeDataList[i].themeName);
                        }

                        // Added without checking for duplicates; the sort and scan below remove
                        // them.
                        bundlesToLoad.Add(themeButtonIconArray[0] + "/" + themeButtonIconArray[1]);
                        break;
                    }
                }
            }
        }

        // Locked Themes Folder list
        if (_LockedThemes != null)
        {
            for (int i = 0; i < StickerBookData.pStickerBookData.stickerThemeDataList.Length; i++)
            {
                int curTheme = StickerBookData.pStickerBookData.stickerThemeDataList[i].themeID;
                for (int j = 0; j < _LockedThemes.Count; j++)
                {
                    if (curTheme == _LockedThemes[j])
                    {
                        string[] themeButtonIconArray = StickerBookData.pStickerBookData.stickerThemeDataList[i].buttonIconName.Split('/');
                        string[] themeBackgroundArray = StickerBookData.pStickerBookData.stickerThemeDataList[i].backgroundName.Split('/');

                        if ((themeButtonIconArray[0] + "/" + themeButtonIconArray[1]) != (themeBackgroundArray[0] + "/" + themeBackgroundArray[1]))
                        {
                            UtDebug.LogError("Icon and background names in the stickerbook should be same bundle for theme " + StickerBookData.pStickerBookData.stickerThemeDataList[i].themeName);
                        }

                        bundlesToLoad.Add(themeButtonIconArray[0] + "/" + themeButtonIconArray[1]);
                        break;
                    }
                }
            }
        }

        // Add sticker bundles
        List<StickerBundle> bundleList = StickerList.GetBundleList();

        // Sticker bundles come from StickerList and are added only if not already present.
        for (int i = 0; i < bundleList.Count; i++)
        {
            if (!bundlesToLoad.Contains(bundleList[i].BundleName))
            {
                bundlesToLoad.Add(bundleList[i].BundleName);
            }
        }

        // Sort
        bundlesToLoad.Sort();

        // Remove any duplicates entries just to be safe
        int j1 = 0;
        // After sorting, equal paths sit next to each other. Removing the first of each equal pair
        // and holding the index keeps one copy. For example, ["a/b","a/b","c/d"] becomes
        // ["a/b","c/d"].
        while (j1 < bundlesToLoad.Count - 1)
        {
            if (bundlesToLoad[j1] == bundlesToLoad[j1 + 1])
                bundlesToLoad.RemoveAt(j1);
            else
                j1++;
        }



        return bundlesToLoad;
    }
    #endregion

    #region Misc
    //Delegate
    public delegate void StickerEndCallBack();
    #endregion
}
