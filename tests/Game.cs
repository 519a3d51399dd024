// Drives the game as the example host does: the build's scenes from the example, frames and typed input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
	/// <summary>A fresh player with first-launch save data, signed in as the logo scene leaves it, in that scene.</summary>
	public static void Open(string scene) {
		Engine.Reset();
		Scenes.Register();
		GameMenuController.__sceneCount = 0;
		Helper.InitSaveData();
		LocalNotificationManager.Sync();
		PlayGamesManager.Instance.SignIn();
		SceneManager.LoadSceneAsync(scene);
		Engine.Frames(2);
	}

	public static GameObject Obj(string name) => GameObject.Find(name);
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static string State(string name, string layer) => Get<Animator>(name).states.TryGetValue(layer, out var s) ? s : null;

	/// <summary>A click or an animation event, then a frame.</summary>
	public static void Send(string name, string method, object arg = null) {
		Assert.True(Obj(name).SendMessage(method, arg));
		Engine.Frame();
	}

	public static bool Until(Func<bool> done, int frames = 400) {
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
		return done();
	}

	public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);
	public static Vector3 Top(string block) => Obj(block).transform.position + new Vector3(0, 0.5f, 0);
	public static void Touch(int phase, Vector3 screen) { Input.Touch(phase, screen.x, screen.y); Engine.Frame(); }

	/// <summary>Presses a block's top, moves the touch by (dx, dz) cells in the world and lets go.</summary>
	public static void Drag(string block, float dx, float dz) {
		Vector3 top = Top(block);
		Touch(0, Screen(top));
		Touch(1, Screen(top + new Vector3(dx, 0, dz)));
		Engine.Frames(3);
		Touch(2, Screen(top + new Vector3(dx, 0, dz)));
	}

	public static void Tap(string block) { Touch(0, Screen(Top(block))); Touch(2, Screen(Top(block))); }
}
