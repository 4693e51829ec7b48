// Stand-in for the Unity engine's Camera and Screen: one orthographic camera on a 768 x 1136 screen (Unity is not on this machine).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera s_main;
        public float orthographicSize = Screen.height / 200f;

        public Camera() { if (!s_main) s_main = this; }

        // The scene's camera; a scene without one gets one at (0, 0, -10) when first asked.
        public static Camera main
        {
            get
            {
                if (!s_main)
                {
                    s_main = new GameObject("Main Camera").AddComponent<Camera>();
                    s_main.transform.position = new Vector3(0, 0, -10);
                }
                return s_main;
            }
        }

        internal float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        // Screen (0, 0) is the bottom-left; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit + c.x, (position.y - Screen.height / 2f) / PixelsPerUnit + c.y, position.z + c.z);
        }
    }

    public static class Screen
    {
        public const int width = 768, height = 1136;
    }
}
