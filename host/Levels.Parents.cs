// The parents' area of the title level (UiParents and the screens it opens: UiAuthorize, UiAddChild, the options,
// the lesson filter and the news), the lesson catalogue they read, and the prefabs they load, as a designer sets them
// up in Unity's editor.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterParents()
	{
		EngineHost.RegisterPrefab("PfCredits", BuildCredits);
		EngineHost.RegisterPrefab("PfUiControlOptions", () => Prefab<UiControlOptions>("PfUiControlOptions").gameObject);
		EngineHost.RegisterPrefab("PfUiNotificationDescription", () => Prefab<UiNotificationDescription>("PfUiNotificationDescription").gameObject);
	}

	static partial void AddParents(UiTitle title)
	{
		ObjRefManager refs = GameObject.Find("ObjRefManager").GetComponent<ObjRefManager>();

		// The lesson catalogue (RS_CONTENT/TbZapperLessons.xml) that the lesson filter reads.
		Add<UiCycleLessonMB>("UiCycleLessonMB");

		UiParents parents = Add<UiParents>("UiParents");
		parents.enabled = false;
		parents._Visible = false;
		parents._SyncInfoTxt = new LocaleString("Coins earned by a player are kept on this device. Log in and press Sync to add them to the player's online account.");
		UiChildLogInMenu children = parents.gameObject.AddComponent<UiChildLogInMenu>();
		children._Position = new Rect(300, 170, 300, 300);
		children._Visible = false;
		title._UIParents = parents;
		refs._UiParents = parents;

		UiAuthorize authorize = Add<UiAuthorize>("UiAuthorize");
		authorize.enabled = false;
		authorize._Visible = false;
		refs._UiAuthorize = authorize;

		// Kept enabled and hidden: it sets up its date menus in Start and is shown by Enable.
		UiAddChild addChild = Add<UiAddChild>("UiAddChild");
		addChild._Visible = false;
		addChild.gameObject.AddComponent<UiYearMenu>()._Position = new Rect(222, 360, 160, 400);
		addChild.gameObject.AddComponent<UiMonthMenu>()._Position = new Rect(442, 360, 160, 400);
		addChild.gameObject.AddComponent<UiDateMenu>()._Position = new Rect(662, 360, 160, 400);
		refs._UiAddChild = addChild;

		UiCycleOptions options = Add<UiCycleOptions>("UiCycleOptions");
		options.enabled = false;
		options._ControlSelObj = Placeholder<GameObject>("PfUiControlOptions");
		parents._UiCycleOptions = options;

		UiLessonSelection lessons = Add<UiLessonSelection>("UiLessonSelection");
		lessons.enabled = false;
		lessons.gameObject.AddComponent<UiLessonScroll>()._Position = new Rect(212, 140, 600, 480);
		parents._UiLessonSelection = lessons;

		UiNotificationNews news = Add<UiNotificationNews>("UiNotificationNews");
		news.enabled = false;
		news._NewsSelObj = Placeholder<GameObject>("PfUiNotificationDescription");
		news.gameObject.AddComponent<UiNotificationScroll>()._Position = new Rect(162, 140, 700, 480);
		parents._UiNotificationNews = news;
	}

	// The credits: the screen with its back button, and the scrolling rows on a child object.
	static GameObject BuildCredits()
	{
		UiCredits credits = Prefab<UiCredits>("PfCredits");
		UiCreditsScroll scroll = Prefab<UiCreditsScroll>("CreditsScroll");
		scroll.transform.parent = credits.transform;
		scroll._Pos = new Vector2(112, 0);
		scroll._PlainTextSkin = new GUISkin { name = "PlainText" };
		scroll._BoldTextSkin = new GUISkin { name = "BoldText" };
		scroll._BoldUnderlineTextSkin = new GUISkin { name = "BoldUnderlineText" };
		return credits.gameObject;
	}
}
