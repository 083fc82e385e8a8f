/// <summary>
/// A text shown to the player: _Text is the English text, _ID its entry in the string table (0: none).
/// </summary>
[System.Serializable]
public class LocaleString
{
	public string _Text;
	public int _ID;

	public LocaleString(string inText)
	{
		_Text = inText;
	}

	public string GetLocalizedString()
	{
		return StringTable.GetStringData(_ID, _Text);
	}
}
