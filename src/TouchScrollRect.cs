/*
 * Items are the content children carrying ScrollViewItem, indexed in child order. OnPointerDown
 * stores the pressed item's index and resets the touch mode, and the click and drag callbacks then
 * report that stored index. A disabled item fires touchLocked and shows a short-lived tip instead.
 * OnBeginDrag picks the mode once per gesture, and OnDrag and OnEndDrag only follow it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A vertical list of ScrollViewItems under content. A tap on an item is a click, a drag mostly
/// across the list drags the item out, a drag along the list scrolls it.
/// </summary>
public class TouchScrollRect : ScrollRect, IPointerDownHandler, IPointerClickHandler
{
    /// <summary>
    /// Each gets the item's index in getItems and the pointer data; a null listener is skipped.
    /// </summary>
    public Action<int, PointerEventData> clickEvent;
    public Action<int, PointerEventData> dragBeginEvent;
    public Action<int, PointerEventData> dragEvent;
    public Action<int, PointerEventData> dragEndEvent;
    public Action<int, PointerEventData> touchLocked;

    public bool canDrag = true;
    public bool canClick = true;
    public bool canScroll = true;
    public string tipName;

    private enum TouchMode { None, ItemDrag, Scroll }

    /// <summary>
    /// Index of the item under the last press, or -1 when the press hit no item; it is kept until
    /// the next press.
    /// </summary>
    private int pressIndex = -1;
    private TouchMode mode;
    private GameObject tip;

    /// <summary>
    /// Rebuilt on every call, so indices shift when children are added, removed or reordered;
    /// children without ScrollViewItem are skipped and take no index.
    /// </summary>
    public List<ScrollViewItem> getItems()
    {
        List<ScrollViewItem> items = new List<ScrollViewItem>();
        for (int i = 0; i < content.childCount; i++)
        {
            ScrollViewItem item = content.GetChild(i).GetComponent<ScrollViewItem>();
            if (item != null)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public void setItemEnabled(int index, bool enabled, bool showParticle = false)
    {
        getItems()[index].setEnabled(enabled, showParticle);
    }

    public void setItemEnabled(string name, bool enabled, bool showParticle = false)
    {
        ScrollViewItem item = getItems().Find(i => i.name == name);
        if (item != null)
        {
            item.setEnabled(enabled, showParticle);
        }
    }

    public void setData(Sprite sprite, int index, string name)
    {
        ScrollViewItem item = getItems()[index];
        item.GetComponent<Image>().sprite = sprite;
        if (!string.IsNullOrEmpty(name))
        {
            item.name = name;
        }
    }

    /// <summary>
    /// The list becomes these items: existing ones are reused, missing ones are copies of the first
    /// item at its spacing (or new images stacked downwards), extra ones are removed; content grows
    /// or shrinks by the spacing.
    /// </summary>
    public void setData(Sprite[] sprites, string[] names)
    {
        List<ScrollViewItem> items = getItems();
        Vector3 first = items.Count > 0 ? items[0].transform.localPosition : Vector3.zero;
        // With items at y 0 and -110, step is (0,-110); with one item of height 100, step is also
        // (0,-110) because of the 10-unit gap; with no items, the first sprite's height is used,
        // so sprites must not be empty then.
        float height = items.Count > 0 ? items[0].GetComponent<RectTransform>().sizeDelta.y : sprites[0].rect.height;
        Vector3 step = items.Count > 1 ? items[1].transform.localPosition - first : new Vector3(0, -height - 10, 0);
        for (int i = 0; i < sprites.Length; i++)
        {
            ScrollViewItem item = i < items.Count ? items[i] : createItem(items.Count > 0 ? items[0] : null, first + step * i);
            item.name = names[i];
            item.setEnabled(true);
            item.GetComponent<Image>().sprite = sprites[i];
            // Only a list that started empty sizes its new images to their sprites; copies keep
            // the template's size.
            if (items.Count == 0)
            {
                item.GetComponent<Image>().SetNativeSize();
            }
        }
        for (int i = sprites.Length; i < items.Count; i++)
        {
            // Unparented first because Destroy waits for the end of the frame; otherwise getItems
            // would still count these children.
            items[i].transform.SetParent(null);
            Destroy(items[i].gameObject);
        }
        // Grows or shrinks content by one spacing per item gained or lost: with spacing 110, going
        // from 3 items to 5 sprites adds 220, and from 5 to 2 removes 330.
        content.sizeDelta += new Vector2(0, Mathf.Abs(step.y) * (sprites.Length - items.Count));
    }

    private ScrollViewItem createItem(ScrollViewItem template, Vector3 position)
    {
        GameObject go = template != null ? Instantiate(template.gameObject) : new GameObject();
        if (template == null)
        {
            go.AddComponent<Image>();
            go.AddComponent<ScrollViewItem>();
        }
        go.transform.SetParent(content, false);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = position;
        return go.GetComponent<ScrollViewItem>();
    }

    private int indexOf(PointerEventData data)
    {
        List<ScrollViewItem> items = getItems();
        // Walks up from the object first pressed until it reaches this ScrollRect, so a press on a
        // child of an item still finds that item.
        for (Transform t = data.rawPointerPress != null ? data.rawPointerPress.transform : null; t != null && t != transform; t = t.parent)
        {
            ScrollViewItem item = t.GetComponent<ScrollViewItem>();
            if (item != null)
            {
                return items.IndexOf(item);
            }
        }
        return -1;
    }

    private bool pressEnabled()
    {
        return pressIndex >= 0 && getItems()[pressIndex].isEnabled();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressIndex = indexOf(eventData);
        mode = TouchMode.None;
        // Pressing a disabled item fires touchLocked and shows a tip; pressEnabled then stays
        // false, so no click or item drag follows.
        if (pressIndex >= 0 && !pressEnabled())
        {
            if (touchLocked != null)
            {
                touchLocked(pressIndex, eventData);
            }
            showTip(getItems()[pressIndex].transform);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (canClick && pressEnabled() && clickEvent != null)
        {
            clickEvent(pressIndex, eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // A drag mostly across the scroll direction takes the item out of the list.
        Vector2 delta = eventData.position - eventData.pressPosition;
        // For a vertical list, a drag of (30, 10) pixels is an item drag and (10, 30) is a scroll;
        // a tie counts as a scroll.
        if (vertical ? Mathf.Abs(delta.x) > Mathf.Abs(delta.y) : Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
        {
            // If the item may not be dragged, mode stays None and the whole gesture neither drags
            // nor scrolls.
            if (canDrag && pressEnabled())
            {
                mode = TouchMode.ItemDrag;
                if (dragBeginEvent != null)
                {
                    dragBeginEvent(pressIndex, eventData);
                }
            }
        }
        else if (canScroll)
        {
            mode = TouchMode.Scroll;
            // The base ScrollRect starts only in scroll mode, so an item drag never moves the
            // list.
            base.OnBeginDrag(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (mode == TouchMode.ItemDrag && dragEvent != null)
        {
            dragEvent(pressIndex, eventData);
        }
        else if (mode == TouchMode.Scroll)
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (mode == TouchMode.ItemDrag && dragEndEvent != null)
        {
            dragEndEvent(pressIndex, eventData);
        }
        else if (mode == TouchMode.Scroll)
        {
            base.OnEndDrag(eventData);
        }
        mode = TouchMode.None;
    }

    private void showTip(Transform item)
    {
        // Loads the tipName prefab from Resources, replacing any tip still shown, and destroys it
        // after one second.
        if (string.IsNullOrEmpty(tipName))
        {
            return;
        }
        if (tip != null)
        {
            Destroy(tip);
        }
        tip = Instantiate(Resources.Load<GameObject>(tipName));
        tip.transform.SetParent(item, false);
        tip.transform.localPosition = Vector3.zero;
        Destroy(tip, 1f);
    }
}
