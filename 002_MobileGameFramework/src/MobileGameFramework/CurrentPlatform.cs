/*
 * Singleton that decides once, when the type is initialized, which platform string the managers
 * use to pick handlers and lookup values: Editor, iOS, Android or FireOS. Android devices whose
 * model contains "Amazon" count as FireOS, and unsupported platforms fall back to Android with a
 * warning. Outside iOS it also classes the device as PHONE or TABLET by screen diagonal.
 * SetPlatformToAmazon lets the configuration force FireOS, so it must run before any manager reads
 * platform.
 */
using UnityEngine;

namespace MobileGameFramework
{
	public class CurrentPlatform 
	{
		public static CurrentPlatform instance { get { return _instance; } }

		public static string EDITOR = "Editor";
		public static string IOS = "iOS";
		public static string ANDROID = "Android";
		public static string FIREOS = "FireOS";
        public static string PHONE = "PHONE";
        public static string TABLET = "TABLET";
		/// <summary>
		/// Must stay after the platform strings: static initializers run in textual order, and the
		/// constructor assigns and compares those strings, which would still be null if this line
		/// came first.
		/// </summary>
		private static readonly CurrentPlatform _instance = new CurrentPlatform();

		public string platform { get; private set;}
        public string device { get; private set; }

		private CurrentPlatform()
		{
			{
				if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
				{
					platform = EDITOR;
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					platform = IOS;
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					if(SystemInfo.deviceModel.Contains("Amazon"))
					{
						platform = FIREOS;
					}
					else
					{
						platform = ANDROID;
					}
				}
				else
				{
					Debug.LogWarning("Unsupported platform: " + SystemInfo.deviceModel);
					platform = ANDROID;
				}
			}
            if (platform != IOS)
            {
                //Etwas umständlich, abe die Funktion im Editor schlägt fehl...
                var squaredDiagonal = (Screen.width * Screen.width) + (Screen.height * Screen.height);
                // Pixel diagonal divided by dots per inch gives inches, e.g. 1080×1920 at 400 dpi
                // gives about 2203 / 400 ≈ 5.5, so PHONE. On iOS this block is skipped and device
                // stays null.
                var diagonal = Mathf.Sqrt(squaredDiagonal) / Screen.dpi;
                if (diagonal >= 6)
                {
                    device = TABLET;
                }
                else
                {
                    device = PHONE;
                }
            }
		}

		public void SetPlatformToAmazon()
		{
			platform = FIREOS;

			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				platform = EDITOR;
			}
		}

	}
}
