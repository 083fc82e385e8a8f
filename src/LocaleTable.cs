/// <summary>
/// Loads the locale's string table, "RS_DATA/StringTable_en-US.xml" (UtTableXMLReader format, table tnStrings with
/// fields tfID and tfText), into LocaleData. Ready once it has loaded.
/// </summary>
public class LocaleTable
{
	static bool mIsReady = false;

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	public static void Init()
	{
		mIsReady = false;
		RsResourceManager.Load("RS_DATA/StringTable_" + LocaleData.LOCALE + ".xml", TableLoaded);
	}

	static void TableLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent != RsResourceLoadEvent.COMPLETE)
		{
			UtDebug.LogError("LocaleTable: failed to load " + inURL);
			return;
		}
		UtTableXMLReader reader = new UtTableXMLReader();
		reader.LoadString((string)inFile);
		LocaleData.SetStrings(reader["tnStrings"]);
		mIsReady = true;
	}
}
