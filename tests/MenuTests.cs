/*
 * Covers the main menu and in-level menus: buying a chapter with coins, where the chapter pager
 * starts and when a swipe turns it, the three states of the level grid, the tutorial sequence, and
 * when the rate dialog appears. Prices in GameValue are static, so a test that changes one
 * restores it in a finally block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	const string Menu = "MainMenuController";

	[Fact]
	public void UnlockingAChapterTakesItsPriceAndUnlocksItAndItsFirstLevel() {
		int price = GameValue.chapterUnlockCoinPrice;
		// With the 1000-coin first-launch balance, a price of 400 leaves 600 after the first
		// purchase. The 300 set later is below the price and takes the no-coin path.
		GameValue.chapterUnlockCoinPrice = 400;
		try {
			Game.Open("MainMenu");
			Assert.False(Game.Get<Button>("Chapter02").interactable);
			// The chapter number is the argument. The popup only asks, and nothing is paid until
			// UnlockChapterConfirm.
			Game.Send(Menu, "UnlockChapter", 2);
			Assert.Equal("Unlock this chapter for 400 crystals?", Game.Get<Text>("UnlockChapterPopupText").text);
			Game.Send(Menu, "UnlockChapterConfirm");
			Assert.Equal(600, PlayerPrefs.GetInt("UmbraCoin"));
			Assert.True(PlayerPrefs.HasKey("Chapter02") && PlayerPrefs.HasKey("Level0201"));
			Assert.True(Game.Get<Button>("Chapter02").interactable);
			// Once the chapter is unlocked, the button's first child is hidden.
			Assert.False(Game.Obj("Chapter02").transform.GetChild(0).gameObject.activeSelf);

			PlayerPrefs.SetInt("UmbraCoin", 300);
			Game.Send(Menu, "UnlockChapter", 3);
			Game.Send(Menu, "UnlockChapterConfirm");
			// With too few coins, the Popup layer plays NoCoinShow, and both the balance and the
			// unlock keys are left untouched.
			Assert.Equal("Popup.NoCoinShow", Game.State(Menu, "Popup"));
			Assert.False(PlayerPrefs.HasKey("Chapter03"));
			Assert.Equal(300, PlayerPrefs.GetInt("UmbraCoin"));
		} finally {
			GameValue.chapterUnlockCoinPrice = price;
		}
	}

	[Fact]
	public void ChapterSelectOpensOnTheChapterLastPlayedAndASwipeTurnsOnePageWithinTheChapters() {
		// The last state is set before Open because the menu reads it at start-up. Level1003 is in
		// chapter 10, so the pager opens at page index 9, which is -9 × 1080.
		MainMenuController.SetLastState("Level1003");
		Game.Open("MainMenu");
		var content = Game.Obj("ChapterSelect").transform;
		Assert.Equal(-9 * 1080, content.localPosition.x);
		Assert.Equal("Chapter 10", Game.Get<Text>("StageTitleText").text);
		// A swipe toward the next page from chapter 10 leaves the content where it is.
		Game.Touch(0, new Vector3(900, 500, 0));
		Game.Touch(2, new Vector3(100, 500, 0));
		Assert.Equal(-9 * 1080, content.localPosition.x);
		Game.Touch(0, new Vector3(100, 500, 0));
		Game.Touch(1, new Vector3(900, 500, 0));
		// ChapterSelectSetIdle is sent between press and release, and the release that follows
		// must not turn the page.
		Game.Send(Menu, "ChapterSelectSetIdle");
		Game.Touch(2, new Vector3(900, 500, 0));
		Assert.Equal(-9 * 1080, content.localPosition.x);
		// A plain press and release from left to right moves one page back, to -8 × 1080.
		Game.Touch(0, new Vector3(100, 500, 0));
		Game.Touch(2, new Vector3(900, 500, 0));
		Assert.Equal(-8 * 1080, content.localPosition.x);
	}

	[Fact]
	public void LevelSelectShowsLockedOpenAndClearedLevelsAndLoadsTheOneClicked() {
		Game.Open("MainMenu");
		// These are set after Open has written first-launch data, so they are what
		// LevelSelectEnter reads: 1 for cleared, 0 for open, and level 3 is expected to be locked.
		PlayerPrefs.SetInt("Level0101", 1);
		PlayerPrefs.SetInt("Level0102", 0);
		Game.Send(Menu, "LevelSelectEnter", 1);
		Assert.Equal("Chapter 1", Game.Get<Text>("StageTitleText").text);
		Transform level1 = Game.Obj("1").transform, level2 = Game.Obj("2").transform, level3 = Game.Obj("3").transform;
		// A cleared level shows child 0 and hides child 1. An open level shows neither. A locked
		// level shows child 1 and disables its button.
		Assert.True(level1.GetChild(0).gameObject.activeSelf && !level1.GetChild(1).gameObject.activeSelf);
		Assert.True(!level2.GetChild(0).gameObject.activeSelf && !level2.GetChild(1).gameObject.activeSelf);
		Assert.True(level3.GetChild(1).gameObject.activeSelf && !level3.GetComponent<Button>().interactable);
		Game.Send("2", "LevelSelectOnClick");
		// The click spawns the touch effect before the scene change starts.
		Assert.NotNull(Game.Obj("TouchEffect(Clone)"));
		Assert.True(Game.Until(() => SceneManager.GetActiveScene().name == "Level0102"));
	}

	[Fact]
	public void TheTutorialStepsThroughItsLinesAndIsNotShownOnceSeen() {
		Game.Open("Level0101");
		var text = Game.Get<Text>("TutorialText");
		Assert.Equal("Tutorial.Show", Game.State(GameValue.gameMenuController, "Tutorial"));
		Assert.Equal("Drag a block to move it across the grid.", text.text);
		// Three steps reach the last line, and the seen key is written only on stepping past it.
		for (int i = 0; i < 3; i++) Game.Send(GameValue.gameMenuController, "GUI_TutorialNext");
		Assert.Equal("Stuck? The hint button shows hints for coins.", text.text);
		Assert.False(PlayerPrefs.HasKey("TutorialLevel0101"));
		Game.Send(GameValue.gameMenuController, "GUI_TutorialNext");
		Assert.Equal("Tutorial.Hide", Game.State(GameValue.gameMenuController, "Tutorial"));
		Assert.True(PlayerPrefs.HasKey("TutorialLevel0101"));
		// When the same level is reloaded after the key exists, the Tutorial layer has no state at
		// all.
		SceneManager.LoadSceneAsync("Level0101");
		Engine.Frames(2);
		Assert.Null(Game.State(GameValue.gameMenuController, "Tutorial"));
	}

	[Fact]
	public void TheRatePopupOpensAtTheFifthGameSceneOrOnLevelNineBefore() {
		Game.Open("Level0102");
		// Open resets the scene count and loads the first game scene, and the four reloads bring
		// the count to five before the call that must show the dialog.
		for (int scene = 1; scene < 5; scene++) {
			Game.Send(GameValue.gameMenuController, "ShowRatePopup");
			SceneManager.LoadSceneAsync("Level0102");
			Engine.Frames(2);
		}
		int shown = AndroidDialog.shown.Count;
		Game.Send(GameValue.gameMenuController, "ShowRatePopup");
		Assert.Equal(shown + 1, AndroidDialog.shown.Count);
		Assert.Equal("market://details?id=com.example.puzzle", AndroidDialog.shown[^1].urlString);
		// A second call in the same scene adds no dialog.
		Game.Send(GameValue.gameMenuController, "ShowRatePopup");
		Assert.Equal(shown + 1, AndroidDialog.shown.Count);

		// Open resets the scene count to 0, yet Level0109 shows the dialog in its first scene.
		Game.Open("Level0109");
		Game.Send(GameValue.gameMenuController, "ShowRatePopup");
		Assert.Equal(shown + 2, AndroidDialog.shown.Count);
	}
}
