// Stands in for the device-utilities Android plug-in's event hub: the camera's answers.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> photoChooserSucceededEvent;
	public static event Action photoChooserCancelledEvent;

	public static void RaisePhotoChooserSucceeded(string inImagePath)
	{
		if (photoChooserSucceededEvent != null)
			photoChooserSucceededEvent(inImagePath);
	}
}
