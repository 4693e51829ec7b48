// Stand-in for the Unity engine's UI: graphics, buttons, toggles, scroll views and canvases (Unity is not on this machine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    // Takes the press, as Unity's does, so a button inside a list (which handles pointer down) gets its click.
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable; }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable { }

    // Drags move the content by the pointer's movement along the enabled axes, without limits or inertia.
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!content) return;
            Vector3 s = content.parent != null ? content.parent.lossyScale : Vector3.one;
            float ppu = Camera.main.PixelsPerUnit;
            Vector2 p = content.anchoredPosition;
            if (horizontal) p.x += eventData.delta.x / (ppu * s.x);
            if (vertical) p.y += eventData.delta.y / (ppu * s.y);
            content.anchoredPosition = p;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
