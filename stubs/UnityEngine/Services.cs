// Stand-in for the Unity engine's services and assets (not here); a sound played prints a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// deltaTime is a fixed 0.02 s and nothing here reads timeScale, while in Unity frame time
		/// varies and timeScale scales it.
		/// </summary>
		public static float deltaTime = 0.02f, timeScale = 1f, time;
	}

	public enum KeyCode { Return = 13, Space = 32, Mouse0 = 323 }

	// A key the host presses reads as down for the next frame only.
	public static class Input {
		internal static HashSet<KeyCode> down = new ();

		public static void Press (KeyCode key) => down.Add (key);

		public static bool GetKeyDown (KeyCode key) => down.Contains (key);

		public static bool GetMouseButtonDown (int button) => down.Contains (KeyCode.Mouse0 + button);
	}

	public static class Random {
		static System.Random numbers = new ();

		public static void InitState (int seed) => numbers = new (seed);

		public static int Range (int min, int max) => numbers.Next (min, max);
	}

	// Kept in a file, one key and value a line, so values last across launches.
	public static class PlayerPrefs {
		public static string path = "playerprefs.txt";

		static Dictionary<string, int> Load () => File.Exists (path)
			? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p[0], p => int.Parse (p[1]))
			: new ();

		public static int GetInt (string key, int defaultValue) => Load ().TryGetValue (key, out int value) ? value : defaultValue;

		public static void SetInt (string key, int value) {
			var prefs = Load ();
			prefs[key] = value;
			File.WriteAllLines (path, prefs.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public static class Application {
		public static List<Action> levels = new ();
		public static int loadedLevel;

		public static void LoadLevel (int index) {
			foreach (var o in Engine.objects)
				o.destroyed = true;
			Engine.objects.Clear ();
			Engine.invokes.Clear ();
			loadedLevel = index;
			levels[index] ();
			foreach (var o in Engine.objects.Where (o => o.activeInHierarchy).ToList ())
				o.Send ("Awake");
		}

		public static void OpenURL (string url) => Console.WriteLine ("open: " + url);
	}

	public class HideInInspector : Attribute {
	}

	/// <summary>
	/// A plain class with a parameterless constructor; Unity's Material needs a shader or a
	/// material to copy.
	/// </summary>
	public class Material {
		public Color color;
	}

	public class Sprite : Object {
	}

	public class AnimationClip : Object {
	}

	public class Animator : Component {
		Dictionary<string, bool> bools = new ();

		public void SetBool (string name, bool value) => bools[name] = value;

		public bool GetBool (string name) => bools.GetValueOrDefault (name);
	}

	// A sound on an inactive object stays silent.
	public class AudioSource : Component {
		public float pitch = 1f;
		public bool isPlaying;

		public void Play () {
			if (!gameObject.activeInHierarchy)
				return;
			isPlaying = true;
			Console.WriteLine ($"sound: {gameObject.name} {pitch:0.##}");
		}

		public void Stop () => isPlaying = false;
	}
}
