/// <summary>
/// The product's data of the current player, loaded into memory by Init and again by ReInit when the player
/// changes; ready on the frame after the load was asked. ResetTutorial forgets the player's tutorial progress.
/// </summary>
public class ProductData
{
	static bool mIsReady = false;
	static string mUserID;

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	public static void Init()
	{
		mIsReady = false;
		string user = (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null) ? UserInfo.pInstance.UserID : "GUEST";
		RsResourceManager.CallLater(delegate
		{
			mUserID = user;
			mIsReady = true;
			UtDebug.Log("ProductData ready for " + mUserID);
		});
	}

	public static void ReInit()
	{
		Init();
	}

	/// <summary>Forgets the player's tutorial progress (kept in PlayerPrefs under "<player>_Tutorials").</summary>
	public static void ResetTutorial()
	{
		UnityEngine.PlayerPrefs.DeleteKey(mUserID + "_Tutorials");
		UtDebug.Log("Tutorial progress reset for " + mUserID);
	}
}
