/// <summary>
/// The player's membership. Membership comes only from a subscription package (UserSubscriptionPackage), and this
/// product sells none (its full version is an in-app purchase, GameSettings.pIsFullVersion): no player is a member.
/// </summary>
public class SubscriptionInfo
{
	public static bool pIsMember
	{
		get { return false; }
	}
}
