/// <summary>
/// The logged-in player as the web service reports it. LoginManager asks WsWebService.GetUserInfoByApiToken with
/// WsGetEventHandler, whose COMPLETE carries the player's UserLoginInfo (UserID); the display name comes from the
/// player's avatar (UiChildLogIn). pIsReady once the info has arrived; Destroy forgets the player.
/// </summary>
public class UserInfo
{
	public string UserID;

	static UserInfo mInstance;
	static bool mIsReady = false;
	static bool mIsMember = false;
	static string mDisplayName;
	static int mDisplayNameID;
	static int mWorld = -1;

	static void CheckWorld()
	{
		// A reset engine world is a new run of the game: no one is logged in.
		if (mWorld != RsResourceManager.pWorld)
		{
			mWorld = RsResourceManager.pWorld;
			mInstance = null;
			mIsReady = false;
			mIsMember = false;
			mDisplayName = null;
			mDisplayNameID = 0;
		}
	}

	public static UserInfo pInstance
	{
		get { CheckWorld(); return mInstance; }
	}

	public static bool pIsReady
	{
		get { CheckWorld(); return mIsReady; }
	}

	/// <summary>Whether the server says the player (or its parent) holds a membership subscription.</summary>
	public static bool pIsMember
	{
		get { CheckWorld(); return mIsMember; }
	}

	public static string pDisplayName
	{
		get { CheckWorld(); return mDisplayName; }
		set { CheckWorld(); mDisplayName = value; }
	}

	public static int pDisplayNameID
	{
		get { CheckWorld(); return mDisplayNameID; }
		set { CheckWorld(); mDisplayNameID = value; }
	}

	public static void WsGetEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		CheckWorld();
		if (inEvent == WsServiceEvent.COMPLETE && inObject != null)
		{
			mInstance = new UserInfo();
			mInstance.UserID = ((UserLoginInfo)inObject).UserID;
			mIsMember = ((UserLoginInfo)inObject).IsMember;
			mIsReady = true;
			UtDebug.Log("UserInfo: user " + mInstance.UserID);
		}
		else if (inEvent == WsServiceEvent.ERROR)
		{
			UtDebug.LogError("UserInfo: getting the user info failed");
		}
	}

	public static void Destroy()
	{
		CheckWorld();
		mInstance = null;
		mIsReady = false;
		mIsMember = false;
		mDisplayName = null;
		mDisplayNameID = 0;
	}
}
