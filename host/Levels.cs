// The levels and prefabs of the game, built as a designer builds them in Unity's editor: the GameObjects,
// the game's components on them, and their public fields. No game logic lives here.
using UnityEngine;

public static partial class Levels
{
	public const string TITLE = "MainMenu";
	public const string GAME_SCENE = "GameScene";
	public const string CUT_SCENE = "CutScene";

	public static void Register()
	{
		EngineHost.RegisterLevel("Startup", BuildStartup);
		EngineHost.RegisterLevel(TITLE, BuildTitle);
		RegisterPrefab<UiGenericDB>("PfUiGenericDB");
		RegisterPrefab<UiMSLoading>("PfUiMSLoading");
		RegisterTitle();
		RegisterAccounts();
		RegisterParents();
		RegisterStore();
		RegisterRide();
		RegisterStickers();
	}

	// Each area of the game adds its levels, prefabs and title-level interfaces in a file of its own.
	static partial void RegisterTitle();
	static partial void RegisterAccounts();
	static partial void RegisterParents();
	static partial void RegisterStore();
	static partial void RegisterRide();
	static partial void RegisterStickers();
	static partial void AddAccounts(UiTitle title, ObjRefManager refs);
	static partial void AddParents(UiTitle title, ObjRefManager refs);
	static partial void AddStore(UiTitle title);

	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	public static T Prefab<T>(string name) where T : Component
	{
		return Add<T>(name);
	}

	// An interface that starts closed: hidden and disabled until the game opens it.
	static T Closed<T>(string name) where T : UiInterface
	{
		T ui = Add<T>(name);
		ui._Visible = false;
		ui.enabled = false;
		return ui;
	}

	// A prefab that is one object with one component.
	static void RegisterPrefab<T>(string name) where T : Component
	{
		EngineHost.RegisterPrefab(name, () => Prefab<T>(name).gameObject);
	}

	// A family of prefabs, prefix + each of names, each built from its full name.
	static void RegisterPrefabs(string prefix, string[] names, System.Func<string, GameObject> build)
	{
		foreach (string n in names)
		{
			string name = prefix + n;
			EngineHost.RegisterPrefab(name, () => build(name));
		}
	}

	// A menu on an interface's object: its place (interface units) and whether it runs across.
	static T Menu<T>(Component ui, Rect position, bool horizontal = false) where T : UiMenu
	{
		T menu = ui.gameObject.AddComponent<T>();
		menu._Position = position;
		menu._Horizontal = horizontal;
		return menu;
	}

	static void BuildStartup()
	{
		GameSettings settings = Add<GameSettings>("GameSettings");
		settings._MaskTexture = new Texture2D(4, 4);
		settings._DefaultAwardedItems = new int[0];
		settings._LoadingObj = Placeholder<GameObject>("PfUiMSLoading");
		LoginManager login = Add<LoginManager>("LoginManager");
		login._Strings = new LoginStrings();
		ProductStartup startup = Add<ProductStartup>("ProductStartup");
		UiStartup ui = Add<UiStartup>("UiStartup");
		ui._ProductStartup = startup;
		ui._FirstTimeUserStartLevel = TITLE;
		ui._SkipIntoToLevel = TITLE;
	}

	static void BuildTitle()
	{
		ObjRefManager refs = Add<ObjRefManager>("ObjRefManager");
		UiTitle title = Add<UiTitle>("UiTitle");
		title._MenuMusic = Placeholder<AudioClip>("MenuMusic");
		title._GameScene = GAME_SCENE;
		title._CutSceneName = CUT_SCENE;
		title._MathBlasterLink = "RS_DATA/MoreGames/index.html";
		AddAccounts(title, refs);
		AddParents(title, refs);
		AddStore(title);
	}

	// An asset as Resources finds it by name: a registered prefab, a data file, or a blank placeholder.
	public static T Placeholder<T>(string name) where T : Object
	{
		return (T)Resources.Load(name, typeof(T));
	}
}
