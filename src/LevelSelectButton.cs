/*
 * Shows one level's lock and clear state from saved progress and starts that level when clicked.
 * The game object's name is the level number, and both CheckUnlocked and LevelSelectOnClick pair
 * it with the stage selected on _mainMenuController.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour
{
    public Animator _animator;
    public MainMenuController _mainMenuController;
    public GameObject _clearMark;
    public GameObject _lockMark;
    public Text _text;

    // Start is called before the first frame update
    void Start()
    {
        _text.text = "" + int.Parse(this.gameObject.name);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CheckUnlocked() {
        // Stage 3 with an object named "7" gives the key "Level0307", so the name must parse as an
        // integer.
        string key = "Level" + _mainMenuController.GetSelectedStage().ToString("D2") + int.Parse(this.gameObject.name).ToString("D2");
        // A saved key unlocks the button and a value above zero also shows the clear mark; with no
        // key the button stays locked.
        if (PlayerPrefs.HasKey(key)) {

            var button = GetComponent<Button>();
            button.interactable = true;


            int clear = PlayerPrefs.GetInt(key);
            if (clear > 0) {
                _clearMark.SetActive(true);
                _lockMark.SetActive(false);

            } else {
                _clearMark.SetActive(false);
                _lockMark.SetActive(false);
            }
        } else {
            var button = GetComponent<Button>();
            button.interactable = false;
            _clearMark.SetActive(false);
            _lockMark.SetActive(true);
        }
    }

    public void LevelSelectOnClick() {
        _mainMenuController.TouchEffect(this.gameObject);
        _mainMenuController.LoadLevel(int.Parse(this.gameObject.name));
        _animator.Play("Base Layer.Click");
        _mainMenuController._animator.Play("Fader.ScreenWhiteFadeIn");
    }
}
