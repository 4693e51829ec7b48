/*
 * Each method sets one local coordinate and keeps the others; the struct copy is needed because
 * localPosition.x cannot be assigned directly.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalPosX(this Transform transform, float x)
    {
        Vector3 pos = transform.localPosition;
        pos.x = x;
        transform.localPosition = pos;
    }

    public static void SetLocalPosY(this Transform transform, float y)
    {
        Vector3 pos = transform.localPosition;
        pos.y = y;
        transform.localPosition = pos;
    }
}
