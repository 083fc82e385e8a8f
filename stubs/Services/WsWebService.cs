// Stands in for the game's web server (accounts, children, log-ins and tokens, avatars, game
// currency, product-version check): each call is answered on a later frame through the caller's
// handler, from the state kept under <persistentDataPath>/server/ (see WsServerState).
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The service methods share one path: each hands a lambda to Answer, which on the deferred frame
/// loads a fresh WsServerState, runs the lambda and reports the outcome. The private mFailed object
/// marks an ERROR, so a null result, which SetCommonInventory gives, still counts as COMPLETE.
/// Status answers, such as those of the version check, child registration and activation reminder,
/// come back as boxed ints of their enums, not as enum values. Calls that act for the logged-in
/// user read the token set through SetToken when they are called, not when they are answered. That
/// token counts only while RsResourceManager.pWorld still equals the world recorded with it, so
/// SetToken must follow a log-in and come before those calls.
/// </summary>
public enum WsServiceType
{
	CHECK_PRODUCT_VERSION_V2 = 100,
	LOGIN_PARENT,
	LOGIN_GUEST,
	LOGOFF_PARENT,
	LOGIN_CHILD,
	REGISTER_PARENT,
	REGISTER_CHILD,
	ADD_CHILD,
	AUTHENTICATE_USER,
	FORGOT_PASSWORD,
	GET_AVATAR,
	SET_AVATAR,
	GET_USER_INFO,
	SET_GAME_CURRENCY,
	SEND_ACCOUNT_ACTIVATION_REMINDER,
	GET_COMMON_INVENTORY,
	SET_COMMON_INVENTORY
}

public enum WsServiceEvent
{
	COMPLETE,
	ERROR
}

public delegate void WsServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData);

public static class WsWebService
{
	// The newest and the lowest supported product versions, server/ProductVersion.json.
	public class ProductVersion
	{
		public string Newest = "1.0";
		public string Lowest = "1.0";
	}

	static readonly object mFailed = new object();
	static string mToken;
	static int mTokenWorld;

	// The token of this run of the game (set at log-in through SetToken).
	static string pToken
	{
		get { return mTokenWorld == RsResourceManager.pWorld ? mToken : null; }
	}

	// Answers on a later frame: ERROR when the internet is off or inWork returns mFailed, else
	// COMPLETE with what inWork returns.
	static void Answer(WsServiceType inType, WsServiceEventHandler inHandler, object inUserData, Func<WsServerState, object> inWork)
	{
		RsResourceManager.CallLater(() =>
		{
			object lResult = mFailed;
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				lResult = inWork(WsServerState.Load());
			}
			bool lOK = lResult != mFailed;
			UtDebug.Log("WsWebService " + inType + (lOK ? " COMPLETE " + lResult : " ERROR"));
			if (inHandler != null)
			{
				inHandler(inType, lOK ? WsServiceEvent.COMPLETE : WsServiceEvent.ERROR, 1.0f, lOK ? lResult : null, inUserData);
			}
		});
	}

	static UserLoginInfo ToLoginInfo(WsServerState.Account inAccount)
	{
		return new UserLoginInfo { UserName = inAccount.UserName, UserID = inAccount.UserID };
	}

	static MembershipUserStatus CheckName(string inName)
	{
		return (string.IsNullOrWhiteSpace(inName) || inName.Trim().Contains(" ")) ? MembershipUserStatus.InvalidUserName : MembershipUserStatus.Success;
	}

	// -1, 0 or 1 as inA is lower, equal or higher than inB; null when one is no dotted number.
	static int? CompareVersions(string inA, string inB)
	{
		string[] lA = (inA ?? "").Split('.'), lB = (inB ?? "").Split('.');
		for (int i = 0; i < Math.Max(lA.Length, lB.Length); i++)
		{
			int a = 0, b = 0;
			if ((i < lA.Length && !int.TryParse(lA[i], out a)) || (i < lB.Length && !int.TryParse(lB[i], out b)))
				return null;
			if (a != b)
				return a < b ? -1 : 1;
		}
		return 0;
	}

	public static void SetToken(string inToken)
	{
		mToken = inToken;
		mTokenWorld = RsResourceManager.pWorld;
	}

	public static void CheckProductVersionV2(string inVersion, string inLocale, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.CHECK_PRODUCT_VERSION_V2, inHandler, inUserData, s =>
		{
			ProductVersion lData = WsServerState.ReadFile<ProductVersion>("ProductVersion.json");
			if (lData == null)
			{
				lData = new ProductVersion();
				WsServerState.WriteFile("ProductVersion.json", lData);
			}
			int? lToLowest = CompareVersions(inVersion, lData.Lowest), lToNewest = CompareVersions(inVersion, lData.Newest);
			VersionStatus lStatus = VersionStatus.UpToDate;
			if (lToLowest == null || lToNewest == null)
				lStatus = VersionStatus.UnknownVersion;
			else if (lToLowest < 0)
				lStatus = VersionStatus.MustUpgrade;
			else if (lToNewest < 0)
				lStatus = VersionStatus.UpgradeRecommended;
			return (int)lStatus;
		});
	}

	public static void RegisterParent(string inAppName, string inEmail, string inPassword, string inChildName, string inCulture, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.REGISTER_PARENT, inHandler, inUserData, s =>
		{
			MembershipUserStatus lStatus = CheckName(inChildName);
			if (inEmail == null || !Regex.IsMatch(inEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
				lStatus = MembershipUserStatus.InvalidEmail;
			else if (inPassword == null || inPassword.Length < 6)
				lStatus = MembershipUserStatus.InvalidPassword;
			else if (s.FindParent(inEmail) != null)
				lStatus = MembershipUserStatus.DuplicateEmail;
			if (lStatus == MembershipUserStatus.Success)
			{
				WsServerState.Account lParent = s.AddAccount(null, inEmail);
				lParent.Password = inPassword;
				lParent.Name = inChildName.Trim();
				s.AddAccount(lParent.UserID, lParent.Name);
				s.Save();
			}
			return new RegistrationResult { Status = lStatus };
		});
	}

	public static void AuthenticateUser(string inUserName, string inPassword, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.AUTHENTICATE_USER, inHandler, inUserData, s =>
		{
			WsServerState.Account lParent = s.FindParent(inUserName);
			return lParent != null && lParent.Password == inPassword;
		});
	}

	public static void LoginParent(string inUserName, string inPassword, string inChildUserID, string inLocale, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.LOGIN_PARENT, inHandler, inUserData, s =>
		{
			WsServerState.Account lParent = s.FindParent(inUserName);
			ParentLoginInfo lInfo = new ParentLoginInfo { UserName = inUserName };
			if (lParent == null)
				lInfo.LoginStatus = MembershipUserStatus.InvalidUserName;
			else if (lParent.Password != inPassword)
				lInfo.LoginStatus = MembershipUserStatus.InvalidPassword;
			else if (lParent.Deleted)
				lInfo.LoginStatus = MembershipUserStatus.AccountDeleted;
			else
			{
				lInfo.LoginStatus = MembershipUserStatus.Success;
				lInfo.UserName = lParent.UserName;
				lInfo.UserID = lParent.UserID;
				lInfo.ApiToken = s.IssueToken(lParent);
				lInfo.ChildList = s.Accounts.FindAll(a => a.ParentID == lParent.UserID).ConvertAll(ToLoginInfo).ToArray();
				lInfo.UnAuthorized = !lParent.Activated;
				lInfo.SendActivationReminder = !lParent.Activated;
				s.Save();
			}
			return lInfo;
		});
	}

	public static void LoginGuest(string inAppName, string inPlayerName, string inLocale, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.LOGIN_GUEST, inHandler, inUserData, s =>
		{
			WsServerState.Account lGuest = s.AddAccount(null, inPlayerName);
			ParentLoginInfo lInfo = new ParentLoginInfo { LoginStatus = MembershipUserStatus.Success, UserName = inPlayerName, UserID = lGuest.UserID, ApiToken = s.IssueToken(lGuest), ChildList = new UserLoginInfo[0] };
			s.Save();
			return lInfo;
		});
	}

	public static void LogOffParent(WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		mToken = null;
		Answer(WsServiceType.LOGOFF_PARENT, inHandler, inUserData, s =>
		{
			bool lRemoved = lToken != null && s.Tokens.Remove(lToken);
			if (lRemoved)
				s.Save();
			return lRemoved;
		});
	}

	public static void LoginChild(string inParentToken, string inChildUserID, string inLocale, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.LOGIN_CHILD, inHandler, inUserData, s =>
		{
			WsServerState.Account lParent = s.FindByToken(inParentToken), lChild = s.FindByID(inChildUserID);
			if (lParent == null || lChild == null || lChild.ParentID != lParent.UserID)
				return mFailed;
			string lToken = s.IssueToken(lChild);
			s.Save();
			return lToken;
		});
	}

	public static void RegisterChild(string inAppName, string inParentToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.REGISTER_CHILD, inHandler, inUserData, s =>
		{
			WsServerState.Account lParent = s.FindByToken(inParentToken);
			if (lParent == null)
				return mFailed;
			string lName = (inChildName ?? "").Trim();
			MembershipUserStatus lStatus = CheckName(lName);
			DateTime lBirth = DateTime.MinValue;
			if (lStatus == MembershipUserStatus.Success && s.Accounts.Exists(a => a.ParentID == lParent.UserID && string.Equals(a.UserName, lName, StringComparison.OrdinalIgnoreCase)))
				lStatus = MembershipUserStatus.DuplicateUserName;
			else if (lStatus == MembershipUserStatus.Success)
			{
				bool lValid = inYear >= 1900 && inYear <= DateTime.Today.Year && inMonth >= 1 && inMonth <= 12 && inDay >= 1 && inDay <= DateTime.DaysInMonth(inYear, inMonth);
				if (lValid)
					lBirth = new DateTime(inYear, inMonth, inDay);
				if (!lValid || lBirth > DateTime.Today)
					lStatus = MembershipUserStatus.InvalidBirthDate;
			}
			if (lStatus == MembershipUserStatus.Success)
			{
				WsServerState.Account lChild = s.AddAccount(lParent.UserID, lName);
				lChild.Gender = inGender;
				lChild.BirthDate = lBirth.ToString("yyyy-MM-dd");
				s.Save();
			}
			return (int)lStatus;
		});
	}

	public static void RecoverPassword(string inEmail, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.FORGOT_PASSWORD, inHandler, inUserData, s =>
		{
			bool lKnown = s.FindParent(inEmail) != null;
			if (lKnown)
				UtDebug.Log("WsWebService: password reminder mailed to " + inEmail);
			return lKnown;
		});
	}

	public static void SendAccountActivationReminder(string inUserName, string inPassword, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.SEND_ACCOUNT_ACTIVATION_REMINDER, inHandler, inUserData, s =>
		{
			WsServerState.Account lParent = s.FindParent(inUserName);
			if (lParent == null || lParent.Password != inPassword)
				return (int)ActivationReminderResponse.InvalidCredentials;
			if (lParent.Activated)
				return (int)ActivationReminderResponse.AlreadyActivated;
			UtDebug.Log("WsWebService: activation reminder mailed to " + lParent.UserName);
			return (int)ActivationReminderResponse.ReminderSent;
		});
	}

	public static void GetAvatarByUserID(string inUserID, WsServiceEventHandler inHandler, object inUserData)
	{
		Answer(WsServiceType.GET_AVATAR, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByID(inUserID);
			return lUser == null ? mFailed : lUser.Avatar;
		});
	}

	// Stores the avatar of the user whose token was set; a new avatar gets its id here.
	public static void SetAvatarData(AvatarData inAvatar, WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		Answer(WsServiceType.SET_AVATAR, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByToken(lToken);
			if (lUser == null || inAvatar == null)
				return mFailed;
			lUser.Avatar = new AvatarData { Id = inAvatar.Id ?? s.NextAvatarID++, DisplayName = inAvatar.DisplayName };
			s.Save();
			return true;
		});
	}

	public static void GetUserInfoByApiToken(WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		Answer(WsServiceType.GET_USER_INFO, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByToken(lToken);
			if (lUser == null)
				return mFailed;
			UserLoginInfo lInfo = ToLoginInfo(lUser);
			lInfo.ApiToken = lToken;
			WsServerState.Account lParent = s.FindByID(lUser.ParentID);
			lInfo.IsMember = lUser.Member || (lParent != null && lParent.Member);
			return lInfo;
		});
	}

	// Adds inAmount to the game currency of the user whose token was set; answers the new total.
	public static void SetGameCurrency(int inAmount, WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		Answer(WsServiceType.SET_GAME_CURRENCY, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByToken(lToken);
			if (lUser == null)
				return mFailed;
			lUser.Currency += inAmount;
			s.Save();
			return lUser.Currency;
		});
	}

	// The item ids that the child logged in by the token owns.
	public static void GetCommonInventory(WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		Answer(WsServiceType.GET_COMMON_INVENTORY, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByToken(lToken);
			if (lUser == null || lUser.ParentID == null)
				return mFailed;
			return lUser.Inventory ?? new int[0];
		});
	}

	// Replaces the item ids that the child logged in by the token owns.
	public static void SetCommonInventory(int[] inItemIDs, WsServiceEventHandler inHandler, object inUserData)
	{
		string lToken = pToken;
		Answer(WsServiceType.SET_COMMON_INVENTORY, inHandler, inUserData, s =>
		{
			WsServerState.Account lUser = s.FindByToken(lToken);
			if (lUser == null || lUser.ParentID == null)
				return mFailed;
			lUser.Inventory = (int[])(inItemIDs ?? new int[0]).Clone();
			s.Save();
			return null;
		});
	}
}
