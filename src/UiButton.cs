using UnityEngine;

/// <summary>
/// A clickable item drawn as a GUI button. It can flash: it turns transparent and back every interval while it stays
/// clickable.
/// </summary>
public class UiButton : UiItem
{
	float mFlashInterval;
	int mFlashCount;
	float mFlashTimer;
	bool mFlashing;
	bool mFlashOn;

	/// <summary>Toggles the shown state every inInterval seconds, inCount times (-1: until StopFlashing),
	/// starting shown when inStartVisible.</summary>
	public void StartFlashing(float inInterval, int inCount, bool inStartVisible)
	{
		mFlashInterval = inInterval;
		mFlashCount = inCount;
		mFlashTimer = 0f;
		mFlashOn = inStartVisible;
		mFlashing = true;
	}

	public void StopFlashing()
	{
		mFlashing = false;
	}

	public override void UpdateItem(float dt)
	{
		base.UpdateItem(dt);
		if (!mFlashing)
			return;
		mFlashTimer += dt;
		if (mFlashTimer < mFlashInterval)
			return;
		mFlashTimer -= mFlashInterval;
		mFlashOn = !mFlashOn;
		if (mFlashCount > 0 && --mFlashCount == 0)
			mFlashing = false;
	}

	public override void Draw(Rect r)
	{
		// In the off phase the button is drawn fully transparent, so it stays a control that takes clicks.
		Color old = GUI.color;
		if (mFlashing && !mFlashOn)
			GUI.color = new Color(old.r, old.g, old.b, 0f);
		GUI.Button(r, GetText());
		GUI.color = old;
	}
}
