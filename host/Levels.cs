// The levels and prefabs of the game, built as a designer builds them in Unity's editor: the GameObjects,
// the game's components on them, and their public fields. No game logic lives here.
using UnityEngine;

public static class Levels
{
	public const string TITLE = "MainMenu";

	public static void Register()
	{
		EngineHost.RegisterLevel("Startup", BuildStartup);
		EngineHost.RegisterLevel(TITLE, BuildTitle);
		EngineHost.RegisterPrefab("PfUiGenericDB", () => Prefab<UiGenericDB>("PfUiGenericDB").gameObject);
	}

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static T Prefab<T>(string name) where T : Component
	{
		return Add<T>(name);
	}

	static void BuildStartup()
	{
		GameSettings settings = Add<GameSettings>("GameSettings");
		settings._MaskTexture = new Texture2D(4, 4);
		settings._DefaultAwardedItems = new int[0];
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
	}
}
