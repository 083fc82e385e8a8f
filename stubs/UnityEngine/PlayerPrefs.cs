// Part of the stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> Prefs { get { return World.W.Prefs; } }
		static string FilePath { get { return Path.Combine(World.W.PersistentDataPath, "PlayerPrefs.json"); } }

		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		/// <summary>
		/// Each change is written to the file at once, here and in DeleteKey, whereas Unity keeps
		/// changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(World.W.PersistentDataPath);
			using (FileStream fs = File.Create(FilePath))
			using (Utf8JsonWriter w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> p in Prefs)
				{
					w.WritePropertyName(p.Key);
					if (p.Value is int) w.WriteNumberValue((int)p.Value);
					else w.WriteStringValue((string)p.Value);
				}
				w.WriteEndObject();
			}
		}

		internal static void LoadFile()
		{
			Prefs.Clear();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					if (p.Value.ValueKind == JsonValueKind.String) Prefs[p.Name] = p.Value.GetString();
					else if (p.Value.ValueKind == JsonValueKind.Number) Prefs[p.Name] = p.Value.GetInt32();
				}
		}
	}
}
