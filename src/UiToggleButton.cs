using UnityEngine;

/// <summary>
/// A button with an up and a down state; a click flips it (before the interface's ProcessClicked, after the
/// menu's ProcessSelected).
/// </summary>
public class UiToggleButton : UiButton
{
	public bool mIsUp = true;

	public bool IsUp() { return mIsUp; }

	public void SetStateUp(bool inUp) { mIsUp = inUp; }
}
