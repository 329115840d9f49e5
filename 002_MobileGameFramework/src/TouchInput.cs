/*
 * Turns input into TouchInputEvents sent through the static OnTouch event. On Android and iOS only
 * the first touch is forwarded, with its own phase. In the macOS editor and player the left mouse
 * button becomes Began, Moved or Stationary, and Ended. Other platforms raise nothing.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {
    public delegate void TouchInputEventHandler(TouchInputEvent e);

    public static event TouchInputEventHandler OnTouch;

    private bool mouseIsDown = false;
    private Vector2 lastMousePosition = Vector2.zero;

    private void Update() {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if(Input.touchCount > 0) {
                HandleTouch(Input.GetTouch(0).position, Input.GetTouch(0).phase);
            }
        } else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
            // Catch hold inputs in editor -> need extra handling
            if(mouseIsDown) {
                // Compares against the position saved by the last HandleTouch call, so a held
                // button that does not move is reported as Stationary every frame.
                if(Input.mousePosition.x == lastMousePosition.x && Input.mousePosition.y == lastMousePosition.y) {
                    HandleTouch(Input.mousePosition, TouchPhase.Stationary);
                } else {
                    HandleTouch(Input.mousePosition, TouchPhase.Moved);
                }
            }

            if(Input.GetMouseButtonDown(0) && !mouseIsDown) {
                mouseIsDown = true;
                HandleTouch(Input.mousePosition, TouchPhase.Began);
            } else if(Input.GetMouseButtonUp(0)) {
                mouseIsDown = false;
                HandleTouch(Input.mousePosition, TouchPhase.Ended);
            }
        }
    }

    private void HandleTouch(Vector2 pos, TouchPhase phase) {
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
            lastMousePosition = pos;
        }

        if(OnTouch != null) {
            TouchInputEvent e = new TouchInputEvent();
            e.touchPosition = pos;
            e.touchPhase = phase;
            OnTouch(e);
        }
    }
}
