// Part of a plain stand-in for the Unity engine (not the engine): the player loop that the example and the tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static string pendingScene;

		/// <summary>Seconds of game time one frame steps before timeScale.</summary>
		public static float FrameTime = 1f / 30f;
		public static string CurrentScene { get; private set; }
		/// <summary>Every scene asked for with Application.LoadLevel, in order.</summary>
		public static readonly List<string> SceneRequests = new List<string>();
		/// <summary>Exceptions thrown by the game's scripts (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		/// <summary>Where the scripts' exceptions are written; null keeps them quiet.</summary>
		public static System.IO.TextWriter ErrorLog = Console.Error;

		/// <summary>Forgets every object and starts the clock again (for a fresh run in the same process).</summary>
		public static void Reset()
		{
			objects.Clear();
			toDestroy.Clear();
			touching.Clear();
			pendingScene = null;
			CurrentScene = null;
			SceneRequests.Clear();
			Errors.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.Reset();
			Network.Reset();
			Assets.Reset();
		}

		/// <summary>Loads the first scene named in the project settings.</summary>
		public static void Boot()
		{
			Screen.Load();
			LoadScene(Assets.FirstScene);
		}

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(o => !o.destroyed); }
		}

		internal static void Register(GameObject go)
		{
			go.live = true;
			objects.Add(go);
			foreach (Transform child in go.transform.children.ToList())
			{
				Register(child.gameObject);
			}
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			mb.awoken = true;
			// Only Awake is sent here. OnEnable, which Unity calls right after Awake on an enabled
			// script, never reaches the scripts in this stub.
			Send(mb, "Awake");
		}

		static void AwakenTree(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				Awaken(c);
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				AwakenTree(child.gameObject);
			}
		}

		/// <summary>Makes a built tree part of the running game: registers it, then calls Awake on its scripts.</summary>
		internal static void Activate(GameObject root)
		{
			Register(root);
			AwakenTree(root);
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			string key = type.FullName + "." + message;
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				if (found != null)
				{
					break;
				}
			}
			messageCache[key] = found;
			return found;
		}

		/// <summary>Calls a message on one script, with or without its parameter, if it has it.</summary>
		internal static void Send(Component target, string message, params object[] args)
		{
			MethodInfo m = FindMessage(target.GetType(), message);
			if (m == null)
			{
				return;
			}
			object[] pass = m.GetParameters().Length == 0 ? null : new object[] { args.Length > 0 ? args[0] : null };
			try
			{
				m.Invoke(target, pass);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			if (ErrorLog != null)
			{
				ErrorLog.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		static List<MonoBehaviour> Scripts(bool onlyEnabled)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && (!onlyEnabled || mb.enabled))
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		/// <summary>Sends a message to every script of every live object.</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Scripts(false))
			{
				if (!mb.destroyed)
				{
					Send(mb, message, args);
				}
			}
		}

		/// <summary>Runs one frame: triggers, Start and Update, OnGUI, destruction, then a scene load that was asked for.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			Network.Pump();
			Triggers();
			// As in Unity, every new script gets Start before any Update of the frame, also those made by a Start.
			for (List<MonoBehaviour> fresh = Scripts(true).Where(m => !m.started).ToList(); fresh.Count > 0; fresh = Scripts(true).Where(m => !m.started).ToList())
			{
				foreach (MonoBehaviour mb in fresh.Where(m => !m.destroyed))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			// No LateUpdate or FixedUpdate is sent. Unity calls LateUpdate after the Update pass
			// and FixedUpdate on its fixed physics steps.
			foreach (MonoBehaviour mb in Scripts(true))
			{
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					Send(mb, "Update");
				}
			}
			GUI.BeginPass();
			// Each script gets OnGUI once per frame. Unity calls it several times per frame, once
			// for each GUI event such as layout, repaint and input.
			foreach (MonoBehaviour mb in Scripts(true).OrderByDescending(m => m.guiDepthAtPass))
			{
				if (!mb.destroyed && mb.enabled && mb.started)
				{
					GUI.depth = 0;
					Send(mb, "OnGUI");
					mb.guiDepthAtPass = GUI.depth;
				}
			}
			GUI.EndPass();
			Input.EndFrame();
			DestroyMarked();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		/// <summary>Runs frames for this many seconds of game time (unscaled by timeScale).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Step();
			}
		}

		internal static void RequestScene(string name)
		{
			SceneRequests.Add(name);
			if (!Assets.SceneExists(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = name;
		}

		static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToList())
			{
				if (!go.destroyed && !go.transform.root.gameObject.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			objects.RemoveAll(o => o.destroyed);
			touching.Clear();
			CurrentScene = name;
			Time.LevelLoaded();
			foreach (GameObject root in Assets.BuildScene(name))
			{
				// No OnLevelWasLoaded message follows the load, unlike Unity, which sends it after
				// a level has loaded.
				Activate(root);
			}
		}

		internal static void MarkDestroy(Object obj, float delay)
		{
			if ((object)obj != null)
			{
				toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		static void DestroyMarked()
		{
			List<KeyValuePair<Object, float>> due = toDestroy.Where(p => p.Value <= Time.time).ToList();
			toDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due)
			{
				DestroyNow(p.Key);
			}
			objects.RemoveAll(o => o.destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c is Transform)
				{
					// Destroying a Transform is silently ignored here, whereas Unity logs an
					// error.
					return;
				}
				if (c != null)
				{
					if (c is MonoBehaviour && c.gameObject.live && ((MonoBehaviour)c).awoken)
					{
						Send(c, "OnDestroy");
					}
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else
				{
					obj.destroyed = true;
				}
				return;
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				DestroyNow(child.gameObject);
			}
			if (go.live)
			{
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					{
						Send(c, "OnDestroy");
					}
				}
			}
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			Transform parent = go.transform.parent;
			if (parent != null && !parent.destroyed)
			{
				parent.children.Remove(go.transform);
			}
		}

		/// <summary>Ends the program as Application.Quit does: OnApplicationQuit goes to every script.</summary>
		internal static void Quit()
		{
			Broadcast("OnApplicationQuit");
			QuitRequested = true;
		}

		// Instantiate: a new tree with new components, their serialized fields copied, references inside the tree remapped.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed)
			{
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			Activate(copy);
			if (original is Component)
			{
				return map[original];
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.layer = source.layer;
			go.tag = source.tag;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				go.transform.SetParentLocal(parent);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Component nc = (Component)Activator.CreateInstance(c.GetType());
					nc.gameObject = go;
					go.components.Add(nc);
					map[c] = nc;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				if (!child.destroyed)
				{
					CopyTree(child.gameObject, go.transform, map);
				}
			}
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
					{
						yield return f;
					}
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
			{
				return Serializable(t.GetElementType());
			}
			// Only primitives, enums, strings, engine objects, UnityEngine value types and arrays
			// of these are copied. List<T> fields and user classes or structs marked Serializable,
			// which Unity's Instantiate also copies, keep their constructor defaults in the clone.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					b.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return b;
			}
			return value;
		}

		// Triggers: overlapping enabled colliders whose layers touch, at least one a trigger.
		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						Collider col = c as Collider;
						if (col != null && col.enabled && !col.destroyed)
						{
							all.Add(col);
						}
					}
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Trigger messages need no Rigidbody here. In Unity at least one of the two
					// objects must carry a Rigidbody for a trigger to fire.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
						&& Assets.LayersTouch(a.gameObject.layer, b.gameObject.layer) && a.Overlaps(b))
					{
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(a, b, message);
			}
			foreach ((Collider a, Collider b) in touching)
			{
				if (!now.Contains((a, b)) && Alive(a) && Alive(b))
				{
					SendTrigger(a, b, "OnTriggerExit");
				}
			}
			touching = now;
		}

		static bool Alive(Collider c)
		{
			return !c.destroyed && c.enabled && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		}

		static void SendTrigger(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToList())
			{
				if (c is MonoBehaviour && !c.destroyed && Alive(a) && !b.destroyed)
				{
					Send(c, message, b);
				}
			}
			foreach (Component c in b.gameObject.components.ToList())
			{
				if (c is MonoBehaviour && !c.destroyed && Alive(b) && !a.destroyed)
				{
					Send(c, message, a);
				}
			}
		}
	}
}
