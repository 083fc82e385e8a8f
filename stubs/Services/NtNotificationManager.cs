// Stands in for the push-notification service: RegisterAppInstall registers this install with the
// game's web server and, on a later frame, pushes each marketing message served (see
// ArrayOfMarketingMessage) that this install has not been sent yet, marking it delivered in
// <persistentDataPath>/server/ServerState.json. The install's id is kept in
// <persistentDataPath>/NtInstallID.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NtNotificationManager
{
	public static Action<NtNotification> pNotificationReceievedHandler;
	public static Action<object> pNotificationErrorHandler;

	public static string pInstallID
	{
		get
		{
			string lPath = Path.Combine(Application.persistentDataPath, "NtInstallID.txt");
			if (!File.Exists(lPath))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(lPath, Guid.NewGuid().ToString());
			}
			return File.ReadAllText(lPath).Trim();
		}
	}

	// Handlers left behind by objects of an earlier world (destroyed) are skipped.
	static void Raise<T>(Action<T> inHandler, T inArg)
	{
		if (inHandler == null)
			return;
		foreach (Delegate lDelegate in inHandler.GetInvocationList())
		{
			UnityEngine.Object lTarget = lDelegate.Target as UnityEngine.Object;
			if (lDelegate.Target is UnityEngine.Object && lTarget == null)
				continue;
			((Action<T>)lDelegate)(inArg);
		}
	}

	public static void RegisterAppInstall()
	{
		string lInstallID = pInstallID;
		RsResourceManager.CallLater(() =>
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Raise<object>(pNotificationErrorHandler, "RegisterAppInstall: no network");
				return;
			}
			WsServerState lState = WsServerState.Load();
			WsServerState.Install lInstall = lState.Installs.Find(i => i.InstallID == lInstallID);
			if (lInstall == null)
			{
				lInstall = new WsServerState.Install { InstallID = lInstallID };
				lState.Installs.Add(lInstall);
				UtDebug.Log("NtNotificationManager: install registered " + lInstallID);
			}
			List<MarketingMessage> lNew = new List<MarketingMessage>(ArrayOfMarketingMessage.ReadServed());
			lNew.RemoveAll(m => lInstall.Delivered.Contains(m.MessageID));
			foreach (MarketingMessage lMessage in lNew)
				lInstall.Delivered.Add(lMessage.MessageID);
			lState.Save();
			foreach (MarketingMessage lMessage in lNew)
			{
				UtDebug.Log("NtNotificationManager: push " + lMessage.MessageID + " \"" + lMessage.MessageAlert + "\"");
				Raise(pNotificationReceievedHandler, new NtNotification { mAlertText = lMessage.MessageAlert });
			}
		});
	}
}
