using UnityEngine;

// The chapter select: one chapter button a page (button i is chapter i+1), turned by a horizontal swipe.
public class PagedScroll : MonoBehaviour {
    // 0-based page of the chapter last played; MainMenuController.SetLastState sets it.
    public static int __lastStage;

    public ChapterButton[] _buttons;
    // Width of one page in the content's local units.
    public float _pageWidth;
    // A swipe turns a page when it moves more than this part of the screen's width.
    public float _swipeRatio = 0.1f;

    int _page = -1;
    bool _swiping;
    float _swipeStartX;

    // Start is called before the first frame update
    void Start() {
        for (int i = 0; i < _buttons.Length; ++i) {
            if (PlayerPrefs.HasKey("Chapter" + (i + 1).ToString("D2")))
                _buttons[i].Unlock();
        }
        ShowPage(__lastStage);
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetButtonDown("Fire1")) {
            _swiping = true;
            _swipeStartX = Input.mousePosition.x;
        }
        if (_swiping && Input.GetButtonUp("Fire1")) {
            _swiping = false;
            float move = Input.mousePosition.x - _swipeStartX;
            float threshold = _swipeRatio * Screen.width;
            if (move < -threshold)
                ShowPage(_page + 1);
            else if (move > threshold)
                ShowPage(_page - 1);
        }
    }

    // Called by the main menu's animation: ends any swipe and rests on the current page.
    public void SetIdle() {
        _swiping = false;
        ShowPage(_page);
    }

    void ShowPage(int page) {
        page = Mathf.Clamp(page, 0, _buttons.Length - 1);
        if (page != _page)
            Debug.Log("chapter page " + page);
        _page = page;
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(-page * _pageWidth, p.y, p.z);
    }
}
