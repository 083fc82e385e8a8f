// Stands in for the game web server's client-side holder of one child player's log-in record, as
// the data of a UI item.
public class ChildData : UiItemUserData
{
	public UserLoginInfo _Info;
}
