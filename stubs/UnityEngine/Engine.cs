// Stand-in for Unity's player loop (UnityEngine): life cycle calls, coroutines and scene loading; Engine is the
// host-facing part (not Unity API) that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float resumeAt;
	}

	public class AsyncOperation : YieldInstruction {
		internal int sceneIndex;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}

	/// <summary>The host's side of the player: it registers the build's scenes, runs frames and pauses.</summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		static readonly Dictionary<(Type, string), MethodInfo> __methods = new Dictionary<(Type, string), MethodInfo>();
		public static int frameCount { get; private set; }
		public static bool paused { get; private set; }

		/// <summary>Forgets every scene, object, pref and input: a fresh player for a test.</summary>
		public static void Reset() {
			SceneManager.Unload();
			SceneManager.scenes.Clear();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.path = null;
			Time.time = 0;
			Input.Touch(2, 0, 0);
			Input.EndFrame();
			paused = false;
			Application.quitting = false;
		}

		public static void AddScene(string name, Action build) => SceneManager.scenes.Add((name, build));

		/// <summary>One frame: Start, the physics pass, Update, coroutines, then scene activation.</summary>
		public static void Frame() {
			if (paused) return;
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (var b in Live().OfType<MonoBehaviour>())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			Physics.Step();
			foreach (var b in Live())
				if (b.enabled && b.gameObject.activeInHierarchy && (b is not MonoBehaviour m || m.started)) Call(b, "Update");
			foreach (var c in coroutines.ToList())
				if (!c.done && c.frame < frameCount && Time.time >= c.resumeAt) Resume(c);
			coroutines.RemoveAll(c => c.done);
			SceneManager.Process();
			Input.EndFrame();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Sends OnApplicationPause to every active behaviour; no frames run while paused.</summary>
		public static void Pause(bool pause) {
			paused = false;
			foreach (var b in Live()) if (b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", pause);
			paused = pause;
		}

		static List<Behaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<Behaviour>().ToList()).ToList();

		internal static void Resume(Coroutine c) {
			if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			try { c.done = !c.routine.MoveNext(); }
			catch (Exception e) { c.done = true; Debug.LogException(e); }
			c.frame = frameCount;
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		/// <summary>Calls OnEnable or OnDisable down a hierarchy that became active or inactive.</summary>
		internal static void Activate(GameObject go, bool active) {
			foreach (var b in go.components.OfType<Behaviour>().ToList()) if (b.enabled) Call(b, active ? "OnEnable" : "OnDisable");
			if (!active) foreach (var c in coroutines) if (c.owner.gameObject == go) c.done = true;
			foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Activate(child.gameObject, active);
		}

		/// <summary>Finds a method by name as Unity does, private ones and base classes too; false if there is none.</summary>
		internal static bool Call(Component target, string method, params object[] args) {
			var key = (target.GetType(), method);
			if (!__methods.TryGetValue(key, out var m)) {
				for (Type t = target.GetType(); m == null && t != typeof(Behaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				__methods[key] = m;
			}
			if (m == null) return false;
			try {
				var p = m.GetParameters();
				object arg = args.Length > 0 ? args[0] : null;
				if (p.Length == 1 && arg is string s && p[0].ParameterType != typeof(string)) arg = Parse(s, p[0].ParameterType);
				m.Invoke(target, p.Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (FormatException e) { Debug.LogException(e); }
			return true;
		}

		/// <summary>An argument typed by the host: a number, a bool, or the name of an object (or of the object whose
		/// component the method takes).</summary>
		static object Parse(string s, Type type) =>
			type == typeof(int) ? int.Parse(s) : type == typeof(bool) ? bool.Parse(s)
			: type == typeof(float) ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)
			: type == typeof(GameObject) ? GameObject.Find(s) : GameObject.Find(s)?.GetComponent(type);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<AsyncOperation> __pending = new List<AsyncOperation>();
		static Scene __active;

		/// <summary>The loaded scene, and each scene loading but held back.</summary>
		public static int sceneCount => 1 + __pending.Count;
		public static int sceneCountInBuildSettings => scenes.Count;
		public static Scene GetActiveScene() => __active;

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(scenes.FindIndex(s => s.name == sceneName));

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
			if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) {
				Debug.LogError("Scene couldn't be loaded: not in the build settings");
				return null;
			}
			var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
			__pending.Add(op);
			return op;
		}

		/// <summary>Unloads the active scene and builds the one at that index, as a single-mode load.</summary>
		public static void LoadScene(int sceneBuildIndex) {
			Unload();
			__active = new Scene { name = scenes[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
			Engine.building = true;
			try { scenes[sceneBuildIndex].build(); }
			finally { Engine.building = false; }
			foreach (var go in Engine.objects.ToList()) if (go.activeInHierarchy && go.transform.parent == null) Engine.Activate(go, true);
			Debug.Log("[Scene] " + __active.name + " loaded");
		}

		internal static void Unload() {
			foreach (var go in Engine.objects.ToList()) if (go.activeInHierarchy && go.transform.parent == null) Engine.Activate(go, false);
			foreach (var go in Engine.objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			Engine.objects.Clear();
			Engine.coroutines.Clear();
			__pending.Clear();
		}

		internal static void Process() {
			var op = __pending.FirstOrDefault(o => o.allowSceneActivation);
			if (op == null) return;
			__pending.Remove(op);
			var rest = __pending.ToList();
			LoadScene(op.sceneIndex);
			__pending.AddRange(rest);
			op.isDone = true;
		}
	}
}
