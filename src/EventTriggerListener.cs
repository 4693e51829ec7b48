/*
 * Turns pointer click and pointer down on its GameObject into two delegates that get the object
 * and the event data; Get reuses the object's listener or adds one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer click and down events of one object as delegates callers add to with +=.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public Action<GameObject, PointerEventData> OnClick;
    public Action<GameObject, PointerEventData> OnDown;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Does nothing while no handler has been added.
        OnClick?.Invoke(gameObject, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDown?.Invoke(gameObject, eventData);
    }
}
