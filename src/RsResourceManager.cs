using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's resources by URL and answers on a later frame, never during the call.
/// - "RS_DATA/..." and "RS_CONTENT/..." (any path under Application.dataPath) that names a file: COMPLETE with the
///   file's text (string).
/// - an image (.png, .jpg): COMPLETE with a blank Texture2D (art is placeholders).
/// - a missing data file (.xml, .txt, .json): ERROR.
/// - anything else is an asset bundle ("RS_DATA/StoreIcons.unity3d", sticker and ride bundles): COMPLETE with a
///   placeholder AssetBundle; the assets "in" it come from Resources.Load by their last path segment
///   (LoadAssetFromBundle): a registered prefab or a blank placeholder.
/// Deferred answers run from Runner, a hidden object kept across levels.
/// </summary>
public class RsResourceManager
{
	/// <summary>Runs the queued answers on a later frame than the one they were queued in.</summary>
	public class Runner : MonoBehaviour
	{
		internal List<Action> mQueue = new List<Action>();
		internal List<Action> mNext = new List<Action>();

		void Update()
		{
			List<Action> now = mQueue;
			mQueue = new List<Action>();
			// As in Unity, an exception in one answer is logged and the others still run.
			foreach (Action a in now)
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					UtDebug.LogError("Exception: " + e);
				}
			}
		}

		void LateUpdate()
		{
			// What was queued during this frame is due from the next one.
			mQueue.AddRange(mNext);
			mNext.Clear();
		}
	}

	static Runner mRunner;
	static int mWorld;
	static GameObject mLoadScreen;
	static Dictionary<string, AssetBundle> mBundles = new Dictionary<string, AssetBundle>();

	static Runner GetRunner()
	{
		if (mRunner == null)
		{
			// A new engine world (first use, or after the engine was reset): nothing loaded survives.
			GameObject go = new GameObject("RsResourceManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mRunner = go.AddComponent<Runner>();
			mBundles.Clear();
			mWorld++;
		}
		return mRunner;
	}

	/// <summary>Counts engine worlds, so static data of the game can tell that the engine was reset.</summary>
	internal static int pWorld
	{
		get { GetRunner(); return mWorld; }
	}

	/// <summary>Runs inAction on the next frame (the game's loads, and the outside services' answers).</summary>
	internal static void CallLater(Action inAction)
	{
		GetRunner().mNext.Add(inAction);
	}

	public static GameObject pLevelLoadingScreen
	{
		get { return mLoadScreen; }
	}

	public static void Load(string inURL, RsResourceEventHandler inHandler)
	{
		CallLater(delegate
		{
			object file = null;
			RsResourceLoadEvent ev = RsResourceLoadEvent.COMPLETE;
			string path = Path.Combine(Application.dataPath, inURL);
			string ext = Path.GetExtension(inURL).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
				file = Resources.Load(Path.GetFileNameWithoutExtension(inURL), typeof(Texture2D));
			else if (File.Exists(path))
				file = File.ReadAllText(path);
			else if (ext == ".xml" || ext == ".txt" || ext == ".json")
			{
				UtDebug.LogError("RsResourceManager: no file " + inURL);
				ev = RsResourceLoadEvent.ERROR;
			}
			else
			{
				AssetBundle bundle;
				if (!mBundles.TryGetValue(inURL, out bundle) || bundle == null)
				{
					bundle = new AssetBundle();
					bundle.name = inURL;
					mBundles[inURL] = bundle;
				}
				file = bundle;
			}
			if (inHandler != null)
				inHandler(inURL, ev, 1.0f, file);
		});
	}

	/// <summary>Loads an XML data file written by XmlSerializer for T and hands its object to inLoaded.</summary>
	public static void LoadXml<T>(string inURL, Action<T> inLoaded)
	{
		Load(inURL, delegate(string url, RsResourceLoadEvent ev, float progress, object file)
		{
			if (ev != RsResourceLoadEvent.COMPLETE)
				return;
			using (StringReader reader = new StringReader((string)file))
				inLoaded((T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader));
			UtDebug.Log(typeof(T).Name + " loaded from " + url);
		});
	}

	public static void Unload(string inURL)
	{
		AssetBundle bundle;
		if (mBundles.TryGetValue(inURL, out bundle) && bundle != null)
			bundle.Unload(false);
		mBundles.Remove(inURL);
	}

	/// <summary>An asset of a bundle, "bundle/.../AssetName": the prefab or placeholder that Resources has under AssetName.</summary>
	public static UnityEngine.Object LoadAssetFromBundle(string inPath)
	{
		return Resources.Load(AssetName(inPath));
	}

	public static UnityEngine.Object LoadAssetFromBundle(string inPath, Type inType)
	{
		return Resources.Load(AssetName(inPath), inType);
	}

	public static UnityEngine.Object LoadAssetFromResources(string inName)
	{
		return Resources.Load(inName);
	}

	static string AssetName(string inPath)
	{
		return inPath.Substring(inPath.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// Puts up the level loading screen (kept until DestroyLoadScreen, so the new level can finish its own loading
	/// under it) and loads the level.
	/// </summary>
	public static void LoadLevel(string inLevel)
	{
		if (mLoadScreen == null)
		{
			mLoadScreen = new GameObject("LevelLoadingScreen");
			UnityEngine.Object.DontDestroyOnLoad(mLoadScreen);
		}
		UtDebug.Log("Loading level " + inLevel);
		Application.LoadLevel(inLevel);
	}

	public static void DestroyLoadScreen()
	{
		if (mLoadScreen != null)
			UnityEngine.Object.Destroy(mLoadScreen);
		mLoadScreen = null;
	}

	/// <summary>"RS_DATA/..." and "RS_CONTENT/..." become file URLs under Application.dataPath; other URLs stay.</summary>
	public static string ResolveURL(string inURL)
	{
		if (inURL.StartsWith("RS_DATA/") || inURL.StartsWith("RS_CONTENT/"))
			return "file://" + Path.Combine(Application.dataPath, inURL).Replace('\\', '/');
		return inURL;
	}

	/// <summary>The URL trimmed, and escaped for the web when inEscape is set.</summary>
	public static string ParseURL(string inURL, bool inEscape)
	{
		string url = inURL.Trim();
		return inEscape ? Uri.EscapeUriString(url) : url;
	}
}
