using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Posts a named notification to every observer still alive. The handler is the observer's method of that
/// name, called with the Notification where it takes one and without it where it takes none.
/// </summary>
public class NotificationCenter
{
    public class Notification
    {
        public Component sender;
        public string name;

        public Notification(Component sender, string name)
        {
            this.sender = sender;
            this.name = name;
        }
    }

    static NotificationCenter defaultCenter;
    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new NotificationCenter();
            }
            return defaultCenter;
        }
    }

    Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        if (!observers[name].Contains(observer))
        {
            observers[name].Add(observer);
        }
    }

    public void PostNotification(Component sender, string name)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            return;
        }
        // Destroyed observers are dropped, so they are skipped.
        list.RemoveAll(observer => observer == null);
        Notification note = new Notification(sender, name);
        foreach (Component observer in list.ToArray())
        {
            observer.SendMessage(name, note, SendMessageOptions.DontRequireReceiver);
        }
    }
}
