// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in a JSON file named by STRINGART_PREFS (default playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly object __lock = new object();
		static Store __store;
		static string __path;

		static Store __Loaded
		{
			get
			{
				if (__store != null) return __store;
				var env = Environment.GetEnvironmentVariable("STRINGART_PREFS");
				__path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "playerprefs.json" : env);
				__store = File.Exists(__path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(__path)) ?? new Store() : new Store();
				return __store;
			}
		}

		public static void Reload() { __store = null; }
		public static void Save() { lock (__lock) { var s = __Loaded; File.WriteAllText(__path, JsonSerializer.Serialize(s)); } }

		/// <summary>
		/// Each Set, like the public DeleteKey, rewrites the whole file at once, whereas Unity
		/// keeps changes in memory until Save or the application quits.
		/// </summary>
		static void __Set<T>(Dictionary<string, T> d, string key, T value)
		{
			lock (__lock) { DeleteKey(key, false); d[key] = value; Save(); }
		}
		static void DeleteKey(string key, bool save)
		{
			lock (__lock) { var s = __Loaded; s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); if (save) Save(); }
		}

		public static void SetInt(string key, int value) { __Set(__Loaded.ints, key, value); }
		public static void SetFloat(string key, float value) { __Set(__Loaded.floats, key, value); }
		public static void SetString(string key, string value) { __Set(__Loaded.strings, key, value); }
		public static int GetInt(string key, int defaultValue = 0) { lock (__lock) return __Loaded.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { lock (__lock) return __Loaded.floats.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { lock (__lock) return __Loaded.strings.TryGetValue(key, out var v) ? v : defaultValue; }
		public static bool HasKey(string key) { lock (__lock) { var s = __Loaded; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); } }
		public static void DeleteKey(string key) { DeleteKey(key, true); }
	}
}
