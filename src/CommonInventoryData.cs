using System.Collections.Generic;

/// <summary>
/// The logged-in player's inventory kept by the game's server (item ids), shared with the
/// player's other games. Init asks the server for it after a child logs in; Destroy drops it on
/// log-out.
/// </summary>
public class CommonInventoryData
{
	private static CommonInventoryData mInstance = null;
	private static bool mIsReady = false;

	private List<int> mItemIDs = new List<int>();

	public static CommonInventoryData pInstance
	{
		get { return mInstance; }
	}

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	public static void Init()
	{
		mIsReady = false;
		mInstance = new CommonInventoryData();
		WsWebService.GetCommonInventory(new WsServiceEventHandler(mInstance.ServiceEventHandler), null);
	}

	public static void Destroy()
	{
		mInstance = null;
		mIsReady = false;
	}

	/// <summary>
	/// The index of the item in the inventory, or -1.
	/// </summary>
	public int FindItemIndex(int inItemID)
	{
		return mItemIDs.IndexOf(inItemID);
	}

	/// <summary>
	/// Adds the item locally; Save sends it to the server.
	/// </summary>
	public void AddItem(int inItemID)
	{
		mItemIDs.Add(inItemID);
	}

	public void Save(InventorySaveEventHandler inCallback)
	{
		WsWebService.SetCommonInventory(mItemIDs.ToArray(), new WsServiceEventHandler(ServiceEventHandler), inCallback);
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		bool success = (inEvent == WsServiceEvent.COMPLETE);
		if (inType == WsServiceType.GET_COMMON_INVENTORY)
		{
			if (success && mInstance == this)
			{
				mItemIDs = new List<int>((int[])inObject);
				mIsReady = true;
				UtDebug.Log("CommonInventoryData received: " + mItemIDs.Count + " items");
			}
			else if (!success)
			{
				UtDebug.LogError("CommonInventoryData: could not get the inventory from the server");
			}
		}
		else if (inType == WsServiceType.SET_COMMON_INVENTORY)
		{
			UtDebug.Log("CommonInventoryData saved: " + success);
			InventorySaveEventHandler callback = (InventorySaveEventHandler)inUserData;
			if (callback != null)
			{
				callback(success, null);
			}
		}
	}
}
