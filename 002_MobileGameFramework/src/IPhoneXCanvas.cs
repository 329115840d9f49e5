/*
 * On screens at least twice as long as they are wide, sets the sibling CanvasScaler's match weight
 * to the Inspector value at wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class IPhoneXCanvas : MonoBehaviour {
    public float matchWidthOrHeight;

    void Awake() {
        if(IPhoneXResize.IsLargeScreen()) {
            GetComponent<CanvasScaler>().matchWidthOrHeight = matchWidthOrHeight;
        }
    }
}
