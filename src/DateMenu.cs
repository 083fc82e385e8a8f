using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Fills the year, month and day menus of a date of birth from template items: years (YearItem_&lt;year&gt;) from
/// this year back, months (MonthItem_&lt;1-12&gt;) by name, days (DayItem_&lt;day&gt;) of the chosen month; the first
/// of each is selected.
/// </summary>
public class DateMenu
{
	UiInterface mInterface;
	UiScrollMenu mYearMenu, mMonthMenu, mDateMenu;
	UiItem mDateTemplate;

	public DateMenu(UiInterface inInterface, UiScrollMenu inYearMenu, UiScrollMenu inMonthMenu, UiScrollMenu inDateMenu,
		UiItem inYearTemplate, UiItem inMonthTemplate, UiItem inDateTemplate, int inNumYears)
	{
		mInterface = inInterface;
		mYearMenu = inYearMenu;
		mMonthMenu = inMonthMenu;
		mDateMenu = inDateMenu;
		mDateTemplate = inDateTemplate;
		int year = DateTime.Now.Year;
		mYearMenu.ClearItems();
		for (int i = 0; i < inNumYears; i++)
			Add(mYearMenu, inYearTemplate, "YearItem_" + (year - i), (year - i).ToString());
		mMonthMenu.ClearItems();
		for (int m = 1; m <= 12; m++)
			Add(mMonthMenu, inMonthTemplate, "MonthItem_" + m, CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m));
		mYearMenu.SetSelectedItem(mYearMenu.FindItemAt(0));
		mMonthMenu.SetSelectedItem(mMonthMenu.FindItemAt(0));
		OnDateChange(year, 1, 1);
	}

	void Add(UiScrollMenu inMenu, UiItem inTemplate, string inName, string inText)
	{
		UiItem item = mInterface.DuplicateItem(inTemplate);
		item.SetName(inName);
		item.SetText(inText);
		item.SetVisibility(true);
		inMenu.AddItem(item);
	}

	/// <summary>Rebuilds the days for the year and month and selects inDay (the month's last day at most).</summary>
	public void OnDateChange(int inYear, int inMonth, int inDay)
	{
		int days = DateTime.DaysInMonth(inYear, inMonth);
		mDateMenu.ClearItems();
		for (int d = 1; d <= days; d++)
			Add(mDateMenu, mDateTemplate, "DayItem_" + d, d.ToString());
		mDateMenu.SetSelectedItem(mDateMenu.FindItemAt(Mathf.Clamp(inDay, 1, days) - 1));
	}
}
