/*
 * Lists a parent's children after parent login and logs the chosen child in. OnParentLogin fills
 * the menu with one "ChildItem_" entry per child, each carrying a ChildData, and preselects the
 * first. Picking an entry shows Play; Play stores the child's ID and name in LoginManager and
 * calls LoginChild with the parent API token. An unauthorized user with exactly one child skips
 * the list and goes straight through Play. A parent with an empty child list gets the NO_CHILD
 * state, visible through pNoChildError.
 */
using UnityEngine;

/// <summary>
/// Controls the lifetime of the Child Login Component.
/// </summary>
public class UiChildLogIn : UiInterface
{
    //------------------------------------------------------------------------------
	// Member Variables
	//------------------------------------------------------------------------------
	public UiTitle _UiTitle = null;
	
	private UiItem mBtnPlay;
	private UiItem mTxtPlay;
	
	/// <summary>
	/// Menu component on the same GameObject that holds the child entries.
	/// </summary>
	private UiChildLogInMenu mMenu = null;
	private enum ErrorType
	{
		NONE,
		NO_CHILD,
		MUST_UPGRADE,
		UPGRADE_RECOMMENDED
	};
	/// <summary>
	/// The child Play will log in; set by preselection, a click on an entry or SetSelectedItem.
	/// </summary>
	private ChildData mCurrentChildData = null;	
	/// <summary>
	/// Taken from the parent info in OnParentLogin and passed to LoginChild.
	/// </summary>
	private string mParentAPIKey = null;
	/// <summary>
	/// Reset to NONE at the start of each OnParentLogin.
	/// </summary>
	private ErrorType mError = ErrorType.NONE;

	//------------------------------------------------------------------------------
	public bool pNoChildError
	{
		get{return mError == ErrorType.NO_CHILD;}
	}
	
	//------------------------------------------------------------------------------
	public ChildData pCurrentChildData
	{
		set{mCurrentChildData = value;}
		get{return mCurrentChildData;}
	}
	
	//------------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		
		mBtnPlay = FindItem("BtnPlay");
		mTxtPlay = FindItem("TxtPlay");
		mMenu = GetComponent<UiChildLogInMenu>();
	}
	
	//--------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();		
		ObjRefManager.pInstance._UiChildLogIn = this;
		mBtnPlay.SetVisibility(false);
		mTxtPlay.SetVisibility(false);
	}

	//--------------------------------------------------------------------------
	public void OnParentLogin(ParentLoginInfo inParentInfo)
    {
        // The menu is fetched again in case this runs while mMenu is still null.
        if (mMenu == null)
        {
            mMenu = GetComponent<UiChildLogInMenu>();
        }
		mError = ErrorType.NONE;
		bool selectedMenuItem = false;		
		 
		// Old entries are removed so a repeated parent login does not list the children twice.
		mMenu.ClearItems();
		mParentAPIKey = ((UserLoginInfo)inParentInfo).ApiToken;
		
		if(inParentInfo.ChildList != null)
		{
			// For an unauthorized user with a single child, the form stays hidden and Play is
			// triggered in code, so the network check and LoginChild call run as if Play had been
			// clicked.
			if (LoginManager.pInstance._IsUnauthorizedUser && inParentInfo.ChildList.Length == 1)
			{
				UtDebug.Log(" UiChildLogin : UnauthorizedUser... directly  goto GAME MENU.");

				SetVisibility(false);				
				mCurrentChildData = new ChildData();
                mCurrentChildData._Info = inParentInfo.ChildList[0];
                ProcessClicked(mBtnPlay);
            }
            else
            {
				UtDebug.Log(" UiChildLogin : AUTHORIZED USer ...  child count = "+inParentInfo.ChildList.Length);

                SetVisibility(true);

                foreach (UserLoginInfo child in inParentInfo.ChildList)
                {
                    // Each entry is a copy of the template named by prefix plus user name, for
                    // example "ChildItem_Sam"; ProcessClicked and SetSelectedItem rely on that
                    // prefix.
                    UiItem childItem = DuplicateItem("TemplateName");
                    childItem.SetText(child.UserName);
                    childItem.SetName("ChildItem_" + child.UserName);
                    childItem.SetVisibility(true);
                    childItem.SetInteractive(true);
                    ChildData data = new ChildData();
                    data._Info = child;
                    childItem.SetUserData(data);
                    mMenu.AddItem(childItem);
					// If no child have been selected...by default 1st child should be selected.
                    if (!selectedMenuItem)
                    {
						mCurrentChildData = data;
						selectedMenuItem = true;
					}						
                }
				
				// Reached only when ChildList is an empty array; a null ChildList skips all of
				// this and sets no error.
				if (!selectedMenuItem)
				{							
					mError = ErrorType.NO_CHILD;
					SetDisabled(true);
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._NoChildExist.GetLocalizedString(), "OnDBClose", gameObject);
				}
			}
		}
	}
	
	//--------------------------------------------------------------------------
	public override void ProcessClicked(UiItem inItem)
	{
		string strItemName = inItem.GetName();
		
		if(strItemName.Contains("ChildItem_"))
		{	
			// The entry's user data is the ChildData attached in OnParentLogin.
			mCurrentChildData = (ChildData)inItem.GetUserData();
			mBtnPlay.SetVisibility(true);
			mTxtPlay.SetVisibility(true);
		}	
		else if(strItemName == "BtnPlay")
		{	
			// Check Network Availablity
            if (UtUtilities.IsConnectedToWWW() == true)
            {
			// With no current child, Play does nothing.
			if(mCurrentChildData != null)
			{
				// Input stays disabled until OnDBClose or the unauthorized error path enables it
				// again.
				SetDisabled(true);
				
				LoginManager.pInstance.pChildID = mCurrentChildData._Info.UserID;		
				mBtnPlay.SetVisibility(false);
				mTxtPlay.SetVisibility(false);
				LoginManager.pInstance.SaveCurrentChildName(mCurrentChildData._Info.UserName);
				
				LoginManager.pInstance.LoginChild(mParentAPIKey,
						mCurrentChildData._Info.UserID,LoginManager.pInstance.pLocale, 
						mCurrentChildData._Info.UserID, gameObject);
					
				MarkInputProcessed();
				UiRegister._FromPlayBtn = false;
			}
		}	
		else {
			UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(),
					LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
		}
		}	
		else if(strItemName =="BtnClose")
		{	
			// Closing sends the player back to the title's registration prompt.
			SetVisibility(false);
			_UiTitle.PromptRegistration(true,false);
			UiRegister._FromPlayBtn = false;
			mBtnPlay.SetVisibility(false);
			mTxtPlay.SetVisibility(false);
		}
	}
	
	//------------------------------------------------------------------------------
	/// <param name='childToken'> Child token</param>
	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{	
		
		// All branches make the screen interactive again; only the log text differs between
		// unauthorized and authorized users.
		if(!string.IsNullOrEmpty(childToken))
		{
			AnalyticAgent.LogEvent("Login Child Successful");
			
			if (LoginManager.pInstance._IsUnauthorizedUser)
			{
				UtDebug.Log("On LoginChild_Complete  :  Unauthorized User");
			    SetInteractive(true);
			}
			else
			{
				UtDebug.Log("On LoginChild_Complete  :  AUTHORIZED User");
				
				SetInteractive(true);
			}		
		}
		else
		{
			SetInteractive(true);
			Debug.LogError("WEB SERVICE CALL LoginChild reture NULL!!!");
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_LoginChild_Error()
	{
		UtDebug.LogError("WEB SERVICE CALL LoginChild FAILED!!!");
		// An authorized user is told, and the screen is enabled again when the dialog closes (OnDBClose).
		if (LoginManager.pInstance._IsUnauthorizedUser)
		{
			UtDebug.LogError("UnauthorizedUser : LoginChild FAILED!");
			// An unauthorized user is sent back to the register page and input is enabled at once.
			ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(true, true);
            SetInteractive(true);
			SetDisabled(false);
        }
		else
		{
			LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._Error.GetLocalizedString(), "OnDBClose", gameObject);
		}
    }
	
	//------------------------------------------------------------------------------
	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(this);
		SetDisabled(false);
	}
	
	//------------------------------------------------------------------------------
	public void SetSelectedItem(string s)
	{
		// Entries are looked up by the same "ChildItem_" prefix; an unknown name leaves the
		// selection unchanged.
		UiItem item = mMenu.FindItem("ChildItem_"+s);						
		
		if(item != null)
		{	
			mMenu.SetSelectedItem(item);
			mCurrentChildData = (ChildData)item.GetUserData();
		}
	}
	
	//------------------------------------------------------------------------------
	public override void SetVisibility(bool t)
	{
		// Showing claims exclusive input and hides Play until a child is picked, even though the
		// first child is already preselected.
		base.SetVisibility(t);
		if(t)
		{
			SetExclusive(this, GameSettings.pInstance._MaskTexture);
			mBtnPlay.SetVisibility(false);
			mTxtPlay.SetVisibility(false);		
			
		}
		else
		{			
			SetExclusive(null, null);			
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnEnable()
	{
	}
	
	//--------------------------------------------------------------------------
	public  void OnDisable()
	{
		// Exclusive input is released whenever this component is disabled.
		SetExclusive(null, null);
	}
	
	//------------------------------------------------------------------------------
	private void OnServiceEvent_GetAvatarByUserID_Complete(object inObject)
	{				
		// If the UiRegister is already up, then disable it here
		// to make sure that its still not enabled.
		if (ObjRefManager.pInstance._UiRegister.IsVisible())
		{
			ObjRefManager.pInstance._UiRegister.SetVisibility(false);
		}

		// The display name and ID are stored, and _WaitingForUserInfo is set before
		// InitUserBasedPersistanceData runs.
		AvatarData avatar = (AvatarData) inObject;

		// Name
		UserInfo.pDisplayName = avatar.DisplayName;
		UserInfo.pDisplayNameID = avatar.Id.Value;
		
		GameSettings.pInstance._WaitingForUserInfo = true;
		SetVisibility(false);	
		
		GameSettings.pInstance.InitUserBasedPersistanceData();
	}
}
