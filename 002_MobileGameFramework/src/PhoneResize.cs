/*
 * Holds X and Y scale factors set in the Inspector.
 */
using UnityEngine;

public class PhoneResize : MonoBehaviour {
    public float scaleX;
    public float scaleY;
    void Awake() {
    }
}
