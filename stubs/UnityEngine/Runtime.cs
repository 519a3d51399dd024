// Stand-in for Unity's runtime services (UnityEngine): input, time, screen, prefs, log, application, JSON, assets,
// textures, Java classes, animator and audio. Setters marked "host" are not Unity API: the example and tests use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input {
		static bool __held, __down, __up, __escape;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetButtonDown(string buttonName) => __down;
		public static bool GetButton(string buttonName) => __held;
		public static bool GetButtonUp(string buttonName) => __up;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && __escape;

		/// <summary>Host: a touch for the next frame; phase 0 press, 1 move, 2 release.</summary>
		public static void Touch(int phase, float x, float y) {
			mousePosition = new Vector3(x, y, 0);
			__down = phase == 0;
			__up = phase == 2;
			__held = phase < 2;
		}

		/// <summary>Host: the back key, pressed for the next frame.</summary>
		public static void Back() => __escape = true;

		internal static void EndFrame() { __down = __up = __escape = false; }
	}

	public static class Time {
		public static float deltaTime = 0.05f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public static class PlayerPrefs {
		static readonly SortedDictionary<string, int> __values = new SortedDictionary<string, int>();
		static string __path;

		/// <summary>Host: the file the prefs are kept in; setting it reads the file if it exists.</summary>
		public static string path {
			get => __path;
			set {
				__path = value;
				__values.Clear();
				if (value != null && File.Exists(value))
					foreach (var line in File.ReadAllLines(value).Select(l => l.Split('\t')))
						__values[line[0]] = int.Parse(line[1]);
			}
		}

		public static IReadOnlyDictionary<string, int> all => __values;
		public static bool HasKey(string key) => __values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => __values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => __values[key] = value;
		public static void DeleteAll() => __values.Clear();
		public static void Save() {
			if (__path != null) File.WriteAllLines(__path, __values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
	}

	public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

	public static class Application {
		public static string productName => "Puzzle Game";
		public static bool isEditor => false;
		public static ApplicationInstallMode installMode => ApplicationInstallMode.Store;
		/// <summary>Host: set by Quit; the host ends when it sees it.</summary>
		public static bool quitting;
		public static void Quit() { quitting = true; Debug.Log("[Application] Quit"); }
		public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
	}

	public static class JsonUtility {
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	/// <summary>A texture of the blank screen: ReadPixels reads black, EncodeToPNG writes a real PNG.</summary>
	public class Texture2D : Object {
		readonly int _width, _height;
		readonly byte[] _pixels;
		public Texture2D(int width, int height) { _width = width; _height = height; _pixels = new byte[width * height * 4]; }
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = destY; y < Math.Min(_height, destY + (int)source.height); y++)
				for (int x = destX; x < Math.Min(_width, destX + (int)source.width); x++)
					_pixels[(y * _width + x) * 4 + 3] = 255;
		}
		public void Apply() { }
		public byte[] EncodeToPNG() {
			var stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(_pixels, _width, _height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	/// <summary>Calls the static methods of the stand-in class that has the Java class's name.</summary>
	public class AndroidJavaClass {
		readonly Type _type;
		public AndroidJavaClass(string className) {
			_type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
				?? throw new Exception("java.lang.ClassNotFoundException: " + className);
		}
		public T CallStatic<T>(string methodName, params object[] args) => (T)_type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
		public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);
	}

	/// <summary>Remembers the state played on each layer and its parameters; a scene may add the events its clips call.</summary>
	public class Animator : Behaviour {
		readonly Dictionary<string, string> _states = new Dictionary<string, string>();
		readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		readonly List<(string state, string method, float delay)> _events = new List<(string, string, float)>();
		readonly List<(float at, string method)> _due = new List<(float, string)>();

		public IReadOnlyDictionary<string, string> states => _states;
		public IReadOnlyDictionary<string, object> parameters => _parameters;

		/// <summary>Host: when state is played, method is called on this object after delay seconds.</summary>
		public void AddEvent(string state, string method, float delay) => _events.Add((state, method, delay));

		public void Play(string stateName) {
			string full = stateName.Contains('.') ? stateName : "Base Layer." + stateName;
			_states[full.Substring(0, full.IndexOf('.'))] = full;
			Debug.Log("[Animator] " + name + " plays " + full);
			foreach (var e in _events.Where(e => e.state == full)) _due.Add((Time.time + e.delay, e.method));
		}

		public int GetInteger(string name) => _parameters.TryGetValue(name, out var v) ? (int)v : 0;
		public void SetInteger(string name, int value) => _parameters[name] = value;
		public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
		public void SetBool(string name, bool value) => _parameters[name] = value;

		void Update() {
			foreach (var e in _due.Where(e => e.at <= Time.time).ToList()) {
				_due.Remove(e);
				gameObject.SendMessage(e.method);
			}
		}
	}

	public class AudioClip : Object {
		/// <summary>Host: a silent clip of that name.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Plays nothing; keeps the position in samples (44.1 kHz) while playing.</summary>
	public class AudioSource : Behaviour {
		float _volume = 1;
		bool _playing;
		public AudioClip clip;
		public int timeSamples;
		public float volume { get => _volume; set => _volume = Mathf.Clamp(value, 0, 1); }
		public void Play() => _playing = true;
		void Update() { if (_playing) timeSamples += (int)(Time.deltaTime * 44100); }
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public Color color = Color.white; }
	public class Button : Behaviour { public bool interactable = true; }
}
