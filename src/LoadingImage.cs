using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingImage : AnimatorBehaviour
{
    Image _image;

    // Start is called before the first frame update
    void Start()
    {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadingCheck() {
        StartCoroutine(FadeOutAfterDelay());
    }


    IEnumerator FadeOutAfterDelay() {
        yield return new WaitForSeconds(2.0f);
        // Waits 2 seconds, then fades out over 0.6 seconds.
        StartCoroutine(ManualFadeOut(0.6f));
    }
    
    /// <summary>
    /// 실제 이미지 알파값 감소
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator ManualFadeOut(float time) {
        float timer = time;
        while (timer > 0f) {

            // Alpha falls in a straight line from 1 to 0. With time 0.6 and the default fixed step
            // of 0.02 s, that takes about 30 steps.
            float alpha = timer / time;
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, Mathf.Clamp(alpha, 0, 1));
            timer -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        // The loop can end with alpha still a little above 0, so it is set to 0 here.
        _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
        OnFadeOutEnd();
    }

    void OnFadeOutEnd() {
    }
}
