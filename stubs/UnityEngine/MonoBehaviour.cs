// Part of the stand-in for the Unity engine: MonoBehaviour with Invoke and coroutines, and the yield instructions.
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

		public void Invoke(string methodName, float time) { World.W.Invokes.Add(new World.InvokeEntry { Owner = this, Method = methodName, Due = Time.time + time }); }
		public void CancelInvoke() { World.W.Invokes.RemoveAll(e => e.Owner == this); }
		public void CancelInvoke(string methodName) { World.W.Invokes.RemoveAll(e => e.Owner == this && e.Method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)World.Call(this, m, value, value != null);
			return e == null ? null : StartCoroutine(e, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { Owner = this, Name = methodName, Root = routine };
			c.Stack.Push(routine);
			World.W.Coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(string methodName) { Stop(c => c.Name == methodName); }
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.Root == routine); }
		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
		public void StopAllCoroutines() { Stop(c => true); }
		void Stop(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in World.W.Coroutines)
				if (c.Owner == this && which(c)) c.Done = true;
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
		internal string Name;
		internal IEnumerator Root;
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
