using UnityEngine;
using UnityEngine.UI;

public class ChapterButton : MonoBehaviour {
    public GameObject _lockMark;

    // An unlocked chapter: the lock mark hides and the button can be clicked.
    public void Unlock() {
        _lockMark.SetActive(false);
        GetComponent<Button>().interactable = true;
    }
}
