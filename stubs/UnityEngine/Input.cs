// Stand-in for the Unity engine's Input and KeyCode, with the host's input calls on Engine (Unity is not on this machine).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool pressed;
        internal static KeyCode key;

        static Input() { Engine.Resetting += Clear; }
        internal static void Clear() { pressed = false; key = KeyCode.None; }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && k == key; }
    }

    public static partial class Engine
    {
        static Action pendingInput;

        // Called by Frame after time advances, before Start and Update.
        static partial void DeliverInput()
        {
            Action a = pendingInput;
            pendingInput = null;
            if (a != null) a();
        }

        static void InputFrame(Vector2 pos, bool press, Action deliver)
        {
            Input.pointer = pos;
            Input.pressed = press;
            pendingInput = deliver;
            try { Frame(); }
            finally { pendingInput = null; Input.Clear(); }
        }

        public static Vector2 ScreenPoint(GameObject go)
        {
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        // The pointer goes down on go (unless none of its Graphics takes raycasts) and up on the next frame.
        public static void Tap(GameObject go)
        {
            Vector2 pos = ScreenPoint(go);
            PointerEventData e = null;
            InputFrame(pos, true, () => e = ExecuteEvents.Press(ExecuteEvents.Hit(go), pos));
            InputFrame(pos, false, () => ExecuteEvents.Release(e, ExecuteEvents.Hit(go)));
        }

        public static void Drag(GameObject from, GameObject to, float seconds = 0.5f)
        {
            Drag(from, ScreenPoint(to), seconds);
        }

        // Down on `from`; one frame per 1/60 s moving the pointer linearly to toScreen; then up.
        public static void Drag(GameObject from, Vector2 toScreen, float seconds = 0.5f)
        {
            Vector2 start = ScreenPoint(from);
            PointerEventData e = null;
            InputFrame(start, true, () => e = ExecuteEvents.Press(ExecuteEvents.Hit(from), start));
            int n = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 1; i <= n; i++)
            {
                Vector2 pos = Vector2.Lerp(start, toScreen, (float)i / n);
                InputFrame(pos, false, () => ExecuteEvents.Move(e, pos));
            }
            InputFrame(toScreen, false, () => ExecuteEvents.Release(e, ExecuteEvents.Hit(from)));
        }

        public static void PressKey(KeyCode key)
        {
            Input.key = key;
            try { Frame(); }
            finally { Input.Clear(); }
        }
    }
}
