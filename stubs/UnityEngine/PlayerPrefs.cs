// Part of a plain stand-in for the Unity engine (not the engine): PlayerPrefs kept in memory and in one JSON file.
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
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly object gate = new object();
		static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".spacegame-prefs");
		static Store store;

		public static string Folder
		{
			get { lock (gate) { return folder; } }
			set { lock (gate) { folder = value; store = null; } }
		}

		static string FilePath
		{
			get { return Path.Combine(folder, "prefs.json"); }
		}

		static Store Loaded()
		{
			if (store == null)
			{
				store = new Store();
				if (File.Exists(FilePath))
				{
					try
					{
						Store read = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
						if (read != null)
						{
							store.Ints = read.Ints ?? new Dictionary<string, int>();
							store.Strings = read.Strings ?? new Dictionary<string, string>();
						}
					}
					catch (JsonException)
					{
					}
				}
			}
			return store;
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				Store s = Loaded();
				return s.Ints.ContainsKey(key) || s.Strings.ContainsKey(key);
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			lock (gate)
			{
				int value;
				return Loaded().Ints.TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (gate)
			{
				string value;
				return Loaded().Strings.TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		public static void SetInt(string key, int value)
		{
			lock (gate)
			{
				Store s = Loaded();
				s.Strings.Remove(key);
				s.Ints[key] = value;
			}
		}

		public static void SetString(string key, string value)
		{
			lock (gate)
			{
				Store s = Loaded();
				s.Ints.Remove(key);
				s.Strings[key] = value ?? "";
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				Store s = Loaded();
				s.Ints.Remove(key);
				s.Strings.Remove(key);
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Store s = Loaded();
				s.Ints.Clear();
				s.Strings.Clear();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				Store s = Loaded();
				Directory.CreateDirectory(folder);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
			}
		}
	}
}
