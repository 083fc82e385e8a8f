using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// One sticker the player owns and where it sits on its page. Saved under short names, keeping
/// the bundle index and short name; the full name (bundle/short name) is rebuilt on load.
/// </summary>
[System.Serializable]
public class StickerInfo
{
	[XmlElement("Nw")]
	public int IsNew;
	[XmlElement("Pos")]
	public Vector3 Position;
	[XmlIgnore]
	public string StickerName;
	[XmlElement("SN")]
	public string StickerSName;
	[XmlElement("BI")]
	public int BundleIndex;
}
