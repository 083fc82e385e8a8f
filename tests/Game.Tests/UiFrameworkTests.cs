using System.Text.RegularExpressions;
using Xunit;

// The UI framework's input rules, seen through the host.
public class UiFrameworkTests
{
	[Fact]
	public void ClickOnADisabledItemDoesNothingAndAHiddenItemDoesNotTakeIt()
	{
		// The register button starts disabled; the hidden log-in page has its log-in button on the same spot, over it.
		GameRun game = new GameRun();
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "look", "click BtnRegister", "wait 1", "look",
			"type TxtEditParentEmail mom@example.com", "type TxtEditPassword secret1", "type TxtEditPlayerName Max",
			"click BtnRegister", "wait 2");

		Assert.Contains("BtnRegister  Button  \"Register\"  (disabled)", output);
		Assert.Single(Regex.Matches(output, "WsWebService REGISTER_PARENT"));
		int register = output.IndexOf("WsWebService REGISTER_PARENT");
		Assert.True(register > 0 && register < output.IndexOf("LOGIN_PARENT"));
		Assert.DoesNotContain("TxtMessage", output.Substring(0, register));
	}

	[Fact]
	public void ClickOutsideTheExclusiveInterfaceDoesNothing()
	{
		GameRun game = new GameRun();
		string output = game.Run("wait 6", "key Escape", "click PlayMovieBtn", "wait 1", "look", "click BtnNo", "click PlayMovieBtn");

		Assert.Contains("BtnNo  Button  \"No\"", output);
		Assert.Single(Regex.Matches(output, "LogScreenEvent Play Movie"));
		Assert.True(output.IndexOf("BtnNo  Button") < output.IndexOf("LogScreenEvent Play Movie"));
	}

	[Fact]
	public void HoldCallsMouseDownEveryFrameSoALongPressFiresAfterItsTime()
	{
		// The title's long press on the full-version button takes 3 s of frames held down.
		GameRun game = new GameRun();
		string[] parts = game.Run("wait 6", "hold BtnBuyFullVersion 2.5", "look", "hold BtnBuyFullVersion 3.2")
			.Replace("\r", "").Split("KALogo  Button");

		Assert.DoesNotContain("\nInApp\n", parts[0]);
		Assert.Single(Regex.Matches(parts[1], "\nInApp\n"));
	}
}
