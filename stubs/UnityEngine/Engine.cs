// Stand-in for the Unity engine: the frame loop, scenes, messages, coroutines, time, input, random numbers,
// and the devices as text: input lines in, `load`, `sound`, `log`, `gui` and `draw` lines out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly Dictionary<string, Action> Scenes = new ();
		internal static List<GameObject> objects = new ();
		internal static HashSet<GameObject> doomed = new ();
		internal static int frame;
		internal static string level;
		internal static Vector2? click;
		internal static HashSet<string> held = new (), before = new ();
		internal static Dictionary<string, float> axes = new ();
		internal static List<string> gui = new ();
		internal static System.Random random;
		static string shown;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float wake)> routines = new ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new ();

		internal static void Print (string text) => Console.WriteLine (frame + " " + text);

		public static GameObject Prefab (string name) => new GameObject (name) { asset = true };

		// Clears everything, as a fresh start of the program, and loads the first scene.
		public static void Start (string scene) {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			objects.Clear ();
			doomed.Clear ();
			routines.Clear ();
			Physics.ignored.Clear ();
			Physics.contacts.Clear ();
			held.Clear ();
			axes.Clear ();
			frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
			// The seed is 1 on every start, so each run draws the same numbers, whereas Unity
			// seeds its Random differently each run.
			random = new System.Random (1);
			shown = "";
			Load (scene);
		}

		static void Load (string scene) {
			foreach (var o in objects.Where (o => o.transform.parent is null && !o.keep).ToList ())
				Kill (o);
			Print ("load " + scene);
			Scenes[scene] ();
		}

		public static void Run (TextReader input) {
			for (string line; (line = input.ReadLine ()) != null;)
				Line (line);
		}

		// A line: "draw", or an optional number of frames and what is held in them: buttons, axis=value, click=x,y.
		internal static void Line (string line) {
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).ToList ();
			if (words.FirstOrDefault () == "draw") {
				Draw ();
				return;
			}
			int frames = 1;
			if (words.Count > 0 && int.TryParse (words[0], out var count)) {
				frames = count;
				words.RemoveAt (0);
			}
			var buttons = new HashSet<string> ();
			var values = new Dictionary<string, float> ();
			Vector2? at = null;
			foreach (var pair in words.Select (w => w.Split ('='))) {
				if (pair.Length == 1)
					buttons.Add (pair[0]);
				else if (pair[0] == "click") {
					var xy = pair[1].Split (',').Select (float.Parse).ToArray ();
					at = new Vector2 (xy[0], xy[1]);
				} else
					values[pair[0]] = float.Parse (pair[1]);
			}
			for (int i = 0; i < frames; i++) {
				(before, held, axes, click) = (held, buttons, values, i == 0 ? at : null);
				Frame ();
			}
		}

		static void Frame () {
			frame++;
			// Each frame advances a fixed 0.02 s scaled by timeScale, where Unity measures the
			// real frame time. FixedUpdate here runs once every frame, even at timeScale 0; Unity
			// runs it per 0.02 s fixed step and not at all while time is stopped.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			ForAll ("FixedUpdate");
			Physics.Step ();
			ForAll ("Update");
			foreach (var r in routines.ToList ())
				if (r.frame < frame && Time.time >= r.wake) {
					routines.Remove (r);
					Resume (r.owner, r.routine);
				}
			gui.Clear ();
			ForAll ("OnGUI");
			var drawn = string.Join ("; ", gui);
			if (drawn != shown)
				Print ("gui " + drawn);
			shown = drawn;
			foreach (var o in doomed)
				Kill (o);
			doomed.Clear ();
			if (level != null) {
				var scene = level;
				level = null;
				Load (scene);
			}
		}

		static void Kill (GameObject o) {
			o.dead = true;
			o.components.ForEach (c => c.dead = true);
			objects.Remove (o);
			foreach (var child in o.transform.children.ToList ())
				Kill (child.gameObject);
			o.transform.Attach (null);
		}

		internal static List<GameObject> Live () => objects.Where (o => !o.isAsset && o.activeInHierarchy).ToList ();
		static List<MonoBehaviour> Behaviours () => Live ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void ForAll (string message) {
			foreach (var b in Behaviours ())
				if (b.gameObject.activeInHierarchy)
					Send (b, message);
		}

		internal static void Send (GameObject target, string message, object argument) {
			foreach (var c in target.components.ToList ())
				Send (c, message, argument);
		}

		// Calls the message by name, as the engine does; an exception is printed and the frame goes on.
		internal static void Send (Component target, string message, object argument = null) {
			var key = (target.GetType (), message);
			if (!methods.TryGetValue (key, out var method))
				methods[key] = method = target is MonoBehaviour ? key.Item1.GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) : null;
			if (method == null)
				return;
			try {
				if (method.Invoke (target, method.GetParameters ().Length > 0 ? new[] { argument } : null) is IEnumerator routine)
					Resume ((MonoBehaviour)target, routine);
			} catch (TargetInvocationException e) {
				Print ($"error {target.GetType ().Name}.{message}: {e.InnerException}");
			}
		}

		// Runs a coroutine to its next yield; it ends with its object.
		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			try {
				if (owner.dead || !routine.MoveNext ())
					return;
			} catch (Exception e) {
				Print ($"error {owner.GetType ().Name} coroutine: {e}");
				return;
			}
			routines.Add ((owner, routine, frame, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		static void Draw () {
			foreach (var o in Live ()) {
				var t = o.transform;
				var line = $"draw {Path (t)} {t.position} rot {t.eulerAngles} scale {t.localScale}";
				if (o.renderer is Renderer r)
					line += (r.enabled ? " shown" : " hidden") + string.Concat (r.materials.Select (m => $" {m.name} {m.color} tex {m.mainTexture?.name ?? "none"} {m.offset}"));
				if (o.GetComponent<TextMesh> () is TextMesh m)
					line += $" text \"{m.text}\"";
				Print (line);
			}
		}

		static string Path (Transform t) => t.parent is null ? t.gameObject.name : Path (t.parent) + "/" + t.gameObject.name;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input {
		public static float GetAxis (string axisName) => Engine.axes.TryGetValue (axisName, out var v) ? v : 0;
		public static bool GetButton (string buttonName) => Engine.held.Contains (buttonName);
		public static bool GetButtonDown (string buttonName) => GetButton (buttonName) && !Engine.before.Contains (buttonName);
	}

	public static class Random {
		public static float value => (float)Engine.random.NextDouble ();
		public static int Range (int min, int max) => min < max ? Engine.random.Next (min, max) : min;
		public static float Range (float min, float max) => min + (max - min) * value;
	}

	public static class Debug {
		public static void Log (object message) => Engine.Print ("log " + message);
	}

	public static class Application {
		public static void LoadLevel (string name) => Engine.level = name;
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 1920 by 1080, where Unity reports the actual screen or window size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class GUI {
		public static bool Button (Rect position, string text) => Button (position, text, null);
		public static bool Button (Rect position, string text, GUIStyle style) {
			Engine.gui.Add ($"button \"{text}\" {position}");
			return Engine.click is Vector2 at && position.Contains (at);
		}
		/// <summary>
		/// Positions, styles, the scale mode and the aspect are ignored and only the text or
		/// texture name is recorded, where Unity draws these in the given rectangle.
		/// </summary>
		public static void Label (Rect position, string text, GUIStyle style) => Engine.gui.Add ($"label \"{text}\"");
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Engine.gui.Add ("texture " + image.name);
	}
}
