/*
 * Opens the sticker book from the title in fresh or seeded game runs and checks the output along
 * with the sticker data saved in prefs. Pair parses the PairData XML stored in PlayerPrefs.json,
 * and Stickers joins the STICKERLIST chunks in index order up to STICKERLISTCount, so a list saved
 * in several values reads back as one string. Several tests run the same GameRun twice, and the
 * second run starts from what the first one saved.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// The sticker book (level Stickers): pages, themes, placing stickers, photo backgrounds, the album.
public class StickerTests
{
	/// <summary>
	/// Waits for the title to become ready, presses the sticker button, and allows 3 s for the book
	/// level to load.
	/// </summary>
	static readonly string[] Open = { "wait 6", "click BtnSticker", "wait 3" };

	static string Run(GameRun game, params string[] then)
	{
		return game.Run(Open.Concat(then).ToArray());
	}

	// A saved pair-data value (PlayerPrefs "PairData<id>"), or null.
	static string Pair(GameRun game, int id, string key)
	{
		JsonElement data;
		// A missing PairData document gives null, as does a missing key below.
		if (!game.Prefs().TryGetProperty("PairData" + id, out data))
			return null;
		// The value is parsed as XML, so it comes back decoded; this is why Stickers sees <SN>
		// rather than the &lt;SN&gt; the raw value holds. FirstOrDefault takes the first pair with
		// the key, or null.
		XElement pair = XElement.Parse(data.GetString()).Elements("Pair").FirstOrDefault(p => (string)p.Attribute("Key") == key);
		return pair != null ? pair.Value : null;
	}

	static string Stickers(GameRun game)
	{
		// int.Parse throws when the count pair is missing, so Stickers works only after a list has
		// been saved.
		int count = int.Parse(Pair(game, 54322, "STICKERLISTCount"));
		// For a count of 2, joins STICKERLIST0 then STICKERLIST1; string.Concat treats a missing
		// chunk as empty.
		return string.Concat(Enumerable.Range(0, count).Select(i => Pair(game, 54322, "STICKERLIST" + i)));
	}

	[Fact]
	public void OpenShowsTheStarterStickersOnTheFirstPageAndBackSavesThem()
	{
		GameRun game = new GameRun();
		string output = Run(game, "look", "click BtnBack", "wait 3");

		Assert.Contains("Loading Sticker page 1", output);
		Assert.Contains("AdManager.ShowAd StickerBook FULL_SCREEN", output);
		Assert.Contains("sound MusicChannel  \"StickerMusic\"", output);
		foreach (string sticker in new[] { "StkSun", "StkStar", "StkBalloon" })
			Assert.Contains("AniSticker  Texture  \"" + sticker + "\"", output);
		// Two MainMenu loads: one at start-up and one on the return by Back.
		Assert.Equal(2, output.Split("Level loaded: MainMenu").Length - 1);
		// Pressing Back saved the list, which now holds the starter stickers on the INVENTORY
		// page.
		Assert.Contains("<PgNm>INVENTORY</PgNm>", Stickers(game));
		Assert.Contains("<SN>StkBalloon</SN>", Stickers(game));
	}

	[Fact]
	public void LockedThemesShowTheLockAndSwipesSkipTheirPages()
	{
		// A member's child who bought Space (4003) has Farm and Space; Ocean stays locked, and the arrows need the full version.
		GameRun game = new GameRun();
		// Seeds a member parent account with one child and saves the 4003 purchase under the
		// child's user ID c1.
		game.WriteFile("server/ServerState.json", "{\"Accounts\":[{\"UserID\":\"p1\",\"UserName\":\"dad@example.com\",\"Password\":\"secret1\",\"Member\":true},"
			+ "{\"UserID\":\"c1\",\"ParentID\":\"p1\",\"UserName\":\"Zoe\"}]}");
		game.WriteFile("PlayerPrefs.json", "{\"PairData54321\": \"<PairData><Pair Key=\\\"c1PURCHASED_ITEMS\\\">4003</Pair></PairData>\"}");
		// Logs in, picks and names the child, returns to the title, then opens the book, tries the
		// locked Ocean theme and the right arrow, and swipes left and then right.
		string output = game.Run("wait 6", "click BtnPlay", "wait 1", "click BtnLoginTab", "type TxtEditEmailLogin dad@example.com",
			"type TxtEditPasswordLogin secret1", "click BtnLogin", "wait 2", "click ChildItem_Zoe", "click BtnPlay", "wait 3", "type TxtEditName Zoe",
			"click BtnOK", "wait 3", "click BtnBack", "wait 3", "click BtnSticker", "wait 3", "click BtnThemeOcean", "click BtnThemeArrowRight",
			"wait 1", "look", "drag 800,300 -400 0", "wait 1", "drag 200,300 400 0", "wait 1");

		// The bought Space theme prints nothing after its texture, so it is enabled, while Ocean
		// shows as disabled.
		Assert.Contains("BtnThemeSpace  Texture  \"IcoThemeSpace\"\n", output.Replace("\r", ""));
		Assert.Contains("BtnThemeOcean  Texture  \"IcoThemeOcean\"  (disabled)", output);
		// Skip(1) drops the text before the first locked icon, so Single fails when the lock
		// appears zero times or more than once.
		Assert.Single(output.Split("-  Texture  \"IcoLocked\"  (disabled)").Skip(1));
		Assert.Contains("BtnThemeArrowRight  Button  \">\"  (disabled)", output);
		// Page 1; neither the locked theme nor the arrow loads a page; the swipes left and right pass over Ocean's page 2.
		Assert.Equal(new[] { "1", "3", "1" }, Regex.Matches(output, "Loading Sticker page (\\d)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void APlacedStickerKeepsItsPlaceAndGoesBackToTheInventoryWhenDraggedOff()
	{
		GameRun game = new GameRun();
		// The last card (StkBalloon, centre 360,680) goes up onto the page at 360,350.
		string output = Run(game, "drag AniStickerTemplate 0 330", "wait 1", "look", "click BtnBack", "wait 3");
		// Once placed on the page, the balloon card is gone from the menu.
		Assert.DoesNotContain("\"StkBalloon\"", output);
		string saved = Stickers(game);
		Assert.Contains("<PgNm>PAGE1</PgNm>", saved);
		// The saved position is -152,34 in page coordinates, not the screen point where it was
		// dropped.
		Assert.Contains("<x>-152</x>", saved);
		Assert.Contains("<y>34</y>", saved);

		// A new run finds it where it was left: dragged from there down onto the menu, it is back in the inventory.
		output = Run(game, "drag 360,350 0 -330", "wait 1", "look", "click BtnBack", "wait 3");
		// Dragging the sticker off the page returns the balloon to the menu, and its saved page
		// position is removed.
		Assert.Contains("AniSticker  Texture  \"StkBalloon\"", output);
		Assert.DoesNotContain("<x>-152</x>", Stickers(game));
	}

	[Fact]
	public void AStickerDroppedOffThePageStaysInTheInventory()
	{
		GameRun game = new GameRun();
		// Onto the theme strip above the page, and onto the menu itself.
		string output = Run(game, "drag AniStickerTemplate 0 600", "drag AniStickerTemplate 0 20", "wait 1", "look", "click BtnBack", "wait 3");

		// Neither drop lands on the page, so the card stays in the menu and no PAGE1 entry is
		// saved.
		Assert.Contains("AniSticker  Texture  \"StkBalloon\"", output);
		Assert.DoesNotContain("PAGE1", Stickers(game));
		Assert.Contains("<SN>StkBalloon</SN>", Stickers(game));
	}

	[Fact]
	public void HelpPlaysTheVoiceThenThePressBackPromptAndFlashesBack()
	{
		GameRun game = new GameRun();
		// Help is pressed after 2 s, and the looks fall 0.5 s and 1.7 s after it.
		string output = Run(game, "wait 2", "click BtnHelp", "wait 0.5", "look", "wait 1.2", "look");

		Assert.Contains("AnalyticAgent.LogEvent Help Selected: Location:StickerBook", output);
		// The first-time voice must be logged at an index above 0, and the press-back prompt must
		// follow it.
		int help = output.IndexOf("sound VOChannel  \"VoStickerFirstTime\"");
		Assert.True(help > 0);
		Assert.True(output.IndexOf("sound VOChannel  \"VoStickerPressBack\"", help) > help);
		// The transparent Back button is searched for only after the help voice, which is when it
		// flashes.
		Assert.Contains("BtnBack  Button  \"Back\"  (transparent)", output.Substring(help));
	}

	[Fact]
	public void APhotoBecomesThePageBackgroundAndRemovingItRestoresThePage()
	{
		GameRun game = new GameRun();
		// Takes a photo, goes back, and reopens the book, so the background is loaded from saved
		// state.
		string output = Run(game, "look", "click BtnTakePicture", "wait 1", "look", "click BtnBack", "wait 3", "click BtnSticker", "wait 3");
		// Both image files sit in the game's data folder and end in 0.png, the same name saved in
		// CUSTOM_BKG_1.
		string full = Path.Combine(game.Data, "CameraTexFullScreen0.png"), thumb = Path.Combine(game.Data, "CameraTexThumbnail0.png");

		Assert.Contains("BtnTakePicture  Button  \"Photo\"", output);
		Assert.Contains("AndroidPermissionsManager: granted android.permission.CAMERA", output);
		Assert.Contains("ShowLoadingGears is :True", output);
		Assert.Contains("EtceteraAndroid.promptToTakePhoto 1024x768 temp.jpg", output);
		Assert.Contains("BtnRemovePicture  Button  \"Remove\"", output);
		Assert.Contains("BtnThemeFarm  Texture  \"CameraTexThumbnail0.png\"", output);
		Assert.True(File.Exists(full));
		Assert.Equal(new byte[] { 0, 0, 0, 128, 0, 0, 0, 128 }, File.ReadAllBytes(thumb).Skip(16).Take(8));
		Assert.Equal("0.png", Pair(game, 54321, "CUSTOM_BKG_1"));

		// A second run on the same game removes the photo, which deletes both files and saves
		// CUSTOM_BKG_1 as an empty string.
		output = Run(game, "look", "click BtnRemovePicture", "wait 1", "look");
		Assert.Contains("bkgFilePath = " + full, output);
		// The Farm theme icon comes back only after the deletion is logged.
		Assert.Contains("BtnThemeFarm  Texture  \"IcoThemeFarm\"", output.Substring(output.IndexOf("Picture Deleted")));
		Assert.False(File.Exists(full) || File.Exists(thumb));
		Assert.Equal("", Pair(game, 54321, "CUSTOM_BKG_1"));
	}

	[Fact]
	public void TheAlbumPagesWithPrevAndNextAndCloseLeavesTheBook()
	{
		GameRun game = new GameRun();
		// Opens the album prefab directly, pages forward and back, then closes it.
		string output = Run(game, "open PfUiStickerAlbum", "look", "click BtnNext", "look", "click BtnPrev", "look", "click BtnClose", "wait 3", "look");
		// Each look prints the Close button before Prev, Next and the page name, so parts 1 to 3
		// begin with the three looks' listings.
		string[] looks = output.Split("BtnClose  Button  \"Close\"");

		Assert.StartsWith("\nBtnPrev  Button  \"<\"\nBtnNext  Button  \">\"\nAlbumFarm", looks[1]);
		Assert.StartsWith("\nBtnPrev  Button  \"<\"\nBtnNext  Button  \">\"\nAlbumOcean", looks[2]);
		Assert.StartsWith("\nBtnPrev  Button  \"<\"\nBtnNext  Button  \">\"\nAlbumFarm", looks[3]);
		// Close leaves the book for the menu, giving the second MainMenu load.
		Assert.Equal(2, output.Split("Level loaded: MainMenu").Length - 1);
		Assert.Contains("sound MusicChannel  \"MenuMusic\"\n", output);
	}

	[Fact]
	public void StickersSavedInSeveralChunksLoadBackWhole()
	{
		GameRun game = new GameRun();
		string[] names = { "StkCow", "StkBarn", "StkTractor", "StkFish", "StkWhale", "StkShell", "StkRocket", "StkPlanet", "StkAlien" };
		// Nine inventory stickers, three per bundle: i / 3 maps 0-2 to bundle 0, 3-5 to bundle 1
		// and 6-8 to bundle 2. Bundle 3 is named RS_DATA/StkFarm, a prefix of bundle 0's name.
		string list = "<StkrLst><StkrPgInf><PgNm>INVENTORY</PgNm>"
			+ string.Concat(names.Select((n, i) => "<Stkrs><Nw>0</Nw><Pos><x>0</x><y>0</y><z>0</z></Pos><SN>" + n + "</SN><BI>" + (i / 3) + "</BI></Stkrs>"))
			+ "</StkrPgInf><StkrBdls><BI>3</BI><BN>RS_DATA/StkFarm</BN></StkrBdls><StkrBdls><BI>0</BI><BN>RS_DATA/StkFarm.unity3d</BN></StkrBdls><StkrBdls><BI>1</BI><BN>RS_DATA/StkOcean.unity3d</BN></StkrBdls>"
			+ "<StkrBdls><BI>2</BI><BN>RS_DATA/StkSpace.unity3d</BN></StkrBdls></StkrLst>";
		// The list is cut at character 500 regardless of tags, so it parses only after the two
		// chunks are rejoined in order.
		XElement pairs = new XElement("PairData", new XElement("Pair", new XAttribute("Key", "STICKERLISTCount"), "2"),
			new XElement("Pair", new XAttribute("Key", "STICKERLIST0"), list.Substring(0, 500)),
			new XElement("Pair", new XAttribute("Key", "STICKERLIST1"), list.Substring(500)));
		// JsonSerializer does the quote escaping that the other tests write by hand.
		game.WriteFile("PlayerPrefs.json", JsonSerializer.Serialize(new { PairData54322 = pairs.ToString() }));

		// The menu shows its first seven cards, from both chunks.
		string output = Run(game, "look", "click BtnBack", "wait 3");
		foreach (string name in names.Take(7))
			Assert.Contains("AniSticker  Texture  \"" + name + "\"", output);

		// With the starter stickers, twelve take more than one 2000-character value; the next run joins them again.
		Assert.True(int.Parse(Pair(game, 54322, "STICKERLISTCount")) > 1);
		// Bundle 3, listed before the farm bundle, has a name that begins the farm bundle's: the cow keeps bundle 0.
		Assert.Matches("<SN>StkCow</SN>\\s*<BI>0</BI>", Stickers(game));
		// A new run's Back writes the list again from the chunked list the previous run saved.
		output = Run(game, "click BtnBack", "wait 3");
		Assert.DoesNotContain("Exception", output);
		foreach (string name in names.Concat(new[] { "StkSun", "StkStar", "StkBalloon" }))
			Assert.Contains("<SN>" + name + "</SN>", Stickers(game));
	}
}
