// Stand-in for the Unity engine's EventSystems: the event system, pointer data, handler interfaces and their routing (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_current;
        public int pixelDragThreshold = 10;

        public EventSystem() { if (!s_current) s_current = this; }

        // Unity's scenes carry one; here one is made when the first caller asks and the scene has none.
        public static EventSystem current
        {
            get { if (!s_current) new GameObject("EventSystem").AddComponent<EventSystem>(); return s_current; }
        }
    }

    public class PointerEventData
    {
        public Vector2 position, delta, pressPosition;
        public GameObject pointerPress, rawPointerPress, pointerDrag;
        public bool eligibleForClick, dragging;

        /// <summary>
        /// The event system argument is ignored in this stub, while Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    // Routing as Unity's ExecuteEvents and StandaloneInputModule: an event goes to every active and enabled
    // component of the target implementing its interface; a hierarchy event to the first object from the
    // target up its parents that has one.
    internal static class ExecuteEvents
    {
        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            if (!go || !go.activeInHierarchy) return list;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T t && (!(c is Behaviour b) || b.enabled)) list.Add(t);
            return list;
        }

        internal static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        internal static void Execute<T>(GameObject go, Action<T> f)
        {
            foreach (T h in Handlers<T>(go))
            {
                try { f(h); }
                catch (Exception e) { Engine.Write("Exception: " + e); }
            }
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> f)
        {
            GameObject h = GetEventHandler<T>(go);
            Execute(h, f);
            return h;
        }

        // As Unity's GraphicRaycaster: an object whose Graphics are all disabled or no raycast targets is not hit.
        internal static GameObject Hit(GameObject go)
        {
            UnityEngine.UI.Graphic[] gs = go.GetComponents<UnityEngine.UI.Graphic>();
            // An object with no Graphic at all counts as hit here, and the point is never tested
            // against any rect, while Unity's GraphicRaycaster hits only graphics lying under the
            // pointer.
            return gs.Length == 0 || Array.Exists(gs, g => g.enabled && g.raycastTarget) ? go : null;
        }

        internal static PointerEventData Press(GameObject over, Vector2 pos)
        {
            PointerEventData e = new PointerEventData(EventSystem.current)
            {
                position = pos, pressPosition = pos, eligibleForClick = true, rawPointerPress = over
            };
            e.pointerPress = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(e)) ?? GetEventHandler<IPointerClickHandler>(over);
            e.pointerDrag = GetEventHandler<IDragHandler>(over);
            return e;
        }

        internal static void Move(PointerEventData e, Vector2 pos)
        {
            e.delta = pos - e.position;
            e.position = pos;
            if (e.delta == Vector2.zero || !e.pointerDrag) return;
            float threshold = EventSystem.current.pixelDragThreshold;
            if (!e.dragging && (e.pressPosition - pos).sqrMagnitude >= threshold * threshold)
            {
                Execute<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                e.dragging = true;
            }
            if (!e.dragging) return;
            if (e.pointerPress != e.pointerDrag)
            {
                Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                e.pointerPress = e.rawPointerPress = null;
            }
            e.eligibleForClick = false; // no click after a drag
            Execute<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
        }

        internal static void Release(PointerEventData e, GameObject over)
        {
            e.delta = Vector2.zero;
            Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            if (e.eligibleForClick && e.pointerPress && e.pointerPress == GetEventHandler<IPointerClickHandler>(over))
                Execute<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            e.eligibleForClick = false;
            e.pointerPress = e.rawPointerPress = null;
            // No drop event is sent to the object under the pointer here, unlike Unity's input
            // module, which sends one on release after a drag.
            if (e.dragging) Execute<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            e.dragging = false;
            e.pointerDrag = null;
        }
    }
}
