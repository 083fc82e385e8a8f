using System.Xml.Serialization;

/// <summary>
/// One game of the more-games list (an App element of RS_DATA/KAMoreGamesData.xml): its name,
/// the icons that the title's more-games button cycles through, its banner, its store icon and
/// its store links. The textures are named assets of the more-games bundle.
/// </summary>
public class App
{
	public class AnimIcons
	{
		[XmlElement("IconName")]	public string[] _IconNames;
	}

	public class StoreURLs
	{
		[XmlAttribute("iOS")]		public string _iOSStorePath;
		[XmlAttribute("Google")]	public string _GoogleStorePath;
		[XmlAttribute("Amazon")]	public string _AmazonStorePath;
		[XmlAttribute("Verizon")]	public string _VerizonStorePath;
	}

	[XmlAttribute("AppName")]			public string _AppName;
	[XmlAttribute("IconRefreshSpeed")]	public float _IconRefreshSpeed;
	[XmlAttribute("Banner")]			public string _Banner;
	[XmlAttribute("StoreIcon")]			public string _StoreIcon;
	[XmlElement("AnimIcons")]			public AnimIcons _AnimIcons;
	[XmlElement("StoreURLS")]			public StoreURLs _StoreURLS;
}
