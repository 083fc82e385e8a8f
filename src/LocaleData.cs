using System.Collections.Generic;

/// <summary>
/// The current locale's data: its language (English only: "en-US") and the strings of its string table, filled by
/// LocaleTable; ready once they are loaded.
/// </summary>
public class LocaleData
{
	public const string LOCALE = "en-US";

	static Dictionary<int, string> mStrings = new Dictionary<int, string>();
	static bool mIsReady = false;

	internal static Dictionary<int, string> pStrings
	{
		get { return mStrings; }
	}

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	internal static void SetStrings(UtTable inTable)
	{
		mStrings.Clear();
		int id = inTable.GetFieldIndex("tfID");
		int text = inTable.GetFieldIndex("tfText");
		for (int i = 0; i < inTable.GetRecordCount(); i++)
			mStrings[inTable.GetValue<int>(id, i)] = inTable.GetValue<string>(text, i);
		mIsReady = true;
	}
}
