// Stands in for the game web server's answer to an account-activation reminder request.
public enum ActivationReminderResponse
{
	ReminderSent,
	AlreadyActivated,
	InvalidCredentials
}
