/// <summary>
/// The messages of the log-in, registration and player screens (LoginManager._Strings), English by default;
/// each one's _ID is its entry in the string table (RS_DATA/StringTable_en-US.xml).
/// </summary>
[System.Serializable]
public class LoginStrings
{
	/// <summary>
	/// Each message is a LocaleString made from its English text, with _ID set by the object
	/// initializer after the constructor runs. GetLocalizedString passes both the id and this text
	/// to StringTable.GetStringData. The ids run from 101 to 120 in field order, one per message,
	/// and must match the entries of RS_DATA/StringTable_en-US.xml.
	/// </summary>
	public LocaleString _NoNetworkTitleMsg = new LocaleString("Connection Error!") { _ID = 101 };
	public LocaleString _NoNetworkMsg = new LocaleString("No internet connection detected.") { _ID = 102 };
	public LocaleString _InvalidEmail = new LocaleString("Please enter a valid e-mail address.") { _ID = 103 };
	public LocaleString _InvalidPassword = new LocaleString("The password is not correct.") { _ID = 104 };
	public LocaleString _InvalidPasswordLength = new LocaleString("The password must be at least 6 characters long.") { _ID = 105 };
	public LocaleString _InvalidPlayerName = new LocaleString("Please enter a player name of one word.") { _ID = 106 };
	public LocaleString _InvalidUserName = new LocaleString("This user name is not valid.") { _ID = 107 };
	public LocaleString _DuplicateEmail = new LocaleString("This e-mail address is already registered.") { _ID = 108 };
	public LocaleString _DuplicateUserName = new LocaleString("This user name is already taken.") { _ID = 109 };
	public LocaleString _ParentLoginFailed = new LocaleString("Log-in failed. Please check your e-mail and password.") { _ID = 110 };
	public LocaleString _AccountDeletedMsg = new LocaleString("This account has been deleted.") { _ID = 111 };
	public LocaleString _ProviderError = new LocaleString("The server could not handle the request. Please try again later.") { _ID = 112 };
	public LocaleString _Error = new LocaleString("Something went wrong. Please try again.") { _ID = 113 };
	public LocaleString _WhyRegister = new LocaleString("Register to keep your players' progress and play on every device.") { _ID = 114 };
	public LocaleString _NoChildExist = new LocaleString("There are no players in this account yet. Add a player from the parents' area.") { _ID = 115 };
	public LocaleString _NumChildError = new LocaleString("This account already has the most players it can have.") { _ID = 116 };
	/// <summary>
	/// This has the same English text as _InvalidPlayerName but its own id, 117, so the string
	/// table can word the two messages differently; giving both the id 106 would tie them together.
	/// </summary>
	public LocaleString _InvalidChildName = new LocaleString("Please enter a player name of one word.") { _ID = 117 };
	/// <summary>
	/// The {name} placeholder is part of the stored text. GetLocalizedString only returns what
	/// StringTable.GetStringData gives for id 118 and replaces nothing itself.
	/// </summary>
	public LocaleString _ChildNameExist = new LocaleString("You already have a player named {name}.") { _ID = 118 };
	public LocaleString _InvalidChildDOB = new LocaleString("Please enter a valid birth date.") { _ID = 119 };
	/// <summary>
	/// The highest id here is 120. A message added below needs an id not used above and its own
	/// entry in the string table.
	/// </summary>
	public LocaleString _NoGuestUserPresent = new LocaleString("There is no guest player on this device to keep.") { _ID = 120 };
}
