/*
 * Runs the parent register-and-login screen, where two tab buttons switch between a register page
 * and a login page. Clicks come in through ProcessClicked by item name, and register and login
 * requests go to LoginManager. Their results come back through the OnServiceEvent_ methods on this
 * object. Error dialogs are opened with OnDBClose as their callback, which closes the dialog and
 * re-enables the screen, so each path that disables the screen before a check relies on it. A
 * successful registration saves credentials and logs in at once, and a successful login notifies
 * the child login screen.
 */
using UnityEngine;

public class UiRegister : UiInterface
{
	/// <summary>
	/// Public, but Awake overwrites it with the item named BtnRememberMe; its up state means
	/// credentials are saved on login.
	/// </summary>
	public UiToggleButton mBtnRememberMe;
	
	private UiItem	 mTxtEmail;
	private UiItem	 mTxtPassword;
	private UiItem	 mTxtPlayerFirstName;
	private UiItem	 mRegisterTab;
	private UiItem	 mLoginTab;
	private UiItem	 mRegisterPage;
	private UiItem	 mLoginPage;
	private UiItem	 mBtnRegister;
	private	UiInterface	mMasterUI;
	
	private static ParentLoginInfo mParentInfo;
	
	/// <summary>
	/// Hold the remembered credentials decrypted in SetVisibility, used only to prefill the login
	/// fields; null results become empty strings.
	/// </summary>
	private static string mUserName = "";
	private static string mPassword = "";
	/// <summary>
	/// Cleared whenever the screen is shown and after a successful login passes the parent info on.
	/// </summary>
	public static bool _FromPlayBtn = false;
	
	private UiEditBox mTxtEmailLogin;
	private UiEditBox mTxtPasswordLogin;
	
	public override void Awake()
	{
		base.Awake();
		
		mTxtEmail					= FindItem("TxtEditParentEmail");
		mTxtPassword				= FindItem("TxtEditPassword");
		mTxtPlayerFirstName			= FindItem("TxtEditPlayerName");
		mRegisterTab				= FindItem("BtnRegisterTab");
		mLoginTab					= FindItem("BtnLoginTab");		
		mRegisterPage				= FindItem("RegisterPage");
		mLoginPage					= FindItem("LoginPage");
		mBtnRegister				= FindItem("BtnRegister");
		mTxtEmailLogin				= (UiEditBox)FindItem("TxtEditEmailLogin");
		mTxtPasswordLogin			= (UiEditBox)FindItem("TxtEditPasswordLogin");
		mBtnRememberMe				= (UiToggleButton)FindItem("BtnRememberMe");
		
		// Login passwords are capped at 20 characters; no cap is set on the register password
		// field here.
		mTxtPasswordLogin.SetMaxNumCharacters(20);
	}
	
	/// <summary>
	/// Clears only the three register fields; the login fields keep their text.
	/// </summary>
	public void Reset ()
	{
		if (mTxtEmail != null)
		{
			((UiEditBox)mTxtEmail).SetText(string.Empty);
		}
		if(mTxtPassword != null)
		{
			((UiEditBox)mTxtPassword).SetText(string.Empty);
		}
		if(mTxtPlayerFirstName != null)
		{
			((UiEditBox)mTxtPlayerFirstName).SetText(string.Empty);
		}
	}
	
	public override void ProcessClicked( UiItem inItem )
	{
		base.ProcessClicked(inItem);
		
		string inName = inItem.GetName();

		// Closing gives control back to the screen set with SetMasterDB, once only, since the
		// reference is then dropped; without one the title screen is shown again.
		if (inName == "BtnClose")
		{
			SetVisibility(false);
			
			if(mMasterUI != null)
			{
				mMasterUI.enabled = true;
				mMasterUI.Show(true);
				mMasterUI = null;
			}
			else
			{
				ObjRefManager.pInstance._UiTitle.Show(true);
				ObjRefManager.pInstance._UiTitle.enabled = true;
			}
			// Reset the mLoginTab button
			mLoginTab.SetDisabled(false);
		}
		else if (inName == "BtnRegister")
		{
			if(UtUtilities.IsConnectedToWWW())
			{
				// Disabled before validation so the screen takes no input while a dialog is up;
				// OnDBClose re-enables it.
				SetDisabled(true);
				
				if (UtUtilities.IsValidEmail(mTxtEmail.GetText()) == false)
				{
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidEmail.GetLocalizedString(), "OnDBClose", gameObject);
					
					return;
				}
				
				string inEmail		= mTxtEmail.GetText();
				string inPassword	= mTxtPassword.GetText();
				string inPlayerName	= mTxtPlayerFirstName.GetText();
				
				// The name must be a single word: Update trims outer spaces every frame, so a name
				// of two words separated by a space splits into two parts and is rejected, as is
				// an empty name.
				string[] aNameList	= inPlayerName.Split(new char[]{' '});
				if (string.IsNullOrEmpty(inPlayerName) == true || aNameList.Length > 1)
				{
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidPlayerName.GetLocalizedString(), "OnDBClose", gameObject);
					return;
				}
				
				// Passwords shorter than 6 characters are rejected before any request is sent.
				if (inPassword == null || inPassword.Length < 6)
				{
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidPasswordLength.GetLocalizedString(), "OnDBClose", gameObject);
					
					return;
				}
				
				// The result arrives in OnServiceEvent_RegisterParent_Complete, or through the
				// error callback, which forwards null to it.
				LoginManager.pInstance.RegisterParent( LoginManager.pInstance.pProductName, inEmail, inPassword, 
					inPlayerName, LoginManager.pInstance.pLocale, null, this.gameObject );
			}
			else
			{
				UtUtilities.Alert( LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
					LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString() );
			}
		}
			
		else if (inName == "TxtRememberMe")
		{
			// Lets the label toggle the remember-me button as if the button itself were clicked.
			mBtnRememberMe.SetStateUp( !mBtnRememberMe.IsUp() );
		}
		else if (inName == "BtnWhyRegister" || inName == "TxtWhyRegister")
		{			
			AnalyticAgent.LogEvent( "Help Selected", "Location:Why Register Screen" );
			LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._WhyRegister.GetLocalizedString(), "OnDBClose", this.gameObject);
		}
		else if (inName == "BtnRegisterTab")
		{
			// The active tab is made non-interactive and its page shown, so only the other tab can
			// be clicked; SetRegisterPageVisible reuses this branch.
			inItem.SetInteractive(false);
			mLoginTab.SetInteractive(true);
			((UiToggleButton)mRegisterTab).SetStateUp(true);
			((UiToggleButton)mLoginTab).SetStateUp(false);
			
			mRegisterPage.SetVisibility(true);
			mLoginPage.SetVisibility(false);
		}
		else if (inName == "BtnLoginTab")
		{
			inItem.SetInteractive(false);
			mRegisterTab.SetInteractive(true);
			((UiToggleButton)mRegisterTab).SetStateUp(false);
			((UiToggleButton)mLoginTab).SetStateUp(true);
			mLoginPage.SetVisibility(true);
			mRegisterPage.SetVisibility(false);
		}
		else if (inName == "BtnGuest")
		{
			AnalyticAgent.LogEvent( "PlayAsGuest Clicked" );
			
			// Clears any user data and stops waiting for user info so the game can start without
			// an account.
			UiTitle.ResetUserInfo();
			GameSettings.pInstance.InitUserBasedPersistanceData();
			GameSettings.pInstance._WaitingForUserInfo = false;

			// How many times the user decides to play as guest
			int aCount = PlayerPrefs.GetInt("PLAYED_AS_GUEST", 0);
			// The counter goes from 0, 1 or 2 to 1, 2 or 3 on each guest play; when it already
			// reads 3 or more it resets to 1 and the register page is shown, and a stored -1
			// becomes 1. In every case the game then starts.
			if(aCount != -1)
			{
				if(aCount <= 2)
				{
					aCount++;
					PlayerPrefs.SetInt("PLAYED_AS_GUEST", aCount);
				}
				else if(aCount >= 3)
				{
					PlayerPrefs.SetInt("PLAYED_AS_GUEST", 1);
					mRegisterPage.SetVisibility(true);
					mLoginPage.SetVisibility(false);
				}	
			}
			else if(aCount == -1)
			{
				PlayerPrefs.SetInt("PLAYED_AS_GUEST", 1);
			}			

			PlayGame();
		}
		else if (inName == "BtnLogin")
		{
			if(UtUtilities.IsConnectedToWWW())
			{
				// The typed credentials go to LoginManager first, since the remember-me choice
				// then saves or deletes them from there.
				if( UtUtilities.IsValidEmail(mTxtEmailLogin.GetText()) )	
				{
					LoginManager.pInstance.pUserName = mTxtEmailLogin.GetText();
					LoginManager.pInstance.pPassword = mTxtPasswordLogin.GetText();
					
					if( mBtnRememberMe.IsUp() )
					{
						LoginManager.pInstance.SaveUserCredentials();
					}
					else
					{
						LoginManager.pInstance.DeleteUserCredentials(true);
					}
					
					SetDisabled(true);
					// Shows the loading cursor while the request is pending; the result arrives in
					// OnServiceEvent_LoginParent_Complete or OnServiceEvent_LoginParent_Error.
					UiCursorManager.SetCursor("Loading", true);
					LoginParent( LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword );
				}
				else
				{
					// Disabled here too, so the OK dialog's OnDBClose callback is what restores
					// input.
					SetDisabled(true);
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidEmail.GetLocalizedString(), "OnDBClose", this.gameObject);
				}
			}
			else
			{
				UtUtilities.Alert( LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
					LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString() );
			}
		}
	}
	
	public override void Update()
	{	
		base.Update();
		
		// Trimming every frame keeps outer spaces out of the name, so the one-word check in the
		// register click sees only inner spaces.
		mTxtPlayerFirstName.SetText(mTxtPlayerFirstName.GetText().Trim());
		
		// Register stays disabled until email, password and name are all non-empty; their validity
		// is checked only on click.
		if( (mTxtEmail.GetText() 			!= string.Empty) && 
			(mTxtPassword.GetText() 		!= string.Empty) && 
			(mTxtPlayerFirstName.GetText() 	!= string.Empty) )
		{
			mBtnRegister.SetDisabled(false);
		}
		else
		{
			mBtnRegister.SetDisabled(true);
		}
	}
	
	// Login
	
	public void LoginParent( string userName, string password)
	{
		// The OnServiceEvent_LoginParent_ methods on this object handle the result.
		LoginManager.pInstance.LoginParent(userName, password, 
			string.Empty, LoginManager.pInstance.pLocale, null, this.gameObject);
	}
	
	public void OnServiceEvent_RegisterParent_Error()
	{
		// Errors are handled as a null result, which re-enables the screen.
		OnServiceEvent_RegisterParent_Complete(null);
	}

	public void OnServiceEvent_RegisterParent_Complete(object inObject)
	{
		if (inObject == null)
		{
			SetDisabled(false);
			Debug.LogError("======= Problem Problem Problem ============");
		}
		else
		{
			RegistrationResult result = (RegistrationResult)inObject;
			if (result.Status == MembershipUserStatus.Success)
			{
				AnalyticAgent.LogEvent("Register Parent Successful" );
				UtDebug.LogError("@@@@@@@@@ Parent Registration Completer Successfully !!!");
			
				SetDisabled(false);
				
				// The register fields become the saved credentials, and a per-user PlayerPrefs key
				// made of the email plus REG_PARENT is set to 1.
				LoginManager.pInstance.pUserName = mTxtEmail.GetText();
				LoginManager.pInstance.pPassword = mTxtPassword.GetText();
				LoginManager.pInstance.SaveUserCredentials();

				// Set the Registration Reward flag here as the user already watched the reward and it has worked successfully.
				PlayerPrefs.SetInt( LoginManager.pInstance.pUserName+"REG_PARENT", 1);
				UtDebug.Log( "SET REG REWARD : key = " + LoginManager.pInstance.pUserName+"REG_PARENT" + ",   value = "
					+ PlayerPrefs.GetInt(LoginManager.pInstance.pUserName+"REG_PARENT", 1) );
				
				OnRegisterChildCompleted();
			}
			else
			{	
				AnalyticAgent.LogEvent("Error", "Register Parent:" + result.Status);
				// Each failure shows its own message. A duplicate email instead authenticates the
				// typed email and password, answered in OnServiceEvent_AuthenticateUser_Complete,
				// so the existing account can be logged into.
				switch (result.Status)
				{
				case MembershipUserStatus.InvalidUserName:

					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidUserName.GetLocalizedString(), "OnDBClose", this.gameObject);
					
					break;
				
				case MembershipUserStatus.InvalidPassword:

					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidPassword.GetLocalizedString(), "OnDBClose", this.gameObject);
					
					break;
				
				case MembershipUserStatus.InvalidEmail:

					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidEmail.GetLocalizedString(), "OnDBClose", this.gameObject);
					
					break;
				
				case MembershipUserStatus.DuplicateUserName:

					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._DuplicateUserName.GetLocalizedString(), "OnDBClose", this.gameObject);
					
					break;
				
				case MembershipUserStatus.DuplicateEmail:
					if ( UtUtilities.IsConnectedToWWW() )
					{
						LoginManager.pInstance.AuthenticateUser(mTxtEmail.GetText(), mTxtPassword.GetText(), null, this.gameObject);
					}
					else
					{
						UtUtilities.Alert( LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
							LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString() );
					}
					
					break;
				
				default:

					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._Error.GetLocalizedString(), "OnDBClose", this.gameObject);
					
					break;
				}
			}		
		}
	}
	
	/// <summary>
	/// Closes any open dialog and logs in with the credentials just saved, but only when online.
	/// </summary>
	private void OnRegisterChildCompleted()
	{		
		LoginManager.DestroyGenericDB(this);
		
		if ( UtUtilities.IsConnectedToWWW() )
		{	
			LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword);
		}
	}
	
	public void OnServiceEvent_LoginParent_Complete(object inObject)
	{
		// Reads the outcome from LoginManager.pParentInfo, not from inObject; a null there means
		// the call returned nothing, so input is restored.
		if(LoginManager.pInstance.pParentInfo != null)
		{
			UtDebug.LogWarning("******  LoginParent status = " + LoginManager.pInstance.pParentInfo.LoginStatus );
			if(LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
			{
				AnalyticAgent.LogEvent( "Login Parent Successful" );
				// A missing UnAuthorized or SendActivationReminder value counts as false.
				bool isUnauthorizedUser = LoginManager.pInstance.pParentInfo.UnAuthorized.HasValue ? LoginManager.pInstance.pParentInfo.UnAuthorized.Value : false;
				LoginManager.pInstance._IsUnauthorizedUser = isUnauthorizedUser;
				
				bool sendReminder = LoginManager.pInstance.pParentInfo.SendActivationReminder.HasValue ? LoginManager.pInstance.pParentInfo.SendActivationReminder.Value : false;
				// Check if this is an unauthorized user and account activation reminder has been set to true.
				// NOTE: value for SendActivationReminder should only be set to true if the unauthorized user is allowed to log in.
				if( LoginManager.pInstance._IsUnauthorizedUser && sendReminder )
				{
					LoginManager.pInstance.SendAccountActivationReminder();
				}
				
				ProcessSuccessfulLogin();
			}
			else
			{
				AnalyticAgent.LogEvent( "Error", "Login Parent:" + LoginManager.pInstance.pParentInfo.LoginStatus.ToString() );
				switch (LoginManager.pInstance.pParentInfo.LoginStatus)
				{
				// Each handled failure clears login state and stored credentials and reloads pair
				// data through ResetLoginInfo, then shows its message; other statuses only log the
				// analytics event.
				case MembershipUserStatus.InvalidUserName:
				case MembershipUserStatus.InvalidPassword:
					{
						ResetLoginInfo();
						LoginManager.pInstance.DeleteUserCredentials(false);
						
						LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._ParentLoginFailed.GetLocalizedString(), "OnDBClose", this.gameObject);
						
						break;
					}
				
				case MembershipUserStatus.ProviderError:
					{
						ResetLoginInfo();
						LoginManager.pInstance.DeleteUserCredentials(false);

						LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._ProviderError.GetLocalizedString(), "OnDBClose", this.gameObject);
					}
					break;
				
				case MembershipUserStatus.AccountDeleted:	// error case: 8
					{
						ResetLoginInfo();
						LoginManager.pInstance.DeleteUserCredentials(false);
	
						LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._AccountDeletedMsg.GetLocalizedString(), "OnDBClose", this.gameObject);
					}
					break;
				}
			}
		}
		else
		{
			SetInteractive(true);
			Debug.LogError("WEB SERVICE CALL LoginParent reture NULL!!!");
		}
	}
	
	//called this function when the login is verified on the server
	public void ProcessSuccessfulLogin()
	{
		// Clears the guest-play state now that a parent is logged in.
		LoginManager.pInstance._IsPlayAsGuestChecked = false;
		LoginManager.pInstance._PlayAsGuestCount = 0;
		
		// close the UiRegister if successfully logged in.
		if(!LoginManager.pInstance._IsUnauthorizedUser)
		{
			// Unauthorized users keep the screen open.
			SetVisibility(false);
		}
		
		if(ObjRefManager.pInstance._UiChildLogIn != null)
		{
			if (_FromPlayBtn)
			{
				_FromPlayBtn = false;
				ObjRefManager.pInstance._UiChildLogIn.OnParentLogin( LoginManager.pInstance.pParentInfo);
			}
			else
			{
				ObjRefManager.pInstance._UiChildLogIn.OnParentLogin( LoginManager.pInstance.pParentInfo );
			}
		}
		
		// Input is restored only while this component is enabled.
		if( enabled )
		{
			OnParentLogIn();
		}
	}
	
	public void OnServiceEvent_LoginParent_Error(object inObject)
	{		
		// Works on the instance registered in ObjRefManager: restores its input, then enables and
		// shows it and switches it to the login tab. After that, this screen is made visible and
		// interactive.
		if( (ObjRefManager.pInstance._UiRegister != null) && 
			(ObjRefManager.pInstance._UiRegister.enabled == true) )
		{
			ObjRefManager.pInstance._UiRegister.OnParentLogIn();
			ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(true, false);
		}
		
		SetVisibility(true);
		SetInteractive(true);
	}	
	
	public void OnServiceEvent_AuthenticateUser_Complete(object inObject)
	{
		// True logs in with the typed email and password; false shows the duplicate email message.
		bool doesUserExist = (bool)inObject;
		
		if (!doesUserExist)
		{
			LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._DuplicateEmail.GetLocalizedString(), "OnDBClose", this.gameObject);
		}
		else
		{
			LoginManager.pInstance.pUserName = mTxtEmail.GetText();
			LoginManager.pInstance.pPassword = mTxtPassword.GetText();
			
			LoginParent(mTxtEmail.GetText(), mTxtPassword.GetText());
		}
	}
	
	public void OnServiceEvent_AuthenticateUser_Error(object inObject)
	{
		UnityEngine.Debug.LogError("Login Failed !!!");
		
		// The screen takes input again, so the user can retry or close it.
		SetInteractive(true);
		SetDisabled(false);
	}
	
	/// <summary>
	/// Forgets the parent info and credentials, then reloads the pair data with
	/// GameSettings.PairDataLoaded as the handler.
	/// </summary>
	public void ResetLoginInfo()
	{
		LoginManager.pInstance._IsUnauthorizedUser = false;
		LoginManager.pInstance.pParentInfo = null;
		LoginManager.pInstance.DeleteUserCredentials(true);
		
		PairData.Load( GameSettings.pInstance._PairDataID, new PairDataEventHandler(GameSettings.pInstance.PairDataLoaded), null);
	}
	
	public void OnDBClose()
	{
		// Callback for OK dialogs opened on this screen: removes the dialog and re-enables input
		// that was disabled before it opened.
		LoginManager.DestroyGenericDB(this);
		
		SetDisabled(false);
	}

	// Public Methods ==========================================================
	public void SetMasterDB(UiInterface master)
	{
		// Kept until BtnClose, which then shows and enables this screen instead of the title
		// screen.
		mMasterUI = master;
	}
	
	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		
		if ( t == true )
		{
			// Showing makes this screen exclusive with the mask texture and prefills the login
			// page from saved credentials when REM_USER_NAME exists; otherwise it clears the
			// register email and password and turns remember-me off.
			UiInterface.SetExclusive(this, GameSettings.pInstance._MaskTexture);
			_FromPlayBtn = false;
			
			if( PlayerPrefs.HasKey("REM_USER_NAME" ) )
			{
				// Both stored values are decrypted with the product secret.
				mUserName = TripleDES.DecryptUnicode( PlayerPrefs.GetString("REM_USER_NAME"), ProductConfig.pSecret);
				mPassword = TripleDES.DecryptUnicode( PlayerPrefs.GetString("REM_PASSWORD"), ProductConfig.pSecret);
			
				if(mUserName == null)
				{
					mUserName = string.Empty;
				}
				if(mPassword == null)
				{
					mPassword = string.Empty;
				}
				
				mTxtEmailLogin.SetText(mUserName);
				mTxtPasswordLogin.SetText(mPassword);
				
				mBtnRememberMe.SetStateUp(true);
			}	
			else
			{
				mTxtEmail.SetText(string.Empty);
				mTxtPassword.SetText(string.Empty);
				
				mBtnRememberMe.SetStateUp(false);
			}
            SetDisabled( false );
		}
		else
		{
			// Hiding clears the register fields and releases exclusivity, as OnDisable also does.
			ClearAllText();
			UiInterface.SetExclusive( null, null );
		}
	}
	
	public void SetRegisterPageVisible(bool t, bool showRegister)
	{
		// Sets enabled and visibility together, then reuses the tab click handling to pick the
		// page, with showRegister true choosing register.
		enabled = t;
		SetVisibility(t);
		
		if( showRegister == true )
		{
			ProcessClicked(mRegisterTab);
		}
		else
		{
			ProcessClicked(mLoginTab);
		}
	}
	
	public void OnDisable()
	{
		ClearAllText();
		UiInterface.SetExclusive( null, null );
	}
	
	public void ClearAllText()
	{
		mTxtEmail.SetText(string.Empty);
		mTxtPassword.SetText(string.Empty);
		mTxtPlayerFirstName.SetText(string.Empty);
	}
	
	public void OnParentLogIn()
	{
		SetInteractive(true);
	}
	
	private void PlayGame()
	{
		// Hides this screen before the title screen starts the game.
		SetVisibility(false);
		ObjRefManager.pInstance._UiTitle.PlayGame();
	}
}
