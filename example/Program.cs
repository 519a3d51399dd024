// The host: plays Unity's player for the game's scripts. It registers the build's scenes, starts at scene 0 with the
// prefs read from their file, and runs frames while reading commands on stdin (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main(string[] args) {
		// Order matters here: scenes must be registered before LoadScene(0) indexes into them, and
		// the prefs path is set before scene 0 is built.
		Scenes.Register();
		PlayerPrefs.path = args.Length > 0 ? args[0] : "playerprefs.txt";
		SceneManager.LoadScene(0);
		// Commands are read until stdin ends or Application.quitting is set; RemoveEmptyEntries
		// drops repeated spaces, so a blank line reaches Run as an empty array.
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// Each command that changes input or game state is followed by one Engine.Frame so its effect
	/// gets processed; frames, pause, show and the usage text return before that frame, while
	/// resume runs it.
	/// </summary>
	static void Run(string[] word) {
		if (word.Length == 0) return;
		float F(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
		switch (word[0]) {
			// Touch's first argument is the phase: 0 press, 1 move, 2 release.
			case "press": Input.Touch(0, F(1), F(2)); break;
			case "move": Input.Touch(1, F(1), F(2)); break;
			case "release": Input.Touch(2, F(1), F(2)); break;
			case "back": Input.Back(); break;
			case "frames": Engine.Frames(int.Parse(word[1])); return;
			case "pause": Engine.Pause(true); return;
			case "resume": Engine.Pause(false); break;
			case "show": Show(); return;
			// Fewer than three words fall through to the usage text. The object must be active
			// and, if it has a Button, interactable; words after the method name are rejoined with
			// single spaces, so send A M 1 2 passes "1 2".
			case "send" when word.Length >= 3:
				var target = GameObject.Find(word[1]);
				if (target == null) Debug.Log("[Host] no active object " + word[1]);
				else if (target.GetComponent<Button>() is Button button && !button.interactable) Debug.Log("[Host] " + word[1] + " is not interactable");
				else if (!target.SendMessage(word[2], word.Length > 3 ? string.Join(' ', word.Skip(3)) : null)) Debug.Log("[Host] " + word[1] + " has no " + word[2]);
				break;
			default:
				Debug.Log("[Host] commands: press X Y | move X Y | release X Y | back | send OBJECT METHOD [ARG] | frames N | pause | resume | show");
				return;
		}
		Engine.Frame();
	}

	/// <summary>The scene's active objects with their texts, animator states and blocks; then coins and prefs.</summary>
	static void Show() {
		var scene = SceneManager.GetActiveScene();
		Console.WriteLine("scene " + scene.name + " (" + scene.buildIndex + ")");
		foreach (var go in Engine.objects.Where(o => o.activeInHierarchy)) {
			int depth = 0;
			// The indent is two spaces per ancestor plus two, e.g. a child of a root object gets 4
			// spaces.
			for (var t = go.transform.parent; t != null; t = t.parent) depth++;
			string line = new string(' ', 2 * depth + 2) + go.name;
			foreach (var c in go.GetComponents<Component>()) {
				if (c is Text text && text.enabled) line += " text=\"" + text.text + "\"";
				if (c is Button b && !b.interactable) line += " (not interactable)";
				if (c is Image image) line += " alpha=" + image.color.a.ToString("F2", CultureInfo.InvariantCulture);
				if (c is Animator animator && animator.states.Count > 0) line += " states=" + string.Join(",", animator.states.Values);
				if (c is Renderer renderer) line += " shadow=" + renderer.shadowCastingMode;
				if (c is Block && Camera.main) {
					// Reports the block's top face, 0.5 above its centre, in screen pixels rounded
					// to whole numbers; it is skipped when there is no main camera.
					Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position + new Vector3(0, 0.5f, 0));
					line += " at " + go.transform.localPosition + " top on screen " + Mathf.RoundToInt(screen.x) + " " + Mathf.RoundToInt(screen.y);
				}
			}
			if (go.transform.localRotation.eulerAngles.magnitude > 0) line += " rotation " + go.transform.localRotation.eulerAngles;
			Console.WriteLine(line);
		}
		Console.WriteLine("coins " + PlayerPrefs.GetInt("UmbraCoin"));
		Console.WriteLine("prefs " + string.Join(" ", PlayerPrefs.all.Select(p => p.Key + "=" + p.Value)));
	}
}
