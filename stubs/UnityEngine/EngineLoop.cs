// Stand-in for the Unity engine: the player loop. EngineLoop is NOT Unity API; it is the entry for the host and tests:
//   EngineLoop.RegisterScene(name, build)  scene index = registration order; build() creates the scene's objects
//   EngineLoop.LoadScene(index|name)       loads a scene at once (the host calls it for scene 0)
//   EngineLoop.Frame() / Frames(n)         one frame: Start, Update, coroutines, Invokes, LateUpdate, triggers,
//                                          end-of-frame coroutines, destroys and level loads, then time += 1/60 * timeScale
//   EngineLoop.RunUntil(cond, maxFrames)   frames until cond() is true (checked before each frame); false on timeout
//   EngineLoop.QuitRequested               set by Application.Quit
//   EngineLoop.Reset()                     destroy everything, clear scenes, prefab cache, time and PlayerPrefs (reloaded)
// Frames run on the calling (main) thread; objects made on other threads are registered under a lock.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly object s_Lock = new object();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<AsyncOperation> s_PendingLoadOps = new List<AsyncOperation>();
		static object s_PendingLevel;
		static bool s_InFrame;
		static Dictionary<long, BoxCollider[]> s_TriggerPairs = new Dictionary<long, BoxCollider[]>();

		public static bool QuitRequested { get; internal set; }
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";

		class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public MethodInfo Method;
			public double Due;
			public double Rate;
			public bool Cancelled;
		}

		// ---- scenes and the frame loop (public API for host and tests) ----

		public static void RegisterScene(string name, Action build)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
			{
				if (s_Scenes[i].Key == name)
				{
					s_Scenes[i] = new KeyValuePair<string, Action>(name, build);
					return;
				}
			}
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadScene(int index)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Level " + index + " is not in the scene registry");
				return;
			}
			foreach (GameObject go in LiveObjects())
				if (go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.IsAssetObject)
					DestroyNow(go);
			s_LoadedLevel = index;
			s_LoadedLevelName = s_Scenes[index].Key;
			try
			{
				s_Scenes[index].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		public static void LoadScene(string name)
		{
			int index = SceneIndex(name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' is not in the scene registry");
			else
				LoadScene(index);
		}

		static int SceneIndex(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
				if (s_Scenes[i].Key == name)
					return i;
			return -1;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++)
				Frame();
		}

		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond())
					return true;
				if (QuitRequested)
					return false;
				Frame();
			}
			return cond();
		}

		public static void Frame()
		{
			if (s_InFrame)
				throw new InvalidOperationException("EngineLoop.Frame is not re-entrant");
			s_InFrame = true;
			try
			{
				MonoBehaviour[] behaviours;
				lock (s_Lock)
					behaviours = s_Behaviours.ToArray();

				foreach (MonoBehaviour b in behaviours)
				{
					if (!b.m_Started && b.m_Awoken && IsRunning(b))
					{
						b.m_Started = true;
						MethodInfo start = Info(b.GetType()).Start;
						if (start != null)
						{
							object r = Call(b, start, null);
							if (r is IEnumerator)
								Coroutine.Start(b, (IEnumerator)r, "Start");
						}
					}
				}
				foreach (MonoBehaviour b in behaviours)
				{
					MethodInfo m = Info(b.GetType()).Update;
					if (m != null && b.m_Started && IsRunning(b))
						Call(b, m, null);
				}
				StepCoroutines(false);
				RunInvokes();
				foreach (MonoBehaviour b in behaviours)
				{
					MethodInfo m = Info(b.GetType()).LateUpdate;
					if (m != null && b.m_Started && IsRunning(b))
						Call(b, m, null);
				}
				// Trigger messages are worked out here, after LateUpdate, whereas Unity sends them
				// during its physics step, which comes before the frame's Update calls.
				CheckTriggers(behaviours);
				StepCoroutines(true);
				RunDestroys();
				RunLevelLoad();
				Compact();
			}
			finally
			{
				s_InFrame = false;
				Time.Advance();
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (go.m_Transform.m_Parent == null)
					DestroyNow(go);
			foreach (GameObject go in LiveObjects())
				DestroyNow(go);
			lock (s_Lock)
			{
				s_Objects.Clear();
				s_Behaviours.Clear();
				s_Coroutines.Clear();
				s_PendingDestroy.Clear();
			}
			s_Invokes.Clear();
			s_Scenes.Clear();
			s_PendingLoadOps.Clear();
			s_PendingLevel = null;
			s_TriggerPairs.Clear();
			s_LoadedLevel = -1;
			s_LoadedLevelName = "";
			QuitRequested = false;
			Resources.ClearCache();
			Time.ResetTime();
			Input.mousePosition = Vector3.zero;
			Random.ResetSeed();
			PlayerPrefs.Reload();
		}

		static bool IsRunning(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && b.m_GameObject != null && b.m_GameObject.activeInHierarchy;
		}

		// ---- registry ----

		internal static void RegisterObject(GameObject go)
		{
			lock (s_Lock)
				s_Objects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour b)
		{
			lock (s_Lock)
				s_Behaviours.Add(b);
		}

		internal static void RegisterCoroutine(Coroutine c)
		{
			lock (s_Lock)
				s_Coroutines.Add(c);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> res = new List<GameObject>();
			lock (s_Lock)
			{
				foreach (GameObject go in s_Objects)
					if (!go.m_Destroyed)
						res.Add(go);
			}
			return res;
		}

		static bool s_Dirty;

		static void Compact()
		{
			lock (s_Lock)
			{
				if (s_Dirty)
				{
					s_Objects.RemoveAll(go => go.m_Destroyed);
					s_Behaviours.RemoveAll(b => b.m_Destroyed);
					s_Dirty = false;
				}
				s_Coroutines.RemoveAll(c => c.m_Done);
			}
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		internal static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> res = new List<Object>();
			lock (s_Lock)
			{
				foreach (GameObject go in s_Objects)
				{
					// Inactive objects are matched too, unlike Unity's FindObjectsOfType, which
					// returns only objects on active GameObjects.
					if (go.m_Destroyed || go.IsAssetObject)
						continue;
					if (type.IsInstanceOfType(go))
						res.Add(go);
					foreach (Component c in go.m_Components)
					{
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
						{
							res.Add(c);
							if (firstOnly)
								return res.ToArray();
						}
					}
					if (firstOnly && res.Count > 0)
						return res.ToArray();
				}
			}
			return res.ToArray();
		}

		internal static GameObject FindGameObject(string name)
		{
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			foreach (GameObject go in LiveObjects())
			{
				if (go.m_Name != parts[parts.Length - 1] || go.IsAssetObject || !go.activeInHierarchy)
					continue;
				// Match the path upwards.
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t == null || t.m_GameObject.m_Name != parts[i])
					{
						ok = false;
						break;
					}
					t = t.m_Parent;
				}
				if (ok && (parts.Length == 1 || !name.StartsWith("/") || t == null))
					return go;
			}
			return null;
		}

		internal static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag without a match gives null here; Unity instead throws when the tag is not
			// one defined in the project.
			foreach (GameObject go in LiveObjects())
				if (go.tag == tag && !go.IsAssetObject && go.activeInHierarchy)
					return go;
			return null;
		}

		internal static List<T> LiveComponents<T>() where T : Component
		{
			List<T> res = new List<T>();
			lock (s_Lock)
			{
				foreach (GameObject go in s_Objects)
				{
					if (go.m_Destroyed)
						continue;
					foreach (Component c in go.m_Components)
						if (c is T && !c.m_Destroyed)
							res.Add((T)c);
				}
			}
			return res;
		}

		// ---- type resolution by simple name (AddComponent(string), prefabs.txt) ----

		static readonly ConcurrentDictionary<string, Type> s_TypesByName = new ConcurrentDictionary<string, Type>();

		internal static Type ResolveType(string name)
		{
			Type found;
			if (s_TypesByName.TryGetValue(name, out found))
				return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || (t.Name != name && t.FullName != name))
						continue;
					if (found == null || (typeof(Component).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(found)))
						found = t;
				}
			}
			if (found != null)
				s_TypesByName[name] = found;
			return found;
		}

		static readonly ConcurrentDictionary<Type, bool> s_EngineTypes = new ConcurrentDictionary<Type, bool>();

		// Engine and NGUI/plug-in types: the ones the view rule may add and wire.
		internal static bool IsEngineType(Type t)
		{
			return s_EngineTypes.GetOrAdd(t, x =>
			{
				string asm = x.Assembly.GetName().Name;
				return asm == "UnityEngine" || asm == "Plugins";
			});
		}

		internal static bool IsAutoAddable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform)
				&& IsEngineType(t);
		}

		// ---- components and wiring ----

		internal static Component AddComponent(GameObject go, Type type, int depth)
		{
			if (go.m_Destroyed)
				throw new MissingReferenceException("The GameObject '" + go.m_Name + "' has been destroyed but you are still trying to access it.");
			if (type == typeof(Transform))
				return go.m_Transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.FindComponent(req) == null && !req.IsAbstract)
						AddComponent(go, req, depth);
			Component c = CreateComponent(go, type);
			if (c == null)
				return null;
			if (depth == 0)
				Wire(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && go.activeInHierarchy)
				Activate(b);
			return c;
		}

		// Creates and attaches a component without wiring or callbacks.
		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
			c.m_GameObject = go;
			lock (s_Lock)
				go.m_Components.Add(c);
			c.OnAttached();
			return c;
		}

		class WireField
		{
			public FieldInfo Field;
			public int Kind; // 0 GameObject, 1 Transform, 2 component, 3 AnimationCurve, 4 array, 5 List
		}

		static readonly ConcurrentDictionary<Type, WireField[]> s_WireFields = new ConcurrentDictionary<Type, WireField[]>();

		// Unity's loader would have filled serialized fields from the scene or prefab; the stand-in gives each unset
		// GameObject/Transform/engine-component field a child named after the field, curves a default, lists empty,
		// component arrays the components of the children <field>/0, /1 ... the prefab lists.
		static void Wire(Component c)
		{
			WireField[] fields = s_WireFields.GetOrAdd(c.GetType(), WireFieldsOf);
			if (fields.Length == 0)
				return;
			Transform tr = c.transform;
			foreach (WireField wf in fields)
			{
				FieldInfo f = wf.Field;
				if (f.GetValue(c) != null)
					continue;
				object v = null;
				switch (wf.Kind)
				{
					case 0: v = tr.Find(f.Name, true).m_GameObject; break;
					case 1: v = tr.Find(f.Name, true); break;
					case 2:
						GameObject child = tr.Find(f.Name, true).m_GameObject;
						v = child.FindComponent(f.FieldType) ?? AddComponent(child, f.FieldType, 1);
						break;
					case 3: v = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)); break;
					case 4: v = ChildArray(tr, f); break;
					case 5: v = Activator.CreateInstance(f.FieldType); break;
				}
				f.SetValue(c, v);
			}
		}

		// A prefab's component arrays once all its listed children are built (they were empty when wired).
		internal static void WireArrays(GameObject root)
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
				foreach (WireField wf in s_WireFields.GetOrAdd(c.GetType(), WireFieldsOf))
				{
					Array a = wf.Field.GetValue(c) as Array;
					if (wf.Kind == 4 && a != null && a.Length == 0)
						wf.Field.SetValue(c, ChildArray(c.transform, wf.Field));
				}
		}

		// An array of components: those on the children <field>/0, <field>/1 ... that the prefab has, else empty.
		static Array ChildArray(Transform tr, FieldInfo f)
		{
			Type et = f.FieldType.GetElementType();
			Transform holder = tr.FindDirect(f.Name);
			List<Component> found = new List<Component>();
			Transform item;
			if (holder != null && typeof(Component).IsAssignableFrom(et))
				while ((item = holder.FindDirect(found.Count.ToString())) != null && item.m_GameObject.FindComponent(et) != null)
					found.Add(item.m_GameObject.FindComponent(et));
			Array a = Array.CreateInstance(et, found.Count);
			for (int i = 0; i < found.Count; i++)
				a.SetValue(found[i], i);
			return a;
		}

		static WireField[] WireFieldsOf(Type type)
		{
			List<WireField> res = new List<WireField>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					Type ft = f.FieldType;
					int kind = -1;
					if (ft == typeof(GameObject))
						kind = 0;
					else if (ft == typeof(Transform))
						kind = 1;
					else if (IsAutoAddable(ft))
						kind = 2;
					else if (ft == typeof(AnimationCurve))
						kind = 3;
					else if (ft.IsArray && ft.GetArrayRank() == 1)
						kind = 4;
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						kind = 5;
					if (kind >= 0)
						res.Add(new WireField { Field = f, Kind = kind });
				}
			}
			return res.ToArray();
		}

		// ---- lifecycle ----

		internal class TypeInfo
		{
			public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy;
			public bool HasTrigger;
		}

		static readonly ConcurrentDictionary<Type, TypeInfo> s_Infos = new ConcurrentDictionary<Type, TypeInfo>();

		internal static TypeInfo Info(Type t)
		{
			return s_Infos.GetOrAdd(t, x => new TypeInfo
			{
				Awake = FindCallback(x, "Awake"),
				Start = FindCallback(x, "Start"),
				Update = FindCallback(x, "Update"),
				LateUpdate = FindCallback(x, "LateUpdate"),
				OnEnable = FindCallback(x, "OnEnable"),
				OnDisable = FindCallback(x, "OnDisable"),
				OnDestroy = FindCallback(x, "OnDestroy"),
				HasTrigger = MessageMethods(x, "OnTriggerEnter").Length + MessageMethods(x, "OnTriggerStay").Length
					+ MessageMethods(x, "OnTriggerExit").Length > 0
			});
		}

		static MethodInfo FindCallback(Type type, string name)
		{
			foreach (MethodInfo m in MessageMethods(type, name))
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		static readonly ConcurrentDictionary<Type, ConcurrentDictionary<string, MethodInfo[]>> s_Methods =
			new ConcurrentDictionary<Type, ConcurrentDictionary<string, MethodInfo[]>>();

		// Instance methods of that name with at most one parameter, public or not, most derived first.
		internal static MethodInfo[] MessageMethods(Type type, string name)
		{
			ConcurrentDictionary<string, MethodInfo[]> byName = s_Methods.GetOrAdd(type, x => new ConcurrentDictionary<string, MethodInfo[]>());
			return byName.GetOrAdd(name, n =>
			{
				List<MethodInfo> res = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == n && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length <= 1)
							res.Add(m);
				return res.ToArray();
			});
		}

		internal static MethodInfo PickMessageMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in MessageMethods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (!hasValue)
						return m;
					if (none == null)
						none = m;
				}
				else if (hasValue)
				{
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
						return m;
				}
			}
			return none;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// Object became active in hierarchy (or the component was added / enabled there).
		internal static void Activate(MonoBehaviour b)
		{
			if (b.m_Destroyed)
				return;
			TypeInfo info = Info(b.GetType());
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				if (info.Awake != null)
					Call(b, info.Awake, null);
			}
			if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
			{
				b.m_EnableCalled = true;
				if (info.OnEnable != null)
					Call(b, info.OnEnable, null);
			}
		}

		internal static void Deactivate(MonoBehaviour b)
		{
			if (!b.m_EnableCalled)
				return;
			b.m_EnableCalled = false;
			MethodInfo m = Info(b.GetType()).OnDisable;
			if (m != null)
				Call(b, m, null);
		}

		internal static void PropagateActive(GameObject go, bool active)
		{
			if (go.m_Destroyed)
				return;
			if (active != go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				if (active)
				{
					if (go.activeInHierarchy)
						Activate(b);
				}
				else
					Deactivate(b);
			}
			foreach (Transform ch in go.m_Transform.m_Children.ToArray())
				if (ch.m_GameObject.m_ActiveSelf)
					PropagateActive(ch.m_GameObject, active);
		}

		// Awake/OnEnable for a freshly built tree (clones).
		internal static void ActivateTree(GameObject go)
		{
			if (go.activeInHierarchy)
				PropagateActive(go, true);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			if (Object.IsDead(obj))
				return;
			lock (s_Lock)
				s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
		}

		static void RunDestroys()
		{
			for (int round = 0; round < 16; round++)
			{
				List<Object> due = new List<Object>();
				lock (s_Lock)
				{
					for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
					{
						if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
						{
							due.Add(s_PendingDestroy[i].Key);
							s_PendingDestroy.RemoveAt(i);
						}
					}
				}
				if (due.Count == 0)
					return;
				due.Reverse();
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsDead(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour)
							Deactivate((MonoBehaviour)c);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						CallOnDestroy(c);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
					g.m_Destroyed = true;
				}
				s_Dirty = true;
				Transform p = go.m_Transform.m_Parent;
				if (p != null)
					p.m_Children.Remove(go.m_Transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. Destroy the GameObject instead.");
					return;
				}
				if (comp is MonoBehaviour)
					Deactivate((MonoBehaviour)comp);
				CallOnDestroy(comp);
				comp.m_Destroyed = true;
				s_Dirty = true;
				if (comp.m_GameObject != null)
					lock (s_Lock)
						comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> res)
		{
			res.Add(go);
			foreach (Transform ch in go.m_Transform.m_Children)
				CollectTree(ch.m_GameObject, res);
		}

		static void CallOnDestroy(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.m_Awoken || b.m_Destroyed)
				return;
			MethodInfo m = Info(b.GetType()).OnDestroy;
			if (m != null)
				Call(b, m, null);
		}

		// ---- messages ----

		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (!Object.IsDead(go) && go.activeInHierarchy)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_Destroyed)
						continue;
					MethodInfo m = PickMessageMethod(b.GetType(), name, value, hasValue);
					if (m == null)
						continue;
					received = true;
					if (m.GetParameters().Length == 1)
					{
						if (!hasValue)
						{
							Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name
								+ ": calling it with no parameters but the function requires 1.");
							continue;
						}
						Call(b, m, new object[] { value });
					}
					else
						Call(b, m, null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			bool received = false;
			foreach (GameObject g in tree)
				received |= Send(g, name, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
		{
			MethodInfo m = FindCallback(b.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeEntry { Owner = b, Name = name, Method = m, Due = Time.s_Time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)b && (name == null || e.Name == name))
					e.Cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour b, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (!e.Cancelled && e.Owner == (object)b && (name == null || e.Name == name))
					return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled)
					continue;
				MonoBehaviour b = e.Owner;
				if (b.m_Destroyed || b.m_GameObject == null || b.m_GameObject.m_Destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (!b.m_GameObject.activeInHierarchy || Time.s_Time + 1e-6 < e.Due)
					continue;
				if (e.Rate >= 0)
					e.Due = e.Rate > 0 ? e.Due + e.Rate : Time.s_Time + Time.Step;
				else
					e.Cancelled = true;
				Call(b, e.Method, null);
			}
		}

		// ---- coroutines ----

		static void StepCoroutines(bool endOfFrame)
		{
			Coroutine[] all;
			lock (s_Lock)
				all = s_Coroutines.ToArray();
			foreach (Coroutine c in all)
			{
				if (c.m_Done)
					continue;
				if (c.OwnerDead)
				{
					c.Stop();
					continue;
				}
				// An inactive owner only skips its coroutines for this frame, and they go on once
				// it is active again; Unity instead stops every coroutine of a GameObject that is
				// deactivated.
				if (!c.m_Owner.m_GameObject.activeInHierarchy)
					continue;
				if (endOfFrame ? c.m_Wait is WaitForEndOfFrame && c.m_Begun : c.Ready)
					c.Step();
			}
		}

		// ---- level loading (Application.LoadLevel*) ----

		internal static AsyncOperation RequestLevel(object level)
		{
			AsyncOperation op = new AsyncOperation();
			s_PendingLevel = level;
			s_PendingLoadOps.Add(op);
			return op;
		}

		static void RunLevelLoad()
		{
			if (s_PendingLevel == null)
				return;
			object level = s_PendingLevel;
			s_PendingLevel = null;
			if (level is int)
				LoadScene((int)level);
			else
				LoadScene((string)level);
			foreach (AsyncOperation op in s_PendingLoadOps)
				op.Complete();
			s_PendingLoadOps.Clear();
		}

		internal static string SceneName(int index) { return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].Key : ""; }

		// ---- trigger messages between BoxColliders ----

		static void CheckTriggers(MonoBehaviour[] behaviours)
		{
			HashSet<GameObject> listeners = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_Destroyed && Info(b.GetType()).HasTrigger && b.m_GameObject.activeInHierarchy)
					listeners.Add(b.m_GameObject);
			if (listeners.Count == 0 && s_TriggerPairs.Count == 0)
				return;
			// As in Unity, whose physics step comes before the frame's destroys are done: an object
			// destroyed this frame meets nothing and leaves no trigger (no OnTriggerExit).
			HashSet<Object> dying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
			lock (s_Lock)
				foreach (KeyValuePair<Object, double> kv in s_PendingDestroy)
					if (kv.Value <= Time.s_Time + 1e-6)
						dying.Add(kv.Key);
			Func<BoxCollider, bool> gone = c =>
			{
				if (Object.IsDead(c) || dying.Contains(c))
					return true;
				for (Transform t = c.m_GameObject.m_Transform; t != null; t = t.m_Parent)
					if (dying.Contains(t.m_GameObject))
						return true;
				return false;
			};
			// Any enabled BoxCollider on an active object takes part, with no isTrigger or
			// Rigidbody check, whereas Unity sends trigger messages only when one of the colliders
			// is a trigger and a Rigidbody is involved.
			List<BoxCollider> live = new List<BoxCollider>();
			foreach (BoxCollider c in BoxCollider.Live())
				if (c.m_Enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy && !gone(c))
					live.Add(c);
			Dictionary<long, BoxCollider[]> now = new Dictionary<long, BoxCollider[]>();
			bool[] listens = new bool[live.Count];
			bool anyListener = false;
			for (int i = 0; i < live.Count; i++)
				if (listeners.Contains(live[i].m_GameObject))
					listens[i] = anyListener = true;
			if (live.Count > 1 && anyListener)
			{
				int n = live.Count;
				Vector3[] lo = new Vector3[n], hi = new Vector3[n];
				for (int i = 0; i < n; i++)
				{
					Bounds bd = live[i].bounds;
					lo[i] = bd.min;
					hi[i] = bd.max;
				}
				for (int i = 0; i < n; i++)
				{
					if (!listens[i])
						continue;
					Vector3 l = lo[i], h = hi[i];
					GameObject gi = live[i].m_GameObject;
					for (int j = 0; j < n; j++)
					{
						// Overlap is tested on the axis-aligned world bounds, so rotated boxes
						// meet wherever their bounds overlap, while Unity tests the boxes
						// themselves.
						if (l.x > hi[j].x || h.x < lo[j].x || l.y > hi[j].y || h.y < lo[j].y || l.z > hi[j].z || h.z < lo[j].z)
							continue;
						if (i == j || (listens[j] && j < i) || ReferenceEquals(gi, live[j].m_GameObject))
							continue;
						{
							BoxCollider a = live[i], b = live[j];
							if (a.m_InstanceId > b.m_InstanceId)
							{
								BoxCollider t = a;
								a = b;
								b = t;
							}
							now[((long)a.m_InstanceId << 32) | (uint)b.m_InstanceId] = new[] { a, b };
						}
					}
				}
			}
			Dictionary<long, BoxCollider[]> before = s_TriggerPairs;
			s_TriggerPairs = now;
			foreach (KeyValuePair<long, BoxCollider[]> kv in now)
			{
				string msg = before.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(kv.Value[0], kv.Value[1], msg);
			}
			foreach (KeyValuePair<long, BoxCollider[]> kv in before)
			{
				if (now.ContainsKey(kv.Key))
					continue;
				BoxCollider a = kv.Value[0], b = kv.Value[1];
				if (!gone(a) && !gone(b))
					SendTrigger(a, b, "OnTriggerExit");
			}
		}

		static void SendTrigger(BoxCollider a, BoxCollider b, string msg)
		{
			if (!Object.IsDead(a) && !Object.IsDead(b))
				Send(a.m_GameObject, msg, b, true, SendMessageOptions.DontRequireReceiver);
			if (!Object.IsDead(a) && !Object.IsDead(b))
				Send(b.m_GameObject, msg, a, true, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Deep copy of a GameObject tree for Instantiate: components and their fields; references into the tree are
	// redirected to the copies (also inside arrays and List<T>); other references are shared.
	internal static class Cloner
	{
		static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if (Object.IsDead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.m_Destroyed = false;
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			if (go == null)
				go = comp.m_GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CopyStructure(go, null, map, pairs);
			root.m_Name = go.m_Name + "(Clone)";
			root.m_Cloned = true;
			Transform st = go.m_Transform, dt = root.m_Transform;
			dt.m_LocalPosition = st.position;
			dt.m_LocalRotation = st.rotation;
			dt.m_LocalScale = st.m_LocalScale;
			foreach (Component[] p in pairs)
				CopyFields(p[0], p[1], map);
			root.m_ActiveSelf = go.m_Asset || go.m_ActiveSelf;
			EngineLoop.ActivateTree(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyStructure(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject dst = new GameObject(src.m_Name, parent != null && src.m_ActiveSelf);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_Transform.m_Absent = src.m_Transform.m_Absent;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			if (parent != null)
			{
				dst.m_Transform.m_Parent = parent;
				parent.m_Children.Add(dst.m_Transform);
				dst.m_Transform.m_LocalPosition = src.m_Transform.m_LocalPosition;
				dst.m_Transform.m_LocalRotation = src.m_Transform.m_LocalRotation;
				dst.m_Transform.m_LocalScale = src.m_Transform.m_LocalScale;
			}
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component d = EngineLoop.CreateComponent(dst, c.GetType());
				if (d == null)
					continue;
				map[c] = d;
				pairs.Add(new[] { c, d });
			}
			foreach (Transform ch in src.m_Transform.m_Children.ToArray())
				if (!ch.m_Destroyed)
					CopyStructure(ch.m_GameObject, dst.m_Transform, map, pairs);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null)
				((Behaviour)dst).m_Enabled = sb.m_Enabled;
			foreach (FieldInfo f in s_Fields.GetOrAdd(src.GetType(), FieldsOf))
				f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			List<FieldInfo> res = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !Unserialized(f.FieldType))
						res.Add(f);
			return res.ToArray();
		}

		// Unity does not serialize dictionaries, sets, queues and stacks: a copy keeps its own (from its initializer).
		static bool Unserialized(Type t)
		{
			if (typeof(IDictionary).IsAssignableFrom(t))
				return true;
			Type g = t.IsGenericType ? t.GetGenericTypeDefinition() : null;
			return g == typeof(HashSet<>) || g == typeof(Queue<>) || g == typeof(Stack<>);
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(t);
				bool remap = !t.GetGenericArguments()[0].IsValueType;
				foreach (object o in src)
					copy.Add(remap && o is Object ? Remap(o, map) : o);
				return copy;
			}
			// Any other object, such as an instance of a plain serializable class, is shared by
			// original and clone, whereas Unity's serialization gives the clone its own copy of
			// it.
			return v;
		}
	}
}
