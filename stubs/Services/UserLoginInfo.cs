// Stands in for the game web server's user log-in record (one user: name, id, api token).
public class UserLoginInfo
{
	public string UserName { get; set; }
	public string UserID { get; set; }
	public string ApiToken { get; set; }
	public bool IsMember { get; set; }
}
