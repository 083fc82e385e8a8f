// Part of the stand-in for the Unity engine: Input, fed by the host and the tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return World.W.MousePos; } }
		public static bool GetMouseButton(int button) { return World.W.Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return World.W.ButtonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return World.W.ButtonsUp[button]; }
		public static bool GetKey(KeyCode key) { return World.W.Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return World.W.KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return World.W.KeysUp.Contains(key); }
		public static int touchCount { get { return World.W.Touches.Length; } }
		public static Touch GetTouch(int index) { return World.W.Touches[index]; }
		// Forgets this frame's presses and releases.
		public static void ResetInputAxes()
		{
			World w = World.W;
			for (int i = 0; i < 3; i++) w.ButtonsDown[i] = w.ButtonsUp[i] = false;
			w.KeysDown.Clear();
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
		public static void SetTouches(params Touch[] touches) { World.W.Touches = touches ?? new Touch[0]; }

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
			w.KeysDown = new HashSet<KeyCode>(w.Keys);
			w.KeysDown.ExceptWith(w.KeysLast);
			w.KeysUp = new HashSet<KeyCode>(w.KeysLast);
			w.KeysUp.ExceptWith(w.Keys);
			w.KeysLast = new HashSet<KeyCode>(w.Keys);
		}
	}
}
