using System.Xml.Serialization;

/// <summary>
/// A store category (GemsData, CharacterData, RideData, ThemeData, ContentData) with its items;
/// _Position is the 1-based place of its tab in the store.
/// </summary>
public class IAPCategory
{
	[XmlAttribute("Name")]		public string _Name;
	[XmlAttribute("Position")]	public int _Position;
	[XmlElement("Item")]		public IAPItemData[] _ItemDataArray;
}
