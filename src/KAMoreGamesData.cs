using System.Xml.Serialization;

/// <summary>
/// The list of the maker's other games, loaded from RS_DATA/KAMoreGamesData.xml by Init:
/// the bundle that holds their art and the more-games pages, how often the title icon and the
/// banner change, and the games.
/// </summary>
[XmlRoot("KAMoreGamesData")]
public class KAMoreGamesData
{
	public class GameList
	{
		[XmlElement("App")] public App[] _AppsArray;
	}

	[XmlAttribute("MoreGamesAssetsPath")]	public string _MoreGamesAssetsPath;
	[XmlAttribute("AppRefreshTime")]		public float _AppRefreshTime;
	[XmlAttribute("BannerRefreshTime")]		public float _BannerRefreshTime;
	[XmlElement("Game")]					public GameList _Game;

	private static string mDataURL = "RS_DATA/KAMoreGamesData.xml";
	private static KAMoreGamesData mData = null;

	public static bool pIsReady
	{
		get { return mData != null; }
	}

	public static KAMoreGamesData pMoreGamesData
	{
		get { return mData; }
	}

	public static void Init()
	{
		if (mData != null)
		{
			return;
		}
		RsResourceManager.LoadXml<KAMoreGamesData>(mDataURL, inData => mData = inData);
	}

}
