using UnityEngine;

/// <summary>
/// Vibrates the Android device through its vibrator service, reached from Unity's current activity.
/// </summary>
public static class Vibration {

    public static void Vibrate(long milliseconds) {

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
        vibrator.Call("vibrate", milliseconds);
    }
}
