// Part of the stand-in for the Unity engine: Resources (registered prefabs, files, placeholders), TextAsset, AssetBundle.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".csv", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// A prefab the host registered, else a file under <dataPath>/Resources, else a blank placeholder.
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object o;
			if (World.W.Loaded.TryGetValue(key, out o) && o != null) return o;
			o = Find(path, type);
			if (o != null) World.W.Loaded[key] = o;
			return o;
		}

		static Object Find(string path, Type type)
		{
			string shortName = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(GameObject)) && World.W.PrefabBuilders.ContainsKey(path))
			{
				Object prefab;
				if (!World.W.Loaded.TryGetValue(path, out prefab) || prefab == null) World.W.Loaded[path] = prefab = World.LoadPrefab(path);
				return prefab;
			}
			if (type == typeof(GameObject) || type == typeof(Object) && shortName.StartsWith("Pf"))
			{
				Debug.LogError("Resources.Load: no prefab registered under " + path);
				return null;
			}
			string dir = Path.Combine(Application.dataPath, "Resources");
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(dir, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(dir, path)), shortName + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == shortName)
				: null;
			if (file != null && TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()) && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = shortName };
			if (type == typeof(TextAsset)) return null;
			// A missing sound, texture, animation clip or material gives a blank placeholder named
			// after the path, whereas Unity's Resources.Load gives null when nothing is found.
			if (type.IsAssignableFrom(typeof(AudioClip)) && (type == typeof(AudioClip) || LooksLikeSound(shortName)))
				return AudioClip.Create(shortName, 44100, 1, 44100, false);
			if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(4, 4) { name = shortName };
			if (type == typeof(AnimationClip)) return new AnimationClip { name = shortName, length = 1 };
			if (type == typeof(Material)) return new Material { name = shortName };
			return null;
		}

		static bool LooksLikeSound(string name)
		{
			string n = name.ToLowerInvariant();
			return new[] { "snd", "sfx", "vo", "music", "sound", "audio", "mus", "clip" }.Any(n.Contains);
		}

		/// <summary>
		/// Nothing is unloaded here, whereas Unity frees the unused assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public class TextAsset : Object
	{
		byte[] mBytes;
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
	}

	// A loaded bundle; the game's resource manager finds the assets "in" it through Resources.
	public class AssetBundle : Object
	{
		/// <summary>
		/// The argument is ignored, whereas Unity's Unload(true) also destroys the assets loaded
		/// from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { World.DestroyNow(this); }
	}
}
