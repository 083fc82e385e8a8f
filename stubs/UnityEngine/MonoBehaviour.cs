// Part of the stand-in for the Unity engine: MonoBehaviour with coroutines, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted, mOnEnabled;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)World.Call(this, m, null, false));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { Owner = this };
			c.Stack.Push(routine);
			World.W.Coroutines.Add(c);
			c.Advance();
			return c;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine: a stack of iterators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal bool Done, AtEndOfFrame;
		internal int ResumeFrame;
		internal float ResumeTime;
		internal Coroutine WaitFor;

		internal bool Ready(bool endOfFrame)
		{
			if (Done) return false;
			if (endOfFrame || AtEndOfFrame) return endOfFrame && AtEndOfFrame;
			if (WaitFor != null) return WaitFor.Done;
			return World.W.Frame >= ResumeFrame && Time.time >= ResumeTime - 1e-4f;
		}

		// Runs until the next yield that waits, or to the end.
		internal void Advance()
		{
			AtEndOfFrame = false;
			WaitFor = null;
			while (!Done)
			{
				if (Owner.mDestroyed) { Done = true; return; }
				IEnumerator top = Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					World.LogException(e);
					Done = true;
					return;
				}
				if (!moved)
				{
					Stack.Pop();
					if (Stack.Count > 0) continue;
					Done = true;
					foreach (Coroutine w in World.W.Coroutines.ToArray())
						if (w.WaitFor == this && !w.Done) w.Advance();
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { Stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine)
				{
					if (((Coroutine)y).Done) continue;
					WaitFor = (Coroutine)y;
					return;
				}
				// Any other yielded value resumes on the next frame, so an AsyncOperation waits
				// just one frame here, whereas Unity waits until the operation has finished.
				ResumeFrame = World.W.Frame + 1;
				ResumeTime = 0;
				if (y is WaitForSeconds)
				{
					ResumeTime = Time.time + ((WaitForSeconds)y).Seconds;
				}
				else if (y is WaitForEndOfFrame) AtEndOfFrame = true;
				return;
			}
		}
	}
}
