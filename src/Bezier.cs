/*
 * Quadratic Bézier point at t: P0 at t = 0, P2 at t = 1.
 */
using UnityEngine;

public class Bezier : MonoBehaviour
{

    public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, float t)
    {
        return (1.0f - t) * (1.0f - t) * P0 + 2.0f * t * (1.0f - t) * P1 + t * t * P2;
    }
}
