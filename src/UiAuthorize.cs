/*
 * Asks for the parent's password before the add-child form opens. Submit sends the typed password
 * and LoginManager's stored user name to AuthenticateUser. A true reply hides this form and calls
 * UiAddChild.Enable with the parent API token, and a false reply shows an invalid-password dialog.
 * Close returns to the parents screen.
 */
using UnityEngine;

/// <summary>
/// Displays the password - authorization form
/// </summary>
public class UiAuthorize : UiInterface 
{
	private UiItem mTxtPassword;
	public int _PasswordMaxCharCount = 20;
	
	//------------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		mTxtPassword = FindItem("TxtAuthorize");
	}
	
	//------------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
		((UiEditBox)mTxtPassword).SetMaxNumCharacters(_PasswordMaxCharCount);
		ObjRefManager.pInstance._UiAuthorize = this;
	}
	
	//------------------------------------------------------------------------------
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		
		string strItemName = inItem.GetName();
		
		if(strItemName == "BtnSubmit")
		{
			// Check Network Availablity
			if (UtUtilities.IsConnectedToWWW() == true)
			{
				// An empty password is ignored with no message.
				if(string.IsNullOrEmpty(mTxtPassword.GetText()))
					return;
				LoginManager.pInstance.AuthenticateUser(LoginManager.pInstance.pUserName, mTxtPassword.GetText(), null, gameObject);
			}
			else
			{
				UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(),
							LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
		}
		else if(strItemName == "BtnClose")
		{
            // Closing enables input again, disables this component and releases the exclusive mask
            // before the parents screen is shown.
            SetDisabled(false);
		    enabled = false;
			SetExclusive(null, null);
			SetVisibility(false);
			ObjRefManager.pInstance._UiParents.SetVisibility(true);
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_AuthenticateUser_Complete(object inObject)
	{
		// The reply is cast directly to bool, so it must be a boxed bool.
		bool valid = (bool) inObject;
		if(!valid)
		{
			LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidPassword.GetLocalizedString(), "OnDBClose", gameObject);
		}
		else if(ObjRefManager.pInstance._UiAddChild != null)
		{
			SetExclusive(null, null);
			SetInteractive(true);
			SetVisibility(false);
			// The parent info is cast to UserLoginInfo to read its ApiToken; passing false makes
			// Enable load the existing child names.
			ObjRefManager.pInstance._UiAddChild.Enable(((UserLoginInfo)LoginManager.pInstance.pParentInfo).ApiToken, false);
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_AuthenticateUser_Error(object inObject)
	{
		// On a service error the form only becomes interactive again; it stays open so the
		// password can be retried.
		SetExclusive(null, null);
		SetInteractive(true);
	}
	
	//------------------------------------------------------------------------------
	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(this);
		SetDisabled(false);
	}
	
	//------------------------------------------------------------------------------
	public void OnEnable()
	{		
		// The password is cleared both here and on each show, so an earlier entry never remains.
		mTxtPassword.SetText(string.Empty);
	}
	
	//------------------------------------------------------------------------------
	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if(t)
		{
			mTxtPassword.SetText(string.Empty);
		}
	}
}
