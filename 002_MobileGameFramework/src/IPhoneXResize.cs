/*
 * Decides whether the screen counts as long for all the IPhoneX components, and rescales this
 * object in X and Y when it does.
 */
using UnityEngine;

public class IPhoneXResize : MonoBehaviour {
    public static bool simulateIPhoneX = false;
    public static bool simulateLargeAndroidScreen;
    public float scaleX;
    public float scaleY;

    void Awake() {
        if(IsLargeScreen()) {
            transform.localScale = new Vector3(scaleX, scaleY, transform.localScale.z);
        }
    }

    /// <summary>
    /// Divides the integer pixel sizes, so the ratio is truncated: 2436x1125 gives 2 and passes,
    /// 1920x1080 gives 1 and fails. Setting simulateIPhoneX forces true.
    /// </summary>
    public static bool IsLargeScreen() {
        if(simulateIPhoneX) {
            return true;
        }

        if(Screen.height > Screen.width) {
            if(Screen.height / Screen.width >= 2) {
                return true;
            }
        } else {
            if(Screen.width / Screen.height >= 2) {
                return true;
            }
        }

        return false;
    }
}
