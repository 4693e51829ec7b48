using UnityEngine;

/// <summary>
/// The loading overlay; current is the one that exists, else null.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading current;

    void Awake()
    {
        current = this;
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }
}
