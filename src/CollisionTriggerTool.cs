using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Beside a UGUIDrag: the Collider2D children of the object at layerPath whose names contain this
/// object's name are the targets. Each frame of a drag that the drag's trigger area touches a
/// target, currentCollider is that target and onHoverCollisionsEvt fires (once a drag when
/// sendHoverEvtOnce); onExitCollisionsEvt fires when the area leaves it or the drag ends on it.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour
{
    public string layerPath;
    public bool sendHoverEvtOnce;
    public bool IsShowToolTips = true;
    public UnityEvent onHoverCollisionsEvt = new UnityEvent();
    public UnityEvent onExitCollisionsEvt = new UnityEvent();
    public Collider2D currentCollider;

    private UGUIDrag drag;
    private Collider2D[] targets = new Collider2D[0];
    private List<string> shown = new List<string>();
    private bool wasDragging;
    private bool inside;
    private bool sent;

    void Start()
    {
        drag = GetComponent<UGUIDrag>();
        UpdateCollision();
    }

    // Registers the layer's colliders with the CollisionManager and takes the targets again.
    public void UpdateCollision()
    {
        SingleTon<CollisionManager>.Instance.setData(GameObject.Find(layerPath).GetComponentsInChildren<Collider2D>());
        targets = SingleTon<CollisionManager>.Instance.getCollidersByName(gameObject.name) ?? new Collider2D[0];
    }

    void Update()
    {
        bool dragging = drag.isDragging;
        if (dragging && !wasDragging)
        {
            sent = false;
            showIndicators();
        }
        Collider2D hit = dragging ? touched() : null;
        if (inside && hit == null)
        {
            inside = false;
            onExitCollisionsEvt.Invoke();
        }
        if (!dragging && wasDragging)
        {
            removeIndicators();
        }
        wasDragging = dragging;
        if (hit == null)
        {
            return;
        }
        currentCollider = hit;
        inside = true;
        if (!sendHoverEvtOnce || !sent)
        {
            sent = true;
            onHoverCollisionsEvt.Invoke();
        }
    }

    private Collider2D touched()
    {
        Vector3 point = drag.triggerType == UGUIDrag.TriggerType.Circle ? drag.triggerPos.position : transform.position;
        foreach (Collider2D target in targets)
        {
            if (target == null || !target.enabled || !target.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (drag.triggerType == UGUIDrag.TriggerType.Circle)
            {
                Bounds b = target.bounds;
                float dx = Mathf.Max(Mathf.Abs(point.x - b.center.x) - b.extents.x, 0);
                float dy = Mathf.Max(Mathf.Abs(point.y - b.center.y) - b.extents.y, 0);
                if (dx * dx + dy * dy <= drag.triggerRadius * drag.triggerRadius)
                {
                    return target;
                }
            }
            else if (target.OverlapPoint(point))
            {
                return target;
            }
        }
        return null;
    }

    public void showIndicators()
    {
        if (!IsShowToolTips)
        {
            return;
        }
        foreach (Collider2D target in targets)
        {
            if (target != null)
            {
                Indicators.Instance.showIndicator(target.bounds.center, target.name, ToolTips.Direction.FACE_DEFAULT, string.Empty);
                shown.Add(target.name);
            }
        }
    }

    public void removeIndicators()
    {
        foreach (string name in shown)
        {
            Indicators.Instance.removeIndicator(name);
        }
        shown.Clear();
    }

    void OnDestroy()
    {
        removeIndicators();
    }
}
