using UnityEngine;

/// <summary>
/// Helpers shared by the screens.
/// </summary>
public class GameUtilities
{
	/// <summary>
	/// Opens the dialog prefab inPrefabName over the game's mask, taking all input, with the text, an optional title,
	/// and a button for each message given (Yes, No, OK, Close) that sends it to inMessageObject. With
	/// inDestroyOnClick the dialog closes itself after a button's message.
	/// </summary>
	public static UiGenericDB DisplayGenericDB(string inPrefabName, string inText, string inTitle, GameObject inMessageObject,
		string inYesMessage, string inNoMessage, string inOKMessage, string inCloseMessage, bool inDestroyOnClick)
	{
		GameObject go = (GameObject)Object.Instantiate(RsResourceManager.LoadAssetFromResources(inPrefabName));
		go.name = inPrefabName;
		UiGenericDB db = go.GetComponent<UiGenericDB>();
		UiInterface.SetExclusive(db, GameSettings.pInstance != null ? GameSettings.pInstance._MaskTexture : null);
		db.SetText(inText, false);
		db.SetText(inTitle, true);
		db._MessageObject = inMessageObject;
		db._YesMessage = inYesMessage ?? "";
		db._NoMessage = inNoMessage ?? "";
		db._OKMessage = inOKMessage ?? "";
		db._CloseMessage = inCloseMessage ?? "";
		db._DestroyOnClick = inDestroyOnClick;
		db.SetButtonVisibility(inYesMessage != null, inNoMessage != null, inOKMessage != null, inCloseMessage != null);
		return db;
	}
}
