// Stands in for the game web server's answer to a parent registration.
public class RegistrationResult
{
	public MembershipUserStatus Status { get; set; }
}
