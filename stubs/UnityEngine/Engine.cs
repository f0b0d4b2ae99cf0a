// Stand-in for the Unity 3.x engine (UnityEngine): the frame loop, scene loading, time, input and the other
// engine services the scripts call. Engine is the host's side: it registers scene builders, queues input and
// steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of game time in one frame at time scale 1.</summary>
		public const float FixedStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		internal static string pendingLevel;
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Queue<Action> inputQueue = new Queue<Action>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>The objects of the loaded scene and those kept across loads, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>The scene the game asked for that no builder was registered for; the run cannot go on.</summary>
		public static string MissingScene { get; private set; }
		/// <summary>The last scene name the game passed to LoadLevel or LoadLevelAsync.</summary>
		public static string RequestedScene { get; internal set; }

		public static void RegisterScene(string name, Action build)
		{
			if (!sceneNames.Contains(name)) sceneNames.Add(name);
			builders[name] = build;
		}

		/// <summary>Ends every object, clears time, input and saved prefs: a fresh start of the engine.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed) g.OnDestroyNow();
			objects.Clear(); destroyQueue.Clear(); inputQueue.Clear();
			pendingLevel = MissingScene = RequestedScene = null;
			Time.Reset(); Input.Clear(); GUI.Reset(); PlayerPrefs.prefs.Clear();
			Application.Reset(); Screen.width = 480; Screen.height = 320;
		}

		/// <summary>Builds the named scene as the first one.</summary>
		public static bool Start(string scene)
		{
			Load(scene, false);
			return MissingScene == null;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, then destroys and the level load. False once a scene
		/// could not be built or the game quit (OnApplicationQuit is sent at the end of the frame that asked for it).</summary>
		public static bool Frame()
		{
			if (MissingScene != null || Application.QuitRequested) return false;
			Time.Advance();
			if (inputQueue.Count > 0) inputQueue.Dequeue()();
			foreach (MonoBehaviour b in Live())
				if (!b.started && Live(b)) { b.started = true; if (b.Send("Start") is IEnumerator e) b.StartCoroutine(e); }
			Call("Update");
			foreach (MonoBehaviour b in Live())
				foreach (Coroutine co in b.coroutines.ToArray())
					if (!co.done && Live(b) && co.Ready()) co.Step();
			Call("LateUpdate");
			GUI.BeginPass();
			Call("OnGUI");
			GUI.EndPass();
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) if (!o.destroyed) o.OnDestroyNow();
			destroyQueue.Clear();
			if (Application.QuitRequested) { Call("OnApplicationQuit"); return false; }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; Load(l, true); }
			return MissingScene == null;
		}

		/// <summary>Runs frames for the given seconds of real time; false once a frame was.</summary>
		public static bool Run(float seconds)
		{
			for (float t = 0f; t < seconds; t += FixedStep) if (!Frame()) return false;
			return true;
		}

		/// <summary>Queues a tap at a GUI point (origin top left): Mouse0 goes down there for one frame, then up.</summary>
		public static void Tap(Vector2 guiPoint)
		{
			inputQueue.Enqueue(() => Input.Press(KeyCode.Mouse0, new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0f)));
			inputQueue.Enqueue(() => Input.Release(KeyCode.Mouse0));
		}

		/// <summary>Queues a key press: down for one frame, then up.</summary>
		public static void PressKey(KeyCode key)
		{
			inputQueue.Enqueue(() => Input.Press(key, Input.mousePosition));
			inputQueue.Enqueue(() => Input.Release(key));
		}

		/// <summary>Queues typed text for the focused text field; '\b' deletes a character.</summary>
		public static void Type(string text) { inputQueue.Enqueue(() => GUI.typed = text); }

		/// <summary>Queues a drag: Mouse0 goes down at one GUI point, moves to the other over the given frames, then goes up.</summary>
		public static void Drag(Vector2 from, Vector2 to, int frames)
		{
			inputQueue.Enqueue(() => Input.Press(KeyCode.Mouse0, new Vector3(from.x, Screen.height - from.y, 0f)));
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = from + (to - from) * ((float)i / frames);
				inputQueue.Enqueue(() => Input.mousePosition = new Vector3(p.x, Screen.height - p.y, 0f));
			}
			inputQueue.Enqueue(() => Input.Release(KeyCode.Mouse0));
		}

		/// <summary>An exception in a script is logged, and the frame goes on, as in the engine.</summary>
		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static void Load(string name, bool notifyKept)
		{
			Action build;
			if (!builders.TryGetValue(name, out build)) { MissingScene = name; return; }
			foreach (GameObject g in objects.ToArray()) if (!g.transform.root.gameObject.keep && !g.destroyed) g.OnDestroyNow();
			Application.loadedLevelName = name;
			Debug.Log("[engine] scene " + name + " loaded");
			var kept = new List<GameObject>(objects);
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject g in objects.ToArray()) if (!kept.Contains(g)) AwakeAll(g);
			if (notifyKept) Call("OnLevelWasLoaded", kept, sceneNames.IndexOf(name));
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || !c.gameObject.active || c.destroyed) return;
			c.awoken = true;
			c.Send("Awake");
		}

		internal static void AwakeAll(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Awake(c);
			foreach (Transform child in g.transform.children.ToArray()) AwakeAll(child.gameObject);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.active && b.awoken; }

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && Live(b)) list.Add(b);
			return list;
		}

		static void Call(string message, List<GameObject> among = null, params object[] args)
		{
			foreach (MonoBehaviour b in Live())
				if (Live(b) && (among == null || among.Contains(b.gameObject)) && (b.started || message == "OnLevelWasLoaded")) b.Send(message, args);
		}

		internal static MethodInfo FindMessage(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= args) { found = m; break; }
			return messages[key] = found;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}

		/// <summary>Points the copy's references to objects inside the copied tree at their copies, as Instantiate does.</summary>
		internal static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object mapped;
					if (v is Object o && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					else if (v is Object[] arr && f.FieldType.GetElementType() != null)
					{
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
						f.SetValue(c, copy);
					}
				}
		}
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.FixedStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.FixedStep;
		}
	}

	public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323, Mouse1 = 324 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int accelerationEventCount { get { return 0; } }
		public static AccelerationEvent[] accelerationEvents { get { return new AccelerationEvent[0]; } }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetKeyDown(string name) { return name == "escape" && down.Contains(KeyCode.Escape); }

		internal static void Press(KeyCode k, Vector3 at) { mousePosition = at; down.Add(k); held.Add(k); }
		internal static void Release(KeyCode k) { held.Remove(k); up.Add(k); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { down.Clear(); held.Clear(); up.Clear(); mousePosition = Vector3.zero; }
		internal static bool Tapped(out Vector2 guiPoint)
		{
			guiPoint = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
			return down.Contains(KeyCode.Mouse0);
		}
	}

	public static class Screen
	{
		public static int width = 480, height = 320;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>Every URL the game asked to open, in order; nothing is opened.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested { get; private set; }
		internal static void Reset() { OpenedURLs.Clear(); QuitRequested = false; loadedLevelName = null; }

		public static void LoadLevel(string name)
		{
			Debug.Log("[engine] LoadLevel " + name);
			Engine.RequestedScene = Engine.pendingLevel = name;
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("[engine] OpenURL " + url); }
		public static void Quit() { QuitRequested = true; Debug.Log("[engine] Quit"); }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host may point it elsewhere.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Output("ERROR: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	public static class Resources
	{
		/// <summary>Art (textures, fonts, sounds) loads as a blank placeholder; there are no other assets, so the rest is null.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Font) || type == typeof(AudioClip))
			{
				var o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
				o.name = path;
				return o;
			}
			return null;
		}
		public static Object Load(string path) { return null; }
		public static void UnloadUnusedAssets() { }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogDensity;
	}
}
