/*
 * Holds an X/Y position and a translate flag set in the Inspector.
 */
using UnityEngine;

public class PhonePosition : MonoBehaviour {
    public float posX;
    public float posY;
    public bool translate;
    void Awake() {
    }
}
