using Xunit;

// Issue 2: starting the game.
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
		game.WriteFile("PlayerPrefs.json", "{\"SlideGame_Version\": \"0.9\"}");
		string output = game.Run("wait 1");

		Assert.Contains("Caching.CleanCache", output);
		Assert.Equal("1.0.0", game.Prefs().GetProperty("SlideGame_Version").GetString());
	}

	[Fact]
	public void MustUpgradeShowsTheDialogWhoseOkQuits()
	{
		GameRun game = new GameRun();
		game.WriteFile("server/ProductVersion.json", "{\"Newest\": \"2.0\", \"Lowest\": \"2.0\"}");
		string output = game.Run("wait 5", "look", "click BtnOK");

		Assert.Contains("You need to update the game", output);
		Assert.Contains("OpenURL: market://details?id=com.LanvaNo.PSMadSlideFree", output);
		Assert.Contains("Quit", output);
		Assert.DoesNotContain("Level loaded: MainMenu", output);
	}
}
