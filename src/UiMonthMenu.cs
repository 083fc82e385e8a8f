/*
 * Month scroll menu; GetCurrentMonth returns (selected index mod 12) plus 1, so index 0 gives 1
 * and index 12 gives 1.
 */
using UnityEngine;

public class UiMonthMenu : UiScrollMenu 
{
	public LocaleString _DefaultText = new LocaleString("Month");
	//------------------------------------------------------------------------------
	public int GetCurrentMonth()
	{
		int month = GetSelectedItemIndex();
		month = (month % 12)+1;
		
		return month;
	}
}
