// Stands in for the Android permissions plug-in's callback: what to do when a permission is
// granted (given the permission's name). The stand-in grants every request, so the denied callback is not kept.
using System;

public class AndroidPermissionCallback
{
	public Action<string> pOnGranted;

	public AndroidPermissionCallback(Action<string> inOnGranted, Action<string> inOnDenied)
	{
		pOnGranted = inOnGranted;
	}
}
