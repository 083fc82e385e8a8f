/*
 * Options menu for sound, music, credits, control selection and the privacy policy. Initialize
 * reads the SFX and music toggle states from pair data, keyed by user ID when one exists and by
 * plain keys otherwise, with both defaulting to on. Toggle clicks write the new state back under
 * the same key and apply the mute at once, and Close saves the pair data and disables the
 * component. OnEnable takes the exclusive UI lock and OnDisable releases it. The credits and
 * control dialogs take exclusivity themselves, and the done, prompt and IAP callbacks hand it back
 * to this menu.
 */
using UnityEngine;

// This class handle all the options feature, including volume, control and credits
public class UiCycleOptions : UiInterface
{
	private UiItem mBtnCredits;
	private UiToggleButton mBtnSFX;
	private UiToggleButton mBtnMusic;
	private UiItem mBtnClose;
	public GameObject _ControlSelObj;
	private GameObject mCreditsObj;
    private UiItem mBtnTermsConditions;
    private UiItem mBtnCtrlOption;

	// Button for restoring purchases
	private UiItem  mBtnReStore;

    /// <summary>
    /// Opened by the terms button only outside the editor and while a network connection is
    /// available.
    /// </summary>
    public string _PrivacyPolicyURL = "http://www.example-games.example/customercare/privacy-policy";

	public override void Initialize()
	{
        base.Initialize();
        
		mBtnCredits = FindItem("BtnSyncCredits");
		mBtnSFX = (UiToggleButton)FindItem("BtnSFX");
		mBtnMusic = (UiToggleButton)FindItem("BtnMusic");
		mBtnClose = FindItem("BtnClose");
        mBtnTermsConditions = FindItem("BtnTandC");
        mBtnCtrlOption = FindItem("BtnCtrlOption");

		mBtnReStore = FindItem("BtnRestorePurchases");

        // With a user ID, keys are prefixed by it, so user "U1" reads "U1SFXOn"; without one, the
        // plain "SFXOn" and "MusicOn" are used.
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {
            mBtnSFX.SetStateUp(GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "SFXOn", true));
            mBtnMusic.SetStateUp(GameSettings.pInstance.pPairData.GetBoolValue(UserInfo.pInstance.UserID + "MusicOn", true));
        }
        else
        {
            mBtnSFX.SetStateUp(GameSettings.pInstance.pPairData.GetBoolValue("SFXOn", true));
            mBtnMusic.SetStateUp(GameSettings.pInstance.pPairData.GetBoolValue("MusicOn", true));
        }
        
        mBtnReStore.SetVisibility(false);
	}

	public override void SetVisibility(bool t)
    {
        base.SetVisibility(t);
        // The restore-purchases button stays hidden each time the menu's visibility changes.
        mBtnReStore.SetVisibility(false);
    }

	public void OnEnable()
	{
		UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
        // Runs on every enable, so an upsell ad is requested each time the menu opens.
        AdManager.pInstance.ShowAd(AdEventType.UPSALE_MENU_ENTER, AdOption.MODE_MENU_OVERLAY_IN_N_OUT, this);
	}

	public void OnDisable()
	{
		UiInterface.SetExclusive(null, null);
	}

	public override void Update()
	{

		base.Update();
	}

	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);

		if (inItem == mBtnCredits)
		{
			AnalyticAgent.LogScreenEvent("Credits");
			// Loads the credits prefab from Resources and makes its UiCredits exclusive with no
			// mask; _MessageObject points back here, and CreditsDone restores this menu's
			// exclusivity.
			GameObject PfObject = RsResourceManager.LoadAssetFromResources("PfCredits") as GameObject;
			mCreditsObj = Instantiate(PfObject) as GameObject;
			UiCredits creditScript = mCreditsObj.GetComponent<UiCredits>();
			UiInterface.SetExclusive(creditScript, null);
			creditScript._MessageObject = gameObject;
		}
		else if (inItem == mBtnSFX)
		{
			if (GameSettings.pInstance.pPairData != null)
			{
                if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                {
                    // The state is stored as the bool's string form ("True" or "False"); mIsUp
                    // true means sound is on, hence the negation passed to MuteSFXs.
                    GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "SFXOn", mBtnSFX.mIsUp.ToString());
                }
                else
                {
                    GameSettings.pInstance.pPairData.SetValue("SFXOn", mBtnSFX.mIsUp.ToString());
                }
			}
			// Muting is applied even when there is no pair data to persist it.
			GameSettings.pInstance.MuteSFXs(!mBtnSFX.mIsUp);
		}
		else if (inItem == mBtnMusic)
		{
			if (GameSettings.pInstance.pPairData != null)
			{
                if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                {
                    GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "MusicOn", mBtnMusic.mIsUp.ToString());
                }
                else
                {
                    GameSettings.pInstance.pPairData.SetValue("MusicOn", mBtnMusic.mIsUp.ToString());
                }
			}
			GameSettings.pInstance.MuteSounds(!mBtnMusic.mIsUp);
		}
		else if (inItem == mBtnClose)
		{
			GameSettings.pInstance.SavePairData();
			// Disabling the component runs OnDisable, which releases the exclusive lock.
			this.enabled = false;
		}
        else if (inItem == mBtnTermsConditions)
        {
            AnalyticAgent.LogScreenEvent("Privacy Policy");
            // In the editor or while offline, a localized no-network alert is shown instead.
            if (!Application.isEditor && UtUtilities.IsConnectedToWWW())
            {
                Application.OpenURL(_PrivacyPolicyURL);
            }
            else
            {
                UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(),
							  	  LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
            }
        }
        else if (inItem == mBtnCtrlOption)
        {
			AnalyticAgent.LogScreenEvent("Control Selection");
            // The control dialog is made exclusive with the mask; ControlsDone hands exclusivity
            // back to this menu.
            GameObject aControlSelObj = Instantiate(_ControlSelObj) as GameObject;
            UiControlOptions aCtrlScript = aControlSelObj.GetComponent<UiControlOptions>();
            UiInterface.SetExclusive(aCtrlScript, GameSettings.pInstance._MaskTexture);
            aCtrlScript._MessageObject = gameObject;
        }
		else if (inItem == mBtnReStore)
		{
		}
	}

	public void OnPromptMsgDBOK()
	{
		GameSettings.DestroyGenericDB();
		UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}

	private void CreditsDone()
	{
		UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}

	private void ControlsDone()
	{
		UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}

	private void ShowLoading(bool show)
	{
		// Blocks interaction with the menu while loading is shown.
		SetInteractive(!show);
	}

    public void OnIAPClosed()
    {
        UtDebug.Log("UiCycleOptions: OnIAPClosed");
        // After a full-version purchase, this refreshes store lock info, hides the restore button
        // and updates the parents' buy button; in every case exclusivity returns to this menu.
        if (GameSettings.pInstance.pIsFullVersion)
        {
            ObjRefManager.pInstance._UiTitle.GetStoreItemsLockInfo();
            UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
            mBtnReStore.SetVisibility(false);
			ObjRefManager.pInstance._UiParents.SetBuyBtnVisibility();
            UtDebug.Log(" ui options: Product Purchase Successfull.");
        }
        else
        {
            UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
        }
    }	
}
