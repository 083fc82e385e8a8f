using System.Xml.Serialization;

/// <summary>
/// A sticker of a theme in StickerBookData.xml; BundleName is its full name, bundle/sticker.
/// </summary>
[System.Serializable]
public class StickerData
{
	[XmlElement("BundleName")]
	public string BundleName;
}
