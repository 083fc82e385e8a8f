/// <summary>
/// The screen where a logged-in player with no display name picks one (prefab PfUiUsername): OK stores the typed name
/// as the player's avatar display name on the server (WsWebService.SetAvatarData) and, once stored, in
/// UserInfo.pDisplayName. IsUsernameSelected is true once the server has answered, or the screen was closed.
/// </summary>
public class UiUsernameMain : UiInterface
{
	UiItem mTxtName;
	bool mSelected = false;

	public override void Initialize()
	{
		base.Initialize();
		mTxtName = FindItem("TxtEditName");
	}

	public bool IsUsernameSelected()
	{
		return mSelected;
	}

	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		if (inItem.GetName() == "BtnOK" && mTxtName.GetText().Trim() != string.Empty)
		{
			SetDisabled(true);
			string name = mTxtName.GetText().Trim();
			AvatarData avatar = new AvatarData { Id = UserInfo.pDisplayNameID, DisplayName = name };
			WsWebService.SetAvatarData(avatar, new WsServiceEventHandler(OnSetAvatar), name);
		}
		else if (inItem.GetName() == "CloseBtn")
		{
			mSelected = true;
		}
	}

	void OnSetAvatar(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent == WsServiceEvent.COMPLETE)
		{
			UserInfo.pDisplayName = (string)inUserData;
			UtDebug.Log("UiUsernameMain: display name " + UserInfo.pDisplayName);
		}
		mSelected = true;
	}
}
