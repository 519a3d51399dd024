using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class BackKeyAction {

}

/// <summary>
/// Main menu: chapter and level select, shop purchases, and unlocking chapters with coins.
/// </summary>
public class MainMenuController : MenuController
{
    int _selectedStage;
    int _chapterToUnlock;
    bool _sound;
    string _productToBuy;
    string _backKeyAction = "";


    private MainMenuTextAset _mainMenuTextAsset;
    private LevelSelectButton[] _levelSelectButtons;
    /// <summary>
    /// Static, so it survives the scene reload. A non-empty value means the menu was reached from a
    /// level.
    /// </summary>
    private static string __lastState = "";

    public Animator _animator;
    public Text _coinsText;
    public Text _coinsResizerText;
    public Text _levelSelectStageTitleText;
    public Text _unlockChapterPopupText;
    public Text _purchasePopupText;

    public TextAsset _mainMenuTextFile;

    public GameObject _levelSelectContainer;
    public PagedScroll _chapterSelect;

    public AudioSource _buySuccessAudioSource;

    // Start is called before the first frame update
    void Start() {
        Init();

      
        // A missing coin key reads as 0.
        int coin= PlayerPrefs.GetInt("UmbraCoin");
        _coinsText.text = "" + coin;
        _coinsResizerText.text = "" + coin;      

        _mainMenuTextAsset = JsonUtility.FromJson<MainMenuTextAset>(_mainMenuTextFile.text);

        _levelSelectButtons = _levelSelectContainer.GetComponentsInChildren<LevelSelectButton>();

        if ( !__lastState.Equals("") ) {
            //스테이지만 구해서 UI를 보여준다.
            // "Level0307" gives 307, so remain is 7 and stageNum is 3. The name must be "Level"
            // followed by digits only.
            int levelCode = int.Parse(__lastState.Replace("Level", ""));
            int remain = levelCode % 100;
            int stageNum = (levelCode - remain) / 100;

            // Must run after _mainMenuTextAsset and _levelSelectButtons are set, because
            // LevelSelectEnter uses both.
            LevelSelectEnter(stageNum);
            _animator.Play("Base Layer.IngameToMainMenu");
        }
        
    }

    // Update is called once per frame
    void Update() {

        UpdateBackKeyAction();

        if(Input.GetButtonDown("Fire1") && _tapAudioSource != null ) {
            _tapAudioSource.Play();
        }

    }

    /// <summary>
    /// 이전 스테이트를 저장한다. 로딩씬을 고려해서 스타트에서는 가능한 늦춘다. 
    /// </summary>
    /// <param name="sceneName"></param>
    public static void SetLastState(string sceneName) {
        __lastState = sceneName;

        //chpater를 추출한다.
        int levelCode = int.Parse(sceneName.Replace("Level", ""));
        int remain = levelCode % 100;
        // Same split as in Start: 307 gives stage 3.
        int stageNum = (levelCode - remain) / 100;

        //Chapter는 인덱스가 다르다. 주의
        PagedScroll.__lastStage = (stageNum - 1);
    }
 


    public void SetSelectedStage(int stageNum) {
        _selectedStage = stageNum;
    }

    public int GetSelectedStage() {
        return _selectedStage;
    }

    public void LoadLevel(int levelNum) {
        // Stage 3 and level 7 give "Level0307", the same form as the PlayerPrefs keys in
        // LevelSelectButton.
        string sceneName = "Level" + _selectedStage.ToString("D2") + levelNum.ToString("D2");
        LoadScene(sceneName);
    }


    public override void AfterLoading() {
    }

    public void ToggleOption() {
        bool isOpen = _animator.GetBool("option");
        _animator.SetBool("option", !isOpen);
    }

    public void ToggleGoogle() {
        bool isOpen = _animator.GetBool("google");
        _animator.SetBool("google", !isOpen);
    }

    //메인에서 첫화면 Play 버튼클릭
    public void MainMenuPlayButton() {
        if (PlayerPrefs.HasKey("CinematicPlay")) {
            LoadScene("Cinematic");
            _animator.Play("Fader.ScreenWhiteFadeIn");

        } else {
            _animator.Play("Base Layer.MainMenuToChapterSelect");
        }
    }

    /// <summary>
    /// 안드로이드 백키 처리
    /// ChapterSelect to MainMenu 같은 string을 넣어서 사용한다. 
    /// </summary>
    /// <param name="animationName"></param>
    public void SetBackKeyAction(string animationName) {
        _backKeyAction = animationName;
    }

    public void UpdateBackKeyAction() {
        // The action is used once per press. Escape does nothing until another action is set.
        if(Input.GetKeyDown(KeyCode.Escape) && _backKeyAction.Length > 0 ) {
            _animator.Play( _backKeyAction);
            _backKeyAction = "";
        }
    }

    public void SetProductToBuy(string id) {
        _productToBuy = id;
    }

    public void ConfirmBuy() {
        StoreBuyItem(_productToBuy);
    }


    /// <summary>
    /// 구매완료시 프리팹에서 지정한 사운드 재생 연출
    /// </summary>
    /// <param name="p"></param>
    public override void OnPurchaseSuccess(Product p) {
        _buySuccessAudioSource.Play();
        PlayGamesManager.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");

        //상품 아이디에서 코인 수량을 구한다.
        string[] tokens = p.definition.id.Split(new char[] { '.' }, 2);
        int coin = PlayerPrefs.GetInt("UmbraCoin");
        coin += int.Parse(tokens[1]);
        _coinsText.text = "" + coin;
        _coinsResizerText.text = "" + coin;
        PlayerPrefs.SetInt("UmbraCoin", coin);
        // Saved at once so the credited coins are kept even if the app closes right after.
        PlayerPrefs.Save();

        _purchasePopupText.text = GameValue.buySuccessMessage.Replace("$$$", int.Parse(tokens[1]).ToString());
        _animator.Play("Popup.ShopConfirmShow");
    }


    public override void OnPurchaseFailed(Product p) {
        _purchasePopupText.text = GameValue.buyFailMessage;
        _animator.Play("Popup.ShopConfirmShow");
    }




    public void ExitApp() {
        Application.Quit();
    }

    /// <summary>
    /// 입장시 호출
    /// </summary>
    /// <param name="stage"></param>
    public void LevelSelectEnter(int stage) {
        SetSelectedStage(stage);
        CheckLevelSelectUnlocked();
        // The stage number indexes the stages array directly.
        _levelSelectStageTitleText.text = _mainMenuTextAsset.stages[stage].title;
    }

    public void CheckLevelSelectUnlocked() {
        foreach (LevelSelectButton t in _levelSelectButtons) {
            t.CheckUnlocked();
        }
    }


    public void ShopBack() {
        int launcher = _animator.GetInteger("shopBackState");
        // A shopBackState above 0 returns to chapter select; otherwise it returns to the main
        // menu.
        if (launcher > 0) {
            _animator.Play("Base Layer.ShopToChapterSelect");
        } else {
            _animator.Play("Base Layer.ShopToMainMenu");
        }
    }


    public void ChapterSelectSetIdle() {
        _chapterSelect.SetIdle();
    }

    /// <summary>
    /// 언락 버튼클릭하는 경우
    /// </summary>
    /// <param name="chapter"></param>
    public void UnlockChapter(int chapter) {
        _animator.Play("Popup.ChapterUnlockShow");
        _chapterToUnlock = chapter;

        //코드를 문장에 넣는다.
        // The placeholder is replaced in the label itself, so later calls find the price already
        // in place.
        _unlockChapterPopupText.text = _unlockChapterPopupText.text.Replace("XX", "" + GameValue.chapterUnlockCoinPrice);
    }

    /// <summary>
    /// 언락팝업에서 로얄티 사용 확인 버튼 클릭하는 경우
    /// </summary>
    public void UnlockChapterConfirm() {
        int coin = PlayerPrefs.GetInt("UmbraCoin");
        // With too few coins, only the popup is shown; no coins or keys change.
        if(coin < GameValue.chapterUnlockCoinPrice) {
            _animator.Play("Popup.NoCoinShow");
            return;
        }

        //코인을 감소시킨다.
        coin -= GameValue.chapterUnlockCoinPrice;
        PlayerPrefs.SetInt("UmbraCoin", coin);
        _coinsResizerText.text = "" + coin;
        _coinsText.text = "" + coin;

        //팝업을 감춘다.
        _animator.Play("Popup.ChapterUnlockHide");

        // Chapters count from 1 and buttons from 0, so chapter 2 uses button 1.
        int btnIndex = (_chapterToUnlock - 1);

        //돈을 지불하고 언락된 챕터를 활성화
        _chapterSelect._buttons[btnIndex].Unlock();

        //데이터에 저장
        PlayerPrefs.SetInt("Chapter" + _chapterToUnlock.ToString("D2"), 0);

        //첫스테이지 강제로 언락 처리함. LevelSelectButton 코드에서 참고함
        PlayerPrefs.SetInt("Level" + _chapterToUnlock.ToString("D2") + "01", 0);
        // Both keys are stored as 0: present means unlocked, and 0 means not cleared, as
        // LevelSelectButton reads them.
        PlayerPrefs.Save();
    }


    public void Login() {
        // Signs in only while the google flag on the animator is false.
        if(!_animator.GetBool("google")) {
            PlayGamesManager.Instance.SignIn();
        }
    }

    public void Logout() {
        PlayGamesManager.Instance.SignOut();
    }
}
