/*
 * Keeps its object alive across scene loads and, on start, passes the current Android activity
 * from the Unity player class to the static init method of a Java ad SDK class.
 */
using UnityEngine;


public class AdsManager : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass mobileAdsSdk = new AndroidJavaClass("ru.system7a.sdk.MobileAdsSdk");
        mobileAdsSdk.CallStatic("init", activity);
    }
}
