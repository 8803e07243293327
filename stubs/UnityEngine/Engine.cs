/*
 * Stand-in for the Unity engine's player loop and its services: the frame loop with Awake, OnEnable,
 * Start, Update, LateUpdate and OnDisable, coroutines, Invoke, scaled time, scene loading,
 * Resources, PlayerPrefs, Input and Debug. A host program registers the scenes and the assets and
 * steps the frames; nothing is drawn and no device is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>The host's handle on the engine: it registers scenes and assets and steps frames.</summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static bool loading, buildingAssets;
		static string pendingScene;

		internal class Invocation {
			public readonly MonoBehaviour owner;
			public readonly string method;
			public float time;
			public readonly float repeatRate;

			public Invocation(MonoBehaviour owner, string method, float time, float repeatRate) {
				this.owner = owner;
				this.method = method;
				this.time = time;
				this.repeatRate = repeatRate;
			}
		}

		/// <summary>Builds prefabs and other assets: objects made inside are not part of any scene.</summary>
		public static void BuildAssets(Action build) {
			loading = buildingAssets = true;
			try {
				build();
			} finally {
				loading = buildingAssets = false;
			}
		}

		/// <summary>Destroys every object, persistent ones too, and resets time and input.</summary>
		public static void Reset() {
			foreach (var go in objects.Where(g => !g.isAsset && g.transform.parent == null).ToList())
				destroyNow(go);
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingScene = null;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.reset();
		}

		/// <summary>One frame of dt unscaled seconds.</summary>
		public static void Step(float dt = 1f / 60) {
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			// No FixedUpdate, physics or rendering step runs in this stub. Unity calls FixedUpdate
			// every fixedDeltaTime and renders each frame.
			var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var mb in behaviours.Where(b => !b.started)) {
				if (running(mb)) {
					mb.started = true;
					send(mb, "Start");
				}
			}
			foreach (var mb in behaviours.Where(b => b.started))
				if (running(mb))
					send(mb, "Update");
			runCoroutines(false);
			foreach (var invocation in invokes.Where(i => i.time <= Time.time).ToList()) {
				if (!invokes.Contains(invocation) || !invocation.owner.gameObject.activeInHierarchy)
					continue;
				if (invocation.repeatRate > 0)
					invocation.time += invocation.repeatRate;
				else
					invokes.Remove(invocation);
				call(invocation.owner, method(invocation.owner.GetType(), invocation.method));
			}
			foreach (var mb in behaviours.Where(b => b.started))
				if (running(mb))
					send(mb, "LateUpdate");
			runCoroutines(true);
			Input.endFrame();
			Flush();
		}

		static bool running(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

		/// <summary>The end of a frame: pending destroys take effect, then a requested scene loads.</summary>
		public static void Flush() {
			while (pendingDestroy.Count > 0 || pendingScene != null) {
				if (pendingDestroy.Count > 0) {
					var obj = pendingDestroy[0];
					pendingDestroy.RemoveAt(0);
					destroyNow(obj);
				} else {
					var scene = pendingScene;
					pendingScene = null;
					loadScene(scene);
				}
			}
		}

		internal static void requestScene(string name) {
			// An unregistered name throws here, at the LoadScene call. Unity instead logs an error
			// and loads nothing.
			if (!SceneManager.builders.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingScene = name;
		}

		static void loadScene(string name) {
			foreach (var go in objects.Where(g => !g.isAsset && g.transform.parent == null && !g.keepOnLoad).ToList())
				destroyNow(go);
			SceneManager.loadedIndex = SceneManager.names.IndexOf(name);
			loading = true;
			try {
				SceneManager.builders[name]();
			} finally {
				loading = false;
			}
			foreach (var go in objects.Where(g => g.activeInHierarchy).ToList())
				foreach (var component in go.components.ToList())
					awake(component);
		}

		internal static void awake(Component component) {
			if (!(component is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy)
				return;
			if (!mb.awoken) {
				mb.awoken = true;
				send(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy) {
				mb.onEnableCalled = true;
				send(mb, "OnEnable");
			}
		}

		static void disable(Component component) {
			if (!(component is MonoBehaviour mb))
				return;
			coroutines.RemoveAll(c => c.owner == mb);
			if (mb.onEnableCalled) {
				mb.onEnableCalled = false;
				send(mb, "OnDisable");
			}
		}

		internal static void enabledChanged(Behaviour behaviour) {
			if (loading || !(behaviour is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled && !mb.onEnableCalled) {
				mb.onEnableCalled = true;
				send(mb, "OnEnable");
			} else if (!mb.enabled && mb.onEnableCalled) {
				mb.onEnableCalled = false;
				send(mb, "OnDisable");
			}
		}

		/// <summary>Awakes and enables, or disables, what a change of activeInHierarchy reached.</summary>
		internal static void activationChanged(GameObject go, bool wasActive) {
			bool isActive = go.activeInHierarchy;
			if (loading || wasActive == isActive)
				return;
			foreach (var component in go.components.ToList()) {
				if (isActive)
					awake(component);
				else
					disable(component);
			}
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeSelf)
					activationChanged(child.gameObject, wasActive);
		}

		static void destroyNow(Object obj) {
			if (obj.destroyed)
				return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy)
					go.SetActive(false);
				foreach (var child in go.transform.children.ToList())
					destroyNow(child.gameObject);
				foreach (var component in go.components.ToList())
					destroyNow(component);
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Component component) {
				disable(component);
				if (component is MonoBehaviour mb && mb.awoken)
					send(mb, "OnDestroy");
				invokes.RemoveAll(i => i.owner == component);
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		internal static Dictionary<object, object> clone(GameObject original) {
			var map = new Dictionary<object, object>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy;
			try {
				copy = cloneTree(original, null, map);
				copy.name = original.name + "(Clone)";
				copy.transform.m_LocalPosition = original.transform.position;
				copy.transform.m_LocalRotation = original.transform.rotation;
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
					Serializer.copyFields(pair.Key, pair.Value, map);
			} finally {
				loading = wasLoading;
			}
			activationChanged(copy, false);
			return map;
		}

		static GameObject cloneTree(GameObject original, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.m_IsActive = original.m_IsActive;
			copy.transform.m_LocalPosition = original.transform.m_LocalPosition;
			copy.transform.m_LocalRotation = original.transform.m_LocalRotation;
			copy.transform.m_LocalScale = original.transform.m_LocalScale;
			copy.transform.SetParent(parent, false);
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var component in original.components.Where(c => !(c is Transform))) {
				var clone = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (var child in original.transform.children)
				cloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			advance(coroutine);
			return coroutine;
		}

		static void advance(Coroutine c) {
			while (c.stack.Count > 0) {
				var routine = c.stack.Peek();
				bool more;
				try {
					more = routine.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					break;
				}
				if (!more) {
					c.stack.Pop();
				} else if (routine.Current is IEnumerator nested) {
					c.stack.Push(nested);
				} else {
					c.wait = routine.Current;
					c.frame = Time.frameCount;
					if (c.wait is WaitForSeconds seconds)
						c.until = Time.time + seconds.seconds;
					return;
				}
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void runCoroutines(bool endOfFrame) {
			foreach (var c in coroutines.ToList()) {
				if (!coroutines.Contains(c) || c.owner.destroyed)
					continue;
				bool ready;
				switch (c.wait) {
					case WaitForEndOfFrame _: ready = endOfFrame; break;
					case WaitForSeconds _: ready = !endOfFrame && Time.time >= c.until; break;
					case Coroutine other: ready = !endOfFrame && other.done; break;
					case WWW www: ready = !endOfFrame && www.isDone; break;
					default: ready = !endOfFrame && Time.frameCount > c.frame; break;
				}
				if (ready)
					advance(c);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A parameterless instance method by name, private ones and inherited ones included.</summary>
		internal static MethodInfo method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out var found)) {
				for (var t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = found;
			}
			return found;
		}

		internal static void send(MonoBehaviour mb, string message) => call(mb, method(mb.GetType(), message));

		static void call(MonoBehaviour mb, MethodInfo m) {
			if (m == null)
				return;
			try {
				if (m.Invoke(mb, null) is IEnumerator routine)
					mb.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}

	/// <summary>What the engine's serializer keeps: public or [SerializeField] fields of serializable types.</summary>
	static class Serializer {
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] fields(Type type) {
			if (!cache.TryGetValue(type, out var found)) {
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && serializable(f.FieldType)));
				cache[type] = found = list.ToArray();
			}
			return found;
		}

		static bool isList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool serializableClass(Type t) =>
			t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
			&& !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null;

		static bool serializable(Type t) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || serializableClass(t)
			|| (t.IsArray && t.GetArrayRank() == 1 && serializable(t.GetElementType())) || (isList(t) && serializable(t.GetGenericArguments()[0]));

		/// <summary>Gives null class, array and List fields empty instances, as the serializer does.</summary>
		internal static void fill(object target, int depth) {
			foreach (var field in fields(target.GetType())) {
				var t = field.FieldType;
				if (depth > 6 || field.GetValue(target) != null || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
					continue;
				var value = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);
				if (serializableClass(t))
					fill(value, depth + 1);
				field.SetValue(target, value);
			}
		}

		internal static void copyFields(object from, object to, Dictionary<object, object> map) {
			foreach (var field in fields(from.GetType()))
				field.SetValue(to, copy(field.GetValue(from), map));
		}

		static object copy(object value, Dictionary<object, object> map) {
			if (value == null)
				return null;
			if (map.TryGetValue(value, out var mapped))
				return mapped;
			var t = value.GetType();
			if (value is Object || t.IsValueType || value is string)
				return value;
			if (value is Array array) {
				var result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(copy(array.GetValue(i), map), i);
				return result;
			}
			var instance = Activator.CreateInstance(t);
			if (value is IList list)
				foreach (var item in list)
					((IList)instance).Add(copy(item, map));
			else
				copyFields(value, instance, map);
			return instance;
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal string methodName;
		internal int frame;
		internal float until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public static class Time {
		/// <summary>
		/// Plain writable fields that only Engine.Step advances, so realtimeSinceStartup moves only
		/// as frames are stepped. In Unity, time, deltaTime, realtimeSinceStartup and frameCount
		/// are read-only and follow the real clock.
		/// </summary>
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		/// <summary>
		/// Null until the host sets it. Unity supplies a read-only path for the platform.
		/// </summary>
		public static string persistentDataPath;
		/// <summary>
		/// Always reports a local network. Unity reports the device's current connection.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int loadedLevel => SceneManager.loadedIndex;

		public static void LoadLevel(string name) => SceneManager.LoadScene(name);

		public static void LoadLevel(int index) => SceneManager.LoadScene(index);

		/// <summary>True for the scenes built into the player; a streamed level has to be downloaded.</summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManager.builders.ContainsKey(levelName);
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host's part: makes an asset loadable under its path.</summary>
		public static void Register(string path, Object asset) => assets[path] = asset;

		public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

		public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsInstanceOfType(Load(path)) ? Load(path) : null;

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	/// <summary>Values kept in memory and written to a file under Application.persistentDataPath by Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		/// <summary>
		/// Values reach the disk only when Save runs, as a tab-separated text file. Unity also
		/// writes PlayerPrefs when the application quits.
		/// </summary>
		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> prefs {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file).Select(l => l.Split('\t')))
							values[line[0]] = line[1] == "i" ? int.Parse(line[2]) : line[1] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)Uri.UnescapeDataString(line[2]);
				}
				return values;
			}
		}

		static T get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public static int GetInt(string key, int defaultValue = 0) => get(key, defaultValue);

		public static float GetFloat(string key, float defaultValue = 0) => get(key, defaultValue);

		public static string GetString(string key, string defaultValue = "") => get(key, defaultValue);

		public static void SetInt(string key, int value) => prefs[key] = value;

		public static void SetFloat(string key, float value) => prefs[key] = value;

		public static void SetString(string key, string value) => prefs[key] = value;

		public static bool HasKey(string key) => prefs.ContainsKey(key);

		public static void DeleteKey(string key) => prefs.Remove(key);

		public static void DeleteAll() => prefs.Clear();

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i\t" + p.Value : p.Value is float f ? "f\t" + f.ToString("R", CultureInfo.InvariantCulture) : "s\t" + Uri.EscapeDataString((string)p.Value))));
		}
	}

	/// <summary>
	/// Holds only these keys, numbered from 0, so their integer values differ from Unity's, where
	/// Space is 32 and Escape is 27.
	/// </summary>
	public enum KeyCode { None, Space, Escape, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>
	/// Only position and deltaPosition exist. Unity's Touch also carries fingerId, phase and other
	/// fields.
	/// </summary>
	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>Input as the host sets it: keys pressed for the next frame, axes, mouse, touches and tilt.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition, acceleration;
		public static bool mouseButtonHeld;
		public static Touch[] touches = new Touch[0];

		public static void PressKey(KeyCode key) => keysDown.Add(key);

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

		/// <summary>
		/// Only button 0 can be held. Unity also reports the right and middle buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;

		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];

		internal static void endFrame() => keysDown.Clear();

		internal static void reset() {
			keysDown.Clear();
			axes.Clear();
			mousePosition = acceleration = Vector3.zero;
			mouseButtonHeld = false;
			touches = new Touch[0];
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		/// <summary>
		/// Prints only the exception's type, its message and the first line of its stack trace.
		/// Unity logs the whole exception with its full stack trace.
		/// </summary>
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace?.Split('\n').FirstOrDefault());
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		internal static readonly List<string> names = new List<string>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static int loadedIndex = -1;

		/// <summary>The host's part: a scene under its name, built by code that makes its objects.</summary>
		public static void Register(string sceneName, Action build) {
			if (!names.Contains(sceneName))
				names.Add(sceneName);
			builders[sceneName] = build;
		}

		/// <summary>Loads at the end of the frame: the objects of the scene before are destroyed.</summary>
		public static void LoadScene(string sceneName) => Engine.requestScene(sceneName);

		public static void LoadScene(int sceneBuildIndex) => LoadScene(names[sceneBuildIndex]);
	}
}
