// Stand-in for the CMPlay SDK utilities: no cloud configuration service is reachable here, so a
// pull of the cloud config brings nothing; the calls are logged.
using UnityEngine;

public class CMPlaySDKUtils
{
	public static CMPlaySDKUtils Instance { get; private set; }

	private bool unityInit;

	public static void Initialize()
	{
		if (Instance == null)
			Instance = new CMPlaySDKUtils();
	}

	public void PullCloudConfigData(string languageCode)
	{
		Debug.Log("CMPlaySDK: no cloud config service, nothing pulled for " + languageCode);
	}

	public void SetUnityInit(bool init) { unityInit = init; }
}
