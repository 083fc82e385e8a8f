/// <summary>
/// The player's membership, as the web service reports it with the player's info (UserInfo): a guest is no member.
/// </summary>
public class SubscriptionInfo
{
	public static bool pIsMember
	{
		get { return UserInfo.pInstance != null && UserInfo.pIsMember; }
	}
}
