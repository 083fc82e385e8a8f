/*
 * Day scroll menu with a localized placeholder label.
 */
using UnityEngine;

public class UiDateMenu : UiScrollMenu 
{
	public LocaleString _DefaultText = new LocaleString("Date");
}
