// The store's part of the levels and prefabs, as a designer sets them up in Unity's editor: the full-version
// popup and the more-games icon on the title level, the gem store prefab and the more-games pages (assets of the
// more-games bundle, which resolve to these prefabs by name; its icons and banners are blank placeholders).
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterStore()
	{
		EngineHost.RegisterPrefab("PfUiIAP", BuildIAP);
		EngineHost.RegisterPrefab("PfUiMoreGamesScrollPage", () => BuildMoreGamesPage("PfUiMoreGamesScrollPage", new Rect(62, 200, 900, 260), true));
		EngineHost.RegisterPrefab("PfUiMoreGamesScrollPagePortrait", () => BuildMoreGamesPage("PfUiMoreGamesScrollPagePortrait", new Rect(362, 200, 300, 520), false));
	}

	static partial void AddStore(UiTitle title)
	{
		// The popup keeps itself across levels from its first Start; a later copy destroys itself there.
		KAUiUpgrade upgrade = Add<KAUiUpgrade>("PfUiUpgrade");
		upgrade._Visible = false;

		UiMoreGames moreGames = Add<UiMoreGames>("UiMoreGames");
		moreGames._MessageObject = title.gameObject;
		Add<Orientation>("Orientation");
	}

	static GameObject BuildIAP()
	{
		UiIAP store = Prefab<UiIAP>("PfUiIAP");
		store._LoadingGears = Placeholder<Texture2D>("AniLoadingGears");
		store._StoreTapVO = Placeholder<AudioClip>("VOStoreTap");
		store._BuyTapVO = Placeholder<AudioClip>("VOBuyTap");
		Menu<UiIAPMenu>(store, new Rect(40, 180, 640, 220), true);
		return store.gameObject;
	}

	static GameObject BuildMoreGamesPage(string name, Rect list, bool horizontal)
	{
		UiMoreGamesScreen page = Prefab<UiMoreGamesScreen>(name);
		page._Visible = false;
		Menu<UIMoreGamesScroll>(page, list, horizontal);
		return page.gameObject;
	}
}
