// Part of the stand-in for the Unity engine: PlayerPrefs, kept in the JSON file PLAYERPREFS_FILE names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; } }

		static Dictionary<string, object> All { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
				prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(All)); }

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return All.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return All.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		/// <summary>
		/// Each Set writes the file at once here; Unity keeps changes in memory until Save or the
		/// application quits.
		/// </summary>
		public static void SetString(string key, string value) { All[key] = value; Save(); }
		public static void SetInt(string key, int value) { All[key] = value; Save(); }
		public static void DeleteKey(string key) { All.Remove(key); Save(); }
		public static void DeleteAll() { All.Clear(); Save(); }
	}
}
