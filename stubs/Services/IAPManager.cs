// Stands in for the billing service (in-app purchases). It lists the products asked for with the
// prices of the store data (IAPStoreData; the full version, which the store data does not hold,
// at _FullVersionPrice) and answers every purchase unpaid, with OnPurchaseFailed to the objects on
// its message list. Only a test's own call to SetPaymentAllowed(true) makes purchases succeed
// (OnPurchaseSuccessful with the transaction) in that run. Created on first use, on a hidden object
// kept across levels.
using System.Collections.Generic;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public string[] _IAPStrings = { "com.example.slidegame.fullversion" };
	public string _FullVersionPrice = "4.99";

	static IAPManager mInstance;
	bool mPaymentAllowed;
	List<GameObject> mMsgList = new List<GameObject>();
	bool mProductListReceived;

	public static IAPManager pInstance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject lObj = new GameObject("IAPManager");
				DontDestroyOnLoad(lObj);
				mInstance = lObj.AddComponent<IAPManager>();
			}
			return mInstance;
		}
	}

	// For tests only: whether purchases are paid, until the engine's world is reset.
	public static void SetPaymentAllowed(bool inAllowed)
	{
		pInstance.mPaymentAllowed = inAllowed;
	}

	// The products the game sells outside the store data; [0] is the full version.
	public string[] pIAPStrings
	{
		get { return _IAPStrings; }
	}

	public bool isProductListReceived()
	{
		return mProductListReceived;
	}

	public void AddToMsglist(GameObject inObject)
	{
		if (!mMsgList.Contains(inObject))
			mMsgList.Add(inObject);
	}

	public void RemoveFromMsglist(GameObject inObject)
	{
		mMsgList.Remove(inObject);
	}

	void SendToList(string inMessage, object inArg)
	{
		mMsgList.RemoveAll(o => o == null);
		foreach (GameObject lObj in mMsgList.ToArray())
			lObj.SendMessage(inMessage, inArg, SendMessageOptions.DontRequireReceiver);
	}

	string GetPrice(string inProductID)
	{
		if (inProductID == _IAPStrings[0])
			return _FullVersionPrice;
		if (IAPStoreData.pCategoryArray != null)
		{
			foreach (IAPCategory lCategory in IAPStoreData.pCategoryArray)
			{
				foreach (IAPItemData lItem in lCategory._ItemDataArray ?? new IAPItemData[0])
				{
					if (lItem._ProductID == inProductID)
						return lItem._Price;
				}
			}
		}
		return null;
	}

	// Asks for the product list; it goes to the objects on the message list on a later frame.
	public void IAPInit(string[] inProductIDs)
	{
		RsResourceManager.CallLater(() =>
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				UtDebug.Log("IAPManager: product list request failed, no network");
				SendToList("OnProductListRequestFailed", "no network");
				return;
			}
			List<KAIAPStoreInfo> lList = new List<KAIAPStoreInfo>();
			foreach (string lID in inProductIDs ?? new string[0])
			{
				string lPrice = GetPrice(lID);
				if (lPrice != null)
					lList.Add(new KAIAPStoreInfo { _ProductIdentifier = lID, _Price = lPrice });
			}
			mProductListReceived = true;
			UtDebug.Log("IAPManager: product list of " + lList.Count + " products");
			SendToList("billingSupportedEvent", true);
			SendToList("OnProductListReceived", lList);
		});
	}

	public void PurchaseProduct(string inProductID, int inQuantity)
	{
		UtDebug.Log("IAPManager: purchase " + inProductID + " x" + inQuantity);
		RsResourceManager.CallLater(() =>
		{
			if (mPaymentAllowed && GetPrice(inProductID) != null && Application.internetReachability != NetworkReachability.NotReachable)
			{
				UtDebug.Log("IAPManager: purchase paid " + inProductID);
				SendToList("OnPurchaseSuccessful", new KAStoreTransaction { _ProductIdentifier = inProductID });
			}
			else
			{
				UtDebug.Log("IAPManager: purchase not paid " + inProductID);
				SendToList("OnPurchaseFailed", null);
			}
		});
	}
}
