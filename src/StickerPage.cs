/*
 * Runs one sticker book page: it loads the page's background and saved stickers, lets the player
 * pick stickers off the page with the mouse, and pastes stickers dropped from the menu. Load is a
 * coroutine that waits until LoadStickerPageBackground, or both texture callbacks, set the ready
 * flag. It then rebuilds the pasted stickers from StickerList and replaces the themed background
 * under _BGPlane. Update raycasts a press against pasted stickers and moves the one it hits back
 * to the inventory list. StickerDroppedOutOfMenu does the reverse and accepts a drop only when
 * five rays around the sticker all hit the background plane. mStickerPageNum, set by Load, selects
 * both the custom-texture slot (pageNum - 1) and the StickerList page for all of these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StickerPage : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable pairing of a page number with a texture name; the texture field is
    /// excluded from serialization, so it is not saved with the scene.
    /// </summary>
    [System.Serializable]
    public class PageTextureLink
    {
        public int _PageNumber;
        public string _TextureName;

        [System.NonSerialized]
        public Texture _Texture;
    }



    /// <summary>
    /// One sticker on the page: its plane instance, the world position recorded in StickerList, and
    /// the UI item handed to the UI when it is picked up.
    /// </summary>
    private class PastedSticker
    {
        public Vector3 position = new Vector3(0, 0, 0);
        public GameObject go;
        public UiItem uiItem;
    }

    public StickerBook _StickerBook;

    /// <summary>
    /// Added to mZOffset after each drop, so successive stickers get local z of -1, -1.1, -1.2 and
    /// so on.
    /// </summary>
    public float _ZOffsetDiference = 0.1f;
    /// <summary>
    /// PARENT OBJECT FOR PASTED STICKERS
    /// </summary>
    public GameObject _ParentOfPastedStickers;
    public GameObject _BGPlane;
    public GameObject _BackgroundObject;
    public GameObject _StickerReferencePlane;
    public Camera _Camera;
    public float _FlickerSpeed = 7;

    /// <summary>
    /// Half the scaled collider width and height of the sticker being dropped, recomputed on each
    /// drop.
    /// </summary>
    private Vector2 mStickerCollitionOffsets = new Vector2();
    /// <summary>
    /// Starts at 1 and only grows; Clear does not reset it.
    /// </summary>
    float mZOffset = 1;

    /// <summary>
    /// Centre and four corner offsets of the dropped sticker, used to test that its whole footprint
    /// lies on the background.
    /// </summary>
    Vector3[] mRayPositions = new Vector3[5];
    /// <summary>
    /// Direction stays +z; only the origin is moved before each raycast.
    /// </summary>
    Ray mRay = new Ray(new Vector3(0, 0, 0), new Vector3(0, 0, 1));

    Vector3 mTempVector = new Vector3(0, 0, 0);
    /// <summary>
    /// Set on a press and cleared on release, so a second press is ignored until the button goes
    /// up.
    /// </summary>
    bool mIsMouseKeyDown = false;

    /// <summary>
    /// Polled every frame by Load; set once the background textures are available or nothing needs
    /// loading.
    /// </summary>
    bool mStickerPageBkgReady;

    List<PastedSticker> mStickers = new List<PastedSticker>();

    int mStickerPageNum = 0;

    public int pStickerPageNum
    {
        get
        {
            return mStickerPageNum;
        }
    }

    // Use this for initialization
    void Start()
    {

        // Every slot is overwritten in StickerDroppedOutOfMenu before it is used.
        for (int index = 0; index < mRayPositions.Length; index++)
        {
            mRayPositions[index] = new Vector3(0, 0, 0);
        }
    }

    void OnEnable()
    {

        // Pasted stickers live under a separate parent, so they are shown and hidden together with
        // the page.
        if (_ParentOfPastedStickers != null)
            _ParentOfPastedStickers.SetActive(true);

    }

	void OnDisable()
    {
        if (_ParentOfPastedStickers != null)
            _ParentOfPastedStickers.SetActive(false);
    }

    /// <summary>
    /// Destroys every pasted sticker object and empties the list; StickerList entries are
    /// untouched, so LoadPageStickers can rebuild the page from them.
    /// </summary>
    void Clear()
    {
        for (int index = 0; index < mStickers.Count; index++)
        {
            Destroy(mStickers[index].go); 
            mStickers[index].uiItem = null;
        }

        mStickers.Clear();
    }

    /// <summary>
    /// Uses the custom texture in slot pageNum - 1 if one is loaded, otherwise the default from the
    /// child StickerPageBkg, and tells the UI whether a custom picture is in use; for example, page
    /// 3 reads slot 2.
    /// </summary>
    public void SetStickerPageBackground(int pageNum)
    {
        
       StickerPageBkg pageBkg = GetComponentInChildren<StickerPageBkg>();
        Texture2D tex;
        bool customTexture = false;
        if (_StickerBook._StickerPageCustomBkgTex[pageNum - 1] == null)
        {
            tex = pageBkg._StickerPageBkgTex;
        }
        else
        {
            customTexture = true;
            tex = _StickerBook._StickerPageCustomBkgTex[pageNum - 1];
        }
        UtUtilities.SetObjectTexture(pageBkg.gameObject, 0, tex);
        _StickerBook._UiStickers.ShowPictureBtn(customTexture);
        _StickerBook._UiStickers.UpdateThemeIconTexture(pageNum, customTexture);
    }

    /// <summary>
    /// Reads the saved image name under the key "CUSTOM_BKG_&lt;pageNum&gt;". If the full image and
    /// the thumbnail both exist and the slot is still empty, it starts two async loads whose
    /// callbacks set the ready flag. In every other case the flag is set at once.
    /// </summary>
    public void LoadStickerPageBackground(int pageNum)
    {
        UtDebug.Log("UpdateStickerPageBackground: " + pageNum);
        string setImageName = GameSettings.pInstance.pPairData.GetStringValue("CUSTOM_BKG_" + pageNum, string.Empty);
        bool loadedImageStatus = false;
        if (!string.IsNullOrEmpty(setImageName))
        {
            string filepath = Application.persistentDataPath + "/" + PhotoManager.pFullImageName + setImageName;
            string thumbpath = Application.persistentDataPath + "/" + PhotoManager.pThumbnailName + setImageName;
            if(System.IO.File.Exists(filepath) && System.IO.File.Exists(thumbpath))
            {
                UtDebug.Log(thumbpath + " image loaded = " + filepath);
                if (_StickerBook._StickerPageCustomBkgTex[pageNum - 1] == null)
                {
                    // The callbacks write to slot mStickerPageNum - 1, so pageNum must equal
                    // mStickerPageNum, as Load ensures.
                    StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(filepath, new KAEtceteraWrapper.EceteraTextureDelegate(OnTextureLoaded), null));
                    StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(thumbpath, new KAEtceteraWrapper.EceteraTextureDelegate(OnIconTextureLoaded), null));
                    loadedImageStatus = true;
                }
            }
        }
        if (!loadedImageStatus)
        {
            mStickerPageBkgReady = true;
        }
    }
    /// <summary>
    /// Whichever of the two callbacks finishes second finds both slots filled and releases Load.
    /// </summary>
    public void OnTextureLoaded(Texture2D tex)
    {
        UtDebug.Log("Texture loaded ");
        _StickerBook._StickerPageCustomBkgTex[mStickerPageNum - 1] = tex;
        if (_StickerBook._StickerPageCustomBkgTex[mStickerPageNum - 1] != null &&
                    _StickerBook._StickerPageCustomThumbTex[mStickerPageNum - 1] != null)
        {
            mStickerPageBkgReady = true;
        }
    }

    public void OnIconTextureLoaded(Texture2D tex)
    {
        UtDebug.Log("Texture loaded ");
        _StickerBook._StickerPageCustomThumbTex[mStickerPageNum - 1] = tex;
        if (_StickerBook._StickerPageCustomBkgTex[mStickerPageNum - 1] != null && 
                    _StickerBook._StickerPageCustomThumbTex[mStickerPageNum - 1] != null)
        {
            mStickerPageBkgReady = true;
        }
    }

    /// <summary>
    /// Waits for the background, rebuilds the stickers for PageNumber, then swaps in the theme's
    /// background prefab.
    /// </summary>
    public IEnumerator Load(int PageNumber)
    {

        mStickerPageNum = PageNumber;
        mStickerPageBkgReady = false;
        LoadStickerPageBackground(PageNumber);
        while (!mStickerPageBkgReady)
        {
            yield return null;
        }
        Clear();

        LoadPageStickers();

        // Detaching each child before DestroyImmediate makes the child count fall on every pass,
        // so the loop ends.
        while (_BGPlane.transform.GetChildCount() != 0)
        {
            Transform child = _BGPlane.transform.GetChild(0);
            child.transform.parent = null;
            DestroyImmediate(child.gameObject, true);
        }
        StickerThemeData[] themeDataList = StickerBookData.pStickerBookData.stickerThemeDataList;
        int iCount = 0;
        // Linear search for the theme of PageNumber; one must exist, because with none iCount
        // reaches Length and the index below throws.
        while(iCount < themeDataList.Length)
        {
            if(themeDataList[iCount].pageNum == PageNumber)
            {
             break;
        }
        iCount++;
        }
        
        // The background texture is applied only when the theme names a background prefab.
        if (!string.IsNullOrEmpty(themeDataList[iCount].backgroundName))
        {
            GameObject backgroundObject = Instantiate(RsResourceManager.LoadAssetFromBundle(themeDataList[iCount].backgroundName) as GameObject) as GameObject;
            backgroundObject.transform.parent = _BGPlane.transform;
            // Copies the instance's world x and y into its local position and sets local z to 0,
            // so it lies on the plane.
            backgroundObject.transform.localPosition = new Vector3(backgroundObject.transform.position.x, backgroundObject.transform.position.y, 0);
            SetStickerPageBackground(PageNumber);
        }

    }
    void Update()
    {

        if (Input.GetMouseButtonDown(0) == true)
        {


            if (mIsMouseKeyDown)
            {
                return;
            }

            mIsMouseKeyDown = true;

            // The mouse point is taken at depth 10, then its z is replaced: origin z becomes
            // camera z - 1; for example, a camera at z -10 gives -11, and the ray then travels +z
            // for up to 20 units.
            mTempVector = GetCurrMousePosition();

            mTempVector.z = -1;

            mRay.origin = mTempVector;
            mRay.origin += new Vector3(0, 0, _Camera.transform.position.z);

            RaycastHit hit;

            // Checks the newest sticker first, the one drawn on top, and stops at the first hit, so
            // only one sticker is picked per press.
            for (int index = mStickers.Count - 1; index >= 0; index--)
            {

                if (mStickers[index].go.collider.Raycast(mRay, out hit, 20.0f))
                {
                    // User data must be a StickerItemData, since the cast throws for any other
                    // type.
                    UiItemUserData UserData = mStickers[index].uiItem.GetUserData();
                    if (UserData != null)
                    {
                        StickerItemData stickerItemData = (StickerItemData)UserData;
                        // Moves the sticker's entry from this page's list to the inventory list.
                        StickerList.RemoveSticker((StickerPageName)mStickerPageNum, stickerItemData._BundleName);
                        StickerList.AddSticker(StickerPageName.INVENTORY, stickerItemData._BundleName, false);
                    }
                    else
                    {
                        Debug.LogError("StickerBook UserData is null");
                    }
                    // Passes the offset of the press from the sticker's screen position along with
                    // the item.
                    _StickerBook._UiStickers.PickedStickerFromPage(mStickers[index].uiItem, Input.mousePosition, Input.mousePosition - GetWorldToScreenPoint(mStickers[index].go.transform.position));
                    // Only the plane and the list entry are removed; the UI item goes on to the
                    // UI.
                    Destroy(mStickers[index].go);
                    mStickers.RemoveAt(index);
                    break;
                }
            }



        }
        else if (Input.GetMouseButtonUp(0) == true)
        {
            mIsMouseKeyDown = false;
        }
    }

    /// <summary>
    /// Returns true and records the sticker when the drop lands fully on the background; otherwise
    /// it returns false and leaves nothing behind.
    /// </summary>
    public bool StickerDroppedOutOfMenu(UiItem Sticker, Vector3 ScreenPosition)
    {

        GameObject clone = Instantiate(_StickerReferencePlane) as GameObject;

        clone.transform.parent = _ParentOfPastedStickers.transform;

        mTempVector = GetScreenToWorldPoint(ScreenPosition);

        // Local z is -mZOffset, which differs for each drop.
        mTempVector.z = -mZOffset;

        clone.transform.localPosition = mTempVector;

        mZOffset += _ZOffsetDiference;

        Renderer renderer = GetRenderer(clone);

        if (renderer == null)
        {
            Debug.LogError("Sticker Renderer not found");
        }

        // Kept inactive until the footprint test passes.
        clone.SetActive(false);

        // Each sticker gets its own material, so setting its texture leaves other stickers
        // unchanged.
        renderer.material = Instantiate(renderer.material) as Material;

        renderer.material.mainTexture = Sticker.FindChildItem("AniSticker").GetTexture();

        // For example, a scale of 2 and a box size of 1 give a half extent of 1.
        mStickerCollitionOffsets.x = clone.transform.localScale.x * ((BoxCollider)clone.collider).size.x / 2.0f;
        mStickerCollitionOffsets.y = clone.transform.localScale.y * ((BoxCollider)clone.collider).size.y / 2.0f;

        mRayPositions[0] = new Vector3(0, 0, -1);
        mRayPositions[1] = new Vector3(-mStickerCollitionOffsets.x, mStickerCollitionOffsets.y, -1);
        mRayPositions[2] = new Vector3(mStickerCollitionOffsets.x, mStickerCollitionOffsets.y, -1);
        mRayPositions[3] = new Vector3(-mStickerCollitionOffsets.x, -mStickerCollitionOffsets.y, -1);
        mRayPositions[4] = new Vector3(mStickerCollitionOffsets.x, -mStickerCollitionOffsets.y, -1);

        Vector3 dropPoint = GetScreenToWorldPoint(ScreenPosition);

        RaycastHit hit;


        // Every ray must hit _BGPlane within 20 units; a drop with one corner past the plane's
        // edge is rejected and its clone destroyed.
        for (int index = 0; index < mRayPositions.Length; index++)
        {
            mRay.origin = mRayPositions[index] + dropPoint;

            if (_BGPlane.collider.Raycast(mRay, out hit, 20.0f) == false)
            {
                Destroy(clone);
                return false;
            }
        }

        clone.SetActive(true);


        PastedSticker pastedSticker = new PastedSticker();
        pastedSticker.go = clone;
        // The world position after placement is what gets saved, and AddStickerIntoPage restores
        // it as a world position.
        pastedSticker.position = pastedSticker.go.transform.position;
        pastedSticker.uiItem = Sticker;

        pastedSticker.uiItem.FindChildItem("AniNew").SetVisibility(false);

        mStickers.Add(pastedSticker);

        UiItemUserData UserData = Sticker.GetUserData();
        if (UserData != null)
        {
            StickerItemData stickerItemData = (StickerItemData)UserData;
            // Mirrors Update: records the sticker on this page with its position and removes it
            // from the inventory.
            StickerList.AddSticker((StickerPageName)mStickerPageNum, stickerItemData._BundleName, pastedSticker.position);
            StickerList.RemoveSticker(StickerPageName.INVENTORY, stickerItemData._BundleName);
        }
        else
        {
            Debug.LogError("StickerBook UserData is null");
        }
        

        if (clone != null)
        {
            // A random animation plays only if the prefab carries a StickerAnimation.
            StickerAnimation Animation = clone.GetComponent<StickerAnimation>();
            if (Animation != null)
                Animation.PlayRandomAnim();
        } return true;
    }

    /// <summary>
    /// Finds the first StickerData across all themes whose BundleName matches and loads its
    /// texture; with no match the texture stays null. It rebuilds the plane at the saved position
    /// and a duplicate UI item so the sticker can be picked up again. Unlike a drop, it applies no
    /// z offset, plays no animation and leaves the lists unchanged.
    /// </summary>
    void AddStickerIntoPage(string StickerTexName, Vector3 position)
    {
        bool found = false;
        Texture stickerTexture = null;
        foreach (StickerThemeData themedata in StickerBookData.pStickerBookData.stickerThemeDataList)
        {
            foreach (StickerData sdata in themedata.stickerDataList)
            {
                if (sdata.BundleName == StickerTexName)
                {
                    stickerTexture = (Texture)RsResourceManager.LoadAssetFromBundle(sdata.BundleName);
                    found = true;
                    break;
                }
            }
            if (found)
                break;
        }
        PastedSticker pastedSticker = new PastedSticker();

        pastedSticker.go = Instantiate(_StickerReferencePlane) as GameObject;

        pastedSticker.go.transform.parent = _ParentOfPastedStickers.transform;

        pastedSticker.go.transform.position = position;

        Renderer renderer = GetRenderer(pastedSticker.go);

        renderer.material = Instantiate(renderer.material) as Material;

        renderer.material.mainTexture = stickerTexture;

        pastedSticker.uiItem = _StickerBook._UiStickers.GenDuplicateUiItem(stickerTexture, StickerTexName);

        pastedSticker.position = position;

        mStickers.Add(pastedSticker);
    }

    void LoadPageStickers()
    {

        // Null means the page has no saved stickers.
        List<StickerInfo> pageItems = StickerList.GetStickers((StickerPageName)mStickerPageNum);

        if (pageItems != null)
        {
            for (int index = 0; index < pageItems.Count; index++)
            {
                AddStickerIntoPage(pageItems[index].StickerName, pageItems[index].Position);
            }
        }
    }

    Vector3 GetWorldToScreenPoint(Vector3 World)
    {
        return _Camera.WorldToScreenPoint(World);
    }

    Vector3 GetScreenToWorldPoint(Vector3 screen)
    {
        // Screen points are projected at depth 10 from the camera, the same depth
        // GetCurrMousePosition uses.
        screen.z = 10;
        return _Camera.ScreenToWorldPoint(screen);
    }

    Vector3 GetCurrMousePosition()
    {
        Vector3 position = Input.mousePosition;
        position.z = 10;
        position = _Camera.ScreenToWorldPoint(position);

        return position;
    }

    Renderer GetRenderer(GameObject pGO)
    {
        // Returns the first Renderer on the object or its children.
        return pGO.GetComponentInChildren<Renderer>();
    }
}
