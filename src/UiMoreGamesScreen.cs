using System;
using UnityEngine;

public class UiMoreGamesScreen : UiInterface
{
    public GameObject _MessageObject;
    private UiItem mBtnClose;
    private UiItem mBtnBanner;
    private float mBannerRefreshedTime = 5f;
    private int mCurrentBannerNum = -1;
    private float mBannerRefreshTime = 5f;
    private UIMoreGamesScroll mMoreGamesScroll;
    private UiMoreGames mMoreGames;
    private UiItem mGameIconTemplate;
    private GameInfo[] mMoreGamesInfo;
    private bool mHasBanners;
    private bool mIsItemPressed;
    public float _LongPressTime = 3f;
    private float mSecElapsed;
    public UiMoreGamesScreen()
    {
    }

    override public void Start()
    {
        base.Start();
        mBtnClose = FindItem("BtnMoreGamesClose");
        mGameIconTemplate = FindItem("MoreGamesIconTemplate");
        mBtnBanner = FindItem("BtnMoreGamesBanner");
        mMoreGamesScroll = GetComponent<UIMoreGamesScroll>();
        mMoreGames = _MessageObject.GetComponent<UiMoreGames>();
        mMoreGamesInfo = mMoreGames.pMoreGamesInfo;
        mBannerRefreshTime = KAMoreGamesData.pMoreGamesData._BannerRefreshTime;
        AddMoreGamesItems();
    }

    override public void Update()
    {
        base.Update();

        if (mMoreGames.pBundleReady && !mMoreGames.pNoMoreGames)
        {
            if (mHasBanners && !mIsItemPressed)
            {
                mBannerRefreshedTime += Time.deltaTime;
                if (mBannerRefreshedTime > mBannerRefreshTime)
                {
                    for (int i = 0; i < mMoreGamesInfo.Length; i++)
                    {
                        mCurrentBannerNum++;
                        mCurrentBannerNum = mCurrentBannerNum >= mMoreGamesInfo.Length ? 0 : mCurrentBannerNum;
                        if (mMoreGamesInfo[mCurrentBannerNum]._BannerTex != null)
                        {
                            break;
                        }
                        else
                        {
                            UtDebug.Log("mCurrentBannerNum = " + mCurrentBannerNum);
                        }
                    }

                    mBannerRefreshedTime = 0;
                    mBtnBanner.SetTexture(mMoreGamesInfo[mCurrentBannerNum]._BannerTex);
                }
            }
            else
            {
                for (int i = 0; i < mMoreGamesInfo.Length; i++)
                {
                    if (mMoreGamesInfo[i]._BannerTex != null)
                    {
                        mHasBanners = true;
                        break;
                    }
                }
            }
        }
    }

    public override void ProcessMousePress(UiItem item)
    {
        base.ProcessMousePress(item);
        mIsItemPressed = true;
        mSecElapsed = 0;
    }

    public override void ProcessHoverExit(UiItem item)
    {
        base.ProcessHoverExit(item);
        mIsItemPressed = false;
        mSecElapsed = 0;
    }

    public override void ProcessMouseDown(UiItem item)
    {
        base.ProcessMouseDown(item);
        if (mIsItemPressed)
        {
            mSecElapsed += Time.deltaTime;

            if (mSecElapsed > _LongPressTime)
            {
                mIsItemPressed = false;
                mSecElapsed = 0;
                ProcessLongClick(item);
            }
        }
    }

    private void ProcessLongClick(UiItem item)
    {
        if (item == mBtnBanner)
        {
            string lMarketUrl = string.Empty;
            if (mCurrentBannerNum != -1)
            {
                lMarketUrl = mMoreGamesInfo[mCurrentBannerNum]._StoreUrl[1];
                if (UtUtilities.IsConnectedToWWW())
                {
                    AnalyticAgent.LogEvent("MoreGames", "App Clicked:" + mMoreGamesInfo[mCurrentBannerNum]._AppName);
                    Application.OpenURL(lMarketUrl);
                }
                else
                {
                    UtUtilities.Alert(GameSettings.pInstance._NoNetworkTitleMsg.GetLocalizedString(), GameSettings.pInstance._NoNetworkMsg.GetLocalizedString());
                }
            }
        }
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
        if (inItem == mBtnClose)
        {
            if (_MessageObject != null)
            {
                _MessageObject.SendMessage("OnMoreGamesClosed", SendMessageOptions.DontRequireReceiver);
            }
            Destroy(gameObject);
        }
    }

    void AddMoreGamesItems()
    {
        mMoreGamesScroll.ClearItems();
        for (int i = 0; i < mMoreGamesInfo.Length; i++)
        {
            UiItem lItem = DuplicateItem(mGameIconTemplate);
            lItem.SetTexture(mMoreGamesInfo[i]._StoreIconTex);
            lItem.SetVisibility(true);
            if (mMoreGamesInfo[i]._AppName.Contains("\\n"))
            {
                mMoreGamesInfo[i]._AppName = mMoreGamesInfo[i]._AppName.Replace("\\n", System.Environment.NewLine);
            }
            lItem.FindChildItem("TxtBtnMoreGamesIconsText").SetText(mMoreGamesInfo[i]._AppName);
            mMoreGamesScroll.AddItem(lItem);
        }
    }

    public void SelectedMoreGamesApp(UiItem inItem)
    {
        int lIndex = mMoreGamesScroll.FindItemIndex(inItem);
        string lUrl = string.Empty;
#if UNITY_IPHONE
		lUrl = mMoreGamesInfo[lIndex]._StoreUrl[0];
#elif UNITY_ANDROID
        lUrl = mMoreGamesInfo[lIndex]._StoreUrl[1];
#else
        lUrl = mMoreGamesInfo[lIndex]._StoreUrl[1];
#endif
        if (UtUtilities.IsConnectedToWWW())
        {
            UtDebug.Log(" clicked store icon " + lUrl);
            AnalyticAgent.LogEvent("MoreGames", "App Clicked:" + mMoreGamesInfo[lIndex]._AppName);
            Application.OpenURL(lUrl);
        }
        else
        {
            UtUtilities.Alert(GameSettings.pInstance._NoNetworkTitleMsg.GetLocalizedString(), GameSettings.pInstance._NoNetworkMsg.GetLocalizedString());
        }
    }

}
