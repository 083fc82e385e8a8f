/// <summary>
/// The player's subscription packages, which come with the player's info from the web service (UserInfo): ready when
/// no parent is logged in, else once that info has arrived.
/// </summary>
public class UserSubscriptionPackage
{
	public static bool pIsReady
	{
		get { return LoginManager.pInstance == null || !LoginManager.pInstance.pIsParentLoggedIn || UserInfo.pIsReady; }
	}
}
