/*
 * Named events between game parts. DispatchEvent queues an event; OnTick, which Main calls each
 * frame, hands every queued event in order to the listeners registered under its name at that time.
 * A listener registered twice is called twice.
 */
using System;
using System.Collections.Generic;

public class EventBase
{
    public string sEventName;
    public object eventValue;

    public EventBase(string eventName, object eventValue)
    {
        sEventName = eventName;
        this.eventValue = eventValue;
    }
}

public class EventDispatcher : Singleton<EventDispatcher>
{
    Dictionary<string, Action<EventBase>> mListeners = new Dictionary<string, Action<EventBase>>();
    List<EventBase> mQueue = new List<EventBase>();

    public void RegistEventListener(string eventName, Action<EventBase> listener)
    {
        Action<EventBase> current;
        mListeners.TryGetValue(eventName, out current);
        mListeners[eventName] = current + listener;
    }

    public void UnregistEventListener(string eventName, Action<EventBase> listener)
    {
        Action<EventBase> current;
        if (mListeners.TryGetValue(eventName, out current))
        {
            current -= listener;
            if (current == null) mListeners.Remove(eventName);
            else mListeners[eventName] = current;
        }
    }

    public void DispatchEvent(string eventName, object eventValue = null)
    {
        DispatchEvent(new EventBase(eventName, eventValue));
    }

    public void DispatchEvent(EventBase eb)
    {
        mQueue.Add(eb);
    }

    public void OnTick()
    {
        if (mQueue.Count == 0) return;
        List<EventBase> events = mQueue;
        mQueue = new List<EventBase>();
        foreach (EventBase eb in events)
        {
            Action<EventBase> listeners;
            if (mListeners.TryGetValue(eb.sEventName, out listeners))
            {
                listeners(eb);
            }
        }
    }
}
