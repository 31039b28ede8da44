using UnityEngine;


public class AdsManager : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject @static = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("ru.system7a.sdk.MobileAdsSdk");
        androidJavaClass2.CallStatic("init", new object[]
        {
            @static
        });
    }
}
