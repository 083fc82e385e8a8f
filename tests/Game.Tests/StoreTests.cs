/*
 * Runs store scenarios from the title in fresh game runs: holding a button for 3.2 s opens the
 * full-version popup, "net off" and "net on" toggle connectivity, and results are read from the
 * output and the PairData54321 pairs. Pair reads a value with a regex, and Count counts literal
 * occurrences. The second class runs one game in-process so it can allow payment before the buy
 * and then inspect the engine's state directly.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The full-version store, the gem store and more games.
public class StoreTests
{
	/// <summary>
	/// Seeds 500 gems, enough for the surfboard bought below.
	/// </summary>
	const string Gems500 = "{\"PairData54321\": \"<PairData><Pair Key=\\\"GEMCOUNT\\\">500</Pair></PairData>\"}";

	static string Pair(GameRun game, string key)
	{
		// Captures the text from the key's closing '>' to the next '<'; a missing key gives null.
		Match m = Regex.Match(game.Prefs().GetProperty("PairData54321").GetString(), "Key=\"" + key + "\">([^<]*)<");
		return m.Success ? m.Groups[1].Value : null;
	}

	static int Count(string text, string part)
	{
		// Escaping makes part literal, so characters such as '(' or '.' count as themselves.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void TitleHoldOpensThePopupOnceAfterAReturnAndOfflineBuyShowsTheNoNetworkDialog()
	{
		GameRun game = new GameRun();
		// The popup opens after a return from the movie; with the network off, Buy Now shows the
		// connection error, and OK and Close then dismiss the dialog and the popup.
		string output = game.Run("wait 6", "click PlayMovieBtn", "wait 7", "hold BtnBuyFullVersion 3.2", "look",
			"net off", "click BtnBuyNow", "look", "click BtnOK", "click BtnClose", "look");

		Assert.Contains("Store Visited", output);
		// BtnBuyNow appears in two looks: the popup before the error, and the error dialog shown
		// over the popup.
		Assert.Equal(2, Count(output, "BtnBuyNow  Button"));
		Assert.Contains("TxtMessage  Label  \"Connection Error!\"", output);
		Assert.Contains("UiTitle: OnIAPClosed", output);
		// After the popup closes, the title offers More Games again.
		Assert.Contains("BtnMoreGames  Button", output.Substring(output.LastIndexOf("UiTitle: OnIAPClosed")));
	}

	[Fact]
	public void PopupOpensFromParentsAndTheLessonFilterAndClosesBackToEach()
	{
		// Each opener takes its input back: the parents' screen opens the lessons, the lessons take a check.
		// (The pause menu's store is in RideTests.)
		GameRun game = new GameRun();
		// Opens the store from the parents' screen and from the title and closes each, then opens
		// the lessons and taps the lock and the check, closing the popup each time.
		string output = game.Run("wait 6", "hold BtnParent 3.2", "wait 0.5", "click BtnClose", "click BtnBuyFullVersion", "click BtnClose",
			"click BtnLessons", "wait 1", "click BtnLock", "click BtnClose", "click BtnCheck", "click BtnClose", "wait 1");

		Assert.Equal(2, Count(output, "Store Visited"));
		// Once the popup opened from the parents' screen closes, the lesson selection menu opens
		// from there.
		Assert.Contains("Lesson Selection Menu", output.Substring(output.IndexOf("UiParents: OnIAPClosed")));
		Assert.Contains("UiLessonSelection: OnIAPClosed", output);
		// The check still went through after the popup closed and saved Subtraction as deselected.
		Assert.Equal("False", Pair(game, "SELECTEDSubtraction"));
	}

	[Fact]
	public void UnpaidBuyShowsTheFailureAndLeavesTheFullVersionLocked()
	{
		GameRun game = new GameRun();
		string output = game.Run("wait 6", "hold BtnBuyFullVersion 3.2", "click BtnBuyNow", "wait 1");

		Assert.Contains("ShowLoadingGears is :True", output);
		Assert.Contains("IAPManager: purchase com.example.slidegame.fullversion x1", output);
		Assert.Contains("\"Purchase Failed\"", output);
		Assert.Contains("ShowLoadingGears is :False", output);
		Assert.Contains("UiTitle: OnIAPClosed", output);
		// The failed payment writes no FULL_VERSION key at all.
		Assert.False(game.Prefs().TryGetProperty("FULL_VERSION", out _));
		// 3003 is the item that the paid test below checks with the full version; it must not be
		// recorded here.
		Assert.DoesNotContain("3003", Pair(game, "PURCHASED_ITEMS"));
	}

	[Fact]
	public void BuyWithoutTheProductListAsksForItAgain()
	{
		GameRun game = new GameRun();
		// The network is off during start-up, so the product list never arrives; turning it back
		// on before Buy Now lets the store ask for the list again.
		string output = game.Run("net off", "wait 6", "net on", "hold BtnBuyFullVersion 3.2", "click BtnBuyNow", "look");

		Assert.Contains("IAP:Product List Not Received", output);
		Assert.Contains("Problem connecting to store. Try later", output);
		Assert.Contains("IAPManager: product list of 1 products", output);
		Assert.DoesNotContain("purchase com.example", output);
	}

	[Fact]
	public void GemStoreListsSelectsAndRefusesTooFewGems()
	{
		GameRun game = new GameRun();
		// With no gems, the first Buy on the gem tab only logs an unpaid purchase; the Penguin on
		// the characters tab then shows the too-few-gems message.
		string output = game.Run("wait 6", "open PfUiIAP", "wait 0.5", "click BtnBuy", "wait 0.5",
			"click BtnTabCharacters", "click Character_Penguin", "look", "click BtnBuy", "look", "click BtnOK", "look", "click BtnClose", "look");

		Assert.Contains("IAPManager: purchase not paid com.example.slidegame.gems125", output);
		Assert.Matches("Character_Robo[\\s\\S]*Character_Penguin[\\s\\S]*Character_Zoe[\\s\\S]*Character_Max", output);
		Assert.Contains("TxtItemName  Label  \"Penguin\"", output);
		// The cost label ends with a space.
		Assert.Contains("TxtItemCost  Label  \"300 \"", output);
		Assert.Contains("A penguin at home on the ice.", output);
		Assert.Contains("You don't have enough money to unlock the item", output);
		Assert.Contains("TxtItemName  Label  \"Bag of Gems\"", output.Substring(output.LastIndexOf("Penguin")));
		// After the close, the last title look has no gem tab.
		Assert.DoesNotContain("BtnTabGems", output.Substring(output.LastIndexOf("BkgTitle")));
		Assert.Equal("0", Pair(game, "GEMCOUNT"));
		Assert.DoesNotContain("2004", Pair(game, "PURCHASED_ITEMS"));
	}

	[Fact]
	public void EnoughGemsUnlockARideForItsCost()
	{
		GameRun game = new GameRun();
		game.WriteFile("PlayerPrefs.json", Gems500);
		string output = game.Run("wait 6", "open PfUiIAP", "wait 0.5", "click BtnTabRides", "click Ride_Surfboard", "click BtnBuy", "look");

		Assert.Contains("Congratulations! you unlocked Surfboard", output);
		// The unlock takes the surfboard's cost from the 500 gems, leaving 100, so the cost is
		// 400.
		Assert.Equal("100", Pair(game, "GEMCOUNT"));
		Assert.Contains("3004", Pair(game, "PURCHASED_ITEMS"));
		// The unlocked ride is queued in RIDES_TO_SYNC as well as in PURCHASED_ITEMS.
		Assert.Contains("3004", Pair(game, "RIDES_TO_SYNC"));
	}

	[Fact]
	public void MoreGamesCyclesOpensHoldsForTheStoreAndCloses()
	{
		GameRun game = new GameRun();
		// Looks 4 s apart catch the rotating icon at two points; Play on the more-games screen
		// must not start the game, and the online holds open each game's store link while the
		// offline hold shows a dialog.
		string output = game.Run("wait 6", "look", "wait 4", "look", "click BtnMoreGames", "wait 0.5", "look", "click BtnPlay",
			"hold BtnMoreGamesBanner 3.2", "hold TxtBtnMoreGamesIconsText 3.2", "net off", "hold BtnMoreGamesBanner 3.2", "net on",
			"click BtnMoreGamesClose", "wait 0.5", "look");

		Assert.Contains("AnimGames  Texture  \"IcoMathRescue", output);
		Assert.Contains("AnimGames  Texture  \"IcoWordExplorer", output);
		Assert.Contains("TxtBtnMoreGamesIconsText  Label  \"Math Rescue\"", output);
		Assert.DoesNotContain("UIiTItle : Load GamePlay", output);
		Assert.Contains("OpenURL: market://details?id=com.example.mathrescue", output);
		Assert.Contains("OpenURL: market://details?id=com.example.wordexplorer", output);
		Assert.Contains("\"No internet connection detected.\"", output);
		Assert.Contains("BtnMoreGames  Button", output.Substring(output.LastIndexOf("More games screen closed")));
	}
}

// The paid path: only the test's own call sets the billing stand-in to pay.
[Collection("InProcess")]
public class StorePaidTests
{
	[Fact]
	public void PaidBuyUnlocksTheFullVersionAndEveryRide()
	{
		StringWriter look = new StringWriter();
		CommandRunner runner = Program.Start(new GameRun().Data, look);
		// Payment is allowed after the game starts and before Buy Now, so this run's purchase is
		// paid.
		IAPManager.SetPaymentAllowed(true);
		foreach (string command in new[] { "wait 6", "hold BtnBuyFullVersion 3.2", "click BtnBuyNow", "wait 1", "look" })
			runner.Execute(command);

		Assert.True(GameSettings.pInstance.pIsFullVersion);
		Assert.Equal("True", PlayerPrefs.GetString("FULL_VERSION"));
		// The paid full version also unlocks ride 3004, which otherwise costs gems in the gem
		// store.
		Assert.True(CommonInventoryDataOffline.pInstance.IsItemPurchased("3003") && CommonInventoryDataOffline.pInstance.IsItemPurchased("3004"));
		Assert.Contains("BtnPlay", look.ToString());
		Assert.DoesNotContain("BtnBuyFullVersion", look.ToString());
	}
}
