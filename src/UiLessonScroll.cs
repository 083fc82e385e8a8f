/*
 * After the base selection handling, when the picked toggle is up, counts the items whose BtnCheck
 * child is up and visible; if at most one is, the toggle is set back and the parent shows a
 * warning.
 */
using UnityEngine;

public class UiLessonScroll : UiScrollMenu
{
	UiLessonSelection mLessonSelection;

	public override void Start()
	{
		base.Start();
		// The parent interface must be a UiLessonSelection, or this cast throws.
		mLessonSelection = (UiLessonSelection)mParentInterface;
	}

	public override void ProcessSelected(UiItem item, int idx){
		base.ProcessSelected(item, idx);
		int iActiveCount=0;
		UiToggleButton lBtn = item as UiToggleButton;
		if(lBtn!= null && lBtn.IsUp() == true){
			foreach(UiItem lItem in mItems) {
				UiItem lIcon = lItem.FindChildItem("BtnCheck");
				UiToggleButton lToggle = (UiToggleButton)lIcon;
				if(lToggle.IsUp()==true && lToggle.IsVisible()==true)
					iActiveCount++;
			}
			if(iActiveCount <= 1)
			{
				lBtn.SetStateUp(false); //raise the current flag 
				mLessonSelection.SelectionWarning(); //show warning.
			}
		}
	}
}
