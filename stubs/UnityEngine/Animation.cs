// Part of the stand-in for the Unity engine: Animation, AnimationClip and AnimationEvent, which keep time and send events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
	}

	public class AnimationClip : Object
	{
		internal List<AnimationEvent> mEvents = new List<AnimationEvent>();
		// Settable in the stand-in so that builders can give placeholder clips a length.
		public float length { get; set; } = 1;
		public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }
		internal override Object CloneAsset()
		{
			AnimationClip c = (AnimationClip)base.CloneAsset();
			c.mEvents = new List<AnimationEvent>(mEvents);
			return c;
		}
	}

	public class AnimationState
	{
		internal bool mPlaying;
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time { get; set; }
		public float length { get { return clip != null ? clip.length : 0; } }
	}

	// Plays clips in game time; events of a clip are sent as messages to the object when their time passes.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> mStates = new List<AnimationState>();

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			foreach (AnimationState s in mStates)
				if (s.name == name) return s;
			if (clip != null && clip.name == name) return AddState(clip, name);
			return null;
		}
		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { clip = c, name = name };
			mStates.Add(s);
			return s;
		}
		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState old = State(newName);
			if (old != null) mStates.Remove(old);
			AddState(c, newName);
		}
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s != null ? s.clip : null; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = State(name);
			if (s == null) return false;
			foreach (AnimationState o in mStates)
				if (o != s) o.mPlaying = false;
			if (!s.mPlaying) s.time = 0;
			s.mPlaying = true;
			return true;
		}
		/// <summary>
		/// Switches at once; Unity's CrossFade blends the new clip in over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		static void Stop(AnimationState s)
		{
			s.mPlaying = false;
			s.time = 0;
		}

		internal override void EngineAwake()
		{
			if (clip != null && enabled) Play();
		}
		internal override void AfterClone()
		{
			List<AnimationState> old = mStates;
			mStates = new List<AnimationState>();
			foreach (AnimationState s in old) AddState(s.clip, s.name);
		}

		// Advances the playing states; fires the events passed; a clip stops at its end.
		internal void Tick(float dt)
		{
			foreach (AnimationState s in mStates.ToArray())
			{
				if (!s.mPlaying || s.clip == null) continue;
				float from = s.time, to = from + dt;
				s.time = to;
				foreach (AnimationEvent e in s.clip.mEvents.ToArray())
					if ((e.time > from || from == 0 && e.time >= 0) && e.time <= to + 1e-5f) Fire(e);
				// Each clip stops and rewinds at its end here, whatever its wrap mode; Unity
				// starts a looping clip over instead.
				if (to >= s.clip.length) Stop(s);
			}
		}

		void Fire(AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName)) return;
			foreach (Component c in gameObject.mComponents.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.mDestroyed) continue;
				System.Reflection.MethodInfo m = World.FindMethod(b.GetType(), e.functionName, true);
				if (m == null) continue;
				System.Reflection.ParameterInfo[] ps = m.GetParameters();
				System.Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
				// Only AnimationEvent and string parameters get a value here; Unity also passes an
				// event's float, int and object parameters.
				object arg = pt == typeof(AnimationEvent) ? e : pt == typeof(string) ? e.stringParameter : null;
				World.Call(b, m, arg, pt != null);
			}
		}
	}
}
