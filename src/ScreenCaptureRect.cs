using UnityEngine;

/// <summary>
/// The screen area a capture would take; LevelController only holds it in a public field.
/// </summary>
public class ScreenCaptureRect : MonoBehaviour
{
}
