// Stand-in for the Unity engine's runtime: the player loop (Awake, OnEnable, Start, FixedUpdate, Update, coroutines,
// LateUpdate, OnDisable, OnDestroy), messages, Instantiate's copy, scenes, Time, Input, PlayerPrefs, Application,
// Screen, Debug and Resources. Host is what the program that plays the engine's part calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The calls of the host that plays the engine's part: scenes, prefabs, frames, keys and taps.</summary>
	public static class Host
	{
		public const float frameTime = 0.02f;
		public static bool quit;

		/// <summary>Registers the code that builds a scene, for Application.LoadLevel by name.</summary>
		public static void Scene(string name, Action build) { Engine.scenes[name] = build; }

		/// <summary>Builds objects, then wakes them together, so their fields are set before Awake.</summary>
		public static void Build(Action build)
		{
			Engine.holding++;
			try {
				build();
			} finally {
				Engine.holding--;
			}
			if (Engine.holding == 0)
				foreach (GameObject go in Engine.Live())
					Engine.WakeObject(go);
		}

		/// <summary>Keeps a built tree out of the running scene: only its copies are live.</summary>
		public static GameObject Prefab(GameObject root)
		{
			root.prefab = true;
			return root;
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f && !quit; t += frameTime)
				Engine.Frame();
		}

		/// <summary>Presses or releases a key by its KeyCode or Unity name; false for a key the game never reads.</summary>
		public static bool Key(string name, bool down)
		{
			KeyCode key;
			if (!Input.Parse(name, out key))
				return false;
			if (down && !Input.held.Contains(key))
				Input.downFrame[key] = Time.frameCount + 1;
			if (down)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
			return true;
		}

		/// <summary>NGUI's events for a tap: OnPress(true), OnPress(false), OnClick.</summary>
		public static void Tap(GameObject target)
		{
			Press(target, true);
			Press(target, false);
			target.SendMessage("OnClick");
		}

		public static void Press(GameObject target, bool pressed)
		{
			UICamera.currentTouch = new UICamera.MouseOrTouch();
			target.SendMessage("OnPress", pressed);
		}

		/// <summary>Moves the pointer by the delta over the target and sends NGUI's OnDrag.</summary>
		public static void Drag(GameObject target, Vector2 delta)
		{
			UICamera.currentTouch = new UICamera.MouseOrTouch();
			UICamera.lastHit = new RaycastHit { point = target.transform.position };
			Input.mousePosition += (Vector3)delta;
			target.SendMessage("OnDrag", delta);
		}

		/// <summary>The newest active object of the running scene with the given name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.Live().LastOrDefault(go => go.name == name);
		}

		public static IEnumerable<GameObject> Objects() { return Engine.Live(); }

		/// <summary>Destroys everything and starts the clock, keys and PlayerPrefs afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null)
					Engine.Kill(go);
			Engine.behaviours.Clear();
			Engine.routines.Clear();
			Engine.doomed.Clear();
			Engine.contacts.Clear();
			Engine.fixedTime = 0f;
			Time.Reset();
			Input.held.Clear();
			Input.downFrame.Clear();
			Input.acceleration = Input.mousePosition = Vector3.zero;
			PlayerPrefs.Open(null);
			quit = false;
		}
	}

	static class Engine
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal float wakeAt;
			internal int frame;
			internal bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static int holding;
		internal static float fixedTime;

		/// <summary>Active objects of the running scene, in the order they were made.</summary>
		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(go => go.live && go.activeInHierarchy).ToArray();
		}

		internal static IEnumerable<Transform> Tree(Transform root)
		{
			yield return root;
			foreach (Transform child in root.children.ToArray())
				foreach (Transform t in Tree(child))
					yield return t;
		}

		/// <summary>Calls a message by name, private or virtual, with its argument or none; a throw is logged as Unity does.</summary>
		internal static void Call(MonoBehaviour script, string name, object arg = null)
		{
			Tuple<Type, string> key = Tuple.Create(script.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = script.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + name + ": " + e.InnerException.Message);
			}
		}

		/// <summary>As Unity's serializer: null arrays, lists, strings, curves, gradients and [Serializable] classes are made.</summary>
		internal static void FillSerializedFields(Component c)
		{
			if (!(c is MonoBehaviour))
				return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				if (f.GetValue(c) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t))
					continue;
				if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t == typeof(AnimationCurve) || t == typeof(Gradient) || t.IsDefined(typeof(SerializableAttribute), false))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if (script == null || script.awoken)
				return;
			script.awoken = true;
			behaviours.Add(script);
			Call(script, "Awake");
			if (script.enabled && !script.destroyed && script.gameObject.activeInHierarchy)
				Call(script, "OnEnable");
		}

		internal static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Wake(c);
		}

		/// <summary>Runs the change, then wakes or enables what became active and disables what became inactive.</summary>
		internal static void ChangeActivity(GameObject root, Action change)
		{
			Transform[] tree = Tree(root.transform).ToArray();
			bool[] before = tree.Select(t => t.gameObject.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Length; i++) {
				GameObject go = tree[i].gameObject;
				if (before[i] == go.activeInHierarchy || !go.live || holding > 0)
					continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour script = c as MonoBehaviour;
					if (script == null || script.destroyed)
						continue;
					if (!script.awoken)
						Wake(script);
					else if (script.enabled)
						Call(script, go.activeInHierarchy ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null)
				doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>Destroys now: OnDisable and OnDestroy for woken scripts, a whole tree for an object.</summary>
		internal static void Kill(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				if (c != null)
					KillComponent(c);
				obj.destroyed = true;
				return;
			}
			Transform[] tree = Tree(go.transform).ToArray();
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.components.ToArray())
					if (!(c is Transform))
						KillComponent(c);
			foreach (Transform t in tree) {
				t.gameObject.destroyed = t.destroyed = true;
				objects.Remove(t.gameObject);
			}
			go.transform.SetParentLocal(null);
		}

		static void KillComponent(Component c)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if (c.destroyed)
				return;
			if (script != null && script.awoken) {
				if (script.enabled && c.gameObject.activeInHierarchy)
					Call(script, "OnDisable");
				Call(script, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static Object Clone(Object original, bool placed = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			Component asComponent = original as Component;
			GameObject source = asComponent != null ? asComponent.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (placed) {
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			if (holding == 0 && copy.live)
				foreach (Transform t in Tree(copy.transform).ToArray())
					if (t.gameObject.activeInHierarchy)
						WakeObject(t.gameObject);
			return asComponent != null ? (Object)map[asComponent] : copy;
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.gameObject.tag, layer = source.gameObject.layer, active = source.gameObject.active };
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			go.transform.SetParentLocal(parent);
			map[source.gameObject] = go;
			map[source] = go.transform;
			foreach (Component c in source.gameObject.components)
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = go;
					go.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in source.children)
				CopyTree(child, go.transform, map);
			return go;
		}

		/// <summary>Scripts copy their public fields, engine parts all of theirs; references into the tree point at the copy.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Only a script's public fields are copied, unlike Unity's Instantiate, which also
			// copies private fields marked SerializeField; an object of a [Serializable] class
			// ends up shared by the original and the copy here, where Unity gives the copy its
			// own.
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || !script)
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null)
				return null;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			if (value is Material)
				return new Material((Material)value);
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it in scaled time.</summary>
		internal static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			try {
				r.done = !r.body.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + " in a coroutine of " + r.owner.GetType().Name + ": " + e.Message);
				r.done = true;
			}
			if (r.done)
				return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds, such as a started coroutine or
			// WaitForEndOfFrame, resumes in the next frame after Update, unlike Unity, which waits
			// for a yielded coroutine to finish and resumes WaitForEndOfFrame after rendering.
			r.wakeAt = wait != null ? Time.time + wait.seconds : float.MinValue;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy; }

		static void Each(string message, bool started = true)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Runs(b) && b.started == started) {
					if (!started)
						b.started = true;
					Call(b, message);
				}
		}

		/// <summary>One frame as Unity runs it: Start, FixedUpdate with physics, Update, coroutines, LateUpdate, destruction.</summary>
		internal static void Frame()
		{
			Time.BeginFrame(Host.frameTime);
			Each("Start", false);
			float frameDelta = Time.deltaTime;
			for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime) {
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Each("Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					r.done = true;
				else if (r.frame < Time.frameCount && Time.time >= r.wakeAt)
					Step(r);
			}
			routines.RemoveAll(r => r.done);
			Each("LateUpdate");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (Time.time >= d.Value) {
					doomed.Remove(d);
					Kill(d.Key);
				}
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.dontDestroy && !go.prefab)
						Kill(go);
			Host.Build(build);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static int frameCount;
		internal static float unscaledTime;

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	/// <summary>Keys, tilt and pointer as the host sets them.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		public static Vector3 acceleration;
		public static Vector3 mousePosition;

		/// <summary>Takes KeyCode names and Unity's key names ("w", "space", "up").</summary>
		internal static bool Parse(string name, out KeyCode key)
		{
			return Enum.TryParse(name, true, out key) || Enum.TryParse(name + "Arrow", true, out key);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKey(string name)
		{
			KeyCode key;
			// An unknown key name gives false here, unlike Unity, which throws an
			// ArgumentException.
			return Parse(name, out key) && held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return downFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
		}
	}

	/// <summary>Ints kept in the file the host names (one "key=value" a line), or in memory without one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string path;

		public static void Open(string file)
		{
			values.Clear();
			path = file;
			if (file != null && File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					int eq = line.LastIndexOf('=');
					if (eq > 0)
						values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
				}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			// Every SetInt rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or quit; only ints are kept.
			if (path != null)
				File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public sealed class AsyncOperation
	{
		readonly int frame;

		internal AsyncOperation(int frame) { this.frame = frame; }

		public bool isDone { get { return Time.frameCount > frame; } }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { Engine.LoadScene(name, false); }

		/// <summary>Builds the scene at once; the operation is done by the next frame.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.LoadScene(name, true);
			return new AsyncOperation(Time.frameCount);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			// Unlike Unity, the process does not end: only the flag is set, which Host.Run and the
			// program's read loop check, so the rest of the current frame still runs.
			Host.quit = true;
		}

		/// <summary>
		/// This only logs the address; Unity would open it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
		/// <summary>
		/// The size is fixed at 800 by 480, where Unity reports the real screen or window size.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Every asset is a blank placeholder with the asked name; the same path gives the same asset.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset)) {
				// A missing asset never gives null here, unlike Unity's Resources.Load; a new
				// blank instance of the asked type is made for any path.
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				loaded[path] = asset;
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}
}
