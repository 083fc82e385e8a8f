// Stands in for the game web server's status of a registration or log-in.
public enum MembershipUserStatus
{
	Success = 0,
	InvalidUserName = 1,
	InvalidPassword = 2,
	InvalidEmail = 3,
	DuplicateUserName = 4,
	DuplicateEmail = 5,
	InvalidBirthDate = 6,
	ProviderError = 7,
	AccountDeleted = 8
}
