/*
 * Runs account flows as a singleton MonoBehaviour that survives scene loads. Each request method
 * calls WsWebService with one of the handler methods below and stores the caller's GameObject in
 * mMessageObject, and the handler reports the result to that object by SendMessage. Because the
 * field is overwritten on every request, a reply always goes to whoever asked most recently.
 * Remember-me flags, encrypted credentials and the last-played child live in PlayerPrefs. A child
 * login chains token setup, an avatar fetch (creating a default avatar when none exists) and a
 * user-info request, and Update polls for that user info and sends one final notification.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the remember-me flag, stored as an int; CheckRememberMeStatus creates it
	/// as 1 when it is absent.
	/// </summary>
	private const string REMEMBER_USERINFO 		= "REMEMBER_USERINFO";
	/// <summary>
	/// Only read in this class; a stored 1 means the flag is set, and a missing key or any other
	/// value means it is not.
	/// </summary>
	private const string USER_REGISTERED_ON_DEVICE 	= "USER_REGISTERED_ON_DEVICE";
	private const string IS_GUEST_ACCOUNT_SYNCED		= "IS_GUEST_ACCOUNT_SYNCED";

	/// <summary>
	/// Keys for the credentials, which SaveUserCredentials writes through TripleDES.EncryptUnicode
	/// with ProductConfig.pSecret and IsUserInfoSaved decodes.
	/// </summary>
	public const string REM_USER_NAME 			= "REM_USER_NAME";
	public const string REM_PASSWORD 			= "REM_PASSWORD";
	/// <summary>
	/// Holds "parentEmail&gt;childID" as written by SaveCurrentChildName.
	/// </summary>
	private const string REM_CHILD_NAME 			= "REM_CHILD_NAME";

	public int _PlayAsGuestCount 				= 0;
	public const string GUEST_PLAY_COUNT			= "PLAYED_AS_GUEST";
	public const string LOGGED_IN_BEFORE			= "LOGGED_IN_BEFORE";

	public bool _IsPlayAsGuestChecked 			= false;
	public bool _IsUnauthorizedUser 			= false;
	public static bool _OnParentsPage 			= false;

	public LoginStrings _Strings;

	/// <summary>
	/// Assigned in Awake, so pInstance stays null until a LoginManager has woken; a later instance
	/// would replace it.
	/// </summary>
	static LoginManager mInstance 				= null;
	/// <summary>
	/// False means Update still owes the GetUserInfo notification; the GET_AVATAR success path
	/// resets it and Update sets it once it has sent the message.
	/// </summary>
	bool mIsUpdatedUserInfo						= false;

	/// <summary>
	/// Kept on platforms other than Android and iPhone, because InitGameSettings only replaces it
	/// there.
	/// </summary>
	string mLocale 								= "en-US";
	/// <summary>
	/// Replaced by the encrypted device ID in InitGameSettings.
	/// </summary>
	string mMacAddress 							= "BRIMENIX_MAC_03";

	public string _ProductNameiOS				= "Madagascar Slides iOS";
	public string _ProductNameAmazon 			= "Madagascar Slides Amazon";
	public string _ProductNameNOOK				= "Madagascar Slides NOOK";
	public string _ProductNameGoogle 			= "Madagascar Slides Google";

	/// <summary>
	/// InitGameSettings overwrites this with _ProductNameGoogle plus " Free", whatever the
	/// platform.
	/// </summary>
	string mProductName 						= "Madagascar Slides";
	string mUserName 							= string.Empty;
	string mPassword 							= string.Empty;
	string mStoredUserName 						= string.Empty;
	string mChildID 							= string.Empty;
	string mParentEmailID						= string.Empty;

	public int _MinParentAge 					= 13;
	public int _MaxNumChild 					= 6;
	public int _MaxNameChar 					= 30;
	public int _MaxPlayerCanPlayAsGuest 		= 3;

	/// <summary>
	/// Set from the COMPLETE result of a parent or guest login; pIsParentLoggedIn and GetUserID
	/// test it for null.
	/// </summary>
	ParentLoginInfo mParentInfo;
	/// <summary>
	/// Receiver of the next service callback; each request overwrites it, so overlapping requests
	/// all report to the latest caller.
	/// </summary>
	GameObject mMessageObject;
	bool mHasUserPerformedLogout;

	/// <summary>
	/// Only one dialog is tracked: ShowOkMessageDialog replaces the reference and DestroyGenericDB
	/// destroys whichever dialog it currently points to.
	/// </summary>
	static GameObject mGenericDB;
	static UiGenericDB mGenericDBScript;

	public bool pIsParentLoggedIn
	{
		// A guest login also fills mParentInfo, so this reads true after a guest login too.
		get { return (mParentInfo == null) ? false : true; }
	}

	public bool pHasUserPerformedLogout
	{
		get { return mHasUserPerformedLogout; }
		set { mHasUserPerformedLogout = value; }
	}

	public string pParentEmailID
	{
		get { return mParentEmailID; }
		set { mParentEmailID = value; }
	}

	public string pChildID
	{
		get { return mChildID; }
		set { mChildID = value; }
	}

	public string pProductName
	{
		get { return mProductName; }
	}

	public string pMacAddress
	{
		get { return mMacAddress; }
	}

	public string pStoredUserName
	{
		get { return mStoredUserName; }
		set {mStoredUserName = value;}
	}

	public static LoginManager pInstance
	{
		get { return mInstance; }
	}

	public string pUserName
	{
		get { return mUserName; }
		set { mUserName = value; }
	}

	public string pPassword
	{
		get { return mPassword; }
		set { mPassword = value; }
	}

	public ParentLoginInfo pParentInfo
	{
		get { return mParentInfo; }
		set { mParentInfo = value; }
	}

	public string pLocale
	{
		get { return mLocale; }
	}

	void Awake()
	{
		// Unity runs Awake before Start, so other scripts can use pInstance in their own Start.
		mInstance = this;
	}

	void Start()
	{
		pHasUserPerformedLogout = false;
		// Keeps this object and its login state when a new scene loads.
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// Both ProductConfig.pApiKey and pSecret must be set before this runs, because GetUniqueId
	/// uses them to build pMacAddress.
	/// </summary>
	public void InitGameSettings()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			mLocale = UtUtilities.GetLocaleLanguage();
		}

		mMacAddress = GetUniqueId();
		mProductName = _ProductNameGoogle;
		mProductName += " Free";
	}

	public static LoginStrings GetStrings()
	{
		// Throws NullReferenceException if no LoginManager has woken yet.
		return pInstance._Strings;
	}

	/// <summary>
	/// Returns the literal "Guest" unless both the parent info and a UserInfo instance exist; after
	/// a guest login it can still return the UserInfo ID.
	/// </summary>
	public string GetUserID()
	{
		if(pParentInfo != null && UserInfo.pInstance != null)
			return UserInfo.pInstance.UserID;
		return "Guest";
	}

	/// <summary>
	/// Three cases: a missing key is written as 1 and saved, so remembering is on by default from
	/// the first run; a stored 1 returns true; any other stored value, for example 0 or 2, falls
	/// through and returns false.
	/// </summary>
	public bool CheckRememberMeStatus()
	{
		bool toReturn = false;

		if( !PlayerPrefs.HasKey( REMEMBER_USERINFO ) )
		{
			PlayerPrefs.SetInt( REMEMBER_USERINFO, 1 );
			PlayerPrefs.Save();
			toReturn = true;
		}
		else if(PlayerPrefs.GetInt( REMEMBER_USERINFO ) == 1 )
		{
			toReturn = true;
		}
		else if(PlayerPrefs.GetInt( REMEMBER_USERINFO ) == 0 )
		{
			toReturn = false;
		}

		return toReturn;
	}

	/// <summary>
	/// Joins the API key with the device ID from UtUtilities and encrypts the result with pSecret;
	/// the encrypted string becomes pMacAddress.
	/// </summary>
	string GetUniqueId()
	{
		string lHarware = ProductConfig.pApiKey + UtUtilities.GetUniqueID();
		string lEncryptedMac = TripleDES.EncryptUnicode( lHarware, ProductConfig.pSecret );

		return lEncryptedMac;
	}

	public bool CheckUserRegisteredOnDeviceStatus()
	{
		bool toReturn = false;

		// A missing key counts as not registered, because both conditions must hold.
		if( PlayerPrefs.HasKey( USER_REGISTERED_ON_DEVICE ) && PlayerPrefs.GetInt( USER_REGISTERED_ON_DEVICE ) == 1 )
		{
			toReturn = true;
		}

		return toReturn;
	}

	public bool CheckGuestAccountSynchedStatus()
	{
		bool toReturn = false;

		if( PlayerPrefs.HasKey( IS_GUEST_ACCOUNT_SYNCED ) && PlayerPrefs.GetInt( IS_GUEST_ACCOUNT_SYNCED ) == 1 )
		{
			toReturn = true;
		}

		return toReturn;
	}

	/// <summary>
	/// Only the existence of REM_USER_NAME is checked, so after DeleteUserCredentials(false) the
	/// blanked strings still go through decryption.
	/// </summary>
	public bool IsUserInfoSaved()
	{
		bool toReturn = false;

		if( PlayerPrefs.HasKey( REM_USER_NAME ) )
		{
			try
			{
				// Set before decrypting, so an exception in either decrypt reaches the catch,
				// which resets it to false.
				toReturn = true;
				mUserName = TripleDES.DecryptUnicode( PlayerPrefs.GetString( REM_USER_NAME ), ProductConfig.pSecret );
				mPassword = TripleDES.DecryptUnicode( PlayerPrefs.GetString( REM_PASSWORD ), ProductConfig.pSecret );
				pInstance.pStoredUserName = mUserName;
			}
			catch( Exception e )
			{
				Debug.Log("exception = " + e);
				// Both keys are dropped when either value cannot be decoded, so the next call
				// finds no saved credentials.
				PlayerPrefs.DeleteKey( REM_USER_NAME );
				PlayerPrefs.DeleteKey( REM_PASSWORD );
				toReturn = false;
			}
		}
		return toReturn;
	}

	public void LogOffParent(GameObject messageObject)
	{
		mMessageObject = messageObject;
		// The LOGOFF_PARENT branch of UiLoginServiceLoginEventHandler hides these gears on both
		// COMPLETE and ERROR.
		GameSettings.pInstance.ShowLoadingGears( true );
		WsWebService.LogOffParent( new WsServiceEventHandler( UiLoginServiceLoginEventHandler ), null );
	}

	public void LoginParent(string username, string password,string childUserID, string locale, System.Object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		GameSettings.pInstance.ShowLoadingGears( true );
		WsWebService.LoginParent(username, password, childUserID, locale, new WsServiceEventHandler( UiLoginServiceLoginEventHandler ), null );
	}

	public void LoginGuest( string appName , string playerName, GameObject messageObject )
	{
		mMessageObject = messageObject;
		// Unlike the parent login, this shows no loading gears, and the guest branch of the
		// handler never hides any.
		WsWebService.LoginGuest( appName , playerName, pLocale, new WsServiceEventHandler( UiLoginServiceLoginEventHandler ), null );
	}

	/// <summary>
	/// Lets a component forward a service callback it received itself, after pointing the replies
	/// at messageObject.
	/// </summary>
	public void OnChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress ,System.Object inObject,System.Object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		UiLoginServiceLoginEventHandler(inType, inEvent, inProgress, inObject, inUserData);
	}

	public void OnUiChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress ,System.Object inObject,System.Object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		UIChildLoginServiceEventHandler(inType, inEvent, inProgress, inObject, inUserData);
	}

	/// <summary>
	/// With isDelete true, all three keys are removed, so CheckRememberMeStatus recreates the flag
	/// as 1. With false, both strings are blanked but the keys remain, which IsUserInfoSaved still
	/// treats as saved.
	/// </summary>
	public void DeleteUserCredentials(bool isDelete=false)
	{
		if(isDelete)
		{
			PlayerPrefs.DeleteKey( REM_USER_NAME );
			PlayerPrefs.DeleteKey( REM_PASSWORD );
			PlayerPrefs.DeleteKey( REMEMBER_USERINFO );
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.HasKey( REM_USER_NAME ))
			{
				PlayerPrefs.SetString( REM_USER_NAME, string.Empty );
				PlayerPrefs.SetString( REM_PASSWORD, string.Empty );
				PlayerPrefs.Save();
			}
		}
	}

	public void SetRememberMeInfo(int needToRemember)
	{
		// Not saved here; the value persists through a later PlayerPrefs.Save, such as the ones
		// elsewhere in this class, or when Unity saves on a normal quit.
		PlayerPrefs.SetInt( REMEMBER_USERINFO , needToRemember );
	}

	public int GetRememberMeInfo()
	{
		// PlayerPrefs.GetInt returns 0 when the key is absent.
		return PlayerPrefs.GetInt( REMEMBER_USERINFO );
	}

	/// <summary>
	/// Saves whatever pUserName and pPassword currently hold, so callers must set both first.
	/// </summary>
	public void SaveUserCredentials()
	{
		mStoredUserName = mUserName;
		PlayerPrefs.SetString( REM_USER_NAME, TripleDES.EncryptUnicode( mUserName, ProductConfig.pSecret ) );
		PlayerPrefs.SetString( REM_PASSWORD, TripleDES.EncryptUnicode( mPassword, ProductConfig.pSecret ) );
		PlayerPrefs.Save();
	}

	public void OpenURL(string urlLink)
	{
		Application.OpenURL(urlLink);
	}

	public void SaveCurrentChildName(string userID)
	{
		mChildID = userID;
		// For example, a parent email "parentA" and a userID "child7" are stored as
		// "parentA>child7".
		string lStr = mParentEmailID + ">" + userID;
		PlayerPrefs.SetString( REM_CHILD_NAME , lStr );
		PlayerPrefs.Save();
	}

	public string GetLastPlayedChildName()
	{
		string str = string.Empty;
		if( PlayerPrefs.HasKey( REM_CHILD_NAME ) )
		{
			str = PlayerPrefs.GetString( REM_CHILD_NAME );
		}

		// A missing key leaves str empty, so Split yields one element and the method returns
		// empty. A '>' inside either part gives three elements and also returns empty.
		string[] lSplits = str.Split('>');
		// The child is returned only for the parent whose mParentEmailID is current when this is
		// called.
		if(lSplits.Length == 2 && lSplits[0] == mParentEmailID)
		{
			return lSplits[1];
		}
		return string.Empty;
	}

	public void LoginChild(string parentToken, string childUserID, string locale, System.Object inUserData , GameObject messageObject)
	{
		mMessageObject = messageObject;
		GameSettings.pInstance.ShowLoadingGears( true );
		// inUserData must be the child's user ID string, because the LOGIN_CHILD branch casts it
		// to string and passes it on to the avatar request.
		WsWebService.LoginChild( parentToken, childUserID,locale, new WsServiceEventHandler( UIChildLoginServiceEventHandler ), inUserData );
	}

	public void SetGameCurrency(int amount, System.Object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.SetGameCurrency( amount, new WsServiceEventHandler( SetGameCurrencyServiceEventHandler ) , null);
	}

	public void RecoverPassword(string email, System.Object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.RecoverPassword(email, new WsServiceEventHandler(RecoverPasswordServiceEventHandler), null);
	}

	public void RegisterChild(string appName,string parentApiToken, string childName, int day, int month, int year, string gender, System.Object inUserData , GameObject messageObject)
	{
		mMessageObject = messageObject;
		GameSettings.pInstance.ShowLoadingGears( true );
		WsWebService.RegisterChild( appName, parentApiToken, childName, day,month,year, gender, new WsServiceEventHandler( UIAddChildOnRegisterDone ), null);
	}

	public void AuthenticateUser(string username, string password, System.Object inUserData ,GameObject messageObject)
	{
		mMessageObject = messageObject;
		GameSettings.pInstance.ShowLoadingGears( true );
		WsWebService.AuthenticateUser( username, password, new WsServiceEventHandler( UIRegisterServiceLoginEventHandler ), null );
	}

	public void RegisterParent( string appName, string email, string password, string childName, string culture, System.Object inUserData , GameObject messageObject)
	{
		mMessageObject = messageObject;
		GameSettings.pInstance.ShowLoadingGears( true );
		WsWebService.RegisterParent( appName, email, password, childName, culture, new WsServiceEventHandler( OnRegisterDone ), null);
	}

	/// <summary>
	/// The five arguments are packed into the list in the order type, event, progress, result, user
	/// data, and receivers must index them in that order. Only LOGIN_PARENT, LOGIN_GUEST and
	/// LOGOFF_PARENT with COMPLETE or ERROR are acted on; every other event is ignored.
	/// </summary>
	public void UiLoginServiceLoginEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData )
	{
		ArrayList lList = new ArrayList();
		lList.Add(inType);
		lList.Add(inEvent);
		lList.Add(inProgress);
		lList.Add(inObject);
		lList.Add(inUserData);

		if( inType == WsServiceType.LOGIN_PARENT )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
						GameSettings.pInstance.ShowLoadingGears( false );
						if( mMessageObject != null )
						{
							// The parent info is stored only when a receiver is set, because this
							// assignment sits inside the mMessageObject check.
							mParentInfo = (ParentLoginInfo)(inObject);
							if( mMessageObject != null )
							{
								mMessageObject.SendMessage( "OnServiceEvent_LoginParent_Complete", lList, SendMessageOptions.DontRequireReceiver );
							}
						}
						break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_LoginParent_Error", lList, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
		else if( inType == WsServiceType.LOGIN_GUEST )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					mParentInfo = (ParentLoginInfo)inObject;
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_LoginGuest_Complete" , lList, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_LoginGuest_Error" , lList, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
		else if( inType == WsServiceType.LOGOFF_PARENT )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_LogoffParent_Complete", lList, SendMessageOptions.DontRequireReceiver );
					}
					// On completion, GUI.enabled is turned back on only when the result is
					// non-null; the error branch always turns it back on.
					if(inObject != null)
						GUI.enabled = true;
					break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_LogoffParent_Error", lList, SendMessageOptions.DontRequireReceiver );
					}
					GUI.enabled = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// On a LOGIN_CHILD success with a non-empty token, the token goes into ProductConfig and
	/// WsWebService, and the avatar request carries the user ID back to this handler as user data.
	/// GET_AVATAR then either requests the user info or, when the avatar is null, creates a default
	/// one through SET_AVATAR, and that SET_AVATAR success fetches the avatar again.
	/// </summary>
	public void UIChildLoginServiceEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData )
	{
		if( inType == WsServiceType.LOGIN_CHILD )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					// The cast requires inUserData to be a string or null.
					string lUserID = (string)inUserData;
					if( inObject != null )
					{
						string loginToken = (string)inObject;
						// An empty token skips all the session setup but is still reported as
						// LoginChild_Complete with that empty string.
						if(loginToken != string.Empty)
						{
							ProductConfig.pToken = loginToken;
							WsWebService.SetToken(loginToken);
							WsWebService.GetAvatarByUserID(lUserID ,new WsServiceEventHandler(UIChildLoginServiceEventHandler), lUserID);

							CommonInventoryData.Init();
						}
							
						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_LoginChild_Complete", loginToken, SendMessageOptions.DontRequireReceiver );
						}
					}
					else
					{
						if( mMessageObject != null )
						{
							// A null result reaches receivers as LoginChild_Complete with an empty
							// string, so they tell failure apart by the empty payload.
							mMessageObject.SendMessage( "OnServiceEvent_LoginChild_Complete", string.Empty, SendMessageOptions.DontRequireReceiver );
						}
					}

					break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage("OnServiceEvent_LoginChild_Error" , null, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
		else if (inType == WsServiceType.GET_AVATAR)
		{
			if (inEvent == WsServiceEvent.COMPLETE)
			{
				if( inObject != null )
				{
					WsWebService.GetUserInfoByApiToken(new WsServiceEventHandler(UserInfo.WsGetEventHandler), null );
					// Resetting the flag makes Update send GetUserInfo_Complete once
					// UserInfo.pIsReady is true.
					mIsUpdatedUserInfo = false;

					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_GetAvatarByUserID_Complete", inObject, SendMessageOptions.DontRequireReceiver );
					}
				}
				else
				{
					AvatarData lAvatarData = AvatarData.CreateDefault();
					// The same user data is forwarded so that the SET_AVATAR branch can cast it to
					// the user ID.
					WsWebService.SetAvatarData(lAvatarData , new WsServiceEventHandler(UIChildLoginServiceEventHandler), inUserData);
				}
			}
			else if (inEvent == WsServiceEvent.ERROR)
		    {
				if( mMessageObject != null )
				{
					mMessageObject.SendMessage( "OnServiceEvent_GetAvatarByUserID_Error" , null, SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		else if (inType == WsServiceType.SET_AVATAR)
		{
			if (inEvent == WsServiceEvent.COMPLETE)
			{
				string lUserID = (string)inUserData;

				if( mMessageObject != null )
				{
					mMessageObject.SendMessage( "OnServiceEvent_SetAvatar_Complete", null, SendMessageOptions.DontRequireReceiver );
				}
				WsWebService.GetAvatarByUserID(lUserID, new WsServiceEventHandler(UIChildLoginServiceEventHandler), null);
			}
		}
	}

	/// <summary>
	/// Both COMPLETE branches send the same message, so a receiver can get RegisterParent_Complete
	/// with a null payload.
	/// </summary>
	public void OnRegisterDone( WsServiceType inType, WsServiceEvent inEvent, float inProgress ,System.Object inObject,System.Object inUserData )
	{
		if( inType == WsServiceType.REGISTER_PARENT )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( inObject != null )
					{
						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_RegisterParent_Complete", inObject, SendMessageOptions.DontRequireReceiver );
						}
					}
					else
					{
						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_RegisterParent_Complete", inObject, SendMessageOptions.DontRequireReceiver );
						}
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_RegisterParent_Error", inObject, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
	}

	public void UIRegisterServiceLoginEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData )
	{

		if( inType == WsServiceType.AUTHENTICATE_USER )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					// A COMPLETE with a null result hides the gears but sends no message at all.
					if( inObject != null )
					{
						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_AuthenticateUser_Complete", inObject, SendMessageOptions.DontRequireReceiver );
						}
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_AuthenticateUser_Error", inObject, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Handles both REGISTER_CHILD and ADD_CHILD; the list holds the result first and then the
	/// service type, so the receiver can tell which call finished.
	/// </summary>
	public void UIAddChildOnRegisterDone( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject,System.Object inUserData )
	{
		if(inType == WsServiceType.REGISTER_CHILD || inType == WsServiceType.ADD_CHILD)
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						ArrayList lList = new ArrayList();
						lList.Add(inObject);
						lList.Add(inType);

						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_RegisterChild_Complete", lList, SendMessageOptions.DontRequireReceiver );
						}
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					GameSettings.pInstance.ShowLoadingGears( false );
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_RegisterChild_Error" , null, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
	}

	public void RecoverPasswordServiceEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress ,System.Object inObject,System.Object inUserData )
	{
		if( inType == WsServiceType.FORGOT_PASSWORD )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					if( inObject != null )
					{
						if( mMessageObject != null )
						{
							mMessageObject.SendMessage( "OnServiceEvent_RecoverPassword_Complete", inObject, SendMessageOptions.DontRequireReceiver );
						}
					}
					else if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_RecoverPassword_Error", null, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_RecoverPassword_Error", null, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
	}

	void SetGameCurrencyServiceEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress ,System.Object inObject,System.Object inUserData )
	{
		// Progress and other non-final events return at once.
		if( inEvent != WsServiceEvent.COMPLETE && inEvent != WsServiceEvent.ERROR )
		{
			return;
		}

		if( inType == WsServiceType.SET_GAME_CURRENCY )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_SetGameCurrency_Complete", inObject, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					if( mMessageObject != null )
					{
						mMessageObject.SendMessage( "OnServiceEvent_SetGameCurrency_Error", inObject, SendMessageOptions.DontRequireReceiver );
					}
					break;
				}
			}
		}
	}

	public void SendAccountActivationReminder()
	{
		// Reads the stored pUserName and pPassword, so both must be set before this is called.
		WsWebService.SendAccountActivationReminder( pInstance.pUserName, pInstance.pPassword, new WsServiceEventHandler( OnSendActivationReminderEventHandler ), null );
	}

	public void OnSendActivationReminderEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData )
	{
		if( inType == WsServiceType.SEND_ACCOUNT_ACTIVATION_REMINDER )
		{
			switch( inEvent )
			{
				case WsServiceEvent.COMPLETE:
				{
					if( inObject != null )
					{
						UtDebug.Log("SEND_ACCOUNT_ACTIVATION_REMINDER   COMPLeted ");
						// The result must be a boxed int; any other type makes the cast throw
						// InvalidCastException.
						ActivationReminderResponse activationResult = (ActivationReminderResponse)((int)inObject);
						AnalyticAgent.LogEvent("Account Activation Reminder Successful", "Status:" + activationResult.ToString());
						UtDebug.LogWarning("***** ActivationReminderResponse : " + activationResult.ToString());
					}
					else
					{
						Debug.LogError("SEND_ACCOUNT_ACTIVATION_REMINDER   COMPLeted ......  inObject = NULL");
					}
					break;
				}
				case WsServiceEvent.ERROR:
				{
					AnalyticAgent.LogEvent("Error", "Account Activation Reminder:Failed");
					Debug.LogError("SEND_ACCOUNT_ACTIVATION_REMINDER   ERROR ...");
					break;
				}
			}
		}
	}

	public void ShowOkMessageDialog(string displayMsg, string okMsg, GameObject messageObject)
	{
		// Loads the PfUiGenericDB prefab from Resources and instantiates it. Its text, receiver,
		// OK message and button flags (false, false, true, false) are set, and the dialog is then
		// made exclusive with the game's mask texture.
		mGenericDB = (GameObject) Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
		mGenericDBScript = mGenericDB.GetComponent<UiGenericDB>();
		mGenericDBScript.SetText( displayMsg, false );
		mGenericDBScript._MessageObject = messageObject; 
		mGenericDBScript.SetButtonVisibility( false, false, true, false );
		mGenericDBScript._OKMessage = okMsg;
		UiInterface.SetExclusive( mGenericDBScript, GameSettings.pInstance._MaskTexture );
	}

	/// <summary>
	/// Destroys the most recently shown dialog. If exclusiveInterface is given, it becomes
	/// exclusive with the mask texture; otherwise exclusivity is cleared.
	/// </summary>
	public static void DestroyGenericDB( UiInterface exclusiveInterface )
	{
		Destroy( mGenericDB );
		if( exclusiveInterface != null )
		{
			UiInterface.SetExclusive( exclusiveInterface, GameSettings.pInstance._MaskTexture );
		}
		else
		{
			UiInterface.SetExclusive( null, null );
		}
	}

	void Update () {
		// Checked every frame, and the flag limits the notification to once per reset from the
		// GET_AVATAR branch. Because the flag starts false, a UserInfo that is already ready fires
		// the notification on the first frame.
		if( UserInfo.pIsReady && !mIsUpdatedUserInfo )
		{
			mIsUpdatedUserInfo = true;
			GameSettings.pInstance.ShowLoadingGears( false );

			if( mMessageObject != null )
			{
				mMessageObject.SendMessage( "OnServiceEvent_GetUserInfo_Complete", null, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
}
