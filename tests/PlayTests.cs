/*
 * Exercises level play through simulated touches: dragging and double-tapping blocks and their
 * mirrored partners, the trigger that turns off a block's shadow, the camera's orbit limits,
 * bought hints, and back-key actions. Game.Drag and Game.Tap convert a block's top into screen
 * coordinates through the main camera, so moves are given in world cells. Every test opens a fresh
 * level first.
 */
using UnityEngine;
using Xunit;

public class PlayTests {
	/// <summary>
	/// These are local positions, so expected values are in the level's own grid, where cells sit
	/// on half-unit centres such as -0.5 and 1.5.
	/// </summary>
	static Vector3 At(string name) => Game.Obj(name).transform.localPosition;
	static float Yaw(string name) => Game.Obj(name).transform.localRotation.eulerAngles.y;

	[Fact]
	public void DragMovesTheBlockOneCellAndItsMirrorTheOtherWay_NotWhilePaused() {
		Game.Open("Level0102");
		// The x axis is mirrored: A goes from -1.5 to -0.5 while B goes from 1.5 to 0.5. The next
		// drag shows z is shared, with both going from -1.5 to -0.5.
		Game.Drag("BlockA", 1, 0);
		Assert.Equal(new Vector3(-0.5f, 0.5f, -1.5f), At("BlockA"));
		Assert.Equal(new Vector3(0.5f, 0.5f, -1.5f), At("BlockB"));
		Game.Drag("BlockA", 0, 1);
		Assert.Equal(new Vector3(-0.5f, 0.5f, -0.5f), At("BlockA"));
		Assert.Equal(new Vector3(0.5f, 0.5f, -0.5f), At("BlockB"));

		Game.Send(GameValue.gameMenuController, "GUI_GamePause");
		// While the game is paused the drag changes nothing. After resuming, the same drag moves A
		// to z = 0.5.
		Game.Drag("BlockA", 0, 1);
		Assert.Equal(new Vector3(-0.5f, 0.5f, -0.5f), At("BlockA"));
		Game.Send(GameValue.gameMenuController, "GUI_GameResume");
		Game.Drag("BlockA", 0, 1);
		Assert.Equal(new Vector3(-0.5f, 0.5f, 0.5f), At("BlockA"));
	}

	[Fact]
	public void DoubleTapTurnsTheBlockAndItsMirrorTheOtherWay_SlowTapsDoNot() {
		Game.Open("Level0102");
		Game.Tap("BlockA");
		// Taps ten frames apart are too slow and leave the yaw at 0. The third tap follows the
		// second at once, so it counts as a double tap and turns A to 90 and B to 270.
		Engine.Frames(10);
		Game.Tap("BlockA");
		// The final argument is the number of decimal places compared.
		Assert.Equal(0, Yaw("BlockA"), 3);
		Game.Tap("BlockA");
		Assert.Equal(90, Yaw("BlockA"), 3);
		Assert.Equal(270, Yaw("BlockB"), 3);
	}

	[Fact]
	public void InvisibleTriggerCutsTheShadowOfABlockEnteringAtFrontRotationAndRestoresItOnExit() {
		Game.Open("Level0102");
		// BlockC's own Renderer is the one whose shadow mode the trigger switches.
		var shadow = Game.Get<Renderer>("BlockC");
		var trigger = Game.Get<InvisibleTrigger>("InvisibleTrigger");
		// These two drags take BlockC to (1.5, 0.5, 0.5), where the trigger reports it and its
		// shadow goes off while the invisible block is at its first rotation.
		Game.Drag("BlockC", 0, -1);
		Game.Drag("BlockC", 2, 0);
		Assert.Equal(new Vector3(1.5f, 0.5f, 0.5f), At("BlockC"));
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, shadow.shadowCastingMode);
		Assert.True(trigger.IsTriggeredAny());
		// Moving out turns shadows back on and clears the trigger.
		Game.Drag("BlockC", 0, -1);
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, shadow.shadowCastingMode);
		Assert.False(trigger.IsTriggeredAny());

		// After the invisible block is turned, entering by another route leaves the shadow on.
		Game.Get<Block>("InvisibleBlock").Rotate(1, true);
		Game.Drag("BlockC", -1, 0);
		Game.Drag("BlockC", 0, 2);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1.5f), At("BlockC"));
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, shadow.shadowCastingMode);

		// A yaw just under 360 degrees still faces front.
		Game.Obj("InvisibleBlock").transform.localRotation = Quaternion.Euler(0, -0.5f, 0);
		// The test returns to (1.5, 0.5, 0.5) from (0.5, 0.5, 1.5).
		Game.Drag("BlockC", 0, -1);
		Game.Drag("BlockC", 1, 0);
		Assert.Equal(new Vector3(1.5f, 0.5f, 0.5f), At("BlockC"));
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, shadow.shadowCastingMode);
	}

	[Fact]
	public void CameraTurnsOnlyPastTheDeadZoneAndStaysInsideItsLimits() {
		Game.Open("Level0102");
		var yaw = Game.Obj(GameValue.cameraYaw).transform;
		var pitch = Game.Obj(GameValue.cameraPitch).transform;
		Game.Touch(0, new Vector3(100, 300, 0));
		// A 40-pixel move stays inside the dead zone, so the yaw keeps its starting 180.
		Game.Touch(1, new Vector3(140, 300, 0));
		Assert.Equal(180, yaw.localRotation.eulerAngles.y, 3);
		// Fourteen moves go far past the screen on both axes. Both angles must be clamped to
		// GameValue's limits yet have moved off 180.
		for (int x = 200; x < 3000; x += 200) Game.Touch(1, new Vector3(x, 300 + x, 0));
		Vector3 turned = new Vector3(pitch.localRotation.eulerAngles.x, yaw.localRotation.eulerAngles.y, 0);
		Assert.InRange(turned.y, GameValue.cameraYawMin, GameValue.cameraYawMax);
		Assert.InRange(turned.x, GameValue.cameraPitchMin, GameValue.cameraPitchMax);
		Assert.NotEqual(180, turned.y, 1);
		Game.Touch(2, new Vector3(3000, 3000, 0));
	}

	[Fact]
	public void HintsAreBoughtWithCoinsShownSteppedAndHidden() {
		Game.Open("Level0102");
		int price = GameValue.hintsCoinPrice;
		// With the 1000 first-launch balance, a price of 300 leaves 700 after the first hint. The
		// 100 set later is below the price.
		GameValue.hintsCoinPrice = 300;
		try {
			Game.Send(GameValue.gameMenuController, "GUI_ConfirmBuyHints");
			Assert.Equal(700, PlayerPrefs.GetInt("UmbraCoin"));
			// Showing a hint removes BlockA and adds only the first hint object.
			Assert.Null(Game.Obj("BlockA"));
			Assert.NotNull(Game.Obj("Hint1"));
			Assert.Null(Game.Obj("Hint2"));
			// GUI_NextHints opens the popup showing 1/3 instead of adding Hint2, and confirming
			// again adds it.
			Game.Send(GameValue.gameMenuController, "GUI_NextHints");
			Assert.Equal("HintsPopup.PopupShow", Game.State(GameValue.gameMenuController, "HintsPopup"));
			Assert.Equal("1/3", Game.Get<UnityEngine.UI.Text>("HintsText").text);
			Game.Send(GameValue.gameMenuController, "GUI_ConfirmBuyHints");
			Assert.NotNull(Game.Obj("Hint2"));
			// Stepping back removes Hint2. Hiding all hints brings back BlockA and removes Hint1.
			Game.Send(GameValue.gameMenuController, "GUI_PrevHints");
			Assert.Null(Game.Obj("Hint2"));
			Game.Send(GameValue.gameMenuController, "GUI_HideAllHints");
			Assert.NotNull(Game.Obj("BlockA"));
			Assert.Null(Game.Obj("Hint1"));

			PlayerPrefs.SetInt("UmbraCoin", 100);
			// Below the price, the popup plays NoCoinShow and the balance stays at 100.
			Game.Send(GameValue.gameMenuController, "GUI_ConfirmBuyHints");
			Assert.Equal("HintsPopup.NoCoinShow", Game.State(GameValue.gameMenuController, "HintsPopup"));
			Assert.Equal(100, PlayerPrefs.GetInt("UmbraCoin"));
		} finally {
			GameValue.hintsCoinPrice = price;
		}
	}

	[Fact]
	public void BackKeyInALevelRunsTheActionSetForIt() {
		Game.Open("Level0101");
		var text = Game.Get<UnityEngine.UI.Text>("TutorialText");
		// The argument is a full layer.state path, and the back key plays it on the next frame.
		Game.Send(GameValue.gameMenuController, "SetBackKeyAction", "Pause.Pause");
		Input.Back();
		Engine.Frame();
		Assert.Equal("Pause.Pause", Game.State(GameValue.gameMenuController, "Pause"));
		Game.Send(GameValue.gameMenuController, "SetBackKeyActionTutorial");
		// SetBackKeyActionTutorial is sent again after the animator's state parameter is set to 1.
		// The back key then advances the tutorial text.
		Game.Get<Animator>(GameValue.gameMenuController).SetInteger("state", 1);
		Game.Send(GameValue.gameMenuController, "SetBackKeyActionTutorial");
		Input.Back();
		Engine.Frame();
		Assert.Equal("Double-tap a block to turn it.", text.text);
		// A back key set to level select returns to the main menu, which shows chapter 1, the
		// chapter of Level0101.
		Game.Send(GameValue.gameMenuController, "SetBackKeyLevelSelect");
		Input.Back();
		Engine.Frame();
		Assert.True(Game.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameValue.menuMainMenu));
		Engine.Frame();
		Assert.Equal("Chapter 1", Game.Get<UnityEngine.UI.Text>("StageTitleText").text);
	}
}
