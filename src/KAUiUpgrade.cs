/*
 * Runs the full-version upgrade popup. One instance is kept across scene loads, and while the game
 * is not full version it registers with IAPManager. PopUp shows it and stores the caller. The buy
 * button then does one of three things: in the editor it fakes a purchase; online with a product
 * list it buys the first IAP string; otherwise it shows a dialog. The purchase, failure, cancel
 * and restore handlers hide the loading gears, show an alert and send OnIAPClosed to the stored
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class KAUiUpgrade : UiInterface 
{
	UiItem mBtnClose;
	UiItem mBtnBuy; 
	
	/// <summary>
	/// Its only entry is the button label used on every alert this class shows.
	/// </summary>
	string[] mButtons = {"OK"}; 
	
	/// <summary>
	/// Set by each PopUp call and told OnIAPClosed when the popup ends; when null, nobody is told.
	/// </summary>
	GameObject mMsgObj = null;

	public LocaleString _PurchaseSuccessfullMsg = new LocaleString("Purchase Successfull");
	public LocaleString _PurchaseFailedMsg = new LocaleString("Purchase Failed");
	public LocaleString _RestoreSuccessfullMsg = new LocaleString("Restore Successfull");
	public LocaleString _RestoreFailedMsg = new LocaleString("Restore Failed");
	public LocaleString _ProblemToConnectMsg = new LocaleString("Problem connecting to store. Try later");
	
	


	private static KAUiUpgrade mInstance = null;
	public static KAUiUpgrade pInstance 
	{
		get { return mInstance; }
	}
	
	public override void Start()
	{
		// A later instance destroys itself, so mInstance always holds the first one, which
		// survives scene loads.
		if(mInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		//create singleton instance
		DontDestroyOnLoad(gameObject);
		
		mInstance = this;
		
		base.Start();

		mBtnClose = FindItem("BtnClose");
		mBtnBuy = FindItem("BtnBuyNow");				
		
		// Registration happens only if the game is not yet full version at start, but OnDestroy
		// unregisters in every case.
		if(IAPManager.pInstance!=null && !GameSettings.pInstance.pIsFullVersion)
		{				
			IAPManager.pInstance.AddToMsglist(gameObject);
		}
			
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if(IAPManager.pInstance!=null)
		{
			IAPManager.pInstance.RemoveFromMsglist(gameObject);
		}
	}



	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		if(item == mBtnBuy)
		{
			// In the editor the store is skipped: OnPurchaseSuccessful(null) grants the full
			// version and hides the popup, then a dialog confirms it.
			if(Application.isEditor)
			{
				OnPurchaseSuccessful(null);
				GameSettings.pInstance.ShowOkMessageDialog(_PurchaseSuccessfullMsg.GetLocalizedString(),
															"OnPromptMsgDBOK",
															gameObject);
			}
			else
			{
			
				// Once full version is owned, Buy acts like Close and starts no purchase.
				if(GameSettings.pInstance.pIsFullVersion)
				{
					SetVisibility(false);
					
					if(mMsgObj != null)
					{
						mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
					}
				}
				else if(UtUtilities.IsConnectedToWWW())
				{			
					if(IAPManager.pInstance.isProductListReceived())
					{	
						// The gears stay up until a purchase handler or OnBillingRestore hides
						// them.
						GameSettings.pInstance.ShowLoadingGears(true);
						
						// Buys one unit of pIAPStrings[0], the same id OnBillingRestore looks for.
						IAPManager.pInstance.PurchaseProduct(IAPManager.pInstance.pIAPStrings[0], 1);
					}
					else
					{
						AnalyticAgent.LogEvent("Error","IAP:Product List Not Received");
						// Re-running IAPInit gives a later tap a chance to find the product list;
						// the dialog's OK returns to OnPromptMsgDBOK.
						IAPManager.pInstance.IAPInit(IAPManager.pInstance.pIAPStrings);
						GameSettings.pInstance.ShowOkMessageDialog(_ProblemToConnectMsg.GetLocalizedString(), "OnPromptMsgDBOK", gameObject);
					}
				}
				else
				{
						GameSettings.pInstance.ShowOkMessageDialog(GameSettings.pInstance._NoNetworkTitleMsg._Text, "OnPromptMsgDBOK", gameObject);
				}
				
			}
		}
		else if(item == mBtnClose)
		{
			SetVisibility(false);
			
			if(mMsgObj != null)
			{
				mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	
	public void PopUp(GameObject msgObj)
	{
		AnalyticAgent.LogEvent("Store Visited");
		
		SetVisibility(true);
		// OnPromptMsgDBOK gives this exclusivity back after a dialog closes.
		UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);	
		
		mMsgObj = msgObj;
	}

	public void OnStoreConnectionError()
	{
		GameSettings.DestroyGenericDB();
		
		if(mMsgObj != null)
		{
			mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
		}			
	}
	
	
	public void OnPromptMsgDBOK()
	{	
		GameSettings.DestroyGenericDB();
		// DestroyGenericDB clears UI exclusivity, so it is restored only while the popup is still
		// visible.
		if(IsVisible())
		{
			UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
		}
	}

    private void OnPurchaseSuccessful(KAStoreTransaction inTransaction)
    {
		AnalyticAgent.LogEvent("IAP", "Buy Full Version: Successfull");
		
		GameSettings.pInstance.ShowLoadingGears(false);
		
        // The setter also stores "FULL_VERSION" in PlayerPrefs, saves pair data and rebuilds the
        // locked and unlocked track lists.
        GameSettings.pInstance.pIsFullVersion = true;
		
        Debug.Log("Product Purchase Successfull.");
		EtceteraAndroid.showAlert(string.Empty, _PurchaseSuccessfullMsg.GetLocalizedString(), mButtons[0]);
		
		if(mMsgObj != null)
		{
			mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
		}
		
		SetVisibility(false);
     	
    }
    private void OnPurchaseFailed()
    {		
		AnalyticAgent.LogEvent("IAP", "Buy Full Version: Failed");
		
        EtceteraAndroid.showAlert(string.Empty, _PurchaseFailedMsg.GetLocalizedString(), mButtons[0]);
		
        GameSettings.pInstance.ShowLoadingGears(false);
		
		if(mMsgObj != null)
		{
			mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
		}
		
		SetVisibility(false);
    }
	
	private void OnPurchaseCancelled()
	{
		AnalyticAgent.LogEvent("IAP", "Buy Full Version: Cancelled");
		
        EtceteraAndroid.showAlert(string.Empty, _PurchaseFailedMsg.GetLocalizedString(), mButtons[0]);
		
        GameSettings.pInstance.ShowLoadingGears(false);
		
		if(mMsgObj != null)
		{
			mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
		}
	
		SetVisibility(false);
	}

    private void OnBillingRestore(List<KAStoreTransaction> receipts)
    {
		AnalyticAgent.LogEvent("IAP", "Buy Full Version:Restored");
		
        UtDebug.Log("@@@@@@@@@@@@@@@@@@@@ OnBillingRestore ");
        GameSettings.pInstance.ShowLoadingGears(false);
        // Only the first receipt matching pIAPStrings[0] is applied; if none match, the gears are
        // hidden but no alert or OnIAPClosed follows.
        foreach (KAStoreTransaction receipt in receipts) {
            if (receipt._ProductIdentifier == IAPManager.pInstance.pIAPStrings[0]) {
                OnPurchaseSuccessful(receipt);
                break;
            }
        }
    }
	
	
	#region Promotions

	/// <summary>
	/// This only logs, leaving the gears, the popup and mMsgObj as they are.
	/// </summary>
	public void OnRestoreSuccessfull()
    {
        UtDebug.Log("OnRestoreSuccessfull");
	}
    public void OnRestoreFailed()
    {
        UtDebug.Log("OnRestoreFailed");
		
		GameSettings.pInstance.ShowLoadingGears(false);
		EtceteraAndroid.showAlert(string.Empty, _RestoreFailedMsg.GetLocalizedString(), mButtons[0]);
		
		if(mMsgObj != null)
		{
			mMsgObj.SendMessage("OnIAPClosed", null,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	#endregion
	
}
