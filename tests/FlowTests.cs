/*
 * Checks the scene flow from start to finish: start-up from the logo through loading to the main
 * menu, where the loading scene goes next, the scene-index history, music fading across a scene
 * change, the canvas stack, and the prizes and unlocks that a cleared level grants. Most tests
 * begin with Game.Open, which resets the engine and writes first-launch save data. Static settings
 * that a test changes are restored in a finally block, and Game.cs turns off parallel test runs so
 * those statics never collide.
 */
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests {
	/// <summary>
	/// The scene is read again on every call, so the lambdas passed to Game.Until see the scene as
	/// it is after each frame.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void AStartReachesTheMainMenuThroughLogoAndLoading_ASecondStartKeepsTheProgress() {
		// GetTempFileName creates the file. Deleting it leaves a path with no save data, so the
		// first start behaves as a first launch.
		string prefs = Path.GetTempFileName();
		File.Delete(prefs);
		Engine.Reset();
		Scenes.Register();
		// The path is set before scene 0 loads, so everything start-up saves lands in this file.
		PlayerPrefs.path = prefs;
		SceneManager.LoadScene(0);
		// An entry is added only when the name differs from the last one, so each visit to a scene
		// is recorded once however many frames it lasts.
		var seen = new List<string> { Scene };
		// alpha starts at 1, so the zero check below fails if the loading scene never ran.
		float alpha = 1;
		Assert.True(Game.Until(() => {
			if (seen[^1] != Scene) seen.Add(Scene);
			if (Scene == GameValue.menuLoading) alpha = Game.Get<Image>("LoadingScreen").color.a;
			return Scene == GameValue.menuMainMenu;
		}));
		Assert.Equal(new[] { "Logo", GameValue.menuLoading, GameValue.menuMainMenu }, seen);
		Assert.Equal(0, alpha);
		Assert.True(PlayGamesPlatform.Instance.signedIn);
		// 1000 is the first-launch balance. Saving 5 lets the second start show whether it
		// overwrote existing data.
		Assert.Equal(1000, PlayerPrefs.GetInt("UmbraCoin"));
		PlayerPrefs.SetInt("UmbraCoin", 5);
		PlayerPrefs.Save();

		// The second start uses the same file. One frame is enough for start-up code to run, and
		// the balance must still be 5.
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.path = prefs;
		SceneManager.LoadScene(0);
		Engine.Frame();
		Assert.Equal(5, PlayerPrefs.GetInt("UmbraCoin"));
		File.Delete(prefs);
	}

	[Fact]
	public void LoadingGoesToTheSceneThatSetNextSceneNamed() {
		// The next scene is static and outlives the test, so the finally block puts the main menu
		// back as the target for later tests.
		LoadingController.SetNextScene("Level0103");
		try {
			Game.Open(GameValue.menuLoading);
			Assert.True(Game.Until(() => Scene == "Level0103"));
		} finally {
			LoadingController.SetNextScene(GameValue.menuMainMenu);
		}
	}

	[Fact]
	public void GameManagerKeepsThePreviousSceneIndex() {
		// The second call moves 5 into previousScene and makes 7 current.
		GameManager.SetNextScene(5);
		GameManager.SetNextScene(7);
		Assert.Equal(5, GameManager.previousScene);
		Assert.Equal(7, GameManager.currentScene);
	}

	[Fact]
	public void ASceneChangeWaitsForTheMusicToFadeAndResumesItWhereItWas() {
		Game.Open("Level0102");
		var music = Game.Get<MenuController>(GameValue.gameMenuController)._bgmAudioSource;
		// The test waits for full volume so the fade-out below starts from 1.
		Assert.True(Game.Until(() => Mathf.Approximately(music.volume, 1)));
		Game.Send(GameValue.gameMenuController, "GUI_Retry");
		// ExcuteLoadScene is sent after GUI_Retry, as an animation event would send it, to start
		// the load.
		Game.Send(GameValue.gameMenuController, "ExcuteLoadScene");
		Engine.Frames(30);
		// After 30 frames the old source still exists and is fading, so the scene has not switched
		// ahead of the fade.
		Assert.True(music && music.volume < 1);
		Assert.True(Game.Until(() => music.volume == 0));
		// This is the playback position at silence, and the next scene's source must resume from
		// here.
		int samples = music.timeSamples;
		Assert.True(Game.Until(() => !music));
		Engine.Frame();
		var next = Game.Get<MenuController>(GameValue.gameMenuController)._bgmAudioSource;
		// The upper bound allows three frames of playback, 3 × 44100 samples per second × frame
		// time; at 1/60 s that is 2205 samples.
		Assert.InRange(next.timeSamples, samples, samples + 3 * 44100 * Time.deltaTime);
		// A volume below 1 shows the music fades back in rather than jumping to full.
		Assert.True(next.volume < 1);
		Assert.True(Game.Until(() => Mathf.Approximately(next.volume, 1)));
	}

	[Fact]
	public void TheCanvasStackShowsAndHidesInOrder() {
		Game.Open("MainMenu");
		Canvas menu = Game.Get<Canvas>("MenuCanvas");
		// MenuCanvas is shown first so HideCanvasAndShowPrevious has a previous canvas to return
		// to.
		Game.Send("MainMenuController", "ShowCanvas", "MenuCanvas");
		// The canvas is looked up in Engine.objects rather than through GameObject.Find, which in
		// Unity skips inactive objects.
		var option = Engine.objects.Find(o => o.name == "OptionCanvas").GetComponent<Canvas>();
		Game.Get<MenuController>("MainMenuController").ShowCanvasAndHidePrevious(option);
		Assert.True(option.gameObject.activeSelf && !menu.gameObject.activeSelf);
		Game.Send("MainMenuController", "HideCanvasAndShowPrevious");
		Assert.True(!option.gameObject.activeSelf && menu.gameObject.activeSelf);
	}

	[Fact]
	public void LevelEndPaysAFullPrizeThenHalf_UnlocksTheNextLevelAndReports() {
		Game.Open("Level0101");
		Game.Send(GameValue.gameMenuController, "GUI_CheatLevel");
		// First clear: the 1000 start balance plus the full prize of 100.
		Assert.Equal(1100, PlayerPrefs.GetInt("UmbraCoin"));
		Assert.Equal("+100", Game.Get<Text>("EndLevelCoinText").text);
		Assert.Equal(1, PlayerPrefs.GetInt("Level0101"));
		Assert.True(PlayerPrefs.HasKey("Level0102"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));
		Assert.Equal(1, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID_LEVELS"]);
		Assert.Contains("ACHIEVEMENT_ID_LEVEL_SOLVED", PlayGamesPlatform.Instance.unlocked);
		// The balance achievement's steps are read here so the second clear can be checked against
		// them.
		int balance = PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_BALANCE"];

		Game.Send(GameValue.gameMenuController, "GUI_Retry");
		Game.Send(GameValue.gameMenuController, "ExcuteLoadScene");
		// The test also waits for LevelText to be filled, so the reloaded level has finished
		// starting before it is cleared again.
		Assert.True(Game.Until(() => Scene == "Level0101" && Game.Get<Text>("LevelText").text != ""));
		Game.Send(GameValue.gameMenuController, "GUI_CheatLevel");
		// A replay pays half, 1100 + 50 = 1150. LevelCompleted stays at 1 because the level was
		// already cleared.
		Assert.Equal(1150, PlayerPrefs.GetInt("UmbraCoin"));
		Assert.Equal(balance + 50, PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_BALANCE"]);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));

		Game.Send(GameValue.gameMenuController, "GUI_LoadNextLevel");
		Game.Send(GameValue.gameMenuController, "ExcuteLoadScene");
		Assert.True(Game.Until(() => Scene == "Level0102"));
	}

	[Fact]
	public void TheLastLevelOfAChapterUnlocksTheNextChapterAndItsAchievement() {
		// Clearing Level0109 must unlock chapter 2 and its first level, and loading the next level
		// crosses into Level0201.
		Game.Open("Level0109");
		Game.Send(GameValue.gameMenuController, "GUI_CheatLevel");
		Assert.True(PlayerPrefs.HasKey("Chapter02") && PlayerPrefs.HasKey("Level0201"));
		Assert.Contains(GameValue.achievementChapter[1], PlayGamesPlatform.Instance.unlocked);
		Game.Send(GameValue.gameMenuController, "GUI_LoadNextLevel");
		Game.Send(GameValue.gameMenuController, "ExcuteLoadScene");
		Assert.True(Game.Until(() => Scene == "Level0201"));
	}
}
