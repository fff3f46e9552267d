// Part of a plain stand-in for the Unity engine (not the engine): reads the scenes, prefabs, skins and project settings in Assets/ (JSON).
//
// Assets/Resources/<path>.json is a prefab (one object) or a texture ({"texture": [w, h]}); Assets/Scenes/<name>.json is a scene
// (a list of root objects, or {"base": "<scene>", "objects": [...]}); Assets/ProjectSettings.json names the first scene, the tags and
// the layer pairs that touch; Assets/Skins.json gives, skin by skin, the fixed [width, height] of the styles whose size the code reads.
// An object has name, tag, layer, active, position, rotation (Euler), scale, components (class name to field values) and children;
// "prefab" (on any object) or "base" (on a prefab) starts it from another prefab, merged key by key (children by name). A field of
// type GameObject or of a component class names an object of the same file ("Parent/Child"); a field of an art type names a blank
// placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Assets.Load(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Assets.Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Assets
	{
		static string folder;
		static Dictionary<string, string> index;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static JsonObject settings;
		static JsonObject skins;
		static HashSet<(int, int)> touchingLayers;

		/// <summary>The Assets folder; by default the one copied next to the program.</summary>
		public static string Folder
		{
			get { return folder ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
			set { folder = value; Reset(); }
		}

		internal static void Reset()
		{
			index = null;
			loaded.Clear();
			settings = null;
			skins = null;
			touchingLayers = null;
		}

		static JsonObject Settings
		{
			get
			{
				if (settings == null)
				{
					settings = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "ProjectSettings.json")));
				}
				return settings;
			}
		}

		internal static string FirstScene
		{
			get { return (string)Settings["firstScene"]; }
		}

		internal static bool LayersTouch(int a, int b)
		{
			if (touchingLayers == null)
			{
				touchingLayers = new HashSet<(int, int)>();
				foreach (JsonNode pair in (JsonArray)Settings["layerCollisions"])
				{
					int x = (int)pair[0], y = (int)pair[1];
					touchingLayers.Add((x, y));
					touchingLayers.Add((y, x));
				}
			}
			// Only the pairs listed under layerCollisions touch, in either order, so any two
			// layers left out of the list never meet. Unity instead starts with every pair of
			// layers colliding and drops only the pairs its collision matrix turns off.
			return touchingLayers.Contains((a, b));
		}

		/// <summary>The fixed size of a skin's style, as Assets/Skins.json gives it; a style it does not list has none.</summary>
		internal static Vector2 StyleSize(string skin, string style)
		{
			if (skins == null)
			{
				skins = (JsonObject)Read(Path.Combine(Folder, "Skins.json"));
			}
			JsonNode size = skins[skin ?? ""]?[style];
			return size == null ? new Vector2(0, 0) : new Vector2((float)size[0], (float)size[1]);
		}

		static string ResourceFile(string path)
		{
			if (index == null)
			{
				index = new Dictionary<string, string>();
				string dir = Path.Combine(Folder, "Resources");
				foreach (string f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(dir, f).Replace('\\', '/');
					index[rel.Substring(0, rel.Length - 5).ToLowerInvariant()] = f;
				}
			}
			string file;
			return index.TryGetValue(path.ToLowerInvariant(), out file) ? file : null;
		}

		static JsonNode Read(string file)
		{
			return JsonNode.Parse(File.ReadAllText(file));
		}

		internal static Object Load(string path)
		{
			string key = path.ToLowerInvariant();
			Object o;
			if (loaded.TryGetValue(key, out o))
			{
				return o;
			}
			string file = ResourceFile(path);
			if (file != null)
			{
				JsonObject json = (JsonObject)Read(file);
				if (json["texture"] != null)
				{
					o = new Texture2D { name = Path.GetFileNameWithoutExtension(file), w = (int)json["texture"][0], h = (int)json["texture"][1] };
				}
				else
				{
					o = Build(new List<JsonObject> { Resolve(json) })[0];
				}
			}
			loaded[key] = o;
			return o;
		}

		internal static bool SceneExists(string name)
		{
			return File.Exists(SceneFile(name));
		}

		static string SceneFile(string name)
		{
			return Path.Combine(Folder, "Scenes", name + ".json");
		}

		static List<JsonObject> SceneRoots(string name)
		{
			JsonNode json = Read(SceneFile(name));
			if (json is JsonArray)
			{
				return json.AsArray().Select(n => Resolve((JsonObject)n)).ToList();
			}
			List<JsonObject> roots = json["base"] != null ? SceneRoots((string)json["base"]) : new List<JsonObject>();
			foreach (JsonNode n in (JsonArray)json["objects"] ?? new JsonArray())
			{
				JsonObject o = Resolve((JsonObject)n);
				JsonObject same = roots.FirstOrDefault(r => (string)r["name"] == (string)o["name"]);
				if (same != null)
				{
					Merge(same, o);
				}
				else
				{
					roots.Add(o);
				}
			}
			return roots;
		}

		/// <summary>Builds a scene's root objects; the engine then makes them live.</summary>
		internal static List<GameObject> BuildScene(string name)
		{
			return Build(SceneRoots(name));
		}

		// An object with "prefab" (or a prefab file with "base") starts from that prefab, with its own keys merged over it.
		static JsonObject Resolve(JsonObject json)
		{
			json = (JsonObject)json.DeepClone();
			string from = (string)(json["prefab"] ?? json["base"]);
			json.Remove("prefab");
			json.Remove("base");
			if (from != null)
			{
				string file = ResourceFile(from);
				if (file == null)
				{
					throw new FileNotFoundException("No prefab " + from);
				}
				JsonObject start = Resolve((JsonObject)Read(file));
				Merge(start, json);
				json = start;
			}
			if (json["children"] is JsonArray children)
			{
				for (int i = 0; i < children.Count; i++)
				{
					children[i] = Resolve((JsonObject)children[i]);
				}
			}
			return json;
		}

		static void Merge(JsonObject target, JsonObject over)
		{
			foreach (KeyValuePair<string, JsonNode> p in over.ToList())
			{
				if (p.Key == "children" && target["children"] is JsonArray mine)
				{
					foreach (JsonNode child in (JsonArray)p.Value)
					{
						JsonObject same = mine.OfType<JsonObject>().FirstOrDefault(c => (string)c["name"] == (string)child["name"]);
						if (same != null)
						{
							Merge(same, (JsonObject)child);
						}
						else
						{
							mine.Add(child.DeepClone());
						}
					}
				}
				else if (p.Value is JsonObject o && target[p.Key] is JsonObject t)
				{
					Merge(t, o);
				}
				else
				{
					target[p.Key] = p.Value == null ? null : p.Value.DeepClone();
				}
			}
		}

		class Pending
		{
			public Component component;
			public JsonObject fields;
		}

		static List<GameObject> Build(List<JsonObject> roots)
		{
			List<Pending> pending = new List<Pending>();
			List<GameObject> built = roots.Select(r => BuildObject(r, null, pending)).ToList();
			foreach (Pending p in pending)
			{
				foreach (KeyValuePair<string, JsonNode> f in p.fields)
				{
					SetMember(p.component, f.Key, f.Value, built);
				}
			}
			return built;
		}

		static Vector3 Vec(JsonNode n)
		{
			return new Vector3((float)n[0], (float)n[1], (float)n[2]);
		}

		static GameObject BuildObject(JsonObject json, Transform parent, List<Pending> pending)
		{
			GameObject go = new GameObject((string)json["name"] ?? "GameObject", false);
			if (json["tag"] != null) go.tag = (string)json["tag"];
			if (json["layer"] != null) go.layer = (int)json["layer"];
			if (json["active"] != null) go.active = (bool)json["active"];
			if (json["position"] != null) go.transform.localPosition = Vec(json["position"]);
			if (json["rotation"] != null) go.transform.localRotation = Quaternion.Euler(Vec(json["rotation"]));
			if (json["scale"] != null) go.transform.localScale = Vec(json["scale"]);
			if (parent != null)
			{
				go.transform.SetParentLocal(parent);
			}
			if (json["components"] is JsonObject components)
			{
				foreach (KeyValuePair<string, JsonNode> c in components)
				{
					Type type = FindType(c.Key);
					Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
					if (c.Value is JsonObject fields)
					{
						pending.Add(new Pending { component = component, fields = fields });
					}
				}
			}
			if (json["children"] is JsonArray children)
			{
				foreach (JsonNode child in children)
				{
					BuildObject((JsonObject)child, go.transform, pending);
				}
			}
			return go;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
			{
				if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Assembly-CSharp"))
				{
					Assembly.Load("Assembly-CSharp");
				}
				t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
					.FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
				if (t == null)
				{
					throw new TypeLoadException("No component class " + name);
				}
				types[name] = t;
			}
			return t;
		}

		static void SetMember(Component target, string member, JsonNode value, List<GameObject> roots)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(member, flags);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, roots));
					return;
				}
				PropertyInfo p = t.GetProperty(member, flags);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType, roots));
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		static object Convert(JsonNode value, Type type, List<GameObject> roots)
		{
			if (value == null)
			{
				return null;
			}
			if (type == typeof(Vector3)) return Vec(value);
			if (type == typeof(Vector2)) return new Vector2((float)value[0], (float)value[1]);
			if (type == typeof(Color)) return new Color((float)value[0], (float)value[1], (float)value[2], value.AsArray().Count > 3 ? (float)value[3] : 1);
			if (type == typeof(Quaternion)) return Quaternion.Euler(Vec(value));
			if (type.IsArray)
			{
				JsonArray items = value.AsArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					a.SetValue(Convert(items[i], type.GetElementType(), roots), i);
				}
				return a;
			}
			if (type.IsEnum) return Enum.Parse(type, (string)value);
			if (type == typeof(string)) return (string)value;
			if (type == typeof(bool)) return (bool)value;
			if (type.IsPrimitive) return System.Convert.ChangeType(value.GetValue<double>(), type);
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				Texture2D texture = Load((string)value) as Texture2D;
				return texture ?? new Texture2D { name = (string)value };
			}
			if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				Object art = (Object)Activator.CreateInstance(type);
				art.name = (string)value;
				return art;
			}
			GameObject go = FindPath(roots, (string)value);
			if (go == null)
			{
				throw new ArgumentException("No object " + value + " in the same file");
			}
			return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
		}

		static GameObject FindPath(List<GameObject> roots, string path)
		{
			string[] parts = path.Split('/');
			GameObject found = roots.FirstOrDefault(r => r.name == parts[0]);
			if (parts.Length == 1)
			{
				return found ?? roots.Select(r => FindDeep(r.transform, path)).FirstOrDefault(x => x != null);
			}
			for (int i = 1; i < parts.Length && found != null; i++)
			{
				found = found.transform.children.Select(c => c.gameObject).FirstOrDefault(c => c.name == parts[i]);
			}
			return found;
		}

		static GameObject FindDeep(Transform t, string name)
		{
			foreach (Transform c in t.children)
			{
				GameObject g = c.name == name ? c.gameObject : FindDeep(c, name);
				if (g != null)
				{
					return g;
				}
			}
			return null;
		}
	}
}
