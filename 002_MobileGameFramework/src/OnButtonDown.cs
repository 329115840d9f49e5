/*
 * Invokes Callback, when one is set, each time the EventSystem reports a pointer press on this
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnButtonDown : MonoBehaviour, IPointerDownHandler {
    public Action Callback;

    public void OnPointerDown(PointerEventData eventData) {
        if(Callback != null) {
            Callback();
        }
    }
}
