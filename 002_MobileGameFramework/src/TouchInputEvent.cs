/*
 * Carries the screen position and phase of one touch or mouse sample to OnTouch listeners.
 */
using System;
using UnityEngine;

public class TouchInputEvent : EventArgs {
    public Vector2 touchPosition;
    public TouchPhase touchPhase;
}
