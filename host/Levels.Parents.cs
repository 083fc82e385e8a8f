// The parents' area of the title level (UiParents and the screens it opens: UiAuthorize, UiAddChild, the options,
// the lesson filter and the news), the lesson catalogue they read, and the prefabs they load, as a designer sets them
// up in Unity's editor.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterParents()
	{
		EngineHost.RegisterPrefab("PfCredits", BuildCredits);
		RegisterPrefab<UiControlOptions>("PfUiControlOptions");
		RegisterPrefab<UiNotificationDescription>("PfUiNotificationDescription");
	}

	static partial void AddParents(UiTitle title, ObjRefManager refs)
	{
		// The lesson catalogue (RS_CONTENT/TbZapperLessons.xml) that the lesson filter reads.
		Add<UiCycleLessonMB>("UiCycleLessonMB");

		UiParents parents = Closed<UiParents>("UiParents");
		parents._SyncInfoTxt = new LocaleString("Coins earned by a player are kept on this device. Log in and press Sync to add them to the player's online account.");
		Menu<UiChildLogInMenu>(parents, new Rect(300, 170, 300, 300))._Visible = false;
		title._UIParents = parents;
		refs._UiParents = parents;

		refs._UiAuthorize = Closed<UiAuthorize>("UiAuthorize");

		// Kept enabled and hidden: it sets up its date menus in Start and is shown by Enable.
		UiAddChild addChild = Add<UiAddChild>("UiAddChild");
		addChild._Visible = false;
		Menu<UiYearMenu>(addChild, new Rect(222, 360, 160, 400));
		Menu<UiMonthMenu>(addChild, new Rect(442, 360, 160, 400));
		Menu<UiDateMenu>(addChild, new Rect(662, 360, 160, 400));
		refs._UiAddChild = addChild;

		UiCycleOptions options = Add<UiCycleOptions>("UiCycleOptions");
		options.enabled = false;
		options._ControlSelObj = Placeholder<GameObject>("PfUiControlOptions");
		parents._UiCycleOptions = options;

		UiLessonSelection lessons = Add<UiLessonSelection>("UiLessonSelection");
		lessons.enabled = false;
		Menu<UiLessonScroll>(lessons, new Rect(212, 140, 600, 480));
		parents._UiLessonSelection = lessons;

		UiNotificationNews news = Add<UiNotificationNews>("UiNotificationNews");
		news.enabled = false;
		news._NewsSelObj = Placeholder<GameObject>("PfUiNotificationDescription");
		Menu<UiNotificationScroll>(news, new Rect(162, 140, 700, 480));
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
