/// <summary>
/// Looks texts up in the loaded string table (LocaleData) by id.
/// </summary>
public class StringTable
{
	/// <summary>The table's text for inID, or inDefault when the table is not loaded or has no such id.</summary>
	public static string GetStringData(int inID, string inDefault)
	{
		string text;
		if (inID != 0 && LocaleData.pStrings.TryGetValue(inID, out text))
			return text;
		return inDefault;
	}
}
