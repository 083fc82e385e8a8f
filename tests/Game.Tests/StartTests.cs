/*
 * Starts fresh game runs, some seeded with prefs or a server ProductVersion file, and checks the
 * title load, the version stored in prefs, the cache clear on a stored version that differs, and
 * the required or optional upgrade dialog.
 */
using Xunit;

// Starting the game.
public class StartTests
{
	[Fact]
	public void StartLoadsTheTitleAndStoresTheVersion()
	{
		GameRun game = new GameRun();
		string output = game.Run("wait 5");

		Assert.Contains("Level loaded: MainMenu", output);
		Assert.Equal("1.0.0", game.Prefs().GetProperty("SlideGame_Version").GetString());
	}

	[Fact]
	public void AnotherStoredVersionClearsTheCache()
	{
		GameRun game = new GameRun();
		// The stored 0.9 differs from the running 1.0.0, so start-up cleans the cache and
		// overwrites the stored version.
		game.WriteFile("PlayerPrefs.json", "{\"SlideGame_Version\": \"0.9\"}");
		string output = game.Run("wait 1");

		Assert.Contains("Caching.CleanCache", output);
		Assert.Equal("1.0.0", game.Prefs().GetProperty("SlideGame_Version").GetString());
	}

	[Fact]
	public void MustUpgradeShowsTheDialogWhoseOkQuitsAndARecommendedOneGoesOn()
	{
		GameRun game = new GameRun();
		// Lowest at 2.0 is above the running 1.0.0, so the update is required and the dialog holds
		// back the title.
		game.WriteFile("server/ProductVersion.json", "{\"Newest\": \"2.0\", \"Lowest\": \"2.0\"}");
		string output = game.Run("wait 5", "look", "click BtnOK");

		// The dialog waits for its OK, which opens the market link and quits.
		Assert.Contains("TxtMessage  Label  \" You need to update the game in order to play\"\nBtnOK  Button  \"OK\"\n"
			+ "OpenURL: market://details?id=com.LanvaNo.PSMadSlideFree\nQuit\n", output.Replace("\r", ""));
		Assert.DoesNotContain("Level loaded: MainMenu", output);

		game = new GameRun();
		// Lowest at 1.0 does not exceed 1.0.0, so only Newest prompts: OK dismisses the dialog and
		// the title loads.
		game.WriteFile("server/ProductVersion.json", "{\"Newest\": \"2.0\", \"Lowest\": \"1.0\"}");
		output = game.Run("wait 5", "look", "click BtnOK", "wait 1");
		int dialog = output.IndexOf("BtnOK  Button  \"OK\"");
		// The dialog must appear at index 1 or later and before the MainMenu load.
		Assert.InRange(dialog, 1, output.IndexOf("Level loaded: MainMenu"));
		Assert.DoesNotContain("\nQuit", output.Replace("\r", ""));
	}
}
