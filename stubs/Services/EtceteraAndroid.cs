// Stands in for a device-utilities Android plug-in: alerts, web views and review requests are printed;
// the camera takes a blank photo of the asked size, writes it (PNG) under persistentDataPath and
// raises EtceteraAndroidManager.photoChooserSucceededEvent with its path on a later frame.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string inTitle, string inMessage, string inPositiveButton)
	{
		UtDebug.Log("EtceteraAndroid.showAlert \"" + inTitle + "\" \"" + inMessage + "\" [" + inPositiveButton + "]");
	}

	public static void showCustomWebView(string inURL, bool inDisableTitle, bool inDisableBackButton)
	{
		UtDebug.Log("EtceteraAndroid.showCustomWebView " + inURL);
	}

	public static void askForReview(int inLaunchesUntilPrompt, float inHoursUntilFirstPrompt, float inHoursBetweenPrompts, string inTitle, string inMessage, bool inIsOtherAppStore)
	{
		UtDebug.Log("EtceteraAndroid.askForReview \"" + inTitle + "\" \"" + inMessage + "\"");
	}

	public static void promptToTakePhoto(int inWidth, int inHeight, string inName)
	{
		UtDebug.Log("EtceteraAndroid.promptToTakePhoto " + inWidth + "x" + inHeight + " " + inName);
		RsResourceManager.CallLater(() =>
		{
			string lPath = Path.Combine(Application.persistentDataPath, inName);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(lPath, new Texture2D(inWidth, inHeight).EncodeToPNG());
			EtceteraAndroidManager.RaisePhotoChooserSucceeded(lPath);
		});
	}
}
