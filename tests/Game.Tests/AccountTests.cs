/*
 * Drives the game host with scripted commands and checks three things it leaves behind: the
 * printed screen dumps, the saved PlayerPrefs and the server state file, all for the play,
 * register, log-in and child-picking flows. Each test builds a GameRun. It may seed
 * server/ServerState.json through WithParent, then feeds Run a command list, often built by LogIn.
 * Assertions search the combined output for control rows made of a name, a kind, quoted text and
 * an optional disabled mark. Several tests run one GameRun twice, so the second run starts from
 * the prefs and server file the first run left in its data folder.
 */
using System.IO;
using System.Linq;
using Xunit;

// Play, register, log in, play as a guest, and pick a child.
public class AccountTests
{
	/// <summary>
	/// One parent with a password and one child linked through ParentID. Tests edit this text with
	/// Replace to add Deleted or Activated after the password or to append a second child, so the
	/// replaced pieces must stay exactly as written here.
	/// </summary>
	const string Parent = "{\"Accounts\":[{\"UserID\":\"p1\",\"UserName\":\"dad@example.com\",\"Password\":\"secret1\"}"
		+ ",{\"UserID\":\"c1\",\"ParentID\":\"p1\",\"UserName\":\"Zoe\"}]}";

	/// <summary>
	/// The state is written before any Run, so the host finds it when it starts.
	/// </summary>
	static GameRun WithParent(string state = Parent)
	{
		GameRun game = new GameRun();
		game.WriteFile("server/ServerState.json", state);
		return game;
	}

	/// <summary>
	/// Builds a log-in script: wait for the title, open the account screen, switch to the log-in
	/// tab and fill both fields, optionally tick remember-me, press log in and wait, then append
	/// the caller's steps. For example, LogIn("x", true, "look") gives ten commands ending in click
	/// BtnRememberMe, click BtnLogin, wait 2, look.
	/// </summary>
	static string[] LogIn(string password, bool remember, params string[] then)
	{
		string[] steps = { "wait 6", "click BtnPlay", "wait 1", "click BtnLoginTab", "type TxtEditEmailLogin dad@example.com",
			"type TxtEditPasswordLogin " + password };
		// An empty array leaves the sequence unchanged when remember is false. The checkbox click
		// sits before BtnLogin so the box is set when the log-in is pressed.
		return steps.Concat(remember ? new[] { "click BtnRememberMe" } : new string[0]).Concat(new[] { "click BtnLogin", "wait 2" }).Concat(then).ToArray();
	}

	/// <summary>
	/// Reads back the server file that the host rewrites in the run's data folder as accounts
	/// change.
	/// </summary>
	static string Server(GameRun game)
	{
		return File.ReadAllText(Path.Combine(game.Data, "server", "ServerState.json"));
	}

	[Fact]
	public void RegisterThenLogInWithTheSameAccountInANewRun()
	{
		GameRun game = new GameRun();
		// The first look comes after e-mail and password only, and the second after the player
		// name too. Together they catch Register going from disabled to enabled once all three
		// fields hold text.
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "type TxtEditParentEmail mom@example.com",
			"type TxtEditPassword secret1", "look", "type TxtEditPlayerName Max", "look", "click BtnRegister", "wait 2", "look");

		Assert.Contains("BtnRegister  Button  \"Register\"  (disabled)", output);
		// Carriage returns are removed so the newline right after the label proves that no
		// disabled mark follows, whatever line ending the platform writes.
		Assert.Contains("BtnRegister  Button  \"Register\"\n", output.Replace("\r", ""));
		Assert.Contains("ChildItem_Max  Button  \"Max\"", output);
		// The user name is kept encrypted in PlayerPrefs, and decrypting it with
		// ProductConfig.pSecret must give back the registered e-mail, so registering remembers the
		// log-in.
		Assert.Equal("mom@example.com", TripleDES.DecryptUnicode(game.Prefs().GetProperty("REM_USER_NAME").GetString(), ProductConfig.pSecret));
		Assert.Contains("mom@example.com", Server(game));

		// Emptying PlayerPrefs drops the remembered log-in, so the second run must log in by hand
		// against the server file kept from the first run.
		game.WriteFile("PlayerPrefs.json", "{}");
		output = game.Run("wait 6", "click BtnPlay", "wait 1", "click BtnLoginTab", "type TxtEditEmailLogin mom@example.com",
			"type TxtEditPasswordLogin secret1", "click BtnLogin", "wait 2", "look");
		Assert.Contains("LoginParent status = Success", output);
		Assert.Contains("ChildItem_Max  Button  \"Max\"", output);
	}

	[Fact]
	public void RegisterRefusesBadFormsAndChecksARegisteredEmail()
	{
		GameRun game = WithParent();
		// The form is sent five times, and each send fixes one field: a malformed e-mail, then a
		// two-word name, then a 3-character password, then the registered e-mail with a wrong
		// password, then with the right one. BtnOK dismisses each message before the next edit.
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "type TxtEditParentEmail dad-at-example",
			"type TxtEditPassword secret1", "type TxtEditPlayerName Max", "click BtnRegister", "wait 1", "look", "click BtnOK",
			"type TxtEditParentEmail dad@example.com", "type TxtEditPlayerName Max Power", "click BtnRegister", "wait 1", "look", "click BtnOK",
			"type TxtEditPlayerName Max", "type TxtEditPassword abc", "click BtnRegister", "wait 1", "look", "click BtnOK",
			"type TxtEditPassword wrong12", "click BtnRegister", "wait 2", "look", "click BtnOK",
			"type TxtEditPassword secret1", "click BtnRegister", "wait 2", "look");

		Assert.Contains("Please enter a valid e-mail address.", output);
		Assert.Contains("Please enter a player name of one word.", output);
		Assert.Contains("The password must be at least 6 characters long.", output);
		Assert.Contains("This e-mail address is already registered.", output);
		// With the right password the registered e-mail logs in rather than registering, so the
		// existing child Zoe is listed.
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"", output);

		// The network drops between the registered e-mail's answer and the check of its password: the form takes input again.
		output = WithParent().Run("wait 6", "click BtnPlay", "wait 1", "type TxtEditParentEmail dad@example.com",
			"type TxtEditPassword secret1", "type TxtEditPlayerName Max", "hold BtnRegister 0", "wait 0", "net off", "wait 2",
			"net on", "click BtnRegister", "wait 2", "look");
		// The network goes off right after Register is pressed, so the check fails with this
		// logged error. The later click, with the network back, still reaches the child list,
		// which proves the form was enabled again.
		Assert.Contains("AUTHENTICATE_USER ERROR", output);
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"", output);
	}

	[Fact]
	public void WrongPasswordOrDeletedAccountShowsItsMessage()
	{
		GameRun game = WithParent();
		// remember is true here, so the test also shows that a failed log-in saves no remembered
		// user name.
		string output = game.Run(LogIn("nottheone", true, "look"));

		Assert.Contains("Log-in failed. Please check your e-mail and password.", output);
		Assert.DoesNotContain("ChildItem_Zoe", output);
		Assert.False(game.Prefs().TryGetProperty("REM_USER_NAME", out _));

		// Inserting Deleted after the password marks the parent account as deleted in the server
		// state.
		game = WithParent(Parent.Replace("\"secret1\"", "\"secret1\",\"Deleted\":true"));
		// Each look prints the BtnRegisterTab row, so after the split index 1 covers the first
		// look and index 2 the look taken after BtnOK.
		string[] looks = game.Run(LogIn("secret1", false, "look", "click BtnOK", "wait 1", "look")).Split("BtnRegisterTab  Button");
		Assert.Contains("TxtMessage  Label  \"This account has been deleted.\"", looks[1]);
		Assert.DoesNotContain("TxtMessage", looks[2]);
		Assert.Contains("BtnLogin  Button  \"Log In\"\n", looks[2].Replace("\r", ""));
	}

	[Fact]
	public void RememberMeLogsInByItselfAtTheNextStartAndOffForgets()
	{
		GameRun game = WithParent();
		// Remember-me is ticked, and the test only reads the prefs afterwards, so no look is
		// needed.
		game.Run(LogIn("secret1", true));
		Assert.Equal("dad@example.com", TripleDES.DecryptUnicode(game.Prefs().GetProperty("REM_USER_NAME").GetString(), ProductConfig.pSecret));
		Assert.Equal("secret1", TripleDES.DecryptUnicode(game.Prefs().GetProperty("REM_PASSWORD").GetString(), ProductConfig.pSecret));

		// The second run presses only Play, and the remembered log-in runs by itself and lists
		// Zoe. Closing the list and clicking BtnRememberMe once more before logging in turns the
		// box off, which removes both saved prefs.
		string output = game.Run("wait 6", "click BtnPlay", "wait 2", "look", "click BtnClose", "wait 1", "click BtnRememberMe",
			"click BtnLogin", "wait 2");
		Assert.Contains("AUTO LOGIN  : using remembered username and pswrd", output);
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"", output);
		Assert.False(game.Prefs().TryGetProperty("REM_USER_NAME", out _));
		Assert.False(game.Prefs().TryGetProperty("REM_PASSWORD", out _));
	}

	[Fact]
	public void GuestPlayCountsAndTheNextTwoPlaysGoStraightIn()
	{
		GameRun game = new GameRun();
		// Playing as a guest goes straight to GameScene and sets PLAYED_AS_GUEST to 1.
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "click BtnGuest", "wait 1");
		Assert.Contains("PlayAsGuest Clicked", output);
		Assert.Contains("Loading level GameScene", output);
		Assert.Equal(1, game.Prefs().GetProperty("PLAYED_AS_GUEST").GetInt32());

		// Runs two and three skip the account screen and raise the count to 2 and then 3. The
		// fourth run, already at 3, stops at the account screen with the guest button again.
		for (int play = 2; play <= 3; play++)
		{
			output = game.Run("wait 6", "click BtnPlay", "wait 1");
			Assert.Contains("Loading level GameScene", output);
			Assert.Equal(play, game.Prefs().GetProperty("PLAYED_AS_GUEST").GetInt32());
		}
		output = game.Run("wait 6", "click BtnPlay", "wait 1", "look");
		Assert.DoesNotContain("Loading level GameScene", output);
		Assert.Contains("BtnGuest  Button", output);
	}

	[Fact]
	public void WhyRegisterShowsItsDialogAndCloseGoesBackToTheTitle()
	{
		GameRun game = new GameRun();
		// BtnOK closes the explanation and BtnClose leaves the account screen, and the movie
		// button in the last look shows that this leads back to the title.
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "click BtnWhyRegister", "wait 1", "look", "click BtnOK",
			"click BtnClose", "wait 1", "look");

		Assert.Contains("TxtMessage  Label  \"Register to keep your players' progress and play on every device.\"", output);
		Assert.Contains("PlayMovieBtn  Button  \"Movie\"", output);
	}

	[Fact]
	public void PickingAChildLogsItInNamesItAndReachesTheGameLevel()
	{
		GameRun game = WithParent();
		// Picking the child brings up its Play button. Play logs the child in and asks for a
		// display name before the level loads, and the typed name ends up in the server file.
		string output = game.Run(LogIn("secret1", false, "look", "click ChildItem_Zoe", "look", "click BtnPlay", "wait 3", "look",
			"type TxtEditName Zoey", "click BtnOK", "wait 2"));

		// Play must be printed after the child's row, that is, only once the child has been
		// picked.
		Assert.True(output.IndexOf("BtnPlay  Button  \"Play\"") > output.IndexOf("ChildItem_Zoe  Button  \"Zoe\""));
		Assert.Contains("LOGIN_CHILD COMPLETE", output);
		Assert.Contains("TxtEditName  TextField", output);
		Assert.Contains("Loading level GameScene", output);
		Assert.Contains("\"DisplayName\": \"Zoey\"", Server(game));

		// Back at the title offline, the rides fail to reach the child's online inventory and stay to sync.
		output = game.Run(LogIn("secret1", false, "click ChildItem_Zoe", "click BtnPlay", "wait 3", "net off", "click BtnBack", "wait 2"));
		// The second run logs in again and gets the name Zoey saved by the first run. Cutting the
		// network before Back leaves rides 3001 and 3002 listed in RIDES_TO_SYNC inside the
		// PairData54321 pref.
		Assert.Contains("username = Zoey", output);
		Assert.DoesNotContain("PfUiIsername", output);
		Assert.Contains("Loading level GameScene", output);
		Assert.Contains("SET_COMMON_INVENTORY ERROR", output);
		Assert.Contains("RIDES_TO_SYNC\">3001,3002", game.Prefs().GetProperty("PairData54321").GetString());

		// The network drops just after Play: the child log-in fails, the parent is told and can pick again.
		string[] looks = game.Run(LogIn("secret1", false, "click ChildItem_Zoe", "hold BtnPlay 0", "net off", "wait 2", "look",
			"click BtnOK", "look")).Split("sound MusicChannel");
		// Splitting on the music channel's sound row separates the first look from the one after
		// BtnOK. Searching only from LOGIN_CHILD ERROR onward checks that the loading gears were
		// hidden after the failure, not before it.
		Assert.Contains("ShowLoadingGears is :False", looks[0].Substring(looks[0].IndexOf("LOGIN_CHILD ERROR")));
		Assert.Contains("TxtMessage  Label  \"Something went wrong. Please try again.\"", looks[0]);
		// The row now ends right after the name, with no disabled mark, so the child can be picked
		// again.
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"\n", looks[1].Replace("\r", ""));

		// Not yet activated, with two children: after the failed child log-in and a new log-in the list takes input.
		game = WithParent(Parent.Replace("\"secret1\"", "\"secret1\",\"Activated\":false").Replace("}]}", "},{\"UserID\":\"c2\",\"ParentID\":\"p1\",\"UserName\":\"Max\"}]}"));
		// The network is back before the parent logs in again from the log-in tab. Only the list
		// printed after the last LOGIN_PARENT is checked.
		output = game.Run(LogIn("secret1", false, "click ChildItem_Zoe", "hold BtnPlay 0", "net off", "wait 2", "net on", "click BtnLoginTab",
			"click BtnLogin", "wait 2", "look"));
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"\n", output.Substring(output.LastIndexOf("LOGIN_PARENT")).Replace("\r", ""));
	}

	[Fact]
	public void AParentWithNoChildGetsTheNoChildMessageAndAddsOneInTheParentsArea()
	{
		GameRun game = WithParent("{\"Accounts\":[{\"UserID\":\"p1\",\"UserName\":\"dad@example.com\",\"Password\":\"secret1\"}]}");
		// The no-child message is dismissed and two closes return to the title. The held parents'
		// button opens the parents' area, where the parent's password allows adding Sam with a
		// birth date five years back. That year is built from the current date, so the menu item
		// exists whatever year the test runs in.
		string output = game.Run(LogIn("secret1", false, "look", "click BtnOK", "wait 1", "click BtnClose", "wait 1", "click BtnClose", "wait 1",
			"hold BtnParent 3.2", "wait 1", "click BtnClose", "click BtnAddPlayer", "type TxtAuthorize secret1", "click BtnSubmit", "wait 1", "type TxtChildName Sam",
			"click BtnYearDrop", "click YearItem_" + (System.DateTime.Now.Year - 5), "click BtnMonthDrop", "click MonthItem_3", "click BtnDayDrop", "click DayItem_3",
			"click BtnAddPlayer", "wait 3", "look"));

		Assert.Contains("There are no players in this account yet.", output);
		// As the message says, a player is added in the parents' area, which then lists it.
		Assert.Contains("TxtPlayerName  Label  \"Sam\"", output);
	}

	[Fact]
	public void PlayLogsInWithEnteredCredentialsAndPlaysAtOnceOffline()
	{
		GameRun game = WithParent();
		// Closing both screens returns to the title, and Play there logs in with the credentials
		// still held by the fields.
		string output = game.Run(LogIn("secret1", false, "click BtnClose", "wait 1", "click BtnClose", "wait 1", "click BtnPlay", "wait 2", "look"));
		Assert.Contains("AUTO LOGIN  :  using entered username and pswrd", output);
		Assert.Contains("ChildItem_Zoe  Button  \"Zoe\"", output.Substring(output.IndexOf("AUTO LOGIN")));

		// A fresh run with no account and no network goes straight to the level, and no parent
		// log-in is tried.
		output = new GameRun().Run("wait 6", "net off", "click BtnPlay", "wait 1");
		Assert.Contains("Loading level GameScene", output);
		Assert.DoesNotContain("LOGIN_PARENT", output);
	}
}
