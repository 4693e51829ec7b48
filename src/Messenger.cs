/*
 * Keeps static handler lists by event name, emptied on Engine reset; a dispatch runs them in the
 * order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static named events without data (Effect's DisAppearUI); same rules as NotificationCenter.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, List<Action>> events = new Dictionary<string, List<Action>>();

    static Messenger()
    {
        Engine.Resetting += () => events.Clear();
    }

    public static void AddListener(string name, Action handler)
    {
        if (!events.ContainsKey(name))
        {
            events[name] = new List<Action>();
        }
        // Adding the same handler twice makes it run twice per dispatch.
        events[name].Add(handler);
    }

    public static void RemoveListener(string name, Action handler)
    {
        if (events.ContainsKey(name))
        {
            // Removes only the first copy of a handler that was added more than once.
            events[name].Remove(handler);
        }
    }

    public static void DispatchEvent(string name)
    {
        List<Action> list;
        if (!events.TryGetValue(name, out list))
        {
            return;
        }
        foreach (Action handler in list.ToArray())
        {
            // Checks the live list, so a handler removed earlier in this dispatch does not run.
            if (list.Contains(handler))
            {
                handler();
            }
        }
    }
}
