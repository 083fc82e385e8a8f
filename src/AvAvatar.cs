using UnityEngine;

/// <summary>
/// The player's avatar and the toolbar (HUD) shown with it.
/// </summary>
public class AvAvatar
{
	public static GameObject pObject { get; set; }
	public static GameObject pToolbar { get; set; }
}
