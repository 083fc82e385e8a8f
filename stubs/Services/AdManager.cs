// Stands in for the ad service: each request is printed, no ad is shown.
public class AdManager
{
	static readonly AdManager mInstance = new AdManager();

	public static AdManager pInstance
	{
		get { return mInstance; }
	}

	public void ShowAd(AdEventType inEvent, AdOption inOption, object inListener = null)
	{
		UtDebug.Log("AdManager.ShowAd " + inEvent + " " + inOption + (inListener != null ? " for " + inListener : ""));
	}
}
