using UnityEngine;

public class SupersonicHelper : MonoBehaviour {

	void Start ()
	{
	    DontDestroyOnLoad(this.gameObject);

	    string androidId = string.Empty;
	    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	    AndroidJavaClass clsAdIdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
	    AndroidJavaObject objAdInfo = clsAdIdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity );
	    androidId = objAdInfo.Call<string>("getId").ToString();

	    IronSource.Agent.setUserId(androidId);
    }
    
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    
}
