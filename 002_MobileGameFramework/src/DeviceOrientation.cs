/*
 * Polls the screen size every frame and raises OrientationChangedEvent with "landscape" or
 * "portrait" whenever the longer side changes. currentOrientation starts null, so the first frame
 * always raises the event if anyone listens. A square screen matches neither branch and keeps the
 * last value.
 */
using UnityEngine;

public class DeviceOrientation : MonoBehaviour {
    public string currentOrientation { get; private set; }
    public static string Portrait = "portrait";
    public static string Landscape = "landscape";

    public delegate void OrientationChangedEventHandler(string orientation);
    public event OrientationChangedEventHandler OrientationChangedEvent;

    private Camera cam;

    // Use this for initialization
    void Start () {
        cam = GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {
        if(Screen.width > Screen.height) {
            // The event fires before currentOrientation is updated, so handlers that read it still
            // see the old value.
            if(currentOrientation != Landscape) {
                if(OrientationChangedEvent != null) {
                    OrientationChangedEvent(Landscape);
                }
            }

            currentOrientation = Landscape;
        } else if(Screen.height > Screen.width) {
            if(currentOrientation != Portrait) {
                if(OrientationChangedEvent != null) {
                    OrientationChangedEvent(Portrait);
                }
            }

            currentOrientation = Portrait;
        }
    }
}
