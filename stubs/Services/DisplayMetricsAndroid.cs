// Stands in for the Android display-metrics plug-in: the screen's size in pixels and a plain
// density of 160 dots per inch.
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int WidthPixels
	{
		get { return Screen.width; }
	}

	public static int HeightPixels
	{
		get { return Screen.height; }
	}

	public static float XDPI
	{
		get { return 160f; }
	}

	public static float YDPI
	{
		get { return 160f; }
	}
}
