using UnityEngine;

/// <summary>
/// An indicator marker (see Indicators); callers name which way it faces.
/// </summary>
public class ToolTips : MonoBehaviour
{
    public enum Direction { FACE_DEFAULT }
}
