// Stands in for the Android runtime-permissions plug-in: a permission is not granted until it is
// requested; a request grants it (the user says yes) and calls the granted callback. Granted
// permissions are kept, one a line, in <persistentDataPath>/AndroidPermissions.txt.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AndroidPermissionsManager
{
	static string pPath
	{
		get { return Path.Combine(Application.persistentDataPath, "AndroidPermissions.txt"); }
	}

	public static bool IsPermissionGranted(string inPermission)
	{
		return File.Exists(pPath) && new List<string>(File.ReadAllLines(pPath)).Contains(inPermission);
	}

	public static void RequestPermission(string[] inPermissions, AndroidPermissionCallback inCallback)
	{
		foreach (string lPermission in inPermissions)
		{
			UtDebug.Log("AndroidPermissionsManager: granted " + lPermission);
			if (!IsPermissionGranted(lPermission))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.AppendAllLines(pPath, new string[] { lPermission });
			}
			if (inCallback != null && inCallback.pOnGranted != null)
				inCallback.pOnGranted(lPermission);
		}
	}
}
