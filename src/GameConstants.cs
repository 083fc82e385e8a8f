/// <summary>
/// Constants shared by the game's screens.
/// </summary>
public class GameConstants
{
	/// <summary>The server's error type for "there is no guest user to sync with".</summary>
	public const int ERROR_TYPE_NO_GUEST_USER = 1001;

	/// <summary>PlayerPrefs key (int, 1 = synced) that LoginManager reads as IS_GUEST_ACCOUNT_SYNCED.</summary>
	public const string PP_IS_GUEST_ACCOUNT_SYNCED = "IS_GUEST_ACCOUNT_SYNCED";
}
