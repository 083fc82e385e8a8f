// Stands in for an ad network's plug-in: each call is printed.
public static class ChartBoostWrapper
{
	public static void Init(string inAppID, string inAppSignature)
	{
		UtDebug.Log("ChartBoostWrapper.Init " + inAppID);
	}
}
