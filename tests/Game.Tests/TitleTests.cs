/*
 * Checks the title screen in fresh game runs: readiness and the default grants saved to pairs,
 * music muted from saved pairs, the quit dialog, the movie's return, and the logo's web view.
 * Count counts literal occurrences.
 */
using System.Text.RegularExpressions;
using Xunit;

// The title screen.
public class TitleTests
{
	static int Count(string output, string text)
	{
		return Regex.Matches(output, Regex.Escape(text)).Count;
	}

	[Fact]
	public void TitleBecomesReadyAndGrantsTheDefaults()
	{
		GameRun game = new GameRun();
		string output = game.Run("wait 6", "look");

		Assert.Contains("BtnPlay  Button  \"Play\"", output);
		Assert.Contains("PlayMovieBtn  Button", output);
		// The wait-for-load background is gone by 6 s, so the title is ready.
		Assert.DoesNotContain("BkgWaitForLoad", output);
		Assert.DoesNotContain("BtnSFX", output);
		Assert.Contains("sound MusicChannel  \"MenuMusic\"\n", output.Replace("\r", ""));
		Assert.Equal(1, Count(output, "AdManager.ShowAd Launch"));
		string pairs = game.Prefs().GetProperty("PairData54321").GetString();
		// The first start grants the default riders, rides and item, then saves them together with
		// the rides to sync.
		Assert.Contains("<Pair Key=\"PURCHASED_ITEMS\">2001,2002,3001,3002,4001</Pair>", pairs);
		Assert.Contains("<Pair Key=\"RIDES_TO_SYNC\">3001,3002</Pair>", pairs);
		Assert.Contains("<Pair Key=\"DEF_RIDE_RIDER_UNLOCKED\">true</Pair>", pairs);
	}

	[Fact]
	public void MusicOffInThePairDataMutesTheMenuMusic()
	{
		GameRun game = new GameRun();
		game.WriteFile("PlayerPrefs.json", "{\"PairData54321\": \"<PairData><Pair Key=\\\"MusicOn\\\">false</Pair></PairData>\"}");
		string output = game.Run("wait 6", "look");

		Assert.Contains("sound MusicChannel  \"MenuMusic\" (muted)", output);
		Assert.DoesNotContain("BtnMusic", output);
	}

	[Fact]
	public void BackKeyAsksToQuitNoClosesYesQuits()
	{
		GameRun game = new GameRun();
		// Each look prints the logo button, so looks[1] is the dialog look, and looks[2] covers
		// the look after No and everything that follows, including Quit.
		string[] looks = game.Run("wait 6", "key Escape", "look", "click BtnNo", "look", "key Escape", "click BtnYes")
			.Split("KALogo  Button");

		Assert.Contains("TxtMessage  Label  \"Do you want to quit the game ?\"", looks[1]);
		Assert.Contains("BtnYes  Button  \"Yes\"", looks[1]);
		Assert.DoesNotContain("BtnOK", looks[1]);
		Assert.DoesNotContain("TxtMessage", looks[2]);
		Assert.Contains("\nQuit\n", looks[2].Replace("\r", ""));
	}

	[Fact]
	public void MovieReturnsToTheTitleAtItsEndOrOnAClick()
	{
		GameRun game = new GameRun();
		// The clip lasts 5 s: the look in it shows no title; the second movie is cut short by a click.
		string output = game.Run("wait 6", "click PlayMovieBtn", "wait 4", "look", "wait 2",
			"click PlayMovieBtn", "wait 1", "click", "wait 1", "look");

		Assert.Contains("AnalyticAgent.LogScreenEvent Play Movie", output);
		Assert.Equal(2, Count(output, "Level loaded: CutScene"));
		// Three MainMenu loads: one at start-up and one return from each movie.
		Assert.Equal(3, Count(output, "Level loaded: MainMenu"));
		// Only the final look finds Play, because the look during the first clip shows no title.
		Assert.Equal(1, Count(output, "BtnPlay  Button"));
		// The launch ad is shown once and not again on returning from a movie.
		Assert.Equal(1, Count(output, "AdManager.ShowAd Launch"));
	}

	[Fact]
	public void LogoOpensTheWebViewFromTheAndroidAssets()
	{
		GameRun game = new GameRun();
		// Clicking the logo opens the web view from the Android assets and logs the upsell screen
		// and an ad.
		string output = game.Run("wait 6", "click KALogo");

		Assert.Contains("EtceteraAndroid.showCustomWebView file:///android_asset/Locale/en-US/Data/MoreGames/index.html", output);
		Assert.Contains("AnalyticAgent.LogScreenEvent Upsell", output);
		Assert.Contains("AdManager.ShowAd KaLogo PlayAds", output);
	}
}
