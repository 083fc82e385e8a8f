// The sticker book: the level Stickers, the prefab PfStickerBook (the book, its page and its interface), the
// theme backgrounds and the album prefab, as a designer sets them up in Unity's editor.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterStickers()
	{
		EngineHost.RegisterLevel("Stickers", BuildStickers);
		EngineHost.RegisterPrefab("PfStickerBook", () => BuildStickerBook("PfStickerBook").gameObject);
		RegisterPrefabs("PfBkg", new string[] { "Farm", "Ocean", "Space" }, BuildStickerBackground);
	}

	// The book is placed at z 1000; the camera looks at it from 10 in front (the depth the page code projects at),
	// one world unit a screen pixel. The album belongs to this level: each visit registers it anew, so that it is placed
	// over that visit's book.
	static void BuildStickers()
	{
		EngineHost.RegisterPrefab("PfUiStickerAlbum", BuildStickerAlbum);
		Add<LoadStickerBook>("LoadStickerBook");
		Add<PhotoManager>("PhotoManager");
		Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, 990);
	}

	static T StickerChild<T>(Component parent, string name) where T : Component
	{
		T c = Add<T>(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = Vector3.zero;
		return c;
	}

	// The page lies on screen from (60, 110) to (964, 590) (GUI pixels), between the theme arrows and above the
	// sticker inventory; a sticker is 100 x 100.
	static StickerBook BuildStickerBook(string name)
	{
		StickerBook book = Prefab<StickerBook>(name);
		book._StickerMusic = Placeholder<AudioClip>("StickerMusic");
		book._MainScene = TITLE;
		book._GameScene = GAME_SCENE;

		StickerPage page = StickerChild<StickerPage>(book, "StickerPage");
		page._StickerBook = book;
		BoxCollider plane = StickerChild<BoxCollider>(page, "BGPlane");
		plane.transform.localPosition = new Vector3(0, 34, 5);
		plane.size = new Vector3(904, 480, 1);
		page._BGPlane = plane.gameObject;
		page._ParentOfPastedStickers = new GameObject("PastedStickers");
		page._ParentOfPastedStickers.transform.parent = page.transform;
		BoxCollider sticker = StickerChild<BoxCollider>(page, "StickerReferencePlane");
		sticker.transform.localPosition = new Vector3(0, -1000, 0);
		sticker.size = new Vector3(100, 100, 1);
		sticker.gameObject.AddComponent<Renderer>();
		page._StickerReferencePlane = sticker.gameObject;

		UiStickers ui = StickerChild<UiStickers>(book, "UiStickers");
		ui._Visible = false;
		ui._StickerBook = book;
		ui._LockedIcon = Placeholder<Texture2D>("IcoLocked");
		ui._FirstTimeVO = Placeholder<AudioClip>("VoStickerFirstTime");
		ui._FirstTimeAfterDragVO = Placeholder<AudioClip>("VoStickerAfterDrag");
		ui._FirstTimeDoubleThemeVO = Placeholder<AudioClip>("VoStickerDoubleTheme");
		ui._PressBackBtnVO = Placeholder<AudioClip>("VoStickerPressBack");
		ui._StickerDragSound = new AudioClip[] { Placeholder<AudioClip>("SfxStickerDrag") };
		Menu<UiStickerMenu>(ui, new Rect(60, 610, 904, 140), true);
		Menu<UiStickerThemeMenu>(ui, new Rect(200, 10, 600, 90), true);

		book._StickerPage = page;
		book._UiStickers = ui;
		return book;
	}

	// A theme's page art: a textured plane.
	static GameObject BuildStickerBackground(string name)
	{
		StickerPageBkg bkg = Prefab<StickerPageBkg>(name);
		bkg.gameObject.AddComponent<Renderer>();
		bkg._StickerPageBkgTex = Placeholder<Texture2D>("Tex" + name.Substring(2));
		bkg._StickerPageBkgObj = bkg.gameObject;
		return bkg.gameObject;
	}

	// The album: the album screen over the level's displayed sticker book, which its close button closes; the album's
	// pages are its menu's items (layout UiStickerAlbum).
	static GameObject BuildStickerAlbum()
	{
		UiStickerAlbum album = Prefab<UiStickerAlbum>("PfUiStickerAlbum");
		album._StickerBook = (StickerBook)Object.FindObjectOfType(typeof(StickerBook));
		Menu<UiStickerAlbumMenu>(album, new Rect(162, 110, 700, 480));
		return album.gameObject;
	}
}
