/*
 * Immediate game events between units: Broadcast calls at once every listener added under the
 * event with the same value types. A listener is removed by an equal delegate (same object, method).
 */
using System;
using System.Collections.Generic;

public static class EventCenter
{
    /// <summary>
    /// Each event keeps one combined delegate, whose type is set by the first listener added;
    /// Delegate.Combine throws if a later listener has another delegate type, so each event must
    /// keep one signature.
    /// </summary>
    private static Dictionary<EGameEvent, Delegate> listeners = new Dictionary<EGameEvent, Delegate>();

    private static void Add(EGameEvent eventType, Delegate callback)
    {
        Delegate current;
        // When the event has no listeners yet, current stays null and Combine(null, callback)
        // returns just callback.
        listeners.TryGetValue(eventType, out current);
        listeners[eventType] = Delegate.Combine(current, callback);
    }

    private static void Remove(EGameEvent eventType, Delegate callback)
    {
        Delegate current;
        if (!listeners.TryGetValue(eventType, out current))
            return;
        // Delegate.Remove takes out the last equal entry; if none was left, the key is dropped so
        // Get returns null.
        current = Delegate.Remove(current, callback);
        if (current == null)
            listeners.Remove(eventType);
        else
            listeners[eventType] = current;
    }

    private static T Get<T>(EGameEvent eventType) where T : class
    {
        Delegate current;
        listeners.TryGetValue(eventType, out current);
        // If the stored delegate's type differs from the one asked for, as gives null, so a
        // Broadcast with other value types calls no one rather than throwing.
        return current as T;
    }

    public static void AddListener(EGameEvent eventType, CallbackE callback) { Add(eventType, callback); }
    public static void AddListener<T>(EGameEvent eventType, CallbackE<T> callback) { Add(eventType, callback); }
    public static void AddListener<T, U>(EGameEvent eventType, CallbackE<T, U> callback) { Add(eventType, callback); }

    public static void RemoveListener(EGameEvent eventType, CallbackE callback) { Remove(eventType, callback); }
    public static void RemoveListener<T>(EGameEvent eventType, CallbackE<T> callback) { Remove(eventType, callback); }
    public static void RemoveListener<T, U>(EGameEvent eventType, CallbackE<T, U> callback) { Remove(eventType, callback); }

    public static void Broadcast(EGameEvent eventType)
    {
        // Delegates cannot be changed once made, so listeners added or removed during this call
        // only count from the next Broadcast; an exception in one listener stops the rest.
        CallbackE callback = Get<CallbackE>(eventType);
        if (callback != null) callback();
    }

    public static void Broadcast<T>(EGameEvent eventType, T arg)
    {
        CallbackE<T> callback = Get<CallbackE<T>>(eventType);
        if (callback != null) callback(arg);
    }

    public static void Broadcast<T, U>(EGameEvent eventType, T arg1, U arg2)
    {
        CallbackE<T, U> callback = Get<CallbackE<T, U>>(eventType);
        if (callback != null) callback(arg1, arg2);
    }
}
