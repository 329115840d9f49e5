/*
 * Sets the orthographic size of the attached camera by interpolating between a tablet zoom and a
 * phone zoom, according to how far the canvas's current height falls below its scaler's reference
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class CameraZoom : MonoBehaviour
{
    public Canvas referenceCanvas;
    public float referenceHeightTablet;
    public float referenceHeightPhone;
    public float tabletZoom;
    public float phoneZoom;

	void Start () 
    {
	}
	
	void Update () 
    {

	}

    private void ChangeZoom()
    {
        float refHeight = referenceCanvas.gameObject.GetComponent<CanvasScaler>().referenceResolution.y;
        float currHeight = referenceCanvas.gameObject.GetComponent<RectTransform>().rect.height;
        float currDiff = refHeight - currHeight;

        // Fraction 0 gives tabletZoom and 1 gives phoneZoom; with heights 1536 and 1136, a canvas
        // at 1136 gives fraction 1. The two reference heights must differ.
        float fraction = currDiff / (referenceHeightTablet - referenceHeightPhone);
        float finalZoom = tabletZoom - (tabletZoom - phoneZoom) * fraction;
        GetComponent<Camera>().orthographicSize = finalZoom;
    }


}
