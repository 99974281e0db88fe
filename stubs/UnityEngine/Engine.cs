// Stand-in for the Unity engine's player loop, scenes, time, input and saved settings, and the host
// part that registers scenes, runs frames and shows the scene. Only what the scripts, the example
// host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The host part. A frame lasts 0.02 s: Awake once for every behaviour on an active object, then
	/// Start once, Update, then the due Invokes and coroutines, then the loads in progress. deltaTime,
	/// Invoke and WaitForSeconds run on scaled time, WaitForSecondsRealtime on real time.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<AsyncOperation> loading = new List<AsyncOperation>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static List<(MonoBehaviour owner, float due, bool realtime, IEnumerator routine)> timers = new List<(MonoBehaviour, float, bool, IEnumerator)>();
		static string lastLine;

		public static void Register(int index, Action build) { scenes[index] = build; }

		/// <summary>Starts afresh: no scene, time at 0 and running, settings read from the file.</summary>
		public static void Reset(string prefsFile) {
			Unload();
			Input.down.Clear();
			Time.timeScale = 1f;
			Time.time = Time.realtime = 0f;
			lastLine = null;
			PlayerPrefs.Load(prefsFile);
		}

		static void Unload() {
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
			timers.Clear();
			loading.Clear();
		}

		internal static void Load(int index) {
			Unload();
			Application.loadedLevel = index;
			scenes[index]();
		}

		/// <summary>Writes a line, once when the same line comes again in a row.</summary>
		public static void Print(object message) {
			string line = "" + message;
			if (line != lastLine) Console.WriteLine(lastLine = line);
		}

		public static void Press(KeyCode key) {
			Input.down.Add(key);
			Frame();
		}

		public static void Frame() {
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtime += 0.02f;
			foreach (MonoBehaviour b in Live().Where(b => !b.awoken)) {
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.awoken && !b.started && b.enabled)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.started && b.enabled)) Send(b, "Update");
			var due = timers.FindAll(t => t.due <= (t.realtime ? Time.realtime : Time.time));
			timers.RemoveAll(due.Contains);
			foreach (var t in due) Step(t.owner, t.routine);
			foreach (AsyncOperation op in loading.ToList()) {
				op.progress = Math.Min(1f, op.progress + 0.25f);
				if (op.progress >= 1f) Load(op.level);
			}
			Input.down.Clear();
		}

		/// <summary>The behaviours on active objects, read lazily so that one destroyed on the way is skipped.</summary>
		static IEnumerable<MonoBehaviour> Live() {
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList().Where(b => b && b.gameObject.activeInHierarchy);
		}

		/// <summary>Runs a coroutine to its next yield, and schedules the rest while its owner lives.</summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (!owner) return;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Print(e.GetType().Name + ": " + e.Message);
				return;
			}
			if (more && routine.Current is WaitForSecondsRealtime wait) timers.Add((owner, Time.realtime + wait.seconds, true, routine));
			else if (more) timers.Add((owner, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), false, routine));
		}

		/// <summary>A method by name, private, static or inherited too.</summary>
		public static MethodInfo Method(Type type, string name) {
			for (; type != null; type = type.BaseType) {
				MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a script's method; an exception it throws is printed, as the engine logs it.</summary>
		public static object Run(object target, MethodInfo method, params object[] args) {
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				return null;
			}
		}

		internal static bool Send(object target, string name) {
			MethodInfo m = Method(target.GetType(), name);
			if (m != null) Run(target, m);
			return m != null;
		}

		/// <summary>Each object under its parent, then time scale, playing audio and player prefs.</summary>
		public static void Show() {
			foreach (GameObject o in objects.Where(o => o.transform.parent == null)) Show(o.transform, "");
			Console.WriteLine("time scale " + Time.timeScale);
			Console.WriteLine("audio playing: " + string.Join(", ", objects.SelectMany(o => o.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name)));
			Console.WriteLine("player prefs: " + string.Join(", ", PlayerPrefs.prefs.Select(p => p.Key + "=" + p.Value)));
		}

		static void Show(Transform t, string indent) {
			GameObject o = t.gameObject;
			string line = indent + o.name + (o.activeSelf ? "" : " (off)");
			if (t.position.ToString() != Vector3.zero.ToString()) line += " at " + t.position;
			if (t.rotation.ToString() != Quaternion.identity.ToString()) line += " rotation " + t.rotation;
			foreach (Component c in o.components) {
				if (c is UI.Text text) line += " \"" + text.text + "\"";
				else if (c is UI.Slider slider) line += " value " + slider.value;
				else if (c is UI.Scrollbar bar) line += " value " + bar.value;
				else if (c is Behaviour b) line += " " + c.GetType().Name + "(" + string.Join(" ", c.GetType().GetFields()
					.Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)))
					.Select(f => f.Name + "=" + f.GetValue(c))) + ")" + (b.enabled ? "" : " disabled");
			}
			Console.WriteLine(line);
			foreach (Transform child in t.children) Show(child, indent + "  ");
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.Load(index); }

		/// <summary>Progress rises over the next frames; the scene is loaded when it reaches 1.</summary>
		public static AsyncOperation LoadLevelAsync(int index) {
			AsyncOperation op = new AsyncOperation { level = index };
			Engine.loading.Add(op);
			return op;
		}

		public static void OpenURL(string url) { MonoBehaviour.print("OpenURL " + url); }
	}

	public class AsyncOperation {
		public float progress;
		internal int level;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime {
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		internal static float realtime;
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { None, Escape, Mouse0 }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	/// <summary>Kept in memory, written to the host's file on Save and read back at the start.</summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path) {
			file = path;
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t'))) prefs[p[0]] = p[1] == "int" ? (object)int.Parse(p[2]) : p[2];
		}

		public static void Save() {
			File.WriteAllLines(file, prefs.Select(p => p.Key + (p.Value is int ? "\tint\t" : "\tstring\t") + p.Value));
		}

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) ? v as string ?? "" : ""; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}
}
