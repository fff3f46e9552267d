// Part of a plain stand-in for the Unity engine (not the engine): time, screen, application and log.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Time
	{
		static float levelStart;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;

		public static float timeSinceLevelLoad
		{
			get { return time - levelStart; }
		}

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1;
			levelStart = 0;
		}

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded()
		{
			levelStart = time;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	/// <summary>The player keeps its screen mode from one run to the next: in screen.json beside the prefs, read at Boot.</summary>
	public static class Screen
	{
		static bool full;

		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;

		public static bool fullScreen
		{
			get { return full; }
			set { full = value; Keep(); }
		}

		public static Resolution[] resolutions
		{
			get
			{
				// This stub always lists these six modes, whereas Unity lists the modes the
				// display supports.
				return new Resolution[] {
					new Resolution { width = 800, height = 600 },
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1280, height = 800 },
					new Resolution { width = 1366, height = 768 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		static string KeptFile
		{
			get { return Path.Combine(PlayerPrefs.Folder, "screen.json"); }
		}

		internal static void Reset()
		{
			width = 1280;
			height = 800;
			full = false;
		}

		/// <summary>Starts from the screen mode the last run set, if any.</summary>
		internal static void Load()
		{
			if (File.Exists(KeptFile))
			{
				JsonNode kept = JsonNode.Parse(File.ReadAllText(KeptFile));
				width = (int)kept["width"];
				height = (int)kept["height"];
				full = (bool)kept["fullScreen"];
			}
		}

		static void Keep()
		{
			Directory.CreateDirectory(PlayerPrefs.Folder);
			File.WriteAllText(KeptFile, new JsonObject { ["width"] = width, ["height"] = height, ["fullScreen"] = full }.ToJsonString());
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			full = fullscreen;
			Keep();
		}
	}

	public static class Application
	{
		public static bool isEditor
		{
			// Always false in this stub, whereas Unity gives true when running inside the editor.
			get { return false; }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		public static void OpenURL(string url)
		{
			// This stub only prints the URL, whereas Unity opens it with the system's handler.
			Console.WriteLine("[would open " + url + "]");
		}

		public static void CaptureScreenshot(string filename)
		{
			// This stub only prints a line, whereas Unity writes a PNG image to the file.
			Console.WriteLine("[would save a screenshot to " + filename + "]");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine(message);
		}
	}
}
