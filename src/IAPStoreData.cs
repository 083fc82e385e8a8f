using System.Xml.Serialization;

/// <summary>
/// The store's items by category, loaded from RS_DATA/IAPStoreData.xml by Init.
/// </summary>
[XmlRoot("IAPStoreData")]
public class IAPStoreData
{
	[XmlElement("Category")] public IAPCategory[] _Categories;

	private static string mDataURL = "RS_DATA/IAPStoreData.xml";
	private static IAPStoreData mData = null;

	public static bool pIsReady
	{
		get { return mData != null; }
	}

	/// <summary>
	/// The categories in the order of the data file.
	/// </summary>
	public static IAPCategory[] pCategoryArray
	{
		get { return mData != null ? mData._Categories : null; }
	}

	/// <summary>
	/// Loads the store data once; pIsReady turns true when it has been read.
	/// </summary>
	public static void Init()
	{
		if (mData != null)
		{
			return;
		}
		RsResourceManager.LoadXml<IAPStoreData>(mDataURL, inData => mData = inData);
	}


	/// <summary>
	/// The items of the named category (empty when the data has no such category).
	/// </summary>
	public static IAPItemData[] GetItemsForCategory(string inCategoryName)
	{
		if (mData != null && mData._Categories != null)
		{
			foreach (IAPCategory category in mData._Categories)
			{
				if (category._Name == inCategoryName && category._ItemDataArray != null)
				{
					return category._ItemDataArray;
				}
			}
		}
		return new IAPItemData[0];
	}
}
