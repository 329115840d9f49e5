// Stand-in for the Android runtime permissions plugin (AndroidPermissionsManager,
// AndroidPermissionCallback): every permission is granted.
using System;

public class AndroidPermissionCallback
{
	internal readonly Action<string> onGranted;
	internal readonly Action<string> onDenied;
	internal readonly Action<string> onDeniedAndDontAskAgain;

	public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback, Action<string> onDeniedAndDontAskAgainCallback)
	{
		onGranted = onGrantedCallback;
		onDenied = onDeniedCallback;
		onDeniedAndDontAskAgain = onDeniedAndDontAskAgainCallback;
	}
}

public static class AndroidPermissionsManager
{
	public static bool IsPermissionGranted(string permissionName) { return true; }

	public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
	{
		foreach (string permission in permissionNames)
		{
			if (callback.onGranted != null)
				callback.onGranted(permission);
		}
	}
}
