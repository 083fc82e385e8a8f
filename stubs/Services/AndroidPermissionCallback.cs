// Stands in for the Android permissions plug-in's callback: what to do when a permission is
// granted or denied (each given the permission's name).
using System;

public class AndroidPermissionCallback
{
	public Action<string> pOnGranted;
	public Action<string> pOnDenied;

	public AndroidPermissionCallback(Action<string> inOnGranted, Action<string> inOnDenied)
	{
		pOnGranted = inOnGranted;
		pOnDenied = inOnDenied;
	}
}
