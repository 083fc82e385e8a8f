// Stands in for the game web server's answer to a parent log-in: the parent's record, the status
// of the log-in and the parent's children.
public class ParentLoginInfo : UserLoginInfo
{
	public MembershipUserStatus LoginStatus { get; set; }
	public UserLoginInfo[] ChildList { get; set; }
	public bool? UnAuthorized { get; set; }
	public bool? SendActivationReminder { get; set; }
}
