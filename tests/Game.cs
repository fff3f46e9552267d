using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the example does: a fresh PlayerPrefs folder, the first scene, clicks, keys and frames.</summary>
public class Game : IDisposable
{
	public readonly string PrefsFolder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

	public Game()
	{
		Engine.Reset();
		Engine.ErrorLog = null;
		PlayerPrefs.Folder = PrefsFolder;
		DemoMode.isDemoMode = true;
		UnityEngine.Random.InitState(7);
		Reload();
	}

	/// <summary>Reads the saved stats again, as a new start of the program does.</summary>
	public static void Reload()
	{
		typeof(PlayerStats).GetField("stats", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
			.SetValue(null, Activator.CreateInstance(typeof(PlayerStats), true));
	}

	/// <summary>Boots the game from its first scene; with the prelude watched, that is the menu.</summary>
	public Game Boot(bool preludeWatched = true)
	{
		if (preludeWatched)
		{
			PlayerPrefs.SetInt("prelude", 1);
		}
		Engine.Boot();
		Engine.Run(0.5f);
		return this;
	}

	public string Screen
	{
		get { return GUI.Dump(); }
	}

	public void Click(string name)
	{
		Assert.Null(GUI.Click(name));
		Engine.Run(2 * Engine.FrameTime);
	}

	public void Key(KeyCode key)
	{
		Input.Key(key, true);
		Input.Key(key, false);
		Engine.Run(3 * Engine.FrameTime);
	}

	public void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	public bool Shows(string text)
	{
		return GUI.Controls.Any(c => c.Text == text);
	}

	/// <summary>Whether the button named as a player names it is on the screen and enabled.</summary>
	public bool Enabled(string name)
	{
		return GUI.Controls.Any(c => c.Kind == "button" && c.Key == name && c.Enabled);
	}

	public string LastScene
	{
		get { return Engine.SceneRequests.LastOrDefault(); }
	}

	/// <summary>What the game printed while the action ran.</summary>
	public static string Printed(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}

	public T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(PrefsFolder))
		{
			Directory.Delete(PrefsFolder, true);
		}
	}
}
