using UnityEngine;

/// <summary>
/// Turns the screen between landscape and portrait (for the more-games pages).
/// </summary>
public class Orientation : MonoBehaviour
{
	static Orientation mInstance;

	public static Orientation pInstance
	{
		get { return mInstance; }
	}

	void Awake()
	{
		mInstance = this;
	}

	public void SetPortrait()
	{
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public void SetLandscape()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
}
