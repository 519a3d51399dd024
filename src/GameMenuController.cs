/*
 * Runs a level's HUD. On start it parses the scene name into chapter and level, shows the saved
 * coin total and can play a tutorial once, from a JSON asset. Buttons pass pause, resume and level
 * end to GameController's state machine through SetState. They spend or earn coins kept in
 * PlayerPrefs under "UmbraCoin", and each change is written to both coin labels. Hints are paged
 * with two counters, _hintsUsed (bought) and _hintsShown (on display), which HintsContainer turns
 * into visible hint blocks. Escape runs the one callback last armed by the SetBackKey methods, and
 * rewarded ads pay out in HandleAdsResult.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameMenuController : MenuController {

	private GameController 		_gameController;
	private Animator 			_animator;

	private TutorialAsset 	_tutorial;
	private Text 			_tutorialText;
	public TextAsset 		_tutorialFile;

	public Text _hintsText;
    public Text _coinsText;
    public Text _coinsResizerText;
	public Text _levelText;
	public Text _endLevelCoinText;

	public Text _videoPopupText;
	public GameObject _videoAdsButton;

	private int _hintsUsed;
	private int _hintsShown;

	private int _curentChapter;
	private int _curentLevel;

	private string _backKeyAction;
	private System.Action _backKeyCallback;

	public static int __sceneCount = 0;

	// Use this for initialization
	void Start () {
		Init();

		// A scene named "Level0305" gives chapter 3 and level 5, so the label reads "3 Level 5".
		GetCurrentLevelValue();
		_levelText.text = _curentChapter + " Level " + _curentLevel;

		var coinValue = PlayerPrefs.GetInt("UmbraCoin");
		_coinsResizerText.text = "" + coinValue;
		_coinsText.text = "" + coinValue;

        _gameController = GameObject.Find(GameValue.gameController).GetComponent<GameController>();
		_animator = gameObject.GetComponent<Animator>();

        _hintsUsed = 0;
        _hintsShown = 0;

		string tutorialKey = "Tutorial" + gameObject.scene.name;
		if(_tutorialFile != null && !PlayerPrefs.HasKey(tutorialKey)) {
			_tutorial = JsonUtility.FromJson<TutorialAsset>(_tutorialFile.text);
			_tutorialText = GameObject.Find("TutorialText").GetComponent<Text>();
			_tutorialText.text = _tutorial.lines[0].text;
			_animator.Play("Tutorial.Show");
		}

		// Static, so it counts level scenes started over the whole run rather than per scene;
		// ShowRatePopup reads it.
		++__sceneCount;
	}

	// Update is called once per frame
	void Update () {

		UpdateBackKeyAction();

		if(Input.GetButtonDown("Fire1") && _tapAudioSource != null)
            _tapAudioSource.Play();
	}

	public void GUI_BackToMainMenu() {
		MainMenuController.SetLastState(gameObject.scene.name);
		LoadScene(GameValue.menuMainMenu);
	}

	public void GUI_Retry() {
		LoadScene(gameObject.scene.name);
	}

	public void GUI_SwitchCamera() {

	}

	/// <summary>
	/// Relies on build order: the next level is the next build index, and passing the last scene in
	/// the build returns to the main menu.
	/// </summary>
	public void GUI_LoadNextLevel() {
		int nextLevel = gameObject.scene.buildIndex + 1;
		if(nextLevel < SceneManager.sceneCountInBuildSettings) {
			LoadScene(nextLevel);
		}
		else {
			GUI_BackToMainMenu();
		}
	}

	public void LoadLevel() {
	}

    public void GUI_GamePause()
    {
        // The pause state is a bare State with no behaviour, so block and camera input stop. The
        // switch happens on GameController's next Update, when StateGamePlay.OnExit also drops any
        // selected block.
        _gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_PAUSE);
    }

    public void GUI_GameResume()
    {
        // Re-entering StateGamePlay runs its OnEnter again, which resets the tap timers and the
        // dead-zone lock.
        _gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_PLAY);
    }

	public void GUI_TutorialNext() {
		// The animator's "tutorial" integer is the index of the line on screen. It is written back
		// even past the last line; with 3 lines, indices 1 and 2 show text and index 3 hides the
		// panel and saves the key.
		int nextTutorial = _animator.GetInteger("tutorial") + 1;


		if(nextTutorial < _tutorial.lines.Count) {
			_tutorialText.text = _tutorial.lines[nextTutorial].text;
			SetBackKeyTutorialInternal();
		}
		else {
			_animator.Play("Tutorial.Hide");

			string tutorialKey = "Tutorial" + gameObject.scene.name;
			PlayerPrefs.SetInt(tutorialKey, 0);
			PlayerPrefs.Save();
		}

		_animator.SetInteger("tutorial", nextTutorial);
	}

	public void GUI_HideAllHints() {
		_gameController.GetHintsContainer().ShowHintsBlock(0);
	}

    public void GUI_CheatLevel()
    {
		GameEnd();
    }

    /// <summary>
    /// With no hint bought yet, the purchase popup opens instead of the hint panel.
    /// </summary>
    public void GUI_ShowHints()
    {
		if(_hintsUsed > 0) {
			_animator.Play("Base Layer.HintsShow");

			_hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount.ToString();
			_gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
		}
		else {
			_animator.Play("HintsPopup.PopupShow");
		}
    }

	public void GUI_ConfirmBuyHints() {
		int coin = PlayerPrefs.GetInt("UmbraCoin");

		// Coins are checked and saved before any hint is shown, so a failed check changes nothing.
		if(coin < GameValue.hintsCoinPrice) {
			_animator.Play("HintsPopup.NoCoinShow");
			return;
		}

		coin -= GameValue.hintsCoinPrice;
		PlayerPrefs.SetInt("UmbraCoin", coin);
		PlayerPrefs.Save();

		_coinsResizerText.text = "" + coin;
		_coinsText.text = "" + coin;

		// Only the first purchase opens the hint panel. Both counters then advance, so the newly
		// bought hint is the one displayed, and each purchase adds 1 to all three achievements.
		if(_hintsUsed == 0) {
			_animator.Play("Base Layer.HintsShow");
		}

		_hintsUsed++;
		_hintsShown++;
		_hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount.ToString();

		_animator.Play("HintsPopup.PopupHide");

		_gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
		
		PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_HINT_UNLOCK", 1);
		PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_HINT_ADVICER", 1);
		PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_HINT_EVANGELIST", 1);
	}

	public void GUI_CancelBuyHints() {
		_animator.Play("HintsPopup.PopupHide");
	}

	public void GUI_NextHints() {

		// _hintsShown never passes the number of hint children or _hintsUsed. For example, with 2
		// used, 2 shown and 4 children, it steps to 3, opens the purchase popup and drops back to
		// 2.
		if(_hintsShown < _gameController.GetHintsContainer().transform.childCount) {
			_hintsShown++;

			if(_hintsShown > _hintsUsed) {
				_animator.Play("HintsPopup.PopupShow");
				_hintsShown--;
			}
		}

		_hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount.ToString();
		_gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
	}
	
	public void GUI_PrevHints() {
		// Stops at 1, because 0 would make HintsContainer hide every hint and show the puzzle
		// blocks again.
		if(_hintsShown > 1)
		{
			_hintsShown--;
		}

		_hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount.ToString();
		_gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
	}

	public void GameEnd() {
		_animator.SetInteger("star", 3);
		_animator.Play("Base Layer.EndLevel");

		string currentSceneName = gameObject.scene.name;
		// A freshly unlocked level is stored as 0 and a solved one as 1, so the first solve pays
		// 100 and a replay pays 50. This read happens before StateGameEnd writes 1: the END state
		// set at the bottom is only entered on GameController's next Update.
		int solvedFlag = PlayerPrefs.GetInt(currentSceneName);

		int bonus = 0;
		int coinValue = PlayerPrefs.GetInt("UmbraCoin");
		if(solvedFlag > 0) {
			bonus += 50;
		}
		else {
			bonus += 100;
		}

		// These two achievements grow by the coin bonus, not by 1.
		PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_BALANCE", bonus);
		PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_ROLLTE", bonus);

		if(_hintsUsed == 0) {
			PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_FREE_UNLOCK", 1);
			PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_FREE_ADVICER", 1);
			PlayGamesManager.Instance.IncreaseAchievement("ACHIEVEMENT_ID_FREE_SOLVER", 1);
		}

		coinValue += bonus;
		PlayerPrefs.SetInt("UmbraCoin", coinValue);
		PlayerPrefs.Save();
		_coinsResizerText.text = "" + coinValue;
		_coinsText.text = "" + coinValue;
		
		// Replaces the "XX" token in the end-of-level label with the bonus paid.
		_endLevelCoinText.text = _endLevelCoinText.text.Replace("XX", bonus.ToString());

		_gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_END);
	}

	public void CheckAds() {
		// Hides the video button when no rewarded ad is ready.
		if(!Advertisement.IsReady("rewardedVideo")) {
			_videoAdsButton.SetActive(false);
		}
	}

	public void ShowRewardedAd() {
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			// The result arrives later in HandleAdsResult; nothing happens when no ad is ready.
			var options = new ShowOptions { resultCallback = HandleAdsResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	public void ClearBackKeyAction() {
		_backKeyAction = string.Empty;
		_backKeyCallback = null;
	}

	/// <summary>
	/// The animation name is kept so that BackKeyAnimationPlay can play it when Escape is pressed.
	/// </summary>
	public void SetBackKeyAction(string animationName) {
		_backKeyAction = animationName;
		_backKeyCallback = BackKeyAnimationPlay;
	}

	public void SetBackKeyActionOnHintsPopupHide() {
		int state = _animator.GetInteger("state");
		if(state > 0) {
        	SetBackKeyAction("Pause.Pause");
		}
		else {
        	SetBackKeyAction("Pause.Pause");
		}
	}

	/// <summary>
	/// When the animator's "state" integer is positive, Escape advances the tutorial; otherwise it
	/// plays Pause.Pause.
	/// </summary>
	public void SetBackKeyActionTutorial() {
		int state = _animator.GetInteger("state");
		if(state > 0) {
        	SetBackKeyTutorialInternal();
		}
		else {
        	SetBackKeyAction("Pause.Pause");
		}
	}

	private void SetBackKeyTutorialInternal() {
		_backKeyAction = "tutorial";
		_backKeyCallback = GUI_TutorialNext;
	}

	private void SetBackKeyLevelSelect() {
		_backKeyAction = "level_select";
		_backKeyCallback = BackToLevlSelect;
	}

	public void BackToLevlSelect() {
		MainMenuController.SetLastState(gameObject.scene.name);
		LoadScene(GameValue.menuMainMenu);
		_animator.Play("Fader.ScreenBlackFadeIn");
	}


	private void UpdateBackKeyAction() {
		// The callback is cleared before it runs, so one press runs it once. A callback can also
		// arm a new one that stays, as GUI_TutorialNext does through SetBackKeyTutorialInternal.
		// _backKeyAction is still blanked afterwards.
		if(Input.GetKeyDown(KeyCode.Escape) && _backKeyCallback != null) {
			Debug.Log(_backKeyAction);
			var callback = _backKeyCallback;
			_backKeyCallback = null;
			callback();
			_backKeyAction = string.Empty;
		}
	}

	private void BackKeyAnimationPlay() {
		_animator.Play(_backKeyAction);
	}

	private void HandleAdsResult(ShowResult result){
		switch(result) {
			// Only a finished ad pays adsCoinPrize, saves it, refreshes both labels and hides the
			// video button. Skipped and failed ads only show the fail message.
			case ShowResult.Finished:
				int coinValue = PlayerPrefs.GetInt("UmbraCoin");
				coinValue += GameValue.adsCoinPrize;
				PlayerPrefs.SetInt("UmbraCoin", coinValue);
				PlayerPrefs.Save();
				_coinsResizerText.text = "" + coinValue;
				_coinsText.text = "" + coinValue;

				_videoAdsButton.SetActive(false);

				_videoPopupText.text = GameValue.videoAdsFinishMessage;
				_animator.Play("VideoPopup.Show");
				break;
			case ShowResult.Skipped:
				_videoPopupText.text = GameValue.videoAdsFailMessage;
				_animator.Play("VideoPopup.Show");
				break;
			case ShowResult.Failed:
				_videoPopupText.text = GameValue.videoAdsFailMessage;
				_animator.Play("VideoPopup.Show");
				break;
		}
	}

	private void GetCurrentLevelValue() {
		string currentScene = gameObject.scene.name;
		// The scene name must be "Level" followed by digits, chapter times 100 plus level, or
		// int.Parse throws a FormatException.
		int currentSceneNumber = int.Parse(currentScene.Replace("Level", string.Empty));
		_curentLevel = currentSceneNumber % 100;
		_curentChapter = (currentSceneNumber - _curentLevel) / 100;
	}
	
	public void ShowRatePopup() {
		// Shows when exactly 5 level scenes have started, or on level 9 while the count is 5 or
		// less. Setting the count to 10 means neither condition can match again this run, since
		// the count only goes up.
		if(__sceneCount == 5 || (_curentLevel == 9 && __sceneCount <= 5)) {
			PopupView popup = GetComponent<PopupView>();
			popup.OnRatePopUp();
			__sceneCount = 10;
		}
	}

	public void CheatGameEnd() {
		// Ends the level only in the editor or a developer build, while GUI_CheatLevel calls
		// GameEnd with no such check.
		if(Application.isEditor || Application.installMode == ApplicationInstallMode.DeveloperBuild) {
			GameEnd();
		}
	}
}
