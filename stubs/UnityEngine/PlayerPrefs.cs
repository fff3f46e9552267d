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

		static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".spacegame-prefs");
		static Store store;

		/// <summary>The folder of prefs.json; setting it makes the next call read that folder's file.</summary>
		public static string Folder
		{
			get { return folder; }
			set { folder = value; store = null; }
		}

		static string FilePath
		{
			get { return Path.Combine(folder, "prefs.json"); }
		}

		static Store Loaded()
		{
			if (store == null)
			{
				store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
			}
			return store;
		}

		public static bool HasKey(string key)
		{
			return Loaded().Ints.ContainsKey(key) || Loaded().Strings.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int value;
			return Loaded().Ints.TryGetValue(key, out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			string value;
			return Loaded().Strings.TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt(string key, int value)
		{
			Loaded().Strings.Remove(key);
			Loaded().Ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Loaded().Ints.Remove(key);
			Loaded().Strings[key] = value;
		}

		/// <summary>
		/// Prefs reach the file only here; Unity also writes them by itself when the application
		/// quits, which this stub never does.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Loaded(), new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
