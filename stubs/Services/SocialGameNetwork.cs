// Stands in for the social game network plug-in (its floating icon): each call is printed.
public static class SocialGameNetwork
{
	public static void Init()
	{
		UtDebug.Log("SocialGameNetwork.Init");
	}

	public static void ShowIcon(bool inShow)
	{
		UtDebug.Log("SocialGameNetwork.ShowIcon " + inShow);
	}
}
