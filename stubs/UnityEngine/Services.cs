// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, Resources, WWW, AsyncOperation, Input, Screen, SystemInfo, Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal const double Step = 1.0 / 60.0;
		internal static double s_Time;
		internal static double s_Realtime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		/// <summary>
		/// deltaTime is always one fixed 1/60 second step times timeScale, unlike Unity, which
		/// measures the real time of each frame.
		/// </summary>
		public static float deltaTime { get { return (float)(Step * s_TimeScale); } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
		/// <summary>
		/// This value moves only in fixed 1/60 second steps, one for each Advance call. In Unity it
		/// follows the wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float unscaledTime { get { return (float)s_Realtime; } }
		public static float unscaledDeltaTime { get { return (float)Step; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance()
		{
			s_Time += Step * s_TimeScale;
			s_Realtime += Step;
			s_FrameCount++;
		}

		internal static void ResetTime()
		{
			s_Time = 0;
			s_Realtime = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		/// <summary>
		/// The context object is ignored and the message goes to standard output. Unity uses the
		/// context to point at that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception.ToString()); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		/// <summary>
		/// The platform is always WindowsEditor, whatever the host system, so platform checks
		/// always take the Windows editor branch.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Reachability is always reported as a local network, with no check of the connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// The URL is only logged, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static int loadedLevel { get { return EngineLoop.s_LoadedLevel; } }
		public static string loadedLevelName { get { return EngineLoop.s_LoadedLevelName; } }
		// Loads take effect at the end of the current frame.
		public static void LoadLevel(int index) { EngineLoop.RequestLevel(index); }
		public static void LoadLevel(string name) { EngineLoop.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.RequestLevel(index); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.RequestLevel(levelName); }

		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;

		internal AsyncOperation() { }
		internal AsyncOperation(bool done) { m_Done = done; }

		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress is only ever 0 or 1, with no values in between as Unity reports while loading.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		internal void Complete() { m_Done = true; }
	}

	// Kept in a JSON file in persistentDataPath; written on every change.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
					Load();
				return s_Values;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		static void Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			string path = FilePath;
			if (File.Exists(path))
			{
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
					{
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							JsonElement e = p.Value;
							if (e.TryGetProperty("i", out JsonElement i))
								values[p.Name] = i.GetInt32();
							else if (e.TryGetProperty("f", out JsonElement f))
								values[p.Name] = f.GetSingle();
							else if (e.TryGetProperty("s", out JsonElement s))
								values[p.Name] = s.GetString();
						}
					}
				}
				catch (Exception e)
				{
					Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
				}
			}
			s_Values = values;
		}

		internal static void Reload()
		{
			lock (s_Lock)
				s_Values = null;
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
					{
						w.WriteStartObject();
						foreach (KeyValuePair<string, object> kv in Values)
						{
							w.WriteStartObject(kv.Key);
							if (kv.Value is int)
								w.WriteNumber("i", (int)kv.Value);
							else if (kv.Value is float)
								w.WriteNumber("f", (float)kv.Value);
							else
								w.WriteString("s", (string)kv.Value);
							w.WriteEndObject();
						}
						w.WriteEndObject();
					}
					File.WriteAllBytes(FilePath, ms.ToArray());
				}
			}
		}

		static void Set(string key, object value)
		{
			lock (s_Lock)
			{
				Values[key] = value;
				Save();
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Lock)
			{
				object v;
				return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (s_Lock)
				return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (Values.Remove(key))
					Save();
			}
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Values.Clear();
				Save();
			}
		}
	}

	// Assets. Prefabs come from Assets/Resources/prefabs.txt, one prefab a line ('#' starts a comment):
	//   <path> <RootScript> ... <child/path>=<ScriptA>,<ScriptB> ...
	// A plain token is a component type (simple class name) on the root; "x/y=A,B" adds A and B on the child x/y;
	// the other tokens (buttons, inactive and absent children, values) are listed at BuildPrefab.
	// The result is an inactive template (not a scene object); Instantiate makes active copies.
	public static class Resources
	{
		static readonly object s_Lock = new object();
		static Dictionary<string, string[]> s_PrefabList;
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (type == typeof(Object) && PrefabTokens(path) != null)
				type = typeof(GameObject);
			string key = type.FullName + "|" + path;
			lock (s_Lock)
			{
				Object cached;
				if (s_Cache.TryGetValue(key, out cached) && !Object.IsDead(cached))
					return cached;
			}
			Object res = Create(path, type);
			if (res != null)
				lock (s_Lock)
					s_Cache[key] = res;
			return res;
		}

		static Object Create(string path, Type type)
		{
			string[] tokens = PrefabTokens(path);
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				if (tokens != null)
					return BuildPrefab(path, tokens);
				if (type == typeof(Object))
					return LoadText(path);
				return null;
			}
			if (type == typeof(TextAsset))
				return LoadText(path);
			if (typeof(Component).IsAssignableFrom(type))
			{
				// e.g. an atlas: the component on a prefab (listed or blank)
				GameObject go = tokens != null ? (GameObject)Load(path, typeof(GameObject)) : NewTemplate(LastSegment(path));
				return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				Object o = (Object)Activator.CreateInstance(type);
				o.name = LastSegment(path);
				return o;
			}
			return null;
		}

		// One asset per file in the folder Resources/<path> (subfolders too), named after the file.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(dir))
				return new Object[0];
			List<Object> found = new List<Object>();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				string name = Path.GetRelativePath(Path.Combine(Application.dataPath, "Resources"), file).Replace('\\', '/');
				Object o = Load(name.Substring(0, name.Length - Path.GetExtension(name).Length), systemTypeInstance ?? typeof(Object));
				if (o != null)
					found.Add(o);
			}
			return found.ToArray();
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		/// <summary>
		/// Nothing is unloaded, and the operation comes back already done. In Unity this frees
		/// assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }

		static string LastSegment(string path)
		{
			int i = path.LastIndexOf('/');
			return i >= 0 ? path.Substring(i + 1) : path;
		}

		static TextAsset LoadText(string path)
		{
			string baseName = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string ext in new[] { ".txt", ".xml", ".bytes" })
			{
				if (File.Exists(baseName + ext))
				{
					TextAsset t = new TextAsset(File.ReadAllBytes(baseName + ext));
					t.name = LastSegment(path);
					return t;
				}
			}
			return null;
		}

		static string[] PrefabTokens(string path)
		{
			lock (s_Lock)
			{
				if (s_PrefabList == null)
				{
					s_PrefabList = new Dictionary<string, string[]>();
					string file = Path.Combine(Application.dataPath, "Resources", "prefabs.txt");
					if (File.Exists(file))
					{
						foreach (string raw in File.ReadAllLines(file))
						{
							string line = raw;
							int hash = line.IndexOf('#');
							if (hash >= 0)
								line = line.Substring(0, hash);
							string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
							if (parts.Length == 0)
								continue;
							// a later line with the same path goes on with the same prefab
							string[] before;
							List<string> rest = new List<string>(s_PrefabList.TryGetValue(parts[0], out before) ? before : new string[0]);
							for (int i = 1; i < parts.Length; i++)
								rest.Add(parts[i]);
							s_PrefabList[parts[0]] = rest.ToArray();
						}
					}
				}
				string[] tokens;
				return s_PrefabList.TryGetValue(path, out tokens) ? tokens : null;
			}
		}

		static GameObject NewTemplate(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_Asset = true;
			return go;
		}

		// Tokens after the path: "Script" on the root; "child/path=ScriptA,ScriptB" (or "child/path=": the child
		// is there); "-child/path": the child is there, inactive; "child/path!": the prefab has no such child
		// ("child/path/*!": the code adds all its children), so lookups find nothing; "child/path>Function",
		// "child/path>Function@Target", "child/path>OnPress:Function": the button's UIButtonMessage (path "." is
		// the root; the target is the root unless named: "." , a path in the prefab, or a live object's name);
		// "child/path:Type.member=value": a part's value (numbers, true/false, enum names, vectors as 1,2,3,4,
		// objects as a path in the prefab or a prefab's path, other assets such as sprites by their path, arrays as a,b,c).
		static GameObject BuildPrefab(string path, string[] tokens)
		{
			GameObject root = NewTemplate(LastSegment(path));
			List<GameObject> inactive = new List<GameObject>();
			foreach (string token in tokens)
			{
				if (token.StartsWith("-"))
				{
					inactive.Add(Part(root, token.Substring(1)));
					continue;
				}
				if (token.EndsWith("!"))
				{
					string child = token.Substring(0, token.Length - 1);
					int slash = child.LastIndexOf('/');
					Transform parent = slash < 0 ? root.transform : Part(root, child.Substring(0, slash)).transform;
					if (parent.m_Absent == null)
						parent.m_Absent = new HashSet<string>();
					parent.m_Absent.Add(child.Substring(slash + 1));
					continue;
				}
				int gt = token.IndexOf('>');
				if (gt > 0)
				{
					SetButton(root, Part(root, token.Substring(0, gt)), token.Substring(gt + 1));
					continue;
				}
				int colon = token.IndexOf(':');
				int eq = token.IndexOf('=');
				if (colon > 0 && eq > colon)
				{
					string member = token.Substring(colon + 1, eq - colon - 1);
					int dot = member.LastIndexOf('.');
					Type ct = EngineLoop.ResolveType(member.Substring(0, dot));
					GameObject at = Part(root, token.Substring(0, colon));
					// "child/path:GameObject.layer=NAME": the object's layer, by its name
					if (ct == typeof(GameObject) && member == "GameObject.layer")
						at.layer = LayerMask.NameToLayer(token.Substring(eq + 1));
					else if (ct == null || !typeof(Component).IsAssignableFrom(ct))
						Debug.LogWarning("prefabs.txt: " + path + ": no component class in '" + token + "'");
					else
						SetMember(root, at.FindComponent(ct) ?? at.AddComponent(ct), member.Substring(dot + 1), token.Substring(eq + 1));
					continue;
				}
				GameObject target = eq < 0 ? root : Part(root, token.Substring(0, eq));
				string names = eq < 0 ? token : token.Substring(eq + 1);
				foreach (string n in names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Type t = EngineLoop.ResolveType(n);
					if (t == null || !typeof(Component).IsAssignableFrom(t))
						Debug.LogWarning("prefabs.txt: " + path + ": no component class '" + n + "'");
					else if (target.FindComponent(t) == null)
						target.AddComponent(t);
				}
			}
			foreach (GameObject go in inactive)
				go.m_ActiveSelf = false;
			EngineLoop.WireArrays(root);
			return root;
		}

		static GameObject Part(GameObject root, string path)
		{
			return path == "." ? root : root.transform.Find(path, true).gameObject;
		}

		// Function[@Target] for a click, or OnPress:Function[@Target] / OnRelease:... / OnDoubleClick:... (a
		// message of its own on the same button).
		static void SetButton(GameObject root, GameObject button, string spec)
		{
			Type mt = EngineLoop.ResolveType("UIButtonMessage");
			string target = null;
			int at = spec.IndexOf('@');
			if (at >= 0)
			{
				target = spec.Substring(at + 1);
				spec = spec.Substring(0, at);
			}
			string trigger = null;
			int colon = spec.IndexOf(':');
			if (colon >= 0)
			{
				trigger = spec.Substring(0, colon);
				spec = spec.Substring(colon + 1);
			}
			Component msg = trigger == null ? button.FindComponent(mt) : null;
			if (msg == null)
				msg = button.AddComponent(mt);
			if (trigger != null)
				SetMember(root, msg, "trigger", trigger);
			SetMember(root, msg, "functionName", spec);
			if (target == null || target == "." || Inside(root, target) != null)
				SetMember(root, msg, "target", target ?? ".");
			else
				SetMember(root, msg, "mTargetName", target);
		}

		// A part of the prefab that is there, without making it.
		static Transform Inside(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
				if (t != null)
					t = t.FindDirect(part);
			return t;
		}

		static void SetMember(GameObject root, Component c, string name, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = null;
			PropertyInfo p = null;
			for (Type t = c.GetType(); t != null && f == null && p == null; t = t.BaseType)
			{
				f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				p = f == null ? t.GetProperty(name, flags | BindingFlags.DeclaredOnly) : null;
			}
			if (f == null && p == null)
			{
				Debug.LogWarning("prefabs.txt: " + root.name + ": " + c.GetType().Name + " has no member '" + name + "'");
				return;
			}
			object v = Value(root, f != null ? f.FieldType : p.PropertyType, value);
			if (f != null)
				f.SetValue(c, v);
			else
				p.SetValue(c, v);
		}

		// An array takes its elements separated by commas; an asset other than a prefab (a sprite) is
		// loaded by its path.
		static object Value(GameObject root, Type type, string value)
		{
			if (type == typeof(string))
				return value;
			if (type.IsEnum)
				return Enum.Parse(type, value);
			if (type.IsArray)
			{
				string[] items = value.Split(',');
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					a.SetValue(Value(root, type.GetElementType(), items[i]), i);
				return a;
			}
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4))
			{
				float[] n = Array.ConvertAll(value.Split(','), x => float.Parse(x, CultureInfo.InvariantCulture));
				return type == typeof(Vector2) ? new Vector2(n[0], n[1]) : type == typeof(Vector3) ? (object)new Vector3(n[0], n[1], n[2]) : new Vector4(n[0], n[1], n[2], n[3]);
			}
			if (typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
				return Load(value, type);
			if (typeof(Object).IsAssignableFrom(type))
			{
				Transform inside = value == "." ? root.transform : Inside(root, value);
				GameObject go = inside != null ? inside.gameObject : Load(value, typeof(GameObject)) as GameObject;
				return go == null ? null : type == typeof(GameObject) ? go : type == typeof(Transform) ? (object)go.transform : go.GetComponent(type);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		internal static void ClearCache()
		{
			List<Object> old;
			lock (s_Lock)
			{
				old = new List<Object>(s_Cache.Values);
				s_Cache.Clear();
				s_PrefabList = null;
			}
			foreach (Object o in old)
			{
				Component c = o as Component;
				EngineLoop.DestroyNow(c != null ? c.m_GameObject : o);
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() { m_Bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return WWW.Decode(m_Bytes); } }
	}

	// Local files only: file:// and jar:file://...!/assets/ (mapped to streamingAssetsPath) complete at once;
	// any other URL ends with an error (no network).
	public class WWW : IDisposable
	{
		readonly string m_Url;
		readonly byte[] m_Bytes = new byte[0];
		readonly string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			string path = LocalPath(url);
			if (path == null)
				m_Error = "Cannot connect to destination host (" + url + ")";
			else if (!File.Exists(path))
				m_Error = "Couldn't open file " + path;
			else
			{
				try
				{
					m_Bytes = File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
			}
		}

		static string LocalPath(string url)
		{
			if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
			{
				int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
				if (i < 0)
					return null;
				return Path.Combine(Application.streamingAssetsPath, url.Substring(i + "!/assets/".Length));
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string p = Uri.UnescapeDataString(url.Substring("file://".Length));
				// file:///C:/x on Windows
				if (p.Length > 3 && p[0] == '/' && p[2] == ':')
					p = p.Substring(1);
				return p;
			}
			return null;
		}

		internal static string Decode(byte[] bytes)
		{
			string s = Encoding.UTF8.GetString(bytes);
			return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
		}

		public string url { get { return m_Url; } }
		/// <summary>
		/// A request is always done and has its bytes or error as soon as the constructor returns,
		/// unlike Unity, where it finishes later.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Decode(m_Bytes); } }
		public AudioClip audioClip { get { return GetAudioClip(false); } }
		/// <summary>
		/// The clip is empty, named only after the URL's file name, and the downloaded bytes are
		/// not decoded. The threeD argument is ignored.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(m_Url);
			return clip;
		}
		/// <summary>
		/// Disposing does nothing, unlike Unity, which stops the request and frees it.
		/// </summary>
		public void Dispose() { }
	}

	public static class Input
	{
		// Settable so tests can place the pointer.
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Touch is never reported, so touch input code never runs.
		/// </summary>
		public static int touchCount { get { return 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size starts fixed at 960 by 640 instead of coming from a real display.
		/// </summary>
		static int s_Width = 960, s_Height = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Only the stored width and height change. fullscreen is ignored and no window is resized.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from seed 0, so each run gives the same sequence, unlike Unity,
		/// which seeds at random on startup.
		/// </summary>
		static System.Random s_Random = new System.Random(0);

		static int s_Seed;

		internal static void ResetSeed() { seed = 0; }

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Random = new System.Random(value); } }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, unlike Unity's float Range,
		/// which can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
	}
}
