using System.Collections.Generic;

/// <summary>
/// The player's local inventory: the ids of the items bought or given (purchased items) and the
/// items owned with their quantity. Kept per user in the game's pair data, under
/// "<UserID>PURCHASED_ITEMS" ("id,id,...") and "<UserID>INVENTORY_ITEMS" ("id:quantity,..."),
/// with no prefix for a guest, as the game keeps its other per-user values.
/// </summary>
public class CommonInventoryDataOffline
{
	/// <summary>
	/// An owned item and how many of it.
	/// </summary>
	public class InventoryItem
	{
		public int _ItemID;
		public int _Quantity;
	}

	private static CommonInventoryDataOffline mInstance = null;

	private string mUserKey;
	private List<string> mPurchasedItems = new List<string>();
	private List<InventoryItem> mItems = new List<InventoryItem>();

	public static CommonInventoryDataOffline pInstance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// Loads the inventory of the current user (or the guest) from the pair data, which must be
	/// loaded already.
	/// </summary>
	public static void Init()
	{
		CommonInventoryDataOffline inventory = new CommonInventoryDataOffline();
		inventory.mUserKey = (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null) ? UserInfo.pInstance.UserID : string.Empty;
		PairData pairData = GameSettings.pInstance.pPairData;
		foreach (string id in pairData.GetStringValue(inventory.mUserKey + "PURCHASED_ITEMS", string.Empty).Split(','))
		{
			if (id != string.Empty)
			{
				inventory.mPurchasedItems.Add(id);
			}
		}
		foreach (string entry in pairData.GetStringValue(inventory.mUserKey + "INVENTORY_ITEMS", string.Empty).Split(','))
		{
			string[] parts = entry.Split(':');
			if (parts.Length == 2)
			{
				InventoryItem item = new InventoryItem();
				item._ItemID = int.Parse(parts[0]);
				item._Quantity = int.Parse(parts[1]);
				inventory.mItems.Add(item);
			}
		}
		mInstance = inventory;
		UtDebug.Log("CommonInventoryDataOffline loaded for user '" + inventory.mUserKey + "': " + inventory.mPurchasedItems.Count + " purchased, " + inventory.mItems.Count + " owned");
	}

	/// <summary>
	/// Reloads the inventory for the user now logged in (or the guest).
	/// </summary>
	public static void ReInit()
	{
		Init();
	}

	/// <summary>
	/// Records an item id as purchased (once) and saves.
	/// </summary>
	public static void AddPurchasedItem(string inItemID)
	{
		if (mInstance.IsItemPurchased(inItemID))
		{
			return;
		}
		mInstance.mPurchasedItems.Add(inItemID);
		GameSettings.pInstance.pPairData.SetValue(mInstance.mUserKey + "PURCHASED_ITEMS", string.Join(",", mInstance.mPurchasedItems.ToArray()));
		GameSettings.pInstance.SavePairData();
	}

	public bool IsItemPurchased(string inItemID)
	{
		return mPurchasedItems.Contains(inItemID);
	}

	/// <summary>
	/// The owned item with this id, or null.
	/// </summary>
	public InventoryItem FindItem(int inItemID)
	{
		foreach (InventoryItem item in mItems)
		{
			if (item._ItemID == inItemID)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds one of the item to the owned items; inSave saves the pair data at once.
	/// </summary>
	public void AddItem(int inItemID, bool inSave)
	{
		InventoryItem item = FindItem(inItemID);
		if (item == null)
		{
			item = new InventoryItem();
			item._ItemID = inItemID;
			mItems.Add(item);
		}
		item._Quantity++;
		List<string> entries = new List<string>();
		foreach (InventoryItem owned in mItems)
		{
			entries.Add(owned._ItemID + ":" + owned._Quantity);
		}
		GameSettings.pInstance.pPairData.SetValue(mUserKey + "INVENTORY_ITEMS", string.Join(",", entries.ToArray()));
		if (inSave)
		{
			GameSettings.pInstance.SavePairData();
		}
	}
}
