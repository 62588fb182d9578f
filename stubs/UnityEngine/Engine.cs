// Stand-in for Unity's engine (UnityEngine). Unity does not run here: this plays its part plainly,
// with no renderer and no real physics. It calls the scripts' messages by name, runs a frame
// (scene load, Start, physics, Update, coroutines, OnGUI, then Destroy), and keeps scenes, assets,
// input, time and PlayerPrefs. The host (example/) builds the scenes and feeds the input through
// the internal members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal const double step = 0.02;
		static double clock;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool building;
		internal static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>One frame of the player loop.</summary>
		internal static void Frame() {
			frameCount++;
			Application.LoadPending();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started) continue;
				b.started = true;
				Call(b, "Start");
			}
			// Kept in double so that fifty steps make exactly one second.
			clock += step * Time.timeScale;
			Time.deltaTime = (float)(step * Time.timeScale);
			Time.time = (float)clock;
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b) Call(b, "Update");
			}
			foreach (Coroutine c in routines.ToArray()) c.Tick();
			routines.RemoveAll(c => c.done);
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b) Call(b, "OnGUI");
			}
			foreach (Object o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(g => g).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		internal static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

		/// <summary>Awake, then OnEnable, for each behaviour of the object that has not woken yet.</summary>
		internal static void Wake(GameObject g) {
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) {
				if (b.awake) continue;
				b.awake = true;
				Call(b, "Awake");
				if (b.enabled) Call(b, "OnEnable");
			}
		}

		internal static void Kill(Object o) {
			if (o is Component c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var g = (GameObject)o;
			g.transform.parentTransform?.children.Remove(g.transform);
			foreach (GameObject d in Tree(g).ToArray()) {
				if (d.destroyed) continue;
				foreach (Behaviour b in d.components.OfType<Behaviour>()) {
					if (b.awake && b.enabled) Call(b, "OnDisable");
				}
				foreach (Component k in d.components) k.destroyed = true;
				d.destroyed = true;
				objects.Remove(d);
			}
		}

		/// <summary>Calls the named method, if the behaviour has one; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call(Behaviour b, string name, object arg = null) {
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m)) {
				m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(b.GetType(), name)] = m;
			}
			if (m == null) return false;
			try {
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
			} catch (TargetInvocationException x) {
				Debug.LogError(x.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject g, string name, object arg, SendMessageOptions options) {
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) received |= Call(b, name, arg);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver on " + g.name + "!");
			}
		}

		/// <summary>Builds an asset from the host's maker, asleep and out of the scene.</summary>
		internal static Object Asset(Func<Object> make) {
			bool was = building;
			building = true;
			Object a = make();
			building = was;
			if (a is GameObject || a is Component) {
				foreach (GameObject d in Tree(Object.Root(a))) objects.Remove(d);
			}
			return a;
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		float until;
		int lastFrame = -1;

		internal void Tick() {
			if (done || lastFrame == Engine.frameCount) return;
			if (!owner) { done = true; return; }
			if (wait is WaitForSeconds && Time.time < until) return;
			if (wait is Coroutine c && !c.done) return;
			if (wait is AsyncOperation a && !a.isDone) return;
			lastFrame = Engine.frameCount;
			try {
				done = !routine.MoveNext();
			} catch (Exception x) {
				Debug.LogError(x);
				done = true;
			}
			if (done) return;
			wait = routine.Current;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation {
		public bool isDone;
	}

	/// <summary>deltaTime is a fixed step times timeScale; time is the scaled time since the start.</summary>
	public static class Time {
		public static float time, deltaTime, timeScale = 1f;
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; private set; }
		internal static bool quitting;
		internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static int pending = -1;
		static AsyncOperation operation;

		public static void LoadLevel(int index) => pending = index;

		public static AsyncOperation LoadLevelAsync(int index) {
			LoadLevel(index);
			return operation = new AsyncOperation();
		}

		public static void Quit() => quitting = true;

		/// <summary>Replaces every scene object with the host's build of the pending scene.</summary>
		internal static void LoadPending() {
			if (pending < 0) return;
			loadedLevel = pending;
			pending = -1;
			foreach (GameObject g in Engine.objects.ToArray()) Engine.Kill(g);
			Engine.routines.Clear();
			Engine.building = true;
			scenes[loadedLevel]();
			Engine.building = false;
			foreach (GameObject g in Engine.objects.ToArray()) Engine.Wake(g);
			if (operation != null) operation.isDone = true;
			operation = null;
		}
	}

	public enum KeyCode { None, Escape }

	/// <summary>Set by the host: the mouse in pixels from the bottom left, the left button, keys and acceleration.</summary>
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		static bool held, down, up;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void Mouse(float x, float y, bool press) {
			mousePosition = new Vector3(x, y, 0);
			down = press && !held;
			up = !press && held;
			held = press;
		}

		internal static void EndFrame() {
			down = up = false;
			keys.Clear();
		}
	}

	public static class Screen {
		public static int width = 800, height = 480;
	}

	public static class PlayerPrefs {
		internal static SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	/// <summary>Assets that the host registers by name: made once, on the first load, and kept out of the scene.</summary>
	public static class Resources {
		internal static Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string name, Type type) {
			if (!assets.TryGetValue(name, out Object a)) assets[name] = a = Engine.Asset(makers[name]);
			return a is GameObject g && type == typeof(Transform) ? g.transform : a;
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
