using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags its object with the pointer (plus dragOffset, in screen pixels) while enabled, and can go
/// back to where the drag began. The trigger area (its own point, or a circle around triggerPos)
/// is what CollisionTriggerTool tests against its targets.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum DragBackEffect { None, TweenPosition }

    public enum TriggerType { Point, Circle }

    public bool releaseAutoBack;
    public DragBackEffect backEffect;
    public float backDuring = 0.3f;
    public Vector2 dragOffset;
    public TriggerType triggerType;
    public Transform triggerPos;
    public float triggerRadius;

    public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;
    public event Action<UGUIDrag> OnTweenOverAction;

    private bool dragging;
    private Vector3 startPosition;

    // True between the begin and the end of a drag (or BackPosition) while enabled.
    public bool isDragging
    {
        get { return dragging && enabled; }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        dragging = true;
        startPosition = transform.position;
        follow(eventData);
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDragging)
        {
            follow(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        dragging = false;
        if (releaseAutoBack)
        {
            BackPosition();
        }
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
    }

    /// <summary>
    /// Goes back to where the last drag began (ending that drag), at once or over backDuring, then
    /// raises OnTweenOverAction.
    /// </summary>
    public void BackPosition()
    {
        dragging = false;
        transform.DOKill();
        if (backEffect == DragBackEffect.TweenPosition)
        {
            transform.DOMove(startPosition, backDuring).OnComplete(tweenOver);
        }
        else
        {
            transform.position = startPosition;
            tweenOver();
        }
    }

    private void tweenOver()
    {
        if (OnTweenOverAction != null)
        {
            OnTweenOverAction(this);
        }
    }

    private void follow(PointerEventData eventData)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(eventData.position + dragOffset);
        transform.position = new Vector3(world.x, world.y, transform.position.z);
    }
}
