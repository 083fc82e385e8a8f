/// <summary>
/// The product's data of the current player, loaded into memory by Init and again by ReInit when the player
/// changes; ready on the frame after the load was asked. Tutorial progress belongs to the ride level's tutorials
/// (TutorialManager); ResetTutorial waits for them.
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

	public static void ResetTutorial()
	{
		throw new System.NotImplementedException("ProductData.ResetTutorial: the tutorials' progress comes with the ride level (issue 7)");
	}
}
