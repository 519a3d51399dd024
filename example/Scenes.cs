// The build's scenes, made in code as Unity's scene files would hold them: the objects, layers and public fields
// that the scripts look up, bind or need, and the animation events their clips call. No art.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public const int BlockLayer = 8, GridPlaneLayer = 9, GridTouchLayer = 10;

	/// <summary>Logo, Loading, MainMenu, Cinematic, then Level0101 … Level1009.</summary>
	public static void Register() {
		// Registration order fixes the build indices: Logo is 0, the scene Main loads first, then
		// Loading 1, MainMenu 2 and Cinematic 3, with levels from 4 in chapter-then-level order,
		// so Level0101 is 4 and Level0201 is 4 + GameValue.levelNumberInChapter.
		Engine.AddScene("Logo", Logo);
		Engine.AddScene(GameValue.menuLoading, Loading);
		Engine.AddScene(GameValue.menuMainMenu, MainMenu);
		Engine.AddScene("Cinematic", () => Menu<MenuController>("Cinematic"));
		for (int chapter = 1; chapter <= 10; chapter++)
			for (int level = 1; level <= GameValue.levelNumberInChapter; level++)
				Engine.AddScene("Level" + chapter.ToString("D2") + level.ToString("D2"), Level);
	}

	/// <summary>
	/// A null parent leaves the object at the scene root; active false gives an object that starts
	/// hidden, as OptionCanvas, TouchEffect and the hints do.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, int layer = 0, bool active = true) {
		var go = new GameObject(name) { layer = layer };
		go.transform.SetParent(parent?.transform);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "") {
		var label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Looks for name.json in a Text folder beside the executable; a missing file gives null rather
	/// than an error, so the receiving field stays null.
	/// </summary>
	static TextAsset TextFile(string name) {
		string path = Path.Combine(AppContext.BaseDirectory, "Text", name + ".json");
		return File.Exists(path) ? new TextAsset(File.ReadAllText(path)) : null;
	}

	/// <summary>A menu's object: its controller, an animator whose faders start the queued load, music and tap sound.</summary>
	static T Menu<T>(string name) where T : MenuController, new() {
		var go = Obj(name);
		var animator = go.AddComponent<Animator>();
		animator.AddEvent("Fader.ScreenWhiteFadeIn", "ExcuteLoadScene", 0.5f);
		animator.AddEvent("Fader.ScreenBlackFadeIn", "ExcuteLoadScene", 0.5f);
		var menu = go.AddComponent<T>();
		// These fields are reached through the MenuController constraint, so the main menu and the
		// in-level menu get the same music, tap sound, click canvas and hidden touch effect.
		menu._bgmAudioSource = Obj("Bgm", go).AddComponent<AudioSource>();
		menu._bgmAudioSource.clip = new AudioClip("Bgm");
		menu._tapAudioSource = Obj("TapSound", go).AddComponent<AudioSource>();
		menu._clickCanvas = Obj("ClickCanvas", go);
		menu._clickCanvas.AddComponent<Canvas>();
		menu._touchEffect = Obj("TouchEffect", go, 0, false);
		return menu;
	}

	static void Logo() {
		var go = Obj("Logo");
		go.AddComponent<LogoController>();
		var animator = go.AddComponent<Animator>();
		// The event ties ActivateNextScene to the Logo state at 1.5; Play starts that state while
		// the scene is being built.
		animator.AddEvent("Base Layer.Logo", "ActivateNextScene", 1.5f);
		animator.Play("Base Layer.Logo");
	}

	static void Loading() {
		var go = Obj("LoadingScreen");
		go.AddComponent<Image>();
		go.AddComponent<LoadingController>();
		go.AddComponent<LoadingImage>();
		var animator = go.AddComponent<Animator>();
		// Both events sit at 0.5 on the Loading state, with CheckNextScene added first; the
		// ImageFade layer's event at 4 calls ActivateNextScene.
		animator.AddEvent("Base Layer.Loading", "CheckNextScene", 0.5f);
		animator.AddEvent("Base Layer.Loading", "LoadingCheck", 0.5f);
		animator.AddEvent("ImageFade.ImageFade", "ActivateNextScene", 4f);
		animator.Play("Base Layer.Loading");
	}

	static void MainMenu() {
		var menu = Menu<MainMenuController>("MainMenuController");
		var go = menu.gameObject;
		menu._animator = go.GetComponent<Animator>();
		menu._coinsText = Label("CoinsText", go);
		menu._coinsResizerText = Label("CoinsResizerText", go);
		menu._levelSelectStageTitleText = Label("StageTitleText", go);
		menu._unlockChapterPopupText = Label("UnlockChapterPopupText", go, "Unlock this chapter for XX crystals?");
		menu._purchasePopupText = Label("PurchasePopupText", go);
		menu._mainMenuTextFile = TextFile("MainMenuText");
		menu._buySuccessAudioSource = Obj("BuySound", go).AddComponent<AudioSource>();
		Obj("MenuCanvas", go).AddComponent<Canvas>();
		Obj("OptionCanvas", go, 0, false).AddComponent<Canvas>();

		var chapters = Obj("ChapterSelect", go);
		menu._chapterSelect = chapters.AddComponent<PagedScroll>();
		// PagedScroll.ShowPage puts page i at x = -i * _pageWidth, so chapter 3 (page 2) sits at
		// -2160.
		menu._chapterSelect._pageWidth = 1080;
		menu._chapterSelect._buttons = new ChapterButton[10];
		for (int i = 0; i < 10; i++) {
			var button = Obj("Chapter" + (i + 1).ToString("D2"), chapters);
			// Every chapter starts locked and not clickable; PagedScroll.Start calls Unlock on
			// button i when a Chapter(i+1) pref such as Chapter03 exists.
			button.AddComponent<Button>().interactable = false;
			menu._chapterSelect._buttons[i] = button.AddComponent<ChapterButton>();
			menu._chapterSelect._buttons[i]._lockMark = Obj("LockMark", button);
		}

		menu._levelSelectContainer = Obj("LevelSelect", go);
		menu._levelSelectContainer.AddComponent<LevelSelect>();
		for (int i = 1; i <= GameValue.levelNumberInChapter; i++) {
			var button = Obj(i.ToString(), menu._levelSelectContainer);
			button.AddComponent<Button>();
			var level = button.AddComponent<LevelSelectButton>();
			level._animator = button.AddComponent<Animator>();
			level._mainMenuController = menu;
			level._clearMark = Obj("ClearMark", button);
			level._lockMark = Obj("LockMark", button);
			level._text = Label("Text", button);
		}

		var shop = Obj("Shop", go);
		foreach (string id in StoreManager.productIds) {
			var item = Obj(id, shop);
			var iap = item.AddComponent<IAPButton>();
			iap._iapId = id;
			iap._coinValue = int.Parse(id.Split('.')[1]);
			iap._iapLongDesc = Label("Description", item, iap._coinValue + " crystals for $$$ ###");
			iap._iapBuyButton = Obj("BuyButton", item);
		}
	}

	/// <summary>One layout for every level: a 4 x 4 grid, two mirror-linked blocks, a free block, an invisible
	/// block whose trigger covers the cell in front of it, three hints and the camera rig.</summary>
	static void Level() {
		var root = Obj(GameValue.gameController);
		root.AddComponent<GameController>();
		var grid = Obj(GameValue.gridPlane, root, GridPlaneLayer);
		// Turning 90 degrees about x lays the plane flat, and the 4 x 4 scale stretches its 1 x 1
		// collider over four unit cells each way, with centres at -1.5, -0.5, 0.5 and 1.5, where
		// the blocks stand.
		grid.transform.localRotation = Quaternion.Euler(90, 0, 0);
		grid.transform.localScale = new Vector3(4, 4, 1);
		grid.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);

		Block MakeBlock(string name, float x, float z, bool visible = true) {
			var go = Obj(name, root, BlockLayer);
			go.transform.localPosition = new Vector3(x, 0.5f, z);
			if (visible) { go.AddComponent<BoxCollider>(); go.AddComponent<Renderer>(); }
			return go.AddComponent<Block>();
		}
		var link = Obj("MirrorLink", root).AddComponent<MirrorLink>();
		// A and B start mirrored across x = 0; under a MIRROR link Block.DragTo moves the partner
		// by the negated x, so A stepping +1 from -1.5 to -0.5 takes B from 1.5 to 0.5.
		link._blockA = MakeBlock("BlockA", -1.5f, -1.5f);
		link._blockB = MakeBlock("BlockB", 1.5f, -1.5f);
		MakeBlock("BlockC", -0.5f, 1.5f);
		var trigger = Obj("InvisibleTrigger", MakeBlock("InvisibleBlock", 1.5f, 1.5f, false).gameObject);
		// Local (0, 0, -1) puts the trigger one cell toward -z from the invisible block, over the
		// cell at x 1.5, z 0.5; size 0.9 keeps it inside that cell, short of its neighbours.
		trigger.transform.localPosition = new Vector3(0, 0, -1);
		var box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.9f, 0.9f, 0.9f);
		trigger.AddComponent<InvisibleTrigger>();

		var hints = Obj("HintsContainer", root);
		hints.AddComponent<HintsContainer>();
		for (int i = 1; i <= 3; i++) Obj("Hint" + i, hints, 0, false);

		var touch = Obj(GameValue.gridTouch, null, GridTouchLayer);
		// This object is a root outside the GameController tree: a flat 100 x 100 box far wider
		// than the grid, on its own layer.
		touch.AddComponent<BoxCollider>().size = new Vector3(100, 0, 100);

		var yaw = Obj(GameValue.cameraYaw);
		yaw.transform.localRotation = Quaternion.Euler(0, 180, 0);
		var pitch = Obj(GameValue.cameraPitch, yaw);
		pitch.transform.localRotation = Quaternion.Euler(45, 0, 0);
		var camera = Obj("Main Camera", pitch);
		// With yaw 180 and pitch 45, a camera 10 back along the pitch's -z ends, in Unity's
		// rotation convention, about 7.07 up and 7.07 toward +z, looking down at the origin.
		camera.transform.localPosition = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();

		var menu = Menu<GameMenuController>(GameValue.gameMenuController);
		var go = menu.gameObject;
		var popup = go.AddComponent<PopupView>();
		popup._rateTitle = "Rate this game";
		popup._rateMessage = "Enjoying the puzzles? Please rate us.";
		popup._rateYes = "Rate";
		popup._rateNo = "Later";
		popup._rateUrl = "market://details?id=com.example.puzzle";
		// SceneManager.LoadScene sets the active scene before calling this builder, so the name
		// here is the level being built, e.g. TutorialLevel0101.json; a level without that file
		// gets null.
		menu._tutorialFile = TextFile("Tutorial" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Label("TutorialText", go);
		menu._hintsText = Label("HintsText", go);
		menu._coinsText = Label("CoinsText", go);
		menu._coinsResizerText = Label("CoinsResizerText", go);
		menu._levelText = Label("LevelText", go);
		menu._endLevelCoinText = Label("EndLevelCoinText", go, "+XX");
		menu._videoPopupText = Label("VideoPopupText", go);
		menu._videoAdsButton = Obj("VideoAdsButton", go);
	}
}
