// Stand-in for the Unity engine: Object (fake null, Destroy, Instantiate, Find*), GameObject, Component, Behaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal readonly int m_InstanceId = Interlocked.Increment(ref s_NextId);
		internal volatile bool m_Destroyed;
		internal string m_Name = "";

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null)
					return c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_GameObject != null)
					c.m_GameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		public int GetInstanceID() { return m_InstanceId; }

		internal static bool IsDead(Object o) { return (object)o == null || o.m_Destroyed; }

		// Unity's "fake null": a destroyed object compares equal to null and is false as a bool.
		public static bool operator ==(Object x, Object y)
		{
			bool xd = IsDead(x), yd = IsDead(y);
			if (xd || yd)
				return xd && yd;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsDead(exists); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).m_GameObject;
			// Unity ignores a non-root object here with a warning; this stub marks the root of its
			// hierarchy instead.
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = EngineLoop.FindObjects(type, true);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type, false); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = EngineLoop.FindObjects(typeof(T), false);
			T[] res = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				res[i] = (T)all[i];
			return res;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Asset;       // prefab template root: never live in the scene
		internal bool m_Cloned;      // made by Instantiate
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";
		internal int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}
		internal GameObject(string name, bool active)
		{
			m_Name = name;
			m_ActiveSelf = active;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.RegisterObject(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					GameObject g = t.m_GameObject;
					if (!g.m_ActiveSelf || g.m_Asset || g.m_Destroyed)
						return false;
				}
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			bool after = activeInHierarchy;
			if (before != after)
				EngineLoop.PropagateActive(this, after);
		}

		internal bool IsAssetObject
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.m_Asset)
						return true;
				return false;
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Components. A lookup of an absent engine/NGUI type adds it (the view rule); project scripts are never added.
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// Unity's GetComponent never adds a component and gives null when none is found.
			if (c == null && EngineLoop.IsAutoAddable(type))
				c = EngineLoop.AddComponent(this, type, 0);
			return c;
		}
		public Component GetComponent(string type)
		{
			Type t = EngineLoop.ResolveType(type);
			return t != null ? FindComponent(t) : null;
		}
		internal Component FindComponent(Type type)
		{
			List<Component> list = m_Components;
			for (int i = 0; i < list.Count; i++)
			{
				Component c = list[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> res = new List<T>();
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed && c is T)
					res.Add((T)(object)c);
			return res.ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			// Unity searches only active objects and gives null when none match; this stub then
			// tries inactive ones and may add the component.
			Component c = FindInChildren(type, true) ?? FindInChildren(type, false);
			if (c == null && EngineLoop.IsAutoAddable(type))
				c = EngineLoop.AddComponent(this, type, 0);
			return c;
		}
		Component FindInChildren(Type type, bool activeOnly)
		{
			if (activeOnly && !activeInHierarchy)
				return null;
			Component c = FindComponent(type);
			if (c != null)
				return c;
			foreach (Transform ch in m_Transform.m_Children.ToArray())
			{
				c = ch.m_GameObject.FindInChildren(type, activeOnly);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> res = new List<T>();
			CollectInChildren(res, includeInactive);
			return res.ToArray();
		}
		void CollectInChildren<T>(List<T> res, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed && c is T)
					res.Add((T)(object)c);
			foreach (Transform ch in m_Transform.m_Children.ToArray())
				ch.m_GameObject.CollectInChildren(res, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return EngineLoop.AddComponent(this, componentType, 0); }
		public Component AddComponent(string className)
		{
			Type t = EngineLoop.ResolveType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent: no component class named '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		/// <summary>
		/// Unity's SendMessage and BroadcastMessage default to RequireReceiver, which logs an error
		/// when nothing receives the message; these overloads default to DontRequireReceiver.
		/// </summary>
		public void SendMessage(string methodName) { EngineLoop.Send(this, methodName, null, false, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, true, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineLoop.Send(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName) { EngineLoop.Broadcast(this, methodName, null, false, SendMessageOptions.DontRequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { EngineLoop.Broadcast(this, methodName, parameter, true, SendMessageOptions.DontRequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { EngineLoop.Broadcast(this, methodName, parameter, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { EngineLoop.Broadcast(this, methodName, null, false, options); }

		// Name or "a/b" path; live, active objects only.
		public static GameObject Find(string name) { return EngineLoop.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { return EngineLoop.FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.FindGameObjectWithTag(tag); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }
		public string tag
		{
			get { return m_GameObject != null ? m_GameObject.tag : "Untagged"; }
			set { if (m_GameObject != null) m_GameObject.tag = value; }
		}
		public bool CompareTag(string tag) { return this.tag == tag; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }

		// Called when the component joins a GameObject (registries of cameras, colliders, behaviours).
		internal virtual void OnAttached() { }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy)
				{
					if (value)
						EngineLoop.Activate(mb);
					else
						EngineLoop.Deactivate(mb);
				}
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal HashSet<string> m_Absent;	// children the prefab lacked (prefabs.txt "path!"; "*": all)
		internal bool m_GotClone;			// the code put a clone under this one

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get
			{
				Vector3 p, sc;
				Quaternion r;
				World(out p, out r, out sc);
				return p;
			}
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		// World position, rotation and scale in one walk from the root down.
		internal void World(out Vector3 pos, out Quaternion rot, out Vector3 scale)
		{
			if (m_Parent == null)
			{
				pos = m_LocalPosition;
				rot = m_LocalRotation;
				scale = m_LocalScale;
				return;
			}
			m_Parent.World(out pos, out rot, out scale);
			pos = pos + rot * Vector3.Scale(scale, m_LocalPosition);
			rot = rot * m_LocalRotation;
			scale = Vector3.Scale(scale, m_LocalScale);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 pos, scale;
			Quaternion rot;
			World(out pos, out rot, out scale);
			return pos + rot * Vector3.Scale(scale, p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 pos, s;
			Quaternion rot;
			World(out pos, out rot, out s);
			Vector3 v = Quaternion.Inverse(rot) * (p - pos);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		// Setting the parent keeps the world position, rotation and scale (as Unity does).
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			for (Transform t = parent; t != null; t = t.m_Parent)
			{
				if (t == this)
				{
					Debug.LogError("SetParent: '" + name + "' cannot become a child of its own descendant");
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = m_GameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
			if (parent != null && m_GameObject.m_Cloned)
				parent.m_GotClone = true;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool after = m_GameObject.activeInHierarchy;
			if (before != after)
				EngineLoop.PropagateActive(m_GameObject, after);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				if (t == parent)
					return true;
			return false;
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			// Unity throws UnityException with this message rather than
			// ArgumentOutOfRangeException.
			if (index < 0 || index >= m_Children.Count)
				throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return m_Children[index];
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// The view rule: scenes and prefabs are not in the source, so a missing child is made (empty, active);
		// not under a parent whose children the code adds (an NGUI grid, table or root that the code put a clone
		// under: list rows, cards, panels), nor where the prefab had none: those are not found.
		public Transform Find(string name) { return Find(name, false); }

		// make: a child that the prefab or scene holds (prefabs.txt, wired fields) is made wherever it is.
		internal Transform Find(string name, bool make)
		{
			if (m_Destroyed)
				throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = cur.FindDirect(part);
				if (next == null)
				{
					// Unity's Find returns null for any missing child; here it is null only under
					// a row-holding parent or a listed absent name, and otherwise a child is made.
					if (!make && (cur.HoldsRows() || (cur.m_Absent != null && (cur.m_Absent.Contains(part) || cur.m_Absent.Contains("*")))))
						return null;
					GameObject go = new GameObject(part);
					go.m_Layer = cur.m_GameObject.m_Layer;
					go.m_Transform.SetParent(cur, false);
					next = go.m_Transform;
				}
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string name) { return Find(name); }

		bool HoldsRows()
		{
			if (!m_GotClone)
				return false;
			foreach (Component c in m_GameObject.m_Components)
				if (c.GetType().Name == "UIGrid" || c.GetType().Name == "UITable" || c.GetType().Name == "UIRoot")
					return true;
			return false;
		}

		internal Transform FindDirect(string name)
		{
			List<Transform> list = m_Children;
			for (int i = 0; i < list.Count; i++)
				if (list[i].m_GameObject.m_Name == name && !list[i].m_Destroyed)
					return list[i];
			return null;
		}
	}
}
