/*
 * Shows a scrollable checklist of lessons from the packet table of UiCycleLessonMB so the player
 * can choose which lessons are included. OnEnable takes the table and builds the list. Each row's
 * saved choice is read from pPairData under "SELECTED" plus the lesson's display label, and
 * defaults to selected. Lessons available in the full version or as free content get a working
 * toggle; the rest show a lock button and are appended after every unlocked row. OnDisable writes
 * the toggles back and saves, and it logs an analytics event only when a toggle differs from its
 * state when the list was built.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiLessonSelection : UiInterface
{
	UiItem mBtnCheckMark;
	UiLessonScroll mLessonScroll;
	UiItem mBtnClose;
	private bool mTouchControlEnabled = false;

	public GameObject _MessageObject;
	
	/// <summary>
	/// Fetched again on each enable; every loop walks records 0 to GetRecordCount()-1, and row
	/// names use the same index.
	/// </summary>
	UtTable lessonTable;

	/// <summary>
	/// Holds the selection state of each record when the list was last built, indexed like
	/// lessonTable, so OnDisable can tell whether the player changed anything.
	/// </summary>
	private bool[] mLessonsSelected;
	
	// Use this for initialization
	public override void Initialize () {

		base.Initialize();
		
		mBtnCheckMark = FindItem("BtnCheckMark");
		mBtnClose = FindItem("BtnClose");
		
		mLessonScroll = gameObject.GetComponent<UiLessonScroll>();
	}

	public void OnEnable()
	{
		lessonTable = UiCycleLessonMB.pInstance.pPacketTable;

		
		SetExclusive(this, GameSettings.pInstance._MaskTexture);

		for(int i =0; i<  lessonTable.GetRecordCount(); i++)
			UtDebug.Log("packets = " + lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), i) );


		// A fresh array is sized to the record count before AddLessonItems fills it, so each
		// enable starts a new baseline.
		mLessonsSelected = new bool[lessonTable.GetRecordCount()];

		AddLessonItems();
	}
	
	/// <summary>
	/// The dialog is told to call OnPromptMsgDBOK on this object, which routes to DestroyDB.
	/// </summary>
	public void SelectionWarning()
	{
		GameSettings.pInstance.ShowOkMessageDialog("Atleast one lesson must be selected", "OnPromptMsgDBOK",gameObject);
	}
	
	public void OnPromptMsgDBOK()
	{
		DestroyDB();  
	}
	
	public void OnPromptMsgDBClose()
	{
		DestroyDB();  
	}
	
	/// <summary>
	/// Both dialog callbacks end here: the generic dialog is removed, and this screen is enabled
	/// and made exclusive again.
	/// </summary>
	public void DestroyDB()
	{
		GameSettings.DestroyGenericDB();  
		SetDisabled(false);
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}
	
	public void AddLessonItems()
	{
		mLessonScroll.ClearItems();

		List<UiItem> lockedLessons = new List<UiItem>();

		for(int i = 0; i < lessonTable.GetRecordCount();i++)
		{
			// The full version unlocks every lesson; otherwise a record gets a usable toggle only
			// if its tfLessonTable value counts as free content.
			if(GameSettings.pInstance.pIsFullVersion || MonetizationData.IsContentFree(lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfLessonTable"),i) ))
			{
				UiItem newButton = DuplicateItem(mBtnCheckMark);
				newButton.SetVisibility(true);
				// The name encodes the record index, and OnDisable finds the row again by this
				// exact string.
				newButton.SetName("Lesson ="+i);
				
				mLessonScroll.AddItem(newButton);
				
				// A key that was never saved reads as true, so new lessons start selected.
				bool isSelected = GameSettings.pInstance.pPairData.GetBoolValue("SELECTED"+lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), i),true);
				
				
				UiToggleButton toggleBtn= (UiToggleButton)newButton.FindChildItem("BtnCheck");
				
				toggleBtn.SetStateUp(isSelected);
				
				
				UiItem txtDescription = newButton.FindChildItem("TxtLesson");
				txtDescription.SetText(lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), i));
				
				
				UiButton button = (UiButton)newButton.FindChildItem("BtnLock");
				button.SetVisibility(false);
				
				mLessonsSelected[i] = isSelected;
			}
			else
			{
				UiItem newButton = DuplicateItem(mBtnCheckMark);
				newButton.SetVisibility(true);
				newButton.SetName("Lesson ="+i);
				
				// Locked rows are held back and added after the loop so they appear below all
				// unlocked lessons.
				lockedLessons.Add(newButton);
				
				bool isSelected = GameSettings.pInstance.pPairData.GetBoolValue("SELECTED"+lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), i),true);
				
				
				UiButton button = (UiButton)newButton.FindChildItem("BtnLock");
				button.SetVisibility(true);
				
				UiItem txtDescription = newButton.FindChildItem("TxtLesson");
				txtDescription.SetText(lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), i));
				txtDescription.SetDisabled(true);
				
				UiToggleButton toggleBtn= (UiToggleButton)newButton.FindChildItem("BtnCheck");
				toggleBtn.SetVisibility(false);
				
				// Locked lessons still get a baseline entry, although OnDisable never compares
				// them.
				mLessonsSelected[i] = isSelected;
			}
		}

		foreach(UiItem item in lockedLessons)
		{
			mLessonScroll.AddItem(item);
		}

	}
	
	public void OnDisable()
	{
		SetExclusive(null, null);
		
		bool selectionChanged = false;
		
		// The same unlock test picks the rows to save, because only those rows have a visible
		// toggle; locked lessons keep their stored value.
		for(int j = 0; j < lessonTable.GetRecordCount();j++)
		{
			
			if(GameSettings.pInstance.pIsFullVersion || MonetizationData.IsContentFree(lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfLessonTable"),j) ))
			{
				UiItem item = mLessonScroll.FindItem("Lesson ="+j);

				UiToggleButton toggleBtn= (UiToggleButton)item.FindChildItem("BtnCheck");
				
				// The toggle's mIsUp is stored as the string form of a bool under the key that
				// AddLessonItems reads.
				GameSettings.pInstance.pPairData.SetValue("SELECTED"+lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), j),toggleBtn.mIsUp.ToString());
				
				if(!selectionChanged)
				{
					// One difference from the baseline is enough; later rows are still saved but
					// are no longer compared.
					if(mLessonsSelected[j] != toggleBtn.mIsUp)
					{
						selectionChanged = true;
					}
				}
			}
		}
		
		// Set on every close, whether or not anything changed.
		GameSettings.pInstance.pPairData.SetValue("LESSONS_FILTERED","true");
		
		GameSettings.pInstance.SavePairData();


		if(selectionChanged)
		{
			// The string covers every record, locked ones included; lessons A and B with only A
			// checked give "A:SELECTED|B:UNSELECTED|".
			string lessonState = string.Empty;
			for(int j = 0; j < lessonTable.GetRecordCount();j++)
			{
									
				string lessonName = lessonTable.GetValue<string>( lessonTable.GetFieldIndex("tfSkillDisplayLabel"), j);
				
				bool isLessonSelected = GameSettings.pInstance.pPairData.GetBoolValue("SELECTED"+lessonName,true);

				lessonState += lessonName + ":" + (isLessonSelected ? "SELECTED" : "UNSELECTED")  + "|";
			}

			AnalyticAgent.LogEvent("Lesson Selection",lessonState);
		}
	}
	
	
	public override void ProcessClicked( UiItem inItem )
	{
		base.ProcessClicked(inItem);
		// Disabling runs OnDisable, which writes the toggles and saves again.
		if( inItem == mBtnClose )
		{
			GameSettings.pInstance.SavePairData();
			enabled = false;
		}
		else if(inItem.GetName() == "BtnLock")
		{
			// Any clicked item named BtnLock opens the upgrade popup, which is given this screen's
			// object.
			KAUiUpgrade.pInstance.PopUp(gameObject);
		}

	}

	public void OnIAPClosed()
	{
		UtDebug.Log("UiLessonSelection: OnIAPClosed");

		enabled = true;
		SetExclusive(this, GameSettings.pInstance._MaskTexture);

		ObjRefManager.pInstance._UiParents.SetBuyBtnVisibility();

		// The list is rebuilt only when the purchase produced the full version, which turns every
		// locked row into a toggle.
		if(GameSettings.pInstance.pIsFullVersion)
		{
			AddLessonItems();
			ObjRefManager.pInstance._UiTitle.GetStoreItemsLockInfo();
		}
	}
	
	
}
