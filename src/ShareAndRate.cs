/*
 * Opens platform handlers from UI buttons. The Android share action builds a plain-text send
 * intent with a fixed subject and body, wraps it in a "Share Via" chooser and starts it from the
 * current Unity activity. RateUs opens a fixed URL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareAndRate : MonoBehaviour {

    string subject = "One Touch Line Connect";
    string body = "https://play.google.com/store/apps/details?id=com.pelvovo.onetouchlineconnect";

    /// Android Specific ///
    public void OnAndroidTextSharingClick() {

        // The intent is built in a coroutine that first waits for the end of the current frame.
        StartCoroutine(ShareAndroidText());
    }

    IEnumerator ShareAndroidText() {
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        // The chooser is started from an activity, so the current one is fetched from the
        // UnityPlayer class.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }


    /// iOS Specific ///
    public void OniOSTextSharingClick() {

    }

    public void RateUs() {

        UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelvovo.onetouchlineconnect");
    }
}
