/*
 * Drives the ride level through scripted game runs and checks the printed output and the pairs
 * saved in PlayerPrefs. Each test in the first class seeds a guest's pair XML, runs a
 * '|'-separated command string, then reads results from the output and the prefs. Start extends
 * ToRide past the lesson and help screen, so tests that build on it begin mid-ride. The second
 * class keeps one CommandRunner across its Run calls, so later commands continue the same game and
 * can inspect engine objects directly. Console output is captured into mLog only while those
 * commands execute.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The ride level. A guest goes straight from Play to the ride level.
public class RideTests
{
	/// <summary>
	/// ToRide gives the title 6 s to become ready, presses Play, and allows 3 s for the ride level
	/// to load.
	/// </summary>
	const string ToRide = "wait 6|click BtnPlay|wait 3";
	/// <summary>
	/// Start presses Play on the ride level, dismisses the help screen after 1 s, and waits 4 s
	/// more, so the ride is under way when the appended commands begin.
	/// </summary>
	const string Start = ToRide + "|click BtnPlay|wait 1|click AniScHelpScreen|wait 4";

	/// <summary>
	/// Builds a fresh run whose PlayerPrefs marks a guest and wraps the given Pair elements in the
	/// PairData54321 document; passing "" leaves that document with no pairs.
	/// </summary>
	static GameRun Game(string pairs)
	{
		GameRun game = new GameRun();
		// Quotes in the pair XML are escaped for JSON because the XML sits inside a JSON string,
		// so Key="X" is written as Key=\"X\" in the file.
		game.WriteFile("PlayerPrefs.json", "{\"PLAYED_AS_GUEST\": 1, \"PairData54321\": \"<PairData>" + pairs.Replace("\"", "\\\"") + "</PairData>\"}");
		return game;
	}

	static string Run(GameRun game, string commands)
	{
		// Each '|'-separated piece becomes one command, so no single command can contain '|'.
		return game.Run(commands.Split('|'));
	}

	static string Pair(GameRun game, int id, string key)
	{
		// Captures the text between the key's closing '>' and the next '<'; an empty value gives
		// "" and a missing key gives null.
		Match m = Regex.Match(game.Prefs().GetProperty("PairData" + id).GetString(), "Key=\"" + key + "\">([^<]*)<");
		return m.Success ? m.Groups[1].Value : null;
	}

	[Fact]
	public void RidersAndRidesAreListedOwnedFirstAndALockedRiderCannotBeSelected()
	{
		GameRun game = Game("");
		// 17,212 is near the corner of rider_1's tile.
		string output = Run(game, ToRide + "|look|click rider_2|click 17,212|click Ride_1|wait 1|click BtnHelp|look|click BtnBack|wait 2");

		// In this look, the owned rider_1 comes before rider_2, which shows disabled with the lock
		// texture, so the click on rider_2 could not select it.
		Assert.Matches("rider_1  Button  \"\"\\s+AniPlayer1  Button  \"\"\\s+rider_2  Button  \"\"\\s+AniPlayer1  Button  \"\"  \\(disabled\\)\\s+-  Texture  \"IcoLock\"", output);
		Assert.DoesNotContain("PfRiderRobo", output);
		Assert.DoesNotContain("Exception", output);
		// The search starts at the first PfRiderZoe mention, so the loaded message must come after
		// that prefab appears; if PfRiderZoe is absent, IndexOf returns -1, Substring throws, and
		// the test fails.
		Assert.Contains("RiderObjectLoaded", output.Substring(output.IndexOf("PfRiderZoe")));
		Assert.Contains("RideObjectLoaded Load : RS_DATA/RideTube.unity3d/PfRideTube", output);
		Assert.Contains("sound VOChannel  \"VOCharSelect\"", output);
		// Two MainMenu loads: one at start-up and one after BtnBack leaves the ride level.
		Assert.Equal(2, Regex.Matches(output, "Level loaded: MainMenu").Count);
		// Both selections are saved as "1" under the default user's keys after the clicks on
		// rider_1's tile and on Ride_1.
		Assert.Equal("1", Pair(game, 54321, "DefaultUserSELECTED_RIDER"));
		Assert.Equal("1", Pair(game, 54321, "DefaultUserSELECTED_RIDE"));
	}

	[Fact]
	public void TheLessonComesFromTheSavedQueueOfUnlockedPacketsAndItsContentLoads()
	{
		GameRun game = Game("");
		string output = Run(game, ToRide + "|click BtnBack|wait 2");

		// The lesson is matched by pattern, so the test holds whichever of the two packets is
		// picked.
		Assert.Matches("Lesson chosen: (Addition|Subtraction) / tn(Add|Sub)\\d+", output);
		// [1-9] accepts one to nine questions; zero or a two-digit count fails.
		Assert.Matches("Lesson content loaded: [1-9] questions", output);
		// Four packets, two of them free: the queue holds the other 3 picks of 2 packets x 2 lessons.
		Assert.Matches("^[01]-[01];[01]-[01];[01]-[01];NULL$", Pair(game, 54321, "GUESTPSChapter"));
	}

	[Fact]
	public void AFilteredOutPacketIsNeverChosen()
	{
		// Saving SELECTEDAddition as False filters the Addition packet out of the lesson choice.
		GameRun game = Game("<Pair Key=\"SELECTEDAddition\">False</Pair>");
		string output = Run(game, ToRide + "|click BtnBack|wait 2");

		Assert.Contains("Lesson chosen: Subtraction", output);
		Assert.DoesNotContain("lessonTableName:tnAddition", output);
		// Only packet 1 remains, so after the chosen lesson the queue holds one pick, 1-0 or 1-1,
		// followed by NULL.
		Assert.Matches("^1-[01];NULL$", Pair(game, 54321, "GUESTPSChapter"));
	}

	[Fact]
	public void PlayShowsTheSlideHelpThenTheCountdownThenRides()
	{
		// With SLIDE_CONTROL_ENABLED set to True, the slide help and the SlideSlider are expected.
		GameRun game = Game("<Pair Key=\"SLIDE_CONTROL_ENABLED\">True</Pair>");
		// The looks fall at 0.5 s (help), 5.5 s (countdown) and 9.5 s (riding) after Play.
		string output = Run(game, ToRide + "|click BtnPlay|wait 0.5|look|wait 5|look|wait 4|look");
		// Each look is expected to print AniScQuestionAreaBkg once, so the split makes looks[2]
		// the second look and looks[3] the third; looks[0] is the text before the first look.
		string[] looks = output.Split("AniScQuestionAreaBkg");

		Assert.Contains("HelpImageSlider  Box", output);
		Assert.Contains("sound VOChannel  \"VOSlideHelp\"", output);
		Assert.Contains("AniCountDown  Texture", looks[2]);
		Assert.DoesNotContain("AniScHelpScreen", looks[2]);
		Assert.Contains("Riding", output);
		Assert.Contains("SlideSlider  Box", looks[3]);
	}

	[Fact]
	public void PauseStopsTheDistanceAndItsButtonsResumeHelpOpenTheStoreAndQuit()
	{
		GameRun game = Game("");
		// The run pauses, stays paused for 5 s, continues, pauses again to open help, holds the
		// store button for 3.5 s, closes the store, and then quits with Escape.
		string output = Run(game, Start + "|click BtnScPause|look|wait 5|click ContinueBtn|wait 1|click BtnScPause|click HelpBtn|look|click BtnClose|look|hold StoreBtn 3.5|look|click BtnClose|key Escape|wait 1");

		// Captures the distance at the first pause; the resume line must repeat that same number
		// followed by a newline, so any distance gained during the 5 s pause fails the check.
		Match paused = Regex.Match(output, "Ride paused at distance ([0-9.]+)");
		// Dropping "\r" lets the "\n" check work with Windows line endings.
		Assert.Contains("Ride resumed at distance " + paused.Groups[1].Value + "\n", output.Replace("\r", ""));
		Assert.Contains("ContinueBtn  Button", output);
		// With no slide pair saved, the help is the tilt help, and its voice is logged as muted.
		Assert.Contains("sound VOChannel  \"VOTiltHelp\" (muted)", output);
		Assert.Contains("HelpImageTilt  Box", output);
		Assert.Contains("BtnBuyNow  Button", output);
		Assert.Contains("UiPauseDB: OnIAPClosed", output);
		// Quitting after a few seconds of riding puts the play time in the 0-5 minute bucket.
		Assert.Contains("Slide Played: Time Bucketed :0-5m", output);
		// The last MainMenu load must come after the Pause Quit log, so the menu is reached by
		// quitting.
		Assert.True(output.LastIndexOf("Level loaded: MainMenu") > output.IndexOf("Pause Quit"));
	}

	[Fact]
	public void TheRideEndsWithStickersOnOfferAndOkSavesTheChosenOneOnce()
	{
		GameRun game = Game("");
		// Waits 62 s for the ride to end, picks both stickers in turn, and presses OK twice; the
		// second OK must not save again.
		string output = Run(game, Start + "|wait 62|look|click AniSticker1|click AniSticker2|click BtnOK|click BtnOK|wait 1");
		// Each sticker button prints its name in quotes in the look, which the regex captures.
		string second = Regex.Match(output, "AniSticker2  Button  \"(\\w+)\"").Groups[1].Value;
		string first = Regex.Match(output, "AniSticker1  Button  \"(\\w+)\"").Groups[1].Value;
		// The raw PairData54322 value holds the sticker list with its tags entity-encoded, which
		// is why the patterns below use &gt; and &lt;.
		string stickers = game.Prefs().GetProperty("PairData54322").GetString();

		Assert.Contains("Ride ended at distance", output);
		// Single checks that the last pick, AniSticker2, was saved exactly once despite the two OK
		// clicks, and the next check shows the first pick was replaced rather than added.
		Assert.Single(Regex.Matches(stickers, "SN&gt;" + second + "&lt;"));
		Assert.DoesNotContain("SN&gt;" + first + "&lt;", stickers);
		Assert.Contains("Level up", output);
		// Riding must appear after the level-up, so a new ride starts.
		Assert.Contains("Riding", output.Substring(output.IndexOf("Level up")));
	}

	[Fact]
	public void TheConsoleResetsAndSwitchesTheTutorials()
	{
		GameRun game = Game("");
		// Tab opens the console, and each typed command is submitted with Return: switch the check
		// on, reset play status, reset completion data, then switch the check off.
		string output = Run(game, ToRide + "|key Tab|type TxtCommand Tutorial Completed Check 1|key Return|type TxtCommand Tutorial Reset|key Return|type TxtCommand Tutorial Completed Reset|key Return|type TxtCommand Tutorial Completed Check 0|key Return");

		Assert.Contains("Tutorial Completed Check siwtched to True", output);
		Assert.Contains("--- Tutorial play status reset.", output);
		Assert.Contains("---- Tutorial Completion Data reseted", output);
		// The two reset commands together log the GUEST progress reset twice.
		Assert.Equal(2, Regex.Matches(output, "Tutorial progress reset for GUEST").Count);
		Assert.Contains("Tutorial Completed Check siwtched to False", output);
	}
}

// Jobs whose results are in the engine's objects: the game runs in the test's process, its log caught.
[Collection("InProcess")]
public class RideInProcessTests
{
	/// <summary>
	/// mLog collects console lines from every Run in a test, so later asserts also see earlier
	/// lines.
	/// </summary>
	StringWriter mLog = new StringWriter();
	/// <summary>
	/// mRunner is created on the first Run and reused after that, so pairs passed to later calls
	/// are ignored.
	/// </summary>
	CommandRunner mRunner;

	void Run(string pairs, params string[] commands)
	{
		if (mRunner == null)
		{
			GameRun game = new GameRun();
			game.WriteFile("PlayerPrefs.json", "{\"PLAYED_AS_GUEST\": 1, \"PairData54321\": \"<PairData>" + pairs.Replace("\"", "\\\"") + "</PairData>\"}");
			// The look output goes to a separate writer, so only console lines reach mLog.
			mRunner = Program.Start(game.Data, new StringWriter());
		}
		TextWriter console = System.Console.Out;
		// Console.Out is swapped only around the commands and restored in finally, so a failing
		// command cannot leave the console redirected.
		System.Console.SetOut(mLog);
		try
		{
			foreach (string command in commands)
				mRunner.Execute(command);
		}
		finally
		{
			System.Console.SetOut(console);
		}
	}

	static float Yaw(GameObject go)
	{
		float y = go.transform.localRotation.eulerAngles.y;
		// Maps the 0..360 Euler yaw to -180..180, so a left turn reads as negative: 350 becomes
		// -10.
		return y > 180 ? y - 360 : y;
	}

	[Fact]
	public void TurnButtonsTurnTheRideAndTheSliderSteersTheCycleWithinItsLimit()
	{
		Run("<Pair Key=\"SLIDE_CONTROL_ENABLED\">True</Pair>", "wait 6", "click BtnPlay", "wait 3", "hold BtnTurnLeft 1");
		GameObject ride = GameObject.Find("PfRideSled(Clone)");
		// turned is stored before the drag, so the next check measures only the drag's effect.
		float turned = Yaw(ride);
		Assert.InRange(turned, 10f, 180f);
		Run("", "drag BkgRight -300 0");
		Assert.InRange(Yaw(ride), turned + 1f, turned + 90f);
		// Play, help and countdown follow on the same game, and the slider drag then steers the
		// cycle.
		Run("", "click BtnPlay", "wait 1", "click AniScHelpScreen", "wait 4", "drag SlideSlider 100 0");
		CycleController cycle = CycleGameManager.pInstance._CycleController;

		Assert.InRange(cycle.pFinalRotation, 1f, 30f);
		// The precision argument rounds both values to one decimal place, so the model's yaw must
		// match pFinalRotation to 0.1°.
		Assert.Equal(cycle.pFinalRotation, Yaw(cycle._Cycle), 1);
		Run("", "drag SlideSlider -900 0");
		// A 900-pixel left drag overshoots, and the yaw stops at -30, the other end of the 30°
		// bound checked above.
		Assert.Equal(-30f, Yaw(cycle._Cycle), 1);
	}

	[Fact]
	public void ABlastScoresOnAnObstacleTheMagnetPullsAStarAnimalsReactAndTheRiderIdles()
	{
		// Waiting 8 s on the ride level before Play lets the rider reach its waving idle state.
		Run("", "wait 6", "click BtnPlay", "wait 8");
		Assert.Contains("Idle ENTER_STATE: Wave", mLog.ToString());
		// The blast prefab is spawned mid-ride, and 2.5 s lets it reach the barrel and score.
		Run("", "click BtnPlay", "wait 1", "click AniScHelpScreen", "wait 4", "open PfCycleBlast", "wait 2.5");

		Assert.Equal("+25", GameObject.Find("PfPointText(Clone)").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("PfBlastEffect(Clone)"));
		Assert.Null(GameObject.Find("ObstacleBarrel"));
		Assert.Equal(25, CycleGameManager.pInstance._HUDObject.GetComponent<UiCycleHUD>().pScore);
		// No cow reaction happens during the blast phase, so the later AnimalCow line must come
		// from the star phase.
		Assert.DoesNotContain("name = AnimalCow", mLog.ToString());

		Run("", "open PfStar");
		GameObject star = GameObject.Find("PfStar(Clone)"), model = CycleGameManager.pInstance._CycleController._Cycle;
		// The distance is taken right after the star spawns; 2 s later it must be under half that
		// distance, which shows the pull toward the cycle model.
		float before = (star.transform.position - model.transform.position).magnitude;
		Run("", "wait 2");
		Assert.Same(model, star.GetComponent<LerpToTarget>()._Target);
		Assert.True((star.transform.position - model.transform.position).magnitude < before / 2);
		Assert.Contains("name = AnimalCow", mLog.ToString());
		Assert.DoesNotContain("name = AnimalSheep", mLog.ToString());
	}
}
