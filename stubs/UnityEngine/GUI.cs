// Part of a plain stand-in for the Unity engine (not the engine): immediate-mode GUI that records what each pass draws, input, and events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseMove,
		MouseDrag,
		KeyDown,
		KeyUp,
		ScrollWheel,
		Repaint,
		Layout,
		Ignore,
		Used
	}

	/// <summary>
	/// Members are numbered from zero here, so their numeric values differ from Unity's KeyCode,
	/// where Backspace is 8 and A is 97.
	/// </summary>
	public enum KeyCode
	{
		None,
		Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public int button;
		public Vector2 mousePosition;

		public static Event current { get; set; }
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly Queue<Event> queued = new Queue<Event>();

		public static Vector3 mousePosition { get; private set; }

		internal static void Reset()
		{
			Array.Clear(held, 0, 3);
			Array.Clear(down, 0, 3);
			keysHeld.Clear();
			queued.Clear();
			mousePosition = Vector3.zero;
			Event.current = new Event();
		}

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

		/// <summary>Moves the mouse to a screen point (y counts up from the bottom).</summary>
		public static void MoveMouse(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
		}

		/// <summary>Queues a press or release of a mouse button; each queued event takes one frame.</summary>
		public static void Mouse(int button, bool press)
		{
			queued.Enqueue(new Event { type = press ? EventType.MouseDown : EventType.MouseUp, button = button });
		}

		/// <summary>Queues a press or release of a key; each queued event takes one frame.</summary>
		public static void Key(KeyCode key, bool press)
		{
			queued.Enqueue(new Event { type = press ? EventType.KeyDown : EventType.KeyUp, keyCode = key });
		}

		internal static void BeginFrame()
		{
			Event e = queued.Count > 0 ? queued.Dequeue() : new Event();
			e.mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
			if (e.type == EventType.MouseDown)
			{
				held[e.button] = down[e.button] = true;
			}
			else if (e.type == EventType.MouseUp)
			{
				held[e.button] = false;
			}
			else if (e.type == EventType.KeyDown)
			{
				keysHeld.Add(e.keyCode);
			}
			else if (e.type == EventType.KeyUp)
			{
				keysHeld.Remove(e.keyCode);
			}
			Event.current = e;
		}

		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3);
			Event.current = new Event();
		}
	}

	public class GUIStyle
	{
		public string name = "";
		public float fixedWidth;
		public float fixedHeight;

		/// <summary>
		/// Unity looks the name up in the current GUI.skin; this stub instead makes a new style
		/// that has only the name and no fixed size.
		/// </summary>
		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle { name = str };
		}
	}

	/// <summary>A skin is known by its name: its art is blank, and its styles' fixed sizes are in Assets/Skins.json.</summary>
	public class GUISkin : Object
	{
		public GUIStyle GetStyle(string styleName)
		{
			Vector2 size = Assets.StyleSize(name, styleName);
			return new GUIStyle { name = styleName, fixedWidth = size.x, fixedHeight = size.y };
		}
	}

	public class GUILayoutOption
	{
	}

	/// <summary>One control that a GUI pass drew: the screen is the list of them.</summary>
	public class GUIControl
	{
		public string Kind;
		public string Text;
		public string Style;
		public bool Enabled;
		public string Texture;

		/// <summary>What the player names it by: its text, or its style where the text is empty.</summary>
		public string Key
		{
			get { return string.IsNullOrEmpty(Text) ? Style : Text; }
		}

		public override string ToString()
		{
			if (Kind == "texture")
			{
				return "texture " + Texture;
			}
			return Kind + " \"" + Text.Replace("\n", " / ") + "\"" + (string.IsNullOrEmpty(Style) ? "" : " {" + Style + "}") + (Enabled ? "" : " disabled");
		}
	}

	public static class GUI
	{
		static List<GUIControl> drawing = new List<GUIControl>();
		static string clickKey;
		static int clickIndex;
		static readonly Dictionary<string, int> seen = new Dictionary<string, int>();

		public static Color color = Color.white;
		public static GUISkin skin;
		public static bool enabled = true;
		public static int depth;

		/// <summary>The controls of the last finished GUI pass, in the order drawn.</summary>
		public static List<GUIControl> Controls { get; private set; } = new List<GUIControl>();

		internal static void Reset()
		{
			drawing = new List<GUIControl>();
			Controls = new List<GUIControl>();
			clickKey = null;
		}

		internal static void BeginPass()
		{
			drawing = new List<GUIControl>();
			seen.Clear();
		}

		internal static void EndPass()
		{
			Controls = drawing;
			color = Color.white;
			enabled = true;
			clickKey = null;
		}

		/// <summary>Clicks the button named by its text (or style where the text is empty), with #n for the n-th such button.
		/// Returns null when the click is taken (it acts in the next pass), or why it is not.</summary>
		public static string Click(string name)
		{
			int n = 1;
			int hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			{
				name = name.Substring(0, hash);
			}
			else
			{
				n = 1;
			}
			List<GUIControl> matches = Controls.Where(c => c.Kind == "button" && c.Key == name).ToList();
			if (matches.Count < n || n < 1)
			{
				return "no button \"" + name + "\"" + (n > 1 ? " #" + n : "") + " on the screen";
			}
			if (!matches[n - 1].Enabled)
			{
				return "button \"" + name + "\" is disabled";
			}
			clickKey = name;
			clickIndex = n;
			return null;
		}

		static bool Record(string kind, string text, GUIStyle style, string texture = null)
		{
			GUIControl c = new GUIControl { Kind = kind, Text = text ?? "", Style = style == null ? "" : style.name, Enabled = enabled, Texture = texture };
			bool shown = color.a > 0;
			if (shown)
			{
				drawing.Add(c);
			}
			if (kind != "button" || !shown)
			{
				return false;
			}
			int count;
			seen.TryGetValue(c.Key, out count);
			seen[c.Key] = ++count;
			if (clickKey == c.Key && clickIndex == count && enabled)
			{
				clickKey = null;
				return true;
			}
			return false;
		}

		/// <summary>The screen as text: one line a control (repeats folded), then the GUI texts that show.</summary>
		public static string Dump()
		{
			List<string> lines = Controls.Select(c => c.ToString()).ToList();
			foreach (GameObject go in Engine.Objects.ToList())
			{
				GUIText t = go.GetComponent<GUIText>();
				if (t != null && t.enabled && go.activeInHierarchy && !string.IsNullOrEmpty(t.text) && t.material.color.a > 0)
				{
					lines.Add("text \"" + t.text.Replace("\n", " / ") + "\"");
				}
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0, run; i < lines.Count; i += run)
			{
				for (run = 1; i + run < lines.Count && lines[i + run] == lines[i]; run++)
				{
				}
				sb.Append("  ").Append(lines[i]).Append(run > 1 ? " x" + run : "").Append('\n');
			}
			return sb.ToString();
		}

		static bool Hit(Rect position)
		{
			Event e = Event.current;
			return e != null && e.type == EventType.MouseUp && e.button == 0 && position.Contains(e.mousePosition);
		}

		/// <summary>
		/// Unity returns true only when a press and a release both land on this control; this stub
		/// takes any left-button release inside the rect, or a click queued by Click.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			bool clicked = Record("button", text, style);
			return clicked || (enabled && color.a > 0 && Hit(position));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label", text, style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture", null, null, image == null ? "(none)" : image.name);
		}

		/// <summary>
		/// The scale mode is ignored: nothing is drawn, and only the texture's name is recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawTexture(position, image);
		}

		internal static bool LayoutButton(string text, GUIStyle style)
		{
			return Record("button", text, style);
		}

		internal static void LayoutLabel(string text, GUIStyle style)
		{
			Record("label", text, style);
		}
	}

	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();

		/// <summary>
		/// Returns one shared option and drops the width; none of the GUILayout calls here arrange
		/// anything, unlike Unity's automatic layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return option; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.LayoutButton(text, style); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.LayoutButton(text, null); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.LayoutLabel(text, style); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.LayoutLabel(text, null); }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text) { Title(text, null); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { Title(text, style); }
		public static void EndArea() { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { Title(text, style); }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		static void Title(string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text))
			{
				GUI.LayoutLabel(text, style);
			}
		}
	}
}
