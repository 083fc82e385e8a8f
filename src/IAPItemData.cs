using System.Xml.Serialization;

/// <summary>
/// One item of a store category, an Item element of RS_DATA/IAPStoreData.xml with its values as
/// attributes. _Price is the gem cost (or the money price of a gem pack), _Quantity the gems a
/// gem pack gives, _DefaultItem marks an item that the game gives free.
/// </summary>
public class IAPItemData
{
	[XmlAttribute("ItemID")]		public string _ItemID;
	[XmlAttribute("Title")]			public string _Title;
	[XmlAttribute("Description")]	public string _Description;
	[XmlAttribute("Price")]			public string _Price;
	[XmlAttribute("ProductID")]		public string _ProductID;
	[XmlAttribute("Quantity")]		public int _Quantity;
	[XmlAttribute("IconURL")]		public string _IconURL;
	[XmlAttribute("AssetName")]		public string _AssetName;
	[XmlAttribute("TextureName")]	public string _TextureName;
	[XmlAttribute("DefaultItem")]	public bool _DefaultItem;
	/// <summary>
	/// Set by the store screen from the inventory; not part of the data file.
	/// </summary>
	[XmlIgnore]						public bool _ItemUnlocked;
}
