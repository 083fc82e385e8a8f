// Stands in for the outside services' own threads and network round trips: a hidden object kept
// across levels that runs the stand-ins' queued answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServiceRunner : MonoBehaviour
{
	static ServiceRunner mInstance;
	static int mWorld;
	List<Action> mQueue = new List<Action>();
	List<int> mQueuedAt = new List<int>();
	int mFrame;

	static ServiceRunner GetInstance()
	{
		if (mInstance == null)
		{
			GameObject lObj = new GameObject("ServiceRunner");
			DontDestroyOnLoad(lObj);
			mInstance = lObj.AddComponent<ServiceRunner>();
			mWorld++;
		}
		return mInstance;
	}

	// Changes when the engine's world was reset (a new run of the game).
	public static int pWorld
	{
		get { GetInstance(); return mWorld; }
	}

	// Runs inAction in the Update of a frame after this one.
	public static void Post(Action inAction)
	{
		ServiceRunner lRunner = GetInstance();
		lRunner.mQueue.Add(inAction);
		lRunner.mQueuedAt.Add(lRunner.mFrame);
	}

	void Update()
	{
		List<Action> lDue = new List<Action>();
		for (int i = 0; i < mQueue.Count; i++)
		{
			if (mQueuedAt[i] < mFrame)
			{
				lDue.Add(mQueue[i]);
				mQueue.RemoveAt(i);
				mQueuedAt.RemoveAt(i);
				i--;
			}
		}
		// As in Unity, an exception in one answer is logged and the others still run.
		foreach (Action lAction in lDue)
		{
			try
			{
				lAction();
			}
			catch (Exception e)
			{
				Debug.LogError("Exception: " + e);
			}
		}
	}

	void LateUpdate()
	{
		mFrame++;
	}
}
