/*
 * Loads the scene named by the static _nextScene behind a loading screen and holds its activation
 * until an animation event calls ActivateNextScene. SetNextScene has to run before Start, which
 * reads the name once. CheckNextScene waits for the load, then plays the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    private static string _nextScene = "MainMenu";
    private AsyncOperation _sceneAsyncOp;
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();

        _sceneAsyncOp = SceneManager.LoadSceneAsync(_nextScene);
        _sceneAsyncOp.allowSceneActivation = false;

    }


    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 씬을 활성화 시킨다.
    /// 애니메이션에서 호출함
    /// </summary>
    public void ActivateNextScene() {
        _sceneAsyncOp.allowSceneActivation = true;
    }

    /// <summary>
    /// 씬이 로드되는 것을 체크함
    /// </summary>
    public void CheckNextScene() {
        StartCoroutine(LoadSceneAsyncByNameOp());
    }

    public static void SetNextScene(string sceneName) {
        _nextScene = sceneName;
    }

    private IEnumerator LoadSceneAsyncByNameOp() {

        // Checked once per frame, the loop also stops as soon as more than one scene is loaded,
        // and then the fade plays.
        while (!_sceneAsyncOp.isDone) {
            if (SceneManager.sceneCount > 1) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        _animator.Play("ImageFade.ImageFade");
    }

    private void OnApplicationPause(bool paused) {
        // Pausing schedules the reminder notifications; resuming cancels them and resets
        // GameMenuController.__sceneCount.
        if (paused) {
            LocalNotificationManager.EnableNotification();
        } else {
            LocalNotificationManager.DisableNotification();
            GameMenuController.__sceneCount = 0;
        }
    }

}
