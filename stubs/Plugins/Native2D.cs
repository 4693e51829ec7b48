// Stand-in for the 2D particle and layout plug-ins: UI and scene particle players, the layer scaler marker, screen points (the plug-ins are not here).
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
    public bool isPlaying;

    public RectTransform rectTransform { get { return (RectTransform)transform; } }

    public void Play() { isPlaying = true; }
}

public class Particle2DSystem : MonoBehaviour
{
    public void Play() { }
}

// A marker on a 2D layer; GameHelper checks whether a collider lies under one.
public class Native2DLayerScaler : MonoBehaviour
{
}

// Points of the screen's edges and corners in world space, through Camera.main.
public static class Native2dScreenUtil
{
    static Vector2 At(float fx, float fy) { return Camera.main.ScreenToWorldPoint(new Vector3(fx * Screen.width, fy * Screen.height, 0)); }

    public static Vector2 GetScreenCenter() { return At(0.5f, 0.5f); }
    public static Vector2 GetScreenTopCenter() { return At(0.5f, 1); }
    public static Vector2 GetScreenBottomCenter() { return At(0.5f, 0); }
    public static Vector2 GetScreenMiddleLeft() { return At(0, 0.5f); }
    public static Vector2 GetScreenMiddleRight() { return At(1, 0.5f); }
    public static Vector2 GetScreenTopLeft() { return At(0, 1); }
    public static Vector2 GetScreenTopRight() { return At(1, 1); }
    public static Vector2 GetScreenBottomLeft() { return At(0, 0); }
    public static Vector2 GetScreenBottomRight() { return At(1, 0); }
}
