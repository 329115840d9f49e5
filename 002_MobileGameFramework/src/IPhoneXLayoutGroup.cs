/*
 * On long screens, changes the padding of the HorizontalLayoutGroup on this object once at wake.
 * With translate set, the offsets are added to the existing padding; otherwise they replace it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IPhoneXLayoutGroup : MonoBehaviour {
    public int offsetLeft;
    public int offsetRight;
    public int offsetTop;
    public int offsetBottom;
    public bool translate;

    void Awake() {
        if(IPhoneXResize.IsLargeScreen()) {
            // Example: a left padding of 10 and offsetLeft 24 gives 34 when translating and 24
            // otherwise; negative offsets shrink the padding.
            if(translate) {
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.left = gameObject.GetComponent<HorizontalLayoutGroup>().padding.left + offsetLeft;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.right = gameObject.GetComponent<HorizontalLayoutGroup>().padding.right + offsetRight;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.top = gameObject.GetComponent<HorizontalLayoutGroup>().padding.top + offsetTop;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.bottom = gameObject.GetComponent<HorizontalLayoutGroup>().padding.bottom + offsetBottom;
            } else {
                // Replacing discards whatever padding was set in the editor, including sides whose
                // offset is left at 0.
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.left = offsetLeft;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.right = offsetRight;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.top = offsetTop;
                gameObject.GetComponent<HorizontalLayoutGroup>().padding.bottom = offsetBottom;
            }
        }
    }
}
