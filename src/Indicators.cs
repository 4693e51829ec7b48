/*
 * A shared instance, made on first use and dropped on Engine reset, holds one marker object per
 * name; showing a name again replaces its marker.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Markers on the Canvas that point the player at the places a tool can be used, one per name.
/// </summary>
public class Indicators
{
    private static Indicators instance;
    private Dictionary<string, GameObject> markers = new Dictionary<string, GameObject>();

    static Indicators()
    {
        Engine.Resetting += () => instance = null;
    }

    public static Indicators Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Indicators();
            }
            return instance;
        }
    }

    public void showIndicator(Vector3 world, string name, ToolTips.Direction direction, string tips)
    {
        removeIndicator(name);
        GameObject marker = new GameObject(name);
        marker.AddComponent<ToolTips>();
        marker.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // Takes x and y from the world point but keeps the z the marker got under the Canvas.
        marker.transform.position = new Vector3(world.x, world.y, marker.transform.position.z);
        markers[name] = marker;
    }

    public void removeIndicator(string name)
    {
        GameObject marker;
        if (markers.TryGetValue(name, out marker))
        {
            markers.Remove(name);
            // A marker destroyed elsewhere compares equal to null in Unity, so it is only dropped
            // from the table.
            if (marker != null)
            {
                Object.Destroy(marker);
            }
        }
    }

    public void removeIndicators()
    {
        // Loops over a copy of the keys because removeIndicator removes entries from the
        // dictionary.
        foreach (string name in new List<string>(markers.Keys))
        {
            removeIndicator(name);
        }
    }
}
