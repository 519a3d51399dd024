using UnityEngine;

public class PopupView : MonoBehaviour {
    // The "rate this game" dialog's texts and store URL, filled by the scene.
    public string _rateTitle;
    public string _rateMessage;
    public string _rateYes;
    public string _rateNo;
    public string _rateUrl;

    public void OnRatePopUp() {
        var dialog = new NativeDialog(_rateTitle, _rateMessage, _rateYes, _rateNo);
        dialog.SetUrlString(_rateUrl);
        dialog.init();
    }
}
