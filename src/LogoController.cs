using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene. It sets up save data and sign-in, then holds the Loading scene until its
/// animation is ready.
/// </summary>
public class LogoController : MonoBehaviour
{    
    AsyncOperation _sceneAsyncOp;
    bool _canLoadNextScene = false;

    // Start is called before the first frame update
    void Start() {
        // Save data is set up before anything below reads PlayerPrefs.
        Helper.InitSaveData();

        //기존 NotificationManager는 버그로 인해 UNI 버전으로 변경함
        LocalNotificationManager.Sync();
        PlayGamesManager.Instance.ForceLink();
        // A missing autologin key reads as 1, so sign-in is attempted by default.
        if (PlayerPrefs.GetInt("autologin", 1) > 0) {
            PlayGamesManager.Instance.SignIn();
        }

        //로딩씬 활성화 전 다음 씬을 활성화 해놔서 지연시간 생기지 않음
        _sceneAsyncOp = SceneManager.LoadSceneAsync("Loading");
        // Loading starts now but is held until the animation has called ActivateNextScene.
        _sceneAsyncOp.allowSceneActivation = false;

        StartCoroutine(LoadSceneAsyncByNameOp());
    }

    /// <summary>
    /// 씬을 활성화 시킨다.
    /// 애니메이션에서 호출함
    /// </summary>
    public void ActivateNextScene() {
        _canLoadNextScene = true;
    }

    private IEnumerator LoadSceneAsyncByNameOp() {

        while (!_sceneAsyncOp.isDone) {
            // Stops waiting only when the animation has set the flag and a second scene is
            // counted.
            if (SceneManager.sceneCount > 1 && _canLoadNextScene == true) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        //다음씬을 활성화 시킨다.
        _sceneAsyncOp.allowSceneActivation = true;
    }

    private void OnApplicationPause(bool paused) { 
        if(paused) {
            LocalNotificationManager.EnableNotification();
        } else {
            LocalNotificationManager.DisableNotification();
            GameMenuController.__sceneCount = 0;
        }
    }

}
