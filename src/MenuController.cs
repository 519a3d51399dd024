using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Base for menu scenes. It queues one scene load, fades the music between scenes, keeps a stack of
/// canvases and passes store results to overrides.
/// </summary>
public class MenuController : MonoBehaviour, StoreManagerListener {

    //씬로드는 하나씩만 되도록 한다.
    enum LOAD_SCENE_TYPE {
        /// <summary>
        /// Bit flags. Both can be set, and INDEX wins in ExcuteLoadScene.
        /// </summary>
        NAME    = 0x01, 
        INDEX   = 0x02,
    };

    //씬로드 타입
    int _sceneLoadFlag = 0;


    string _sceneNameToLoad = "MainMenu";
    int _sceneIndexToLoad = -1;
    /// <summary>
    /// Starts at 1, and FadeOutAudioSource lowers it to 0. The load loops wait for 0, so the scene
    /// switch waits for the music fade.
    /// </summary>
    int _canLoadNextScene = 1;
    AsyncOperation _sceneAsyncOp;
    Coroutine _fadeInCoroutine;

    /// <summary>
    /// 저장된 이전 오디오 파일을 기억하고 있어서, 다시 파일을 로딩하지 않고 타임샘플만 설정해주면 된다. 
    /// </summary>
    private static string __lastAudioFile = "";
    /// <summary>
    /// Static, so the same clip resumes at the saved sample in the next scene.
    /// </summary>
    private static int __lastAudioTime = 0;

    /// <summary>
    /// 배경음악 재생을 위한 오디오 소스 
    /// </summary>
    public AudioSource _bgmAudioSource;
    public AudioSource _tapAudioSource;

    /// <summary>
    /// 터치시 이펙트를 출력하기 위한 캔버스 
    /// </summary>
    public GameObject _clickCanvas;
    /// <summary>
    /// 터치시 출력할 이펙트
    /// </summary>
    public GameObject _touchEffect;

    protected ArrayList _canvases = new ArrayList();

    // Start is called before the first frame update
    void Start() {
        Init();

    }

    // Update is called once per frame
    void Update() {

    }


    private void OnEnable() {
        // Registered only while enabled; OnDisable removes it again.
        StoreManager.Instance.AddListener(this);

    }

    private void OnDisable() {
        StoreManager.Instance.RemoveListener(this);
    }

    /// <summary>
    /// Start함수에서 호출
    /// </summary>
    public void Init() {
        Debug.Log(_bgmAudioSource);
        //배경음악이 있다면
        if (_bgmAudioSource != null) {
            _bgmAudioSource.enabled = true;
            //이전회 파일과 같다면 타임샘플 위치만 설정하고 볼륨을 0로 한다. 페이드인 효과주기
            if (_bgmAudioSource.clip.name == __lastAudioFile) {
                _bgmAudioSource.timeSamples = __lastAudioTime;
                _bgmAudioSource.volume = 0;
            }
            _bgmAudioSource.Play();
            // The handle is kept so a scene change can stop the fade-in before the fade-out
            // starts.
            _fadeInCoroutine = StartCoroutine(FadeInAudioSource());
        }
    }


    public void ShowCanvas(Canvas canvas) {
        canvas.gameObject.SetActive(true);
        _canvases.Add(canvas);
    }

    /// <summary>
    /// Needs at least one canvas on the stack.
    /// </summary>
    public void ShowCanvasAndHidePrevious(Canvas canvas) {
        //현재 캔버스 
        ((Canvas)_canvases[_canvases.Count - 1]).gameObject.SetActive(false);
        ShowCanvas(canvas);
    }

    /// <summary>
    /// Needs at least two canvases on the stack.
    /// </summary>
    public void HideCanvasAndShowPrevious() {
        //현재 캔버스 
        ((Canvas)_canvases[_canvases.Count - 1]).gameObject.SetActive(false);
        //전 캔버스
        ((Canvas)_canvases[_canvases.Count - 2]).gameObject.SetActive(true);
        _canvases.RemoveAt(_canvases.Count - 1);
    }


    public void LoadScene(string sceneName) {
        _sceneNameToLoad = sceneName;
        // Only records the request. The load starts when an animation calls ExcuteLoadScene.
        _sceneLoadFlag = _sceneLoadFlag | (int)(LOAD_SCENE_TYPE.NAME);
    }

    public void LoadScene(int sceneIndex) {
        _sceneIndexToLoad = sceneIndex;
        _sceneLoadFlag = _sceneLoadFlag | (int)(LOAD_SCENE_TYPE.INDEX);
    }


    /// <summary>
    /// 애니메이션에서 호출하기 위한 함수
    /// 씬 전환 실행 
    /// </summary>
    public void ExcuteLoadScene() {
        //씬 인덱스로 호출
        if((_sceneLoadFlag & (int)LOAD_SCENE_TYPE.INDEX) != 0  ) {
            // Stops the fade-in so it does not raise the volume while the fade-out lowers it.
            if (_fadeInCoroutine != null) {
                StopCoroutine(_fadeInCoroutine);
            }
            StartCoroutine(LoadSceneAsyncByIndexOp());
            StartCoroutine(FadeOutAudioSource());

        //샌 이름으로 로딩 
        } else if((_sceneLoadFlag & (int)LOAD_SCENE_TYPE.NAME) != 0 ) {
            if (_fadeInCoroutine != null) {
                StopCoroutine(_fadeInCoroutine);
            }
            StartCoroutine(LoadSceneAsyncByNameOp());
            StartCoroutine(FadeOutAudioSource());
        }
        // Clears both flags, so one request gives at most one load.
        _sceneLoadFlag = 0;
    }

    /// <summary>
    /// 비동기 형태로 씬이름으로 로딩
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadSceneAsyncByNameOp() {
        _sceneAsyncOp = SceneManager.LoadSceneAsync(_sceneNameToLoad);
        _sceneAsyncOp.allowSceneActivation = false;

        while (!_sceneAsyncOp.isDone) {
            // Leaves the wait once a second scene is counted and the music fade has finished.
            if(SceneManager.sceneCount > 1 && _canLoadNextScene == 0  ) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        _sceneAsyncOp.allowSceneActivation = true;
    }


    /// <summary>
    /// 비동기 형태로 씬인덱스로 로딩
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadSceneAsyncByIndexOp() {
        _sceneAsyncOp = SceneManager.LoadSceneAsync(_sceneIndexToLoad);
        _sceneAsyncOp.allowSceneActivation = false;

        while (!_sceneAsyncOp.isDone) {
            if (SceneManager.sceneCount > 1 && _canLoadNextScene == 0) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        _sceneAsyncOp.allowSceneActivation = true;
    }


    /// <summary>
    /// 오디오소스를 점차 줄여준다. 
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeOutAudioSource() {
        if (_bgmAudioSource != null) {
            float amount = 0.5f;
            // AudioSource volume is clamped at 0, so the loop ends. At 0.5 per second, a fade from
            // 1 takes about 2 seconds.
            while(!Mathf.Approximately(_bgmAudioSource.volume, 0)) {
                _bgmAudioSource.volume = _bgmAudioSource.volume - (Time.deltaTime * amount);
                yield return new WaitForEndOfFrame();
            }

            __lastAudioFile = _bgmAudioSource.clip.name;
            __lastAudioTime = _bgmAudioSource.timeSamples;
        }

        //다음씬 로딩 기다리는 처리 제거
        _canLoadNextScene--;
    }

    /// <summary>
    /// 오디오소스를 1까지 점차 증가시킨다. 
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeInAudioSource() {
        if (_bgmAudioSource != null) {
            float amount = 0.5f;
            // Fading up from 0 takes about 2 seconds; at volume 1 already, it ends at once.
            while (!Mathf.Approximately(_bgmAudioSource.volume, 1)) {
                _bgmAudioSource.volume = _bgmAudioSource.volume + (Time.deltaTime * amount);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 씬로딩 후 자동으로 호출된다. Init에서 설정가능
    /// </summary>
    public virtual void AfterLoading() {

    }


    public virtual void OnTouchEffectEnd() {
        Debug.Log("TouchEffectEnd");
    }

    public void ClickTest(GameObject target) {
        Debug.Log("clicked " + target.transform.position );
    }

    /// <summary>
    /// 정해진 캔버스에서 클릭효과를 보여줌
    /// </summary>
    /// <param name="sender"></param>
    public void TouchEffect(GameObject sender ) {        
        if(_touchEffect ) {
            // The effect is made a child of the click canvas, at the sender's position.
            var clone = Instantiate(_touchEffect, sender.transform.position, Quaternion.identity, _clickCanvas.transform);
            clone.SetActive(true);
        }
    }

    public void TouchEffectPos( GameObject sender ) {

    }

 
    /// <summary>
    /// StoreManager를 경유해서 구매처리
    /// </summary>
    /// <param name="productId"></param>
    public void StoreBuyItem( string productId ) {
        StoreManager.Instance.Purchase(productId);
    }


    public void OnPurchaseSuccessInternal(Product p) {
        OnPurchaseSuccess(p);
    }

    public void OnPurchaseFailedInternal(Product p) {
        OnPurchaseFailed(p);
    }

    public virtual void OnPurchaseSuccess(Product p) {

    }

    public virtual void OnPurchaseFailed(Product p) {

    }

    public void OpenURL(string url) {
        Application.OpenURL(url);
    }

    public void OpenLeaderboard() {
        PlayGamesManager.Instance.ShowLeaderboard();
    }

    public void OpenAchievement() {
        PlayGamesManager.Instance.ShowAchievement();
    }

    private void OnApplicationPause(bool paused) {
        if (paused) {
            LocalNotificationManager.EnableNotification();
        } else {
            LocalNotificationManager.DisableNotification();
            GameMenuController.__sceneCount = 0;
        }
    }


    /// <summary>
    /// The image is written as a PNG to a path from the Java plugin. Share then gets 1 if an image
    /// was written and 0 if not.
    /// </summary>
    public void OpenShareDialog(string title, string text, Texture2D image = null) {
        // Create object
        var sharing = new AndroidJavaClass("net.agasper.unitysharingplugin.Sharing");

        // Send text to share, if there is an image.
        if(image != null) {
            //획득한 픽셀에 png파일로 인코딩 한다. 
            byte[] bytes = image.EncodeToPNG();

            //저장경로를 얻어오고 스크린샷을 저장한다. GetImagePath는 java에 정의되어 있음
            System.IO.File.WriteAllBytes(sharing.CallStatic<string>("GetImagePath"), bytes);
        }
   
        //타이틀, 텍스트, 저장된 이미지파일을 함께 보낸다. 
        sharing.CallStatic("Share", title, text, image != null ? 1 : 0);
    }

    /// <summary>
    /// 현재 디스플레이를 카프쳐해서 공유한다.
    /// </summary>
    public void ShareScreenshoot() {
        //새로운 텍스쳐를 생성
        var screenshot = new Texture2D(Screen.width, Screen.height);

        //화면에 정보를 보여진 영역 기준으로 복사함
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        // The texture is the size of the screen.
        OpenShareDialog(Application.productName, GameValue.shareMessage, screenshot);
        Destroy(screenshot);
    }

}
