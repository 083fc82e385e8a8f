using UnityEngine;

/// <summary>
/// A text label drawn with a skin; the text can be scaled with the item and centred on its position.
/// </summary>
public class UiText : UiItem
{
	GUISkin mSkin;
	bool mScaleText = false;

	public UiText()
	{
	}

	public UiText(GUISkin inSkin, string inText, float x, float y, Rect inRect, int priority) : base(x, y, priority)
	{
		mSkin = inSkin;
		SetText(inText);
		SetWidthHeight(inRect.width, inRect.height);
	}

	/// <summary>When true the font follows the item's scale.</summary>
	public void SetScaleText(bool inScale) { mScaleText = inScale; }

	public override void Draw(Rect r)
	{
		GUISkin old = GUI.skin;
		if (mSkin != null)
			GUI.skin = mSkin;
		GUI.Label(r, GetText());
		GUI.skin = old;
	}
}
