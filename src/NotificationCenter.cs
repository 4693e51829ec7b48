using System;
using System.Collections.Generic;

/// <summary>
/// The data a posted event carries.
/// </summary>
public class Notification
{
    private List<object> gameDatas;

    public void setGameDatas(List<object> datas)
    {
        gameDatas = datas;
    }

    public List<object> getGameDatas()
    {
        return gameDatas;
    }
}

/// <summary>
/// Named events: handlers run in the order they were added. A post runs over a copy of the list
/// and skips the handlers removed while it runs, so a handler may remove itself or others.
/// </summary>
public class NotificationCenter
{
    private Dictionary<string, List<Action<Notification>>> events = new Dictionary<string, List<Action<Notification>>>();

    public void AddNotificationEvent(string name, Action<Notification> handler)
    {
        if (!events.ContainsKey(name))
        {
            events[name] = new List<Action<Notification>>();
        }
        events[name].Add(handler);
    }

    public void RemoveNotificationEvent(string name, Action<Notification> handler)
    {
        if (events.ContainsKey(name))
        {
            events[name].Remove(handler);
        }
    }

    public void postNotificationEvent(string name, Notification notification = null)
    {
        List<Action<Notification>> list;
        if (!events.TryGetValue(name, out list))
        {
            return;
        }
        foreach (Action<Notification> handler in list.ToArray())
        {
            if (list.Contains(handler))
            {
                handler(notification);
            }
        }
    }
}
