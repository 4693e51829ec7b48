using UnityEngine;

/// <summary>
/// Base for pop-ups loaded from a Resources prefab and shown under the root Canvas.
/// </summary>
public class BasePopUp : MonoBehaviour
{
    public static T Show<T>(string prefabPath) where T : BasePopUp
    {
        GameObject popUp = GameObject.Instantiate(Resources.Load<GameObject>(prefabPath));
        popUp.transform.SetParent(GameObject.Find("Canvas").transform, false);
        return popUp.GetComponent<T>();
    }

    // Wired to the prefab's close button.
    public virtual void Close()
    {
        Destroy(gameObject);
    }
}
