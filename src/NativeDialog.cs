/*
 * Keeps a dialog's title, message and button labels and passes them to AndroidDialog.Create when
 * init runs; the two-argument constructor uses "Yes" and "No" labels.
 */
using UnityEngine;


public class NativeDialog {
    private string title;
    private string message;
    private string yesButton;
    private string noButton;

    public string urlString;


    public NativeDialog( string title, string message) {
        this.title = title;
        this.message = message;
        this.yesButton = "Yes";
        this.noButton = "No";
    }

    public NativeDialog(string title, string message, string yesButtonText, string noButtonText) {
        this.title = title;
        this.message = message;
        this.yesButton = yesButtonText;
        this.noButton = noButtonText;
    }


    //출력할 url
    public void SetUrlString(string urlString) {
        this.urlString = urlString;
    }

    public void init() {
        var dialog = AndroidDialog.Create( title, message, yesButton, noButton);
        // Call SetUrlString before init, because the URL is copied to the new dialog only here.
        dialog.urlString = this.urlString;
        
    }
}
