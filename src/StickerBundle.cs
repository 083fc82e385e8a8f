using System.Xml.Serialization;

/// <summary>
/// A sticker bundle the player owns stickers of, saved with the sticker list under short names.
/// </summary>
[System.Serializable]
public class StickerBundle
{
	[XmlElement("BI")]
	public int BundleIndex;
	[XmlElement("BN")]
	public string BundleName;
}
