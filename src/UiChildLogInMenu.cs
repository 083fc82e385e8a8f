using UnityEngine;

/// <summary>
/// Displays the registered player names
/// </summary>
public class UiChildLogInMenu : UiMenu
{
	
	//------------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();		
		// Removed from touch input right after base setup, so the menu does not take touch events
		// directly.
		TouchManager.RemoveListener(this);
	}
}
