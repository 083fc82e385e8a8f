/*
 * Runs the parents' area through the game host the same way the account tests run their flows,
 * seeding both the server file and a PlayerPrefs pair document before each start. With writes both
 * files, LogIn reaches the parents' screen already logged in, and After trims the output to what
 * follows the last occurrence of a marker, so assertions see only the latest screen. Some tests
 * start a second GameRun from other seeds. The push test instead starts the program inside the
 * test process and reads the title object directly, which is why it sits in the non-parallel
 * InProcess collection.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The parents' area: players, coins, options, credits, lessons and news.
public class ParentsTests
{
	/// <summary>
	/// The accounts array is left open so With can append more children before closing it with ]}.
	/// </summary>
	const string Parent = """{"Accounts":[{"UserID":"p1","UserName":"dad@example.com","Password":"secret1"},{"UserID":"c1","ParentID":"p1","UserName":"Zoe"}""";
	/// <summary>
	/// Holding the parents' button for 3.2 seconds opens the parents' screen, and every test opens
	/// it this way.
	/// </summary>
	const string Open = "hold BtnParent 3.2";

	/// <summary>
	/// children is raw JSON that starts with a comma, and pairs is PairData markup stored as the
	/// one PlayerPrefs entry. The quotes in pairs are escaped so the prefs file stays valid JSON:
	/// &lt;Pair Key="Coins"&gt;25&lt;/Pair&gt; is stored as &lt;PairData&gt;&lt;Pair
	/// Key=\"Coins\"&gt;25&lt;/Pair&gt;&lt;/PairData&gt;.
	/// </summary>
	static GameRun With(string children = "", string pairs = "")
	{
		GameRun game = new GameRun();
		game.WriteFile("server/ServerState.json", Parent + children + "]}");
		game.WriteFile("PlayerPrefs.json", "{\"PairData54321\": \"<PairData>" + pairs.Replace("\"", "\\\"") + "</PairData>\"}");
		return game;
	}

	// Opens the parents' screen, closes the first visit's register prompt, logs the parent in from here and comes back.
	static string[] LogIn(params string[] then)
	{
		// The two closes after logging in leave the child list and the account screen, and the
		// second Open comes back to the parents' screen signed in.
		string[] steps = { "wait 6", Open, "wait 1", "click BtnClose", "click BtnLogin", "wait 1", "click BtnLoginTab",
			"type TxtEditEmailLogin dad@example.com", "type TxtEditPasswordLogin secret1", "click BtnLogin", "wait 2",
			"click BtnClose", "wait 1", "click BtnClose", "wait 1", Open, "wait 1" };
		return steps.Concat(then).ToArray();
	}

	static string Server(GameRun game)
	{
		return File.ReadAllText(Path.Combine(game.Data, "server", "ServerState.json"));
	}

	static string Pairs(GameRun game)
	{
		return game.Prefs().GetProperty("PairData54321").GetString();
	}

	/// <summary>
	/// When the mark is missing, LastIndexOf gives -1 and Substring throws, so the test fails
	/// instead of matching older text.
	/// </summary>
	static string After(string output, string mark)
	{
		return output.Substring(output.LastIndexOf(mark));
	}

	[Fact]
	public void HoldingParentsOpensTheScreenAndBackLeavesIt()
	{
		GameRun game = With(pairs: "<Pair Key=\"Coins\">25</Pair>");
		// The first BtnClose dismisses the first visit's prompt, and the 25 coins come from the
		// seeded pair.
		string output = game.Run("wait 6", Open, "wait 1", "click BtnClose", "look", "click BtnBack", "wait 1", "look");
		string parents = After(output, "LogScreenEvent Parents");
		Assert.Contains("TxtGuestName  Label  \"Guest\"", parents);
		Assert.Contains("TxtCoins  Label  \"25\"", parents);
		Assert.Contains("TxtProductVersion  Label  \"V1.0.0", parents);
		Assert.Contains("BtnPlay  Button", After(output, "LogScreenEvent Title"));
	}

	[Fact]
	public void LogInAndLogOutFromTheParentsScreen()
	{
		GameRun game = With();
		// After logging out, the register form appears in the text following the GUEST product
		// data. Closing it leaves the parents' screen with its settings button.
		string output = game.Run(LogIn("look", "click BtnLogout", "wait 1", "look", "click BtnRegister", "wait 1", "look", "click BtnClose", "wait 1", "look"));
		string loggedIn = After(output, "LogScreenEvent Parents");
		Assert.Contains("TxtPlayerName  Label  \"Zoe\"", loggedIn);
		Assert.Contains("BtnLogout  Button", loggedIn);
		string loggedOut = After(loggedIn, "ProductData ready for GUEST");
		Assert.Contains("TxtGuestName  Label  \"Guest\"", loggedOut);
		Assert.Contains("TxtEditParentEmail  TextField", loggedOut);
		Assert.Contains("BtnSettings  Button", After(loggedOut, "TxtEditParentEmail"));
	}

	[Fact]
	public void SwitchingPlayerLogsTheChildInAndSyncAddsTheCoinsOnTheServer()
	{
		GameRun game = With(",{\"UserID\":\"c2\",\"ParentID\":\"p1\",\"UserName\":\"Max\"}", "<Pair Key=\"Coins\">25</Pair>");
		// Sync is pressed twice. The first press comes before any child is logged in, and the
		// server refuses it. The second comes after picking Max from the player list and moves the
		// 25 local coins to the server, so the label drops to 0 and the server file holds Currency
		// 25.
		string output = game.Run(LogIn("click BtnInfo", "look", "click BtnOK", "click BtnSync", "wait 1", "look", "click BtnOK", "click BtnPlayerName", "look", "click ChildItem_Max", "wait 2",
			"click BtnSync", "wait 1", "look"));
		Assert.Contains("press Sync to add them", output);
		// Before a child is logged in the server refuses the coins, and says so.
		Assert.Contains("The coins could not be synced", output);
		Assert.Contains("ChildItem_Max  Button  \"Max\"", output);
		string synced = After(output, "SET_GAME_CURRENCY COMPLETE");
		Assert.Contains("TxtPlayerName  Label  \"Max\"", synced);
		Assert.Contains("TxtCoins  Label  \"0\"", synced);
		Assert.Contains("\"Currency\": 25", Server(game));
	}

	[Fact]
	public void AddingAPlayerNeedsTheParentsPasswordAndRegistersTheChild()
	{
		GameRun game = With();
		// The year menu lists the last years from this one; five years back is on its first page.
		int year = System.DateTime.Now.Year - 5, last = System.DateTime.DaysInMonth(year, 2);
		// The network drops during a first try; the form takes input again for the next.
		string output = game.Run(LogIn("click BtnAddPlayer", "type TxtAuthorize secret1", "click BtnSubmit", "wait 1", "type TxtChildName Sam", "hold BtnAddPlayer 0", "net off", "wait 1", "net on",
			"click BtnBoy", "click BtnYearDrop", "click YearItem_" + year,
			"click BtnDayDrop", "drag DayItem_2 0 1000", "click DayItem_31", "click BtnMonthDrop", "click MonthItem_2", "look", "click BtnAddPlayer", "wait 2", "click BtnPlayerName", "look"));
		// The first Add comes as the network goes off, so registration fails. With the network
		// back, the form takes the boy, the year, the 31st (reached by dragging the day list down)
		// and then February.
		Assert.Contains("REGISTER_CHILD ERROR", output);
		// The day follows the month: the 31st becomes February's last day.
		Assert.Contains("TxtMonth  Label  \"February\"", output);
		// Five years back, February has 28 or 29 days, so the day shows whatever DaysInMonth
		// gives, for example 29 in a leap year.
		Assert.Contains("TxtDay  Label  \"" + last + "\"", output);
		Assert.Contains("ChildItem_Sam  Button  \"Sam\"", After(output, "Register Child Successful"));
		string server = Server(game);
		// The server file is indented JSON, and replacing CRLF with LF lets this two-line match
		// hold on any platform.
		Assert.Contains("\"Gender\": \"Boy\",\n      \"BirthDate\": \"" + year + "-02-" + last + "\"", server.Replace("\r\n", "\n"));
	}

	[Fact]
	public void AWrongPasswordASeventhChildAndADuplicateOrTwoWordNameAddNoChild()
	{
		GameRun game = With();
		// A wrong authorisation password never opens the name form.
		string output = game.Run(LogIn("click BtnAddPlayer", "type TxtAuthorize wrong1", "click BtnSubmit", "wait 1", "look"));
		Assert.Contains("The password is not correct.", output);
		Assert.DoesNotContain("TxtChildName", output);
		// zoe counts as a duplicate of Zoe, so names are compared without case. Both refusals
		// happen before any REGISTER_CHILD request is sent.
		output = game.Run(LogIn("click BtnAddPlayer", "type TxtAuthorize secret1", "click BtnSubmit", "wait 1", "type TxtChildName zoe",
			"click BtnAddPlayer", "wait 1", "look", "click BtnOK", "type TxtChildName Ann Lee", "click BtnAddPlayer", "wait 1", "look"));
		Assert.Contains("You already have a player named zoe.", output);
		Assert.Contains("Please enter a player name of one word.", output);
		Assert.DoesNotContain("REGISTER_CHILD", output);
		// Splitting on "UserID" gives one more piece than there are accounts, so 3 means only the
		// parent and Zoe remain.
		Assert.Equal(3, Server(game).Split("\"UserID\"").Length);

		// Range(2, 5) adds Kid2 to Kid6, which with Zoe makes six children, and the add button is
		// then disabled without asking for the password.
		string six = string.Concat(Enumerable.Range(2, 5).Select(i => ",{\"UserID\":\"c" + i + "\",\"ParentID\":\"p1\",\"UserName\":\"Kid" + i + "\"}"));
		game = With(six);
		output = game.Run(LogIn("look", "click BtnAddPlayer", "wait 1", "look"));
		Assert.Contains("BtnAddPlayer  Button  \"Add a player\"  (disabled)", After(output, "LogScreenEvent Parents"));
		Assert.DoesNotContain("TxtAuthorize", output);
	}

	[Fact]
	public void SettingsSaveSoundAndControlsAndOpenThePrivacyPage()
	{
		GameRun game = With();
		// Both sound channels are muted and touch control is chosen. The terms button opens the
		// privacy page through OpenURL, and the last look, taken after closing, must not show the
		// settings panel.
		string output = game.Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnSettings", "click BtnSFX", "click BtnMusic", "look",
			"click BtnCtrlOption", "click BtnTouch", "click BtnClose", "click BtnTandC", "click BtnClose", "wait 1", "look");
		Assert.Contains("sound MusicChannel  \"MenuMusic\" (muted)", output);
		Assert.Contains("Control Option Selected: Choice:Touch", output);
		Assert.Contains("OpenURL: http://www.example-games.example/customercare/privacy-policy", output);
		Assert.DoesNotContain("BtnSFX", After(output, "OpenURL"));
		string pairs = Pairs(game);
		Assert.Contains("<Pair Key=\"SFXOn\">False</Pair>", pairs);
		Assert.Contains("<Pair Key=\"MusicOn\">False</Pair>", pairs);
		Assert.Contains("<Pair Key=\"SLIDE_CONTROL_ENABLED\">True</Pair>", pairs);
	}

	[Fact]
	public void CreditsScrollUnderTheVersionAndEndByThemselvesOrOnEscape()
	{
		// Credits open twice. In the first opening, 17 more seconds pass between the looks so the
		// rows end on their own. The second opening is cut short with Escape after one second.
		string output = new GameRun().Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnSettings", "click BtnSyncCredits", "wait 1", "look",
			"wait 17", "look", "click BtnSyncCredits", "wait 1", "key Escape", "look", "click BtnClose", "wait 1", "look");
		// Shown once in the first opening's two looks: the rows ended by themselves. Bold rows get the bold skin.
		string[] openings = output.Split("LogScreenEvent Credits");
		// Single on the pieces after the first means the version row is in exactly one of the
		// first opening's two looks.
		Assert.Single(openings[1].Split("Label/BoldUnderlineText  \"Version 1.0.0").Skip(1));
		Assert.Contains("-  Label/BoldUnderlineText  \"Slide Game\"", openings[1]);
		Assert.Contains("-  Label/BoldText  \"Game Design\"", openings[1]);
		Assert.Contains("-  Label/PlainText  \"Thanks for playing!\"", openings[1]);
		// The second opening never reaches the closing row, and after it closes no credits button
		// follows BtnBuyFullVersion.
		string credits = openings[2];
		Assert.DoesNotContain("Thanks for playing!", credits);
		Assert.DoesNotContain("BtnSyncCredits", After(credits, "BtnBuyFullVersion"));
	}

	[Fact]
	public void LessonsListEachPacketWithLockedOnesLastAndSaveTheChecks()
	{
		GameRun game = With();
		string output = game.Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnLessons", "look", "click BtnCheck", "click BtnClose", "wait 1",
			"click BtnLessons", "click BtnLock", "wait 1");
		string rows = output.Replace("\r\n", "\n");
		// Unlocked rows print a check button before the lesson name. Locked rows print the name
		// disabled, followed by an Unlock button, and Multiplication sits at index 2, after the
		// unlocked rows.
		Assert.Contains("Lesson =0  Box  \"\"\nBtnCheck  Button  \"\"\nTxtLesson  Label  \"Addition\"\nLesson =1", rows);
		Assert.Contains("Lesson =2  Box  \"\"\nTxtLesson  Label  \"Multiplication\"  (disabled)\nBtnLock  Button  \"Unlock\"\nLesson =3", rows);
		// Pressing Unlock on a locked lesson goes to the store.
		Assert.Contains("Store Visited", output);
		string pairs = Pairs(game);
		Assert.Contains("<Pair Key=\"SELECTEDAddition\">True</Pair>", pairs);
		Assert.Contains("<Pair Key=\"SELECTEDSubtraction\">False</Pair>", pairs);
		// LESSONS_FILTERED is saved in lower case, unlike the other boolean pairs.
		Assert.Contains("<Pair Key=\"LESSONS_FILTERED\">true</Pair>", pairs);
	}

	[Fact]
	public void TheLastCheckedLessonCannotBeUnchecked()
	{
		// With Addition seeded as unchecked, the click meets the last checked lesson, so the
		// warning appears and SELECTEDSubtraction stays True.
		GameRun game = With(pairs: "<Pair Key=\"SELECTEDAddition\">False</Pair>");
		string output = game.Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnLessons", "click BtnCheck", "wait 1", "look", "click BtnOK",
			"click BtnClose", "wait 1");
		Assert.Contains("Atleast one lesson must be selected", output);
		Assert.Contains("<Pair Key=\"SELECTEDSubtraction\">True</Pair>", Pairs(game));
	}

	[Fact]
	public void NewsListsTheServedMessagesOnlineOnly()
	{
		GameRun game = new GameRun();
		game.WriteFile("server/MarketingMessages.json", """[{"MessageID":1,"MessageAlert":"New rides are here! Try the rocket ride and the surf ride with your friends this week.","MessageText":"The rocket ride is in the store.","ImageUrl":""},{"MessageID":2,"MessageAlert":"Short news","MessageText":"Short.","ImageUrl":""}]""");
		// The message waiting at the start opens the parents' screen by itself (no hold).
		string output = game.Run("wait 7", "click BtnClose", "click BtnNews", "wait 1", "look", "click news_0", "look", "click BtnOK", "click BtnClose",
			"wait 1", "click BtnBack", "wait 1", "look");
		// The list cuts the long alert to its first 72 characters plus three dots, while the short
		// alert fits whole. The opened message shows the full text.
		Assert.Contains("TxtMessage  Label  \"New rides are here! Try the rocket ride and the surf ride with your frie...\"", output);
		Assert.Contains("TxtMessage  Label  \"Short news\"", output);
		Assert.Contains("TxtDescription  Label  \"The rocket ride is in the store.\"", output);
		Assert.Contains("BtnPlay  Button", After(output, "LogScreenEvent Title"));

		// News opens online first and then offline. The offline opening shows the empty label and
		// a notice, and only one News screen event is logged.
		output = new GameRun().Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnNews", "wait 1", "look", "click BtnClose", "net off", "click BtnNews", "wait 1", "look");
		Assert.Contains("TxtNoMessages  Label", output);
		Assert.Contains("You need to be online to view the news", output);
		Assert.Single(output.Split("LogScreenEvent News").Skip(1));
	}

	[Fact]
	public void EachTitleVisitShowsTheNextPromptWhoseOkActs()
	{
		// Goes back to the title, plays the movie, returns to the parents' screen to see the next
		// prompt, and presses its OK.
		string[] again = { "click BtnBack", "click PlayMovieBtn", "wait 7", Open, "wait 1", "look", "click BtnOK", "wait 1" };
		string output = new GameRun().Run(new[] { "wait 6", Open, "wait 1", "click BtnOK", "wait 1", "look", "click BtnClose", "wait 1" }
			.Concat(again).Concat(new[] { "click BtnClose", "wait 1" }).Concat(again).Concat(again).ToArray());
		// After each Type marker the output must show that prompt's OK action: the review request,
		// the register form, the store, or an OpenURL.
		Assert.Contains("EtceteraAndroid.askForReview", output);
		Assert.Contains("TxtEditParentEmail  TextField", After(output, "Type : REGISTER"));
		Assert.Contains("Store Visited", After(output, "Type : UPGRADE_PRODUCT"));
		Assert.Contains("OpenURL: http://www.games-portal.example", After(output, "Type : EXTERNAL_LINK"));
		Assert.Contains("OpenURL: market://details?id=com.example.slidegame", After(output, "Type : RATE_APP"));

		// A remembered log-in (kept in PlayerPrefs) skips the register prompt.
		GameRun game = With();
		// Remember-me is ticked so the log-in is kept in PlayerPrefs for the next run.
		game.Run("wait 6", Open, "wait 1", "click BtnClose", "click BtnLogin", "wait 1", "click BtnLoginTab", "type TxtEditEmailLogin dad@example.com",
			"type TxtEditPasswordLogin secret1", "click BtnRememberMe", "click BtnLogin", "wait 2");
		output = game.Run("wait 6", Open, "wait 1", "look");
		// The next start logs mMsgCounter = 0 and never shows the register prompt.
		Assert.Contains("mMsgCounter = 0", output);
		Assert.DoesNotContain("Register to keep your rides", output);
	}
}

// A news push that comes while the title is up: the title flashes the parents' button until the news is opened.
[Collection("InProcess")]
public class ParentsPushTests
{
	[Fact]
	public void ANewsPushOnTheTitleFlashesTheParentsButtonUntilTheNewsIsOpened()
	{
		GameRun game = new GameRun();
		// Program.Start runs the host inside this process with its output discarded. Execute feeds
		// one command at a time, so the test can write files and call static methods between
		// commands.
		CommandRunner runner = Program.Start(game.Data, new StringWriter());
		runner.Execute("wait 6");
		// The news file is written only after the title is up. RegisterAppInstall follows, and the
		// next wait lets the title react before its flag is read.
		game.WriteFile("server/MarketingMessages.json", """[{"MessageID":1,"MessageAlert":"New ride","MessageText":"A new ride.","ImageUrl":""}]""");
		NtNotificationManager.RegisterAppInstall();
		runner.Execute("wait 1");
		// The title is reached through ObjRefManager's shared instance, which is static engine
		// state, so these tests cannot run alongside each other.
		UiTitle title = ObjRefManager.pInstance._UiTitle;
		Assert.True(title._FlashingParents);
		foreach (string command in new[] { "hold BtnParent 3.2", "wait 1", "click BtnClose", "click BtnNews", "wait 1", "click BtnClose", "click BtnBack", "wait 1" })
			runner.Execute(command);
		// Opening and closing the news and then going back must clear the flashing flag.
		Assert.False(title._FlashingParents);
	}
}
