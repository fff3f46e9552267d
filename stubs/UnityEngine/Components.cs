// Part of a plain stand-in for the Unity engine (not the engine): colliders, the camera, and art and sound holders that draw nothing.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal Vector3 WorldCenter
		{
			// The shape always sits on the object's own position. Unity's colliders also have a
			// center offset, which this stub lacks.
			get { return transform.position; }
		}

		internal virtual Vector3 HalfExtents
		{
			get { return Vector3.zero; }
		}

		internal virtual float WorldRadius
		{
			get { return 0; }
		}

		static float Clamp(float v, float lo, float hi)
		{
			return v < lo ? lo : (v > hi ? hi : v);
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = WorldCenter, b = other.WorldCenter;
			if (this is SphereCollider && other is SphereCollider)
			{
				float r = WorldRadius + other.WorldRadius;
				return (a - b).sqrMagnitude <= r * r;
			}
			if (this is SphereCollider || other is SphereCollider)
			{
				Collider sphere = this is SphereCollider ? this : other;
				Collider box = sphere == this ? other : this;
				Vector3 c = sphere.WorldCenter, bc = box.WorldCenter, h = box.HalfExtents;
				Vector3 closest = new Vector3(Clamp(c.x, bc.x - h.x, bc.x + h.x), Clamp(c.y, bc.y - h.y, bc.y + h.y), Clamp(c.z, bc.z - h.z, bc.z + h.z));
				return (closest - c).sqrMagnitude <= sphere.WorldRadius * sphere.WorldRadius;
			}
			Vector3 ha = HalfExtents, hb = other.HalfExtents;
			return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y && Math.Abs(a.z - b.z) <= ha.z + hb.z;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Extents are taken along the world axes and the object's rotation is ignored, so a turned
		/// box is tested as if it were unturned. Unity's box colliders turn with their object.
		/// </summary>
		internal override Vector3 HalfExtents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
			}
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.destroyed && go.activeInHierarchy && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
						{
							return c;
						}
					}
				}
				return null;
			}
		}

		float HalfHeight(float depth)
		{
			return depth * (float)Math.Tan(fieldOfView * Math.PI / 360);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
			if (p.z == 0)
			{
				return new Vector3(0.5f, 0.5f, 0);
			}
			return new Vector3(0.5f + p.x / w / 2, 0.5f + p.y / h / 2, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(string name)
		{
			this.name = name;
		}

		public void SetColor(string propertyName, Color color)
		{
			// Only the _Color property is kept, in color, and any other name is dropped. Unity
			// stores a colour under whatever property name the shader has.
			if (propertyName == "_Color")
			{
				this.color = color;
			}
		}
	}

	public class Texture : Object
	{
		internal int w = 64, h = 64;

		public virtual int width
		{
			get { return w; }
			set { w = value; }
		}

		public virtual int height
		{
			get { return h; }
			set { h = value; }
		}
	}

	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(name);
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		[NonSerialized] public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length)
			{
				Array.Resize(ref positions, index + 1);
			}
			positions[index] = position;
		}

		/// <summary>The line is drawn nowhere, and nothing reads its colours back.</summary>
		public void SetColors(Color start, Color end)
		{
		}
	}

	public class ParticleEmitter : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool emit = true;
		public bool useWorldSpace;
		public float maxEnergy = 1;
		public float minSize = 1;
		public float maxSize = 1;
		public Vector3 localVelocity;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Light : Behaviour
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public Vector2 pixelOffset;
		[SerializeField] Material m_Material;

		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(name);
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public int priority = 128;
		public float dopplerLevel = 1;
		[NonSerialized] float playUntil = float.NegativeInfinity;

		public bool isPlaying
		{
			get { return clip != null && (playUntil == float.PositiveInfinity || Time.time < playUntil); }
		}

		public void Play()
		{
			playUntil = loop ? float.PositiveInfinity : Time.time + (clip != null ? clip.length : 0);
		}

		public void Stop()
		{
			playUntil = float.NegativeInfinity;
		}
	}
}
