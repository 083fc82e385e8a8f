/// <summary>
/// The player's subscription packages. This product offers none, so there is nothing to fetch: the (empty) list is
/// ready from the start.
/// </summary>
public class UserSubscriptionPackage
{
	public static bool pIsReady
	{
		get { return true; }
	}
}
