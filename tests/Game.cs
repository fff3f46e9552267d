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

	/// <summary>
	/// Plays on as a player would, deciding each second from the game's state, until done or the time is up: miners up to the
	/// limit; then every plan on offer researched, saving up for it; then, once a few ships are out, the next upgrade of the
	/// first of the given types that can still rise (hull after weapon), saving up for it; with what is left, one of the given
	/// ships a second by its hotkey, in turn among those it owns. The action runs each second before the wait.
	/// </summary>
	public void Play(Func<bool> done, float seconds, KeyCode[] ships, PlayerScript.skill[] upgrades, Action each = null)
	{
		PlayerScript me = GameObject.Find("MainScript").GetComponent<MainScript>().player1;
		PlayerScript.skill[] types = { PlayerScript.skill.Bomber, PlayerScript.skill.DefensiveSupport, PlayerScript.skill.OffensiveSupport, PlayerScript.skill.Aoe, PlayerScript.skill.Big };
		int next = 0;
		for (float t = 0; t < seconds && !done() && me.mothership != null; t++)
		{
			bool save = me.minerCount < me.minerLimit;
			if (save && me.metal >= me.GetPrice(PlayerScript.skill.Miner))
			{
				Key(KeyCode.Alpha1);
			}
			PlayerScript.skill plan = types.FirstOrDefault(s => me.IsSkillEnabled(s) && !me.OwnsSkill(s) && !me.IsPurchasing(s) && me.GetRequiredUnlocks(s) <= me.GetNumUnlockedShips());
			PlayerScript.skill up = upgrades.FirstOrDefault(s => me.OwnsSkill(s) && me.GetRank(s, true) < PlayerScript.RANK_CAP);
			bool hull = up != 0 && me.GetRank(up, true) < me.GetRank(up, false);
			if (!save && plan != 0)
			{
				save = !me.CanPurchase(plan);
				if (!save)
				{
					Click("RESEARCH");
					Click("PURCHASE");
					Key(KeyCode.Escape);
				}
			}
			else if (!save && up != 0 && me.GetShipcount() - me.shipCount[0] >= 4 && me.GetUpgradeTimer(up, hull) == -1 && me.GetUpgradeTimer(up, !hull) == -1)
			{
				save = !me.CanUpgrade(up, hull);
				if (!save)
				{
					Click("RESEARCH");
					// The tile's button is the first of its style after the tile's icon in the window.
					string style = hull ? "ResearchTierButtonBlue" : "ResearchTierButton";
					Click(style + "#" + (GUI.Controls.SkipWhile(c => c.Style != "OutterButton").TakeWhile(c => c.Style != me.GetFactionName(up) + up).Count(c => c.Style == style) + 1));
					Key(KeyCode.Escape);
				}
			}
			KeyCode key = ships.Skip(next % ships.Length).Concat(ships).FirstOrDefault(k => me.OwnsSkill((PlayerScript.skill)(k - KeyCode.Alpha1)));
			if (!save && key != 0 && me.metal >= me.GetPrice((PlayerScript.skill)(key - KeyCode.Alpha1)))
			{
				Key(key);
				next = Array.IndexOf(ships, key) + 1;
			}
			if (each != null)
			{
				each();
			}
			Wait(1);
		}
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
