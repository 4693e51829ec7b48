using UnityEngine;

/// <summary>
/// An indicator marker (see Indicators): which way it faces and its text.
/// </summary>
public class ToolTips : MonoBehaviour
{
    public enum Direction { FACE_DEFAULT }

    public Direction direction;
    public string tips;
}
