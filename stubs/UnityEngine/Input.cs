// Part of the stand-in for the Unity engine: Input (mouse and keys), fed by the host and the tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		public static Vector3 mousePosition { get { return World.W.MousePos; } }
		public static bool GetMouseButton(int button) { return World.W.Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return World.W.ButtonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return World.W.ButtonsUp[button]; }
		public static bool GetKey(KeyCode key) { return World.W.Keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return World.W.KeysUp.Contains(key); }
		// Forgets this frame's presses and releases.
		public static void ResetInputAxes()
		{
			World w = World.W;
			for (int i = 0; i < 3; i++) w.ButtonsDown[i] = w.ButtonsUp[i] = false;
			w.KeysUp.Clear();
		}

		// ---- the stand-in's own API: the host and the tests set the device's state between frames ----
		public static void SetMousePosition(Vector3 screenPos) { World.W.MousePos = screenPos; }
		public static void SetMouseButton(int button, bool down) { World.W.Buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) World.W.Keys.Add(key);
			else World.W.Keys.Remove(key);
		}

		// At a frame's start: a change since the last frame is this frame's press or release.
		internal static void BeginFrame()
		{
			World w = World.W;
			for (int i = 0; i < 3; i++)
			{
				w.ButtonsDown[i] = w.Buttons[i] && !w.ButtonsLast[i];
				w.ButtonsUp[i] = !w.Buttons[i] && w.ButtonsLast[i];
				w.ButtonsLast[i] = w.Buttons[i];
			}
			w.KeysUp = new HashSet<KeyCode>(w.KeysLast);
			w.KeysUp.ExceptWith(w.Keys);
			w.KeysLast = new HashSet<KeyCode>(w.Keys);
		}
	}
}
