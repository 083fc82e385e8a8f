using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the mouse (finger 0) into touch events for its listeners, higher layers first: press (OnTouch,
/// OnFingerDown), drag (OnDragStart, OnDrag every move, OnDragEnd) once the finger moved more than a few pixels,
/// release (OnFingerUp, and OnTap when it did not drag). Positions are screen pixels from the top left (y down, as
/// GUI coordinates), which is how the game's touch listeners read them (UiStickers flips y for the camera).
/// </summary>
public class TouchManager : MonoBehaviour
{
	public static class Layer
	{
		public const int UiMid = 10;
	}

	const float DragThreshold = 8f;

	class Listener
	{
		public ITouchCallback mCallback;
		public int mLayer;
	}

	static List<Listener> mListeners = new List<Listener>();
	static TouchManager mInstance;
	bool mDown, mDragging;
	Vector2 mDownPos, mLastPos;

	public static void AddListener(ITouchCallback inCallback, int inLayer)
	{
		RemoveListener(inCallback);
		Listener l = new Listener();
		l.mCallback = inCallback;
		l.mLayer = inLayer;
		int i = 0;
		while (i < mListeners.Count && mListeners[i].mLayer >= inLayer)
			i++;
		mListeners.Insert(i, l);
		if (mInstance == null)
		{
			GameObject go = new GameObject("TouchManager");
			DontDestroyOnLoad(go);
			mInstance = go.AddComponent<TouchManager>();
		}
	}

	public static void RemoveListener(ITouchCallback inCallback)
	{
		mListeners.RemoveAll(l => l.mCallback == inCallback);
	}

	delegate void Call(ITouchCallback cb);

	static void Send(Call inCall)
	{
		foreach (Listener l in mListeners.ToArray())
		{
			Object obj = l.mCallback as Object;
			if (obj is Object && obj == null)
				mListeners.Remove(l);
			else if (mListeners.Contains(l))
				inCall(l.mCallback);
		}
	}

	void Update()
	{
		Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (Input.GetMouseButtonDown(0) && !mDown)
		{
			mDown = true;
			mDragging = false;
			mDownPos = mLastPos = pos;
			Send(cb => cb.OnTouch());
			Send(cb => cb.OnFingerDown(0, pos));
			return;
		}
		if (!mDown)
			return;
		if (Input.GetMouseButton(0))
		{
			if (!mDragging && (pos - mDownPos).magnitude > DragThreshold)
			{
				mDragging = true;
				Send(cb => cb.OnDragStart(mDownPos, 0));
			}
			if (mDragging && pos != mLastPos)
			{
				Vector2 old = mLastPos;
				Send(cb => cb.OnDrag(pos, old, 0));
			}
			mLastPos = pos;
			return;
		}
		mDown = false;
		if (mDragging)
			Send(cb => cb.OnDragEnd(pos, 0));
		Send(cb => cb.OnFingerUp(0, pos));
		if (!mDragging && !UiInterface.IsInputProcessed())
			Send(cb => cb.OnTap(0, pos));
		mDragging = false;
	}
}
