/*
 * On long screens, resizes this RectTransform once at wake unless it is marked stretched.
 */
using UnityEngine;

public class IPhoneXRectSize : MonoBehaviour {

    public float sizeX;
    public float sizeY;
    public bool translate;
    public bool stretched;

    void Awake() {
        if(IPhoneXResize.IsLargeScreen() && !stretched) {
            if(translate) {
                // Adds to the current rect size but writes sizeDelta; the two agree only when the
                // anchors coincide, e.g. rect 100x50 with sizeX 20 gives 120x50.
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().rect.width + sizeX, gameObject.GetComponent<RectTransform>().rect.height + sizeY);
            } else {
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeX, sizeY);
            }
        }
    }
}
