// The engine's part, and no more: loads the first scene, runs frames, hands the player's input on and prints the screen.
// Commands, one a line: click NAME[#n] | key NAME | mouse X Y | press X Y | rpress X Y | drag X1 Y1 X2 Y2 | wait SECONDS | show
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		int prefs = Array.IndexOf(args, "--prefs");
		if (prefs >= 0 && prefs + 1 < args.Length)
		{
			PlayerPrefs.Folder = args[prefs + 1];
		}
		Engine.Boot();
		Engine.Run(0.5f);
		Show();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2);
			string rest = w.Length > 1 ? w[1].Trim() : "";
			string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "":
				case "show":
					break;
				case "click":
					string why = GUI.Click(rest);
					if (why != null)
					{
						Console.WriteLine("! " + why);
						continue;
					}
					Engine.Run(2 * Engine.FrameTime);
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, out key))
					{
						Console.WriteLine("! no key " + rest);
						continue;
					}
					Input.Key(key, true);
					Input.Key(key, false);
					Engine.Run(3 * Engine.FrameTime);
					break;
				case "mouse":
				case "press":
				case "rpress":
					if (xy.Length != 2 || Array.Exists(xy, s => float.IsNaN(Number(s))))
					{
						Console.WriteLine("! " + w[0] + " X Y");
						continue;
					}
					Input.MoveMouse(Number(xy[0]), Number(xy[1]));
					if (w[0] != "mouse")
					{
						int button = w[0] == "press" ? 0 : 1;
						Input.Mouse(button, true);
						Input.Mouse(button, false);
					}
					Engine.Run(3 * Engine.FrameTime);
					break;
				case "drag":
					if (xy.Length != 4 || Array.Exists(xy, s => float.IsNaN(Number(s))))
					{
						Console.WriteLine("! drag X1 Y1 X2 Y2");
						continue;
					}
					Input.MoveMouse(Number(xy[0]), Number(xy[1]));
					Input.Mouse(0, true);
					Engine.Run(3 * Engine.FrameTime);
					Input.MoveMouse(Number(xy[2]), Number(xy[3]));
					Engine.Run(3 * Engine.FrameTime);
					Input.Mouse(0, false);
					Engine.Run(3 * Engine.FrameTime);
					break;
				case "wait":
					if (xy.Length != 1 || float.IsNaN(Number(rest)))
					{
						Console.WriteLine("! wait SECONDS");
						continue;
					}
					Engine.Run(Number(rest));
					break;
				default:
					Console.WriteLine("! commands: click NAME[#n], key NAME, mouse X Y, press X Y, rpress X Y, drag X1 Y1 X2 Y2, wait SECONDS, show");
					continue;
			}
			if (!Engine.QuitRequested)
			{
				Show();
			}
		}
		return 0;
	}

	/// <summary>The number a command's word gives, or NaN where the word is no number.</summary>
	static float Number(string s)
	{
		float n;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : float.NaN;
	}

	static void Show()
	{
		Console.WriteLine("== " + Engine.CurrentScene + "  t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s ==");
		Console.Write(GUI.Dump());
	}
}
