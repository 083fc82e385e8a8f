/*
 * Shows the form a parent uses to add a child: a one-word name, a girl/boy toggle pair and a birth
 * date chosen from year, month and day scroll menus. UiAuthorize opens it through Enable, which
 * stores the parent API key and loads the names of existing children. The BtnAddPlayer click
 * checks the name and the child count, then calls LoginManager.RegisterChild. A successful reply
 * logs the parent in again, and the parent login reply hides the form and shows the parents
 * screen. While a request or dialog is pending, SetDisabled keeps input blocked until OnDBClose or
 * a reply handler enables it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Displays the registration form
/// </summary>
public class UiAddChild : UiInterface
{
	//------------------------------------------------------------------------------
	// Member Variables
	//------------------------------------------------------------------------------
	private UiItem mTxtChildName;
	/// <summary>
	/// Each date text shows its menu's _DefaultText until a value is picked, and comparing against
	/// that text is how the code tells whether a date part is still unset.
	/// </summary>
	private UiItem mTxtDay;
	private UiItem mTxtMonth;
	private UiItem mTxtYear;
	
	/// <summary>
	/// Girl and boy act as a pair, with one set up and the other not; the gender sent to the
	/// service is read only from mBtnGirl.IsUp().
	/// </summary>
	private UiToggleButton mBtnGirl;
	private UiToggleButton mBtnBoy;
	private UiToggleButton mBtnSync;

	private UiYearMenu mYearMenu;	
	private UiMonthMenu mMonthMenu;
	private UiDateMenu mDateMenu;
	
	/// <summary>
	/// One template item is passed for all three menus when a DateMenu is built.
	/// </summary>
	private UiItem mTemplateItem;
	
	/// <summary>
	/// These backgrounds are shown and hidden together with their menus in ToggleDOBMenu.
	/// </summary>
	private UiItem mYearMenuBG;
	private UiItem mMonthMenuBG;
	private UiItem mDayMenuBG;
	
	/// <summary>
	/// Set by Enable and passed unchanged to RegisterChild.
	/// </summary>
	private string mApiKey = string.Empty;

	private DateMenu mDOBMenu = null;
	/// <summary>
	/// Null until Enable runs. Holds existing child names plus each child added successfully in
	/// this session, and is used for the duplicate-name check and the count limit.
	/// </summary>
	private List<string> mChildLst = null;
	/// <summary>
	/// Checked both in Enable and again on submit, because mChildLst grows after each successful
	/// registration.
	/// </summary>
	public int _MaxNumChild = 6;
	public int _MaxNameChar = 16;
	 
	/// <summary>
	/// Set on a successful registration and read by the LoginParent reply to decide whether list[3]
	/// replaces the parent info.
	/// </summary>
	private bool mIsChildAdded = false;
	
	//------------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		mTxtChildName= 	FindItem("TxtChildName");
		mTxtDay 	= 	FindItem("TxtDay");
		mTxtMonth 	= 	FindItem("TxtMonth");
		mTxtYear 	= 	FindItem("TxtYear");
		mBtnGirl 	= 	(UiToggleButton)FindItem("BtnGirl");
		mBtnBoy 	= 	(UiToggleButton)FindItem("BtnBoy");
		mBtnSync 	= 	(UiToggleButton)FindItem("BtnSync");
		
		// Set Max Name Characters.
		((UiEditBox)mTxtChildName).SetMaxNumCharacters(_MaxNameChar);
		
		// Girl is the default gender; ClearAllText restores the same state.
		mBtnSync.SetStateUp(false);
		mBtnGirl.SetStateUp(true);
		mBtnBoy.SetStateUp(false);
		
		mTemplateItem = FindItem("TemplateName");
		mYearMenuBG = FindItem("AniYearDrop");
		mMonthMenuBG = FindItem("AniMonthDrop");
		mDayMenuBG = FindItem("AniDayDrop");
	}
	
	//------------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
		// Registers this form so UiAuthorize can reach it through ObjRefManager to call Enable.
		ObjRefManager.pInstance._UiAddChild = this;
		
		mYearMenu = GetComponent<UiYearMenu>();
		mMonthMenu = GetComponent<UiMonthMenu>();
		mDateMenu = GetComponent<UiDateMenu>();
		
		// Built in Start because the three menus are fetched from this GameObject only here;
		// ClearAllText builds a fresh one to reset the selections.
		mDOBMenu = new DateMenu(this, mYearMenu, mMonthMenu, mDateMenu, mTemplateItem, mTemplateItem, mTemplateItem, mYearMenu._NumOfYears); 
		
		mYearMenu.SetVisibility(false);
		mMonthMenu.SetVisibility(false);
		mDateMenu.SetVisibility(false);	
		
		// The date texts start out showing the placeholder text rather than a date.
		mTxtDay.SetText(mDateMenu._DefaultText._Text);
		mTxtMonth.SetText(mMonthMenu._DefaultText._Text);
		mTxtYear.SetText(mYearMenu._DefaultText._Text);
	}
	
	/// <summary>
	/// Showing the form resets the date texts to placeholders and empties the name. The null checks
	/// cover a call made before Start has fetched the menus. Hiding clears through ClearAllText and
	/// releases the exclusive mask.
	/// </summary>
	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if(t)
		{
		    if(mDateMenu != null)
		    {
				mTxtDay.SetText(mDateMenu._DefaultText._Text);
		    }
		    if(mMonthMenu != null)
		    {
				mTxtMonth.SetText(mMonthMenu._DefaultText._Text);
		    }
		    if(mYearMenu != null)
		    {
				mTxtYear.SetText(mYearMenu._DefaultText._Text);
		    }
			if((mTxtChildName != null))
			{
				mTxtChildName.SetText(string.Empty);
		    }
		}
		else
		{
			// Clear Text.
			ClearAllText();
			SetExclusive(null, null);
		}
	}
	
	//------------------------------------------------------------------------------
	public void Enable(string inApiKey, bool inNewUser)
	{
		// The form claims exclusive input with the mask texture before it becomes visible.
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
		SetVisibility(true);
        mApiKey = inApiKey;
		SetDisabled(false);
		// The list is rebuilt on every call; for a new user it stays empty, so only the count
		// limit can stop a first registration.
		mChildLst = new List<string>();
		if(!inNewUser && LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.ChildList != null )
		{
			foreach(UserLoginInfo userInfo in LoginManager.pInstance.pParentInfo.ChildList)
			{
				mChildLst.Add(userInfo.UserName);
			}
		}
		// With _MaxNumChild 6 and six existing children, the error dialog appears at once, and a
		// later submit shows it again instead of registering.
		if(mChildLst.Count >= _MaxNumChild)
		{
			LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._NumChildError.GetLocalizedString(), "OnDBClose", gameObject);
		}
	}
	
	//------------------------------------------------------------------------------
	public void UpdateDate()
	{
		// Runs only once both year and month have been chosen. A day still showing its placeholder
		// counts as 1; for example, year 2015, month 2 and an unset day pass 2015, 2, 1.
		if(!mTxtYear.GetText().Equals(mYearMenu._DefaultText._Text) && !mTxtMonth.GetText().Equals(mMonthMenu._DefaultText._Text))
		{
			// The year comes from the year menu's selected item and the month from the month
			// menu's index through GetCurrentMonth, not from the text fields.
			int year = int.Parse(mYearMenu.GetSelectedItem().GetText());
			int month = mMonthMenu.GetCurrentMonth();
			int dat = mTxtDay.GetText().Equals(mDateMenu._DefaultText._Text)?1:int.Parse(mTxtDay.GetText());
			
			mDOBMenu.OnDateChange(year,month,dat);
			// After OnDateChange the day text is copied from the day menu's selected item, so it
			// shows whatever day DateMenu now has selected.
			mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
		}		
	}
	
	//------------------------------------------------------------------------------
	public override void ProcessClicked(UiItem inItem)
	{	
		// Clicks that arrive while any date menu is being dragged are dropped, so scrolling a list
		// does not also select an entry or close the menus.
		if(mMonthMenu.IsDragging() || mDateMenu.IsDragging() || mYearMenu.IsDragging())
			return;
		
		base.ProcessClicked(inItem);
		
		string name = inItem.GetName();
		
		// Closing returns control to the parents screen and enables it again.
		if(name == "BtnClose")
		{
			SetVisibility(false);
			ToggleDOBMenu("CLOSE_ALL_MENU");
			ObjRefManager.pInstance._UiParents.SetVisibility(true);
			ObjRefManager.pInstance._UiParents.enabled = true;
		}
		
		else if(inItem == mBtnGirl || inItem.GetName() == "TxtGirl")
		{
			mBtnGirl.SetStateUp(true);
			mBtnBoy.SetStateUp(false);
		}
		else if(inItem == mBtnBoy || inItem.GetName() == "TxtBoy")
		{
			mBtnGirl.SetStateUp(false);
			mBtnBoy.SetStateUp(true);
		}
		else if(name == "BtnAddPlayer")
		{
			// Check Network Availablity
            if (UtUtilities.IsConnectedToWWW() == true)
            {
			// Input stays disabled until a dialog closes through OnDBClose or the service reply
			// enables it again.
			SetDisabled(true);
			// Surrounding spaces are trimmed before the checks, and the same trimmed name is added
			// to mChildLst on success.
			string child_name = mTxtChildName.GetText().Trim();
			string gender = "Boy";
			if(mBtnGirl.IsUp())
			{
				gender = "Girl";
			}
			
			// The name must be a single word: "Ann Lee" splits into two parts and is rejected, and
			// an empty name is rejected too.
			string[] fName = child_name.Split(new char[] {' '});
			if (string.IsNullOrEmpty(child_name) || fName.Length > 1) {
		    LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidChildName.GetLocalizedString(), "OnDBClose", gameObject);
			return; }

			// The duplicate check ignores case, so "ann" is rejected when "Ann" already exists;
			// {name} in the localized message becomes the entered name.
			if(mChildLst.Contains(child_name, System.StringComparer.OrdinalIgnoreCase))
			{
				string msg = LoginManager.GetStrings()._ChildNameExist.GetLocalizedString();
				msg = msg.Replace("{name}",child_name);
				LoginManager.pInstance.ShowOkMessageDialog(msg, "OnDBClose", gameObject);
				return;
			}
			
			
			int day = 0;
			int month = 0;
			int year = 0;
			// If any date part is unset, the date falls back to DateTime.MinValue, which formats
			// to day 1, month 1, year 1.
			if(mTxtYear.GetText().Equals(mYearMenu._DefaultText._Text) || mTxtMonth.GetText().Equals(mMonthMenu._DefaultText._Text) || mTxtDay.GetText().Equals(mDateMenu._DefaultText._Text))
			{
				System.DateTime dateTime = System.DateTime.MinValue;
				
				day =  int.Parse(dateTime.ToString("dd"));
				month =  int.Parse(dateTime.ToString("MM"));
				year =  int.Parse(dateTime.ToString("yyyy"));
			}
			else
			{
				day =  int.Parse(mTxtDay.GetText());
				// The month is taken from the month menu index, while day and year are parsed from
				// their texts.
				month = mMonthMenu.GetCurrentMonth();
				year = int.Parse(mTxtYear.GetText());
			}
			
			if(mChildLst.Count >= _MaxNumChild)
			{
				LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._NumChildError.GetLocalizedString(), "OnDBClose", gameObject);
			}
			else
			{
				// Passes this GameObject so the service reply can come back to the handlers below;
				// input stays disabled until then.
				LoginManager.pInstance.RegisterChild(LoginManager.pInstance.pProductName, mApiKey, child_name, day, month, year, gender, null, gameObject);
			}
		} else {
			// When offline only an alert is shown; SetDisabled(true) has not run on this path, so
			// the form stays usable.
			UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
		}
		}
		else if(name == "BtnYearDrop" || name == "BtnDayDrop" || name == "BtnMonthDrop" ||
				name == "AniYear" || name == "AniMonth" || name == "AniDay")
		{
			// Both the drop buttons and their animated counterparts open the matching menu.
			ToggleDOBMenu(name);
		}
		else if(name.Contains("YearItem_"))
		{
			// Choosing a year or a month calls UpdateDate so the day is checked against the new
			// month, then closes all menus.
			mTxtYear.SetText(mYearMenu.GetSelectedItem().GetText());
			UpdateDate();
			ToggleDOBMenu("CLOSE_ALL_MENU");
		}
		else if(name.Contains("MonthItem_"))
		{
			mTxtMonth.SetText(mMonthMenu.GetSelectedItem().GetText());
			UpdateDate();
			ToggleDOBMenu("CLOSE_ALL_MENU");
		}
		else if(name.Contains("DayItem_"))
		{
			// A day pick only sets the text and does not call UpdateDate.
			mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
			ToggleDOBMenu("CLOSE_ALL_MENU");
		}
		else if(name != "BtnScrollUp" && name !=  "BtnScrollDown" ) /* these actions dont have to close dropdownmenus */
		{		
			if(!mMonthMenu.IsDragging() && !mDateMenu.IsDragging() && !mYearMenu.IsDragging())
			{
			ToggleDOBMenu("CLOSE_ALL_MENU");
			}
		}
	}
	
	//------------------------------------------------------------------------------
	private void ToggleDOBMenu(string itemName)
	{
		// At most one menu opens, chosen by the item name. Any other name, such as
		// "CLOSE_ALL_MENU", closes all three and shows all three date texts again. While a menu is
		// open, its own date text is hidden.
		bool yearMenuEnabled = (itemName == "BtnYearDrop" || itemName == "AniYear");
		bool monthMenuEnabled = (itemName == "BtnMonthDrop" || itemName == "AniMonth");
		bool dayMenuEnabled =(itemName == "BtnDayDrop" || itemName == "AniDay");
		
		mYearMenu.SetVisibility(yearMenuEnabled);
		mYearMenuBG.SetVisibility(yearMenuEnabled);
		
		mMonthMenu.SetVisibility(monthMenuEnabled);
		mMonthMenuBG.SetVisibility(monthMenuEnabled);
						
		mDateMenu.SetVisibility(dayMenuEnabled);
		mDayMenuBG.SetVisibility(dayMenuEnabled);
		
		mTxtDay.SetVisibility(!dayMenuEnabled);
		mTxtMonth.SetVisibility(!monthMenuEnabled);
		mTxtYear.SetVisibility(!yearMenuEnabled);
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_RegisterChild_Complete(object inObject)
	{
		if( inObject != null)
		{
			// list[0] carries the status as an int, and list[1] carries an error type compared
			// with GameConstants.ERROR_TYPE_NO_GUEST_USER.
			ArrayList list = (ArrayList) inObject;
			MembershipUserStatus result = (MembershipUserStatus) ((int)list[0]);
			
			if(result == MembershipUserStatus.Success)
			{
				AnalyticAgent.LogEvent("Register Child Successful");
				// The new name is added locally so later duplicate and count checks include it
				// without reloading the parent info.
				mChildLst.Add(mTxtChildName.GetText().Trim());
				mIsChildAdded = true;
                if ((int)list[1] == GameConstants.ERROR_TYPE_NO_GUEST_USER)
                {
                    PlayerPrefs.SetInt(GameConstants.PP_IS_GUEST_ACCOUNT_SYNCED, 1);
                }
				
                // Check Network Availablity
                if (UtUtilities.IsConnectedToWWW() == true)
                {
					// Logs the parent in again with the stored credentials; the form stays
					// disabled until the LoginParent reply arrives.
					LoginManager.pInstance.LoginParent(LoginManager.pInstance.pUserName,
								LoginManager.pInstance.pPassword, string.Empty,
								LoginManager.pInstance.pLocale, null, gameObject);
                }
                else
                {
                    UtUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg._Text,
                            LoginManager.GetStrings()._NoNetworkMsg._Text);
                    // Without a network the parent login is skipped and the form is enabled again,
                    // leaving it open.
                    SetDisabled(false);
                }
			}
			else
			{
				// Every failure enables the form again, but only InvalidBirthDate, InvalidUserName
				// and ProviderError show a dialog; other statuses are only logged.
				AnalyticAgent.LogEvent("Error", "Register Child:" + result);
				SetDisabled(false);
				
				switch(result)
				{
				case MembershipUserStatus.InvalidBirthDate:
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidChildDOB.GetLocalizedString(), "OnDBClose", gameObject);
					break;
					
				case MembershipUserStatus.InvalidUserName:
					if ((int)list[1] == GameConstants.ERROR_TYPE_NO_GUEST_USER)
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._NoGuestUserPresent.GetLocalizedString(), "OnDBClose", gameObject);
                        
                        // The player does not have to sync with a guest
                        // account when a registered account is already present.
                        PlayerPrefs.SetInt(GameConstants.PP_IS_GUEST_ACCOUNT_SYNCED, 1);
                    }
                    else
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._InvalidChildName.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
					
				case MembershipUserStatus.ProviderError: // will be generated when invalid deserialization occurs.
					LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._ProviderError.GetLocalizedString(), "OnDBClose", gameObject);
					break;
				}
			}
		}
		else
		{
			// A null reply only enables the form again and logs an error, with no dialog.
			SetDisabled(false);
			Debug.LogError("WEB SERVICE CALL Child Registration reture empty!!!");
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_RegisterChild_Error(object inObject)
	{
		// On a failed request the form is enabled again with no message to the user.
		Debug.LogError("REGISTER FAILED");
		SetDisabled(false);
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_LoginParent_Complete(object inObject)
	{		
		// A null reply does nothing, so the form keeps its current state.
		if(inObject != null)
		{
			AnalyticAgent.LogEvent("Login Parent Successful");
			ArrayList list = (ArrayList)inObject;
			// For a first child, list[3] becomes the new parent info; on success this form
			// closes back to the parents screen, which lists the new child.
			if(mChildLst.Count == 1 && mIsChildAdded)
			{
				LoginManager.pInstance.pParentInfo = (ParentLoginInfo)list[3];
				if(LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
				{
					SetVisibility(false);
					ObjRefManager.pInstance._UiParents.SetVisibility(true);
					ObjRefManager.pInstance._UiParents.ShowButtons(true);
					return;
				}	
			}
			// Every case except a successful first-child login ends here, closing the menus before
			// leaving for the parents screen.
			ToggleDOBMenu("CLOSE_ALL_MENU");
			SetVisibility(false);
			ObjRefManager.pInstance._UiParents.SetVisibility(true);
			ObjRefManager.pInstance._UiParents.ShowButtons(true);
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnServiceEvent_LoginParent_Error(object inObject)
	{
		// The form is left for the parents screen only when the error carries an object.
		if(inObject != null)
		{
			ToggleDOBMenu("CLOSE_ALL_MENU");
			SetVisibility(false);
			ObjRefManager.pInstance._UiParents.SetVisibility(true);
			ObjRefManager.pInstance._UiParents.enabled = true;
		}
	}
	
	//------------------------------------------------------------------------------
	public void OnDBClose()
	{
		// Removes the open dialog, enables input again and reclaims exclusive input with the mask
		// texture.
		LoginManager.DestroyGenericDB(null);
		SetDisabled(false);
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}
	//--------------------------------------------------------------------------
	public  void OnDisable()
	{
		// Disabling the component resets the fields and releases exclusive input, the same as
		// hiding the form.
		ClearAllText();		
		SetExclusive(null, null);
	}
	//------------------------------------------------------------------------------
	public void ClearAllText()
	{
		// A fresh DateMenu resets the menu selections, and the date texts then show those selected
		// items rather than the placeholders; SetVisibility(true) puts the placeholders back.
		mDOBMenu = new DateMenu(this, mYearMenu, mMonthMenu, mDateMenu, mTemplateItem, mTemplateItem, mTemplateItem, mYearMenu._NumOfYears); 
				
		mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
		mTxtMonth.SetText(mMonthMenu.GetSelectedItem().GetText());
		mTxtYear.SetText(mYearMenu.GetSelectedItem().GetText());
		
		mBtnGirl.SetStateUp(true);
		mBtnBoy.SetStateUp(false);
		mTxtChildName.SetText(string.Empty);
	} 

}
