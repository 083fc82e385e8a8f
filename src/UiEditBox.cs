using UnityEngine;

/// <summary>
/// An item whose text the user types, drawn as a GUI text field, with an optional maximum length.
/// </summary>
public class UiEditBox : UiItem
{
	int mMaxNumCharacters = 0;

	public void SetMaxNumCharacters(int inMax)
	{
		mMaxNumCharacters = inMax;
		SetText(GetText());
	}

	public override void SetText(string inText)
	{
		if (inText != null && mMaxNumCharacters > 0 && inText.Length > mMaxNumCharacters)
			inText = inText.Substring(0, mMaxNumCharacters);
		base.SetText(inText);
	}

	public override void Draw(Rect r)
	{
		string text = mMaxNumCharacters > 0 ? GUI.TextField(r, GetText(), mMaxNumCharacters) : GUI.TextField(r, GetText());
		if (text != GetText() && GUI.enabled && mInterface != null && mInterface.TakesInput())
			SetText(text);
	}
}
