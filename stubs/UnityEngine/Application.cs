// Part of the stand-in for the Unity engine: Application, SystemInfo, Caching, SleepTimeout, Screen, Time and Debug.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability
		{
			get { return World.W.InternetOn ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath { get { return World.W.PersistentDataPath; } }
		public static int targetFrameRate { get { return World.W.TargetFrameRate; } set { World.W.TargetFrameRate = value; } }
		public static bool isLoadingLevel { get { return World.W.LoadingLevel; } }
		// The level loads at the end of the current frame (at once when called between frames).
		public static void LoadLevel(string name) { World.LoadLevel(name); }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		public static void Quit()
		{
			Console.Out.WriteLine("Quit");
			World.W.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
	}

	public static class Caching
	{
		// Asset bundles are not cached by the stand-in, so there is nothing to clean.
		public static bool CleanCache()
		{
			Console.Out.WriteLine("Caching.CleanCache");
			return true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	// A fixed 1024 x 768 screen; the orientation is only remembered.
	public static class Screen
	{
		public static ScreenOrientation orientation { get { return World.W.Orientation; } set { World.W.Orientation = value; } }
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static int sleepTimeout { get { return World.W.SleepTimeout; } set { World.W.SleepTimeout = value; } }
	}

	// Game time: 1/60 s a frame. realtimeSinceStartup follows game time so that runs repeat.
	public static class Time
	{
		public static float time { get { return World.W.Time; } }
		public static float deltaTime { get { return World.W.DeltaTime; } }
		public static float realtimeSinceStartup { get { return World.W.Time; } }
		public static int frameCount { get { return World.W.Frame; } }
	}

	// Prints each message to standard output, one line each.
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
	}
}
