/*
 * On long screens, moves this RectTransform once at wake, either shifting its anchored position by
 * posX/posY or placing it exactly there.
 */
using UnityEngine;

public class IPhoneXPosition : MonoBehaviour {
    public float posX;
    public float posY;
    public bool translate;
    public bool activeOnAndroid = true;

    void Awake() {
        // No platform check is made here, so clearing activeOnAndroid skips the move on every
        // platform.
        if(activeOnAndroid && IPhoneXResize.IsLargeScreen()) {
            if(translate) {
                GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x + posX, GetComponent<RectTransform>().anchoredPosition.y + posY);
            } else {
                GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);
            }
        }
    }
}
