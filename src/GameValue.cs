/*
 * Holds shared constants: names of GameObjects and scenes found or loaded by name, the game-state
 * enum, UI messages, input and camera tuning, and coin amounts.
 */
using UnityEngine;

public class GameValue {
	public static string 	menuGameplay = "MenuGameplay";
	public static string 	menuPause = "MenuPause";
	public static string 	menuEndLevel = "MenuEndLevel";
	
	public static string    gridTouch = "GridTouch";
    public static string    gridPlane = "GridPlane";
    public static string    sceneScaler = "Scaler";
    public static string    gameController = "GameController";
    public static string    gameMenuController = "GameMenuController";

    public static string    cameraYaw = "CameraYaw";
    public static string    cameraPitch = "CameraPitch";
    public static string    cameraRoll = "CameraRoll";
	
	public static string	menuMainMenu = "MainMenu";
	public static string	menuLoading = "Loading";

    /// <summary>
    /// Cast to int and used as StateManager keys. GameController registers PLAY (1), PAUSE (2) and
    /// END (3), and IDLE is 0, which differs from StateManager's -1 for no state.
    /// </summary>
    public enum GAME_STATE {
        GAME_STATE_IDLE = 0,
        GAME_STATE_PLAY,
        GAME_STATE_PAUSE,
        GAME_STATE_END
    }

    public static string notificationMessage = "Come back amulet bearer, we need you";
	public static string shareMessage = "This is awesome game !!!";
	/// <summary>
	/// The 250 in this text is written by hand and must change together with adsCoinPrize.
	/// </summary>
	public static string videoAdsFinishMessage = "Thanks for watching, you get 250 crystals";
	public static string videoAdsFailMessage = "Please watch till the end to get the cystal";
	public static string buySuccessMessage = "Thank you\nPlease take your $$$ crystal";
	public static string buyFailMessage = "Purchase failed";

	/// <summary>
	/// In seconds. StateGamePlay counts this down by Time.deltaTime, and a second tap on the same
	/// block before it reaches zero rotates the block.
	/// </summary>
	public static float timerDoubleTap = 0.4f;
    public static float timerHold = 0.4f;

    /// <summary>
    /// Degrees compared with eulerAngles.y, which Unity reports from 0 to 360, so the yaw pivot
    /// stays between 90 and 270.
    /// </summary>
    public static float cameraYawMin = 90;
    public static float cameraYawMax = 270;

    /// <summary>
    /// Pitch bounds in degrees, checked against the pitch pivot's eulerAngles.x.
    /// </summary>
    public static float cameraPitchMin = 15;
    public static float cameraPitchMax = 75;

    /// <summary>
    /// Share of the shorter screen side a drag must pass before the camera turns; on a 1080-pixel
    /// side that is 54 pixels.
    /// </summary>
    public static float cameraDeadZone = 0.05f;

	// in game values
	public static int levelNumberInChapter = 9;
	public static int hintsCoinPrice = 0;
	public static int chapterUnlockCoinPrice = 0;
	public static int adsCoinPrize = 250;

	// achievements
	// chapter id starts from 1, so need 11 element of string
	public static string[] achievementChapter = {"zero chapter no achievement", 
												"ACHIEVEMENT_ID_CHAPTER_01",
												"ACHIEVEMENT_ID_CHAPTER_02",
												"ACHIEVEMENT_ID_CHAPTER_03",
												"ACHIEVEMENT_ID_CHAPTER_04",
												"ACHIEVEMENT_ID_CHAPTER_05",
												"ACHIEVEMENT_ID_CHAPTER_06",
												"ACHIEVEMENT_ID_CHAPTER_07",
												"ACHIEVEMENT_ID_CHAPTER_08",
												"ACHIEVEMENT_ID_CHAPTER_09",
												"ACHIEVEMENT_ID_CHAPTER_10",
											   };
}
