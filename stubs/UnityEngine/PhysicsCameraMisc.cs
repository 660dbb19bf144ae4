// Stand-in for the Unity engine: Physics, Camera, colliders, renderers, audio, animation, assets, Android bridge, attributes, enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Hits against the world boxes of live, enabled BoxColliders, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// Only BoxColliders are tested, unlike Unity; the sort gives a nearest-first order
			// that Unity's RaycastAll does not promise.
			foreach (BoxCollider c in BoxCollider.Live())
			{
				if (!c.m_Enabled || !c.m_GameObject.activeInHierarchy)
					continue;
				float d;
				if (c.bounds.IntersectRay(ray, out d))
					hits.Add(new RaycastHit { m_Collider = c, m_Distance = d, m_Point = ray.GetPoint(d) });
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits.ToArray();
		}
	}

	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		static readonly List<BoxCollider> s_Live = new List<BoxCollider>();

		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void OnAttached()
		{
			lock (s_Live)
				s_Live.Add(this);
		}

		internal static BoxCollider[] Live()
		{
			lock (s_Live)
			{
				s_Live.RemoveAll(c => c.m_Destroyed);
				List<BoxCollider> res = new List<BoxCollider>(s_Live.Count);
				foreach (BoxCollider c in s_Live)
					if (!c.m_GameObject.IsAssetObject)
						res.Add(c);
				return res.ToArray();
			}
		}

		// World axis-aligned box from center/size and the transform.
		public override Bounds bounds
		{
			get
			{
				Vector3 pos, scale;
				Quaternion r;
				transform.World(out pos, out r, out scale);
				Vector3 c = pos + r * Vector3.Scale(scale, center);
				Vector3 s = Vector3.Scale(size, scale);
				Vector3 e = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
				if (!r.IsIdentity)
				{
					Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
					e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
						Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
						Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				}
				return new Bounds(c, e * 2f);
			}
		}
	}

	// No rendering: a plain linear mapping between screen pixels and the camera's plane.
	// World units per pixel are 2 * orthographicSize / Screen.height, centred on the camera position.
	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;

		float Unit { get { return 2f * orthographicSize / Math.Max(1, Screen.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width * 0.5f) * Unit, p.y + (position.y - Screen.height * 0.5f) * Unit, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / Unit + Screen.width * 0.5f, (position.y - p.y) / Unit + Screen.height * 0.5f, position.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}

		static List<Camera> Running()
		{
			List<Camera> res = new List<Camera>();
			foreach (Camera c in EngineLoop.LiveComponents<Camera>())
				if (c.m_Enabled && c.m_GameObject.activeInHierarchy)
					res.Add(c);
			return res;
		}

		public static Camera[] allCameras { get { return Running().ToArray(); } }

		// The camera tagged MainCamera, else the first running one.
		public static Camera main
		{
			get
			{
				List<Camera> all = Running();
				foreach (Camera c in all)
					if (c.tag == "MainCamera")
						return c;
				// Unity gives null when no enabled camera is tagged MainCamera; this stub falls
				// back to the first running camera.
				return all.Count > 0 ? all[0] : null;
			}
		}
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
		/// <summary>
		/// Both properties share one Material here; in Unity, reading material gives the renderer
		/// its own copy of the shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 here, unlike Unity, where it is the clip's duration in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	// No audio output: state only.
	public class AudioSource : Behaviour
	{
		bool m_Playing;

		public AudioSource() { }

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return m_Playing && clip != null; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		/// <summary>
		/// The one-shot calls record nothing and leave isPlaying unchanged, whereas in Unity
		/// isPlaying is true while a one-shot sounds.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
		public float length { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		string m_Playing;

		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_Playing != null; } }

		// Clips come from art that is not in the source: a clip is made on first request.
		public AnimationClip GetClip(string name)
		{
			AnimationClip clip;
			// Unity returns null for a name with no clip; here any name gets a new clip of length
			// 0.
			if (!m_Clips.TryGetValue(name, out clip))
			{
				clip = new AnimationClip();
				clip.name = name;
				m_Clips[name] = clip;
			}
			return clip;
		}

		public bool Play() { m_Playing = m_Playing ?? ""; return true; }
		public bool Play(string animation)
		{
			GetClip(animation);
			m_Playing = animation;
			return true;
		}
		public bool IsPlaying(string name) { return m_Playing == name; }
		public void Stop() { m_Playing = null; }
	}

	public class Animator : Behaviour
	{
		public string currentState { get; private set; }
		public float speed { get; set; } = 1f;

		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer) { currentState = stateName; }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Evaluated by linear interpolation between keys, clamped outside them.
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public int AddKey(float time, float value)
		{
			List<Keyframe> k = new List<Keyframe>(m_Keys);
			k.Add(new Keyframe(time, value));
			keys = k.ToArray();
			// Unity refuses a key at a time already in the curve and returns -1; here the
			// duplicate is added and the first key at that time is reported.
			return Array.FindIndex(m_Keys, x => x.time == time);
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			if (k.Length == 0)
				return 0f;
			if (time <= k[0].time)
				return k[0].value;
			for (int i = 1; i < k.Length; i++)
			{
				if (time <= k[i].time)
				{
					float span = k[i].time - k[i - 1].time;
					float t = span > 0f ? (time - k[i - 1].time) / span : 1f;
					// Tangents are ignored: Unity evaluates Hermite segments from them, so results
					// agree only where those make a straight line.
					return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
				}
			}
			return k[k.Length - 1].value;
		}
	}

	public static class LayerMask
	{
		static readonly List<string> s_Layers = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		// Built-in layer names as in Unity; other names get user layers from 8 upward on first use.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (s_Layers)
			{
				int i = s_Layers.IndexOf(layerName);
				if (i >= 0)
					return i;
				// Unity returns -1 for a name not set up as a layer; here the name takes the next
				// free index, up to 31.
				if (s_Layers.Count >= 32)
					return -1;
				s_Layers.Add(layerName);
				return s_Layers.Count - 1;
			}
		}
	}

	// No Java here: calls do nothing, reads give defaults.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Imported by the game, nothing in it is used.
	internal class SocialPlatformsNamespace
	{
	}
}
