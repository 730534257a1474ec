/*
 * A string-keyed event bus over UnityEvent, where each name maps to one UnityEvent or
 * UnityEvent<T> created by the first AddListener for it. That first registration fixes the
 * parameter type. Later adds, removes or triggers with another type log a mismatch, except
 * TriggerEvent<T> and the parameterless RemoveListener, which then do nothing. Entries are never
 * removed, so a name stays registered even with no listeners left.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

namespace Framework
{
public class EventMgr : Mgr
{
    /// <summary>
    /// Values are stored as object, and reading them needs the exact T. An event registered with
    /// Node is therefore not found by TriggerEvent&lt;Content&gt;.
    /// </summary>
    public Dictionary<string, object> eventDictionary;

    public EventMgr(MainProgram gameMain) : base(gameMain)
    {
        eventDictionary = new Dictionary<string, object>();
    }


    // 订阅无参数事件
    public void AddListener(string eventName, UnityAction listener)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            if (thisEvent is UnityEvent unityEvent)
            {
                unityEvent.AddListener(listener);
            }
            else
            {
                Debug.LogError($"事件 {eventName} 的类型不匹配。");
            }
        }
        else
        {
            UnityEvent newEvent = new UnityEvent();
            newEvent.AddListener(listener);
            eventDictionary.Add(eventName, newEvent);
            Debug.Log($"添加了事件 {eventName}");
        }
    }

    // 订阅泛型参数事件
    public void AddListener<T>(string eventName, UnityAction<T> listener)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            if (thisEvent is UnityEvent<T> unityEvent)
            {
                unityEvent.AddListener(listener);
            }
            else
            {
                Debug.LogError($"事件 {eventName} 的类型不匹配。");
            }
        }
        else
        {
            UnityEvent<T> newEvent = new UnityEvent<T>();
            newEvent.AddListener(listener);
            eventDictionary.Add(eventName, newEvent);
            Debug.Log($"添加了泛型事件 {eventName}");
        }
    }

    // 取消订阅无参数事件
    public void RemoveListener(string eventName, UnityAction listener)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            if (thisEvent is UnityEvent unityEvent)
            {
                unityEvent.RemoveListener(listener);
            }
        }
    }

    // 取消订阅泛型参数事件
    public void RemoveListener<T>(string eventName, UnityAction<T> listener)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            if (thisEvent is UnityEvent<T> unityEvent)
            {
                unityEvent.RemoveListener(listener);
            }
            else
            {
                Debug.LogError($"事件 {eventName} 的类型不匹配。");
            }
        }
    }

    // 触发无参数事件
    public void TriggerEvent(string eventName)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            if (thisEvent is UnityEvent unityEvent)
            {
                Debug.Log($"触发事件: {eventName}");
                unityEvent.Invoke();
            }
            else
            {
                Debug.LogError($"事件 {eventName} 的类型不匹配。");
            }
        }
        else
        {
            // Triggering a name nobody registered logs an error.
            Debug.LogError($"未找到事件: {eventName}");
        }
    }

    // 触发泛型参数事件
    public void TriggerEvent<T>(string eventName, T arg)
    {
        if (eventDictionary.TryGetValue(eventName, out object thisEvent))
        {
            // This is an exact type test, and T is inferred from the argument's static type. A
            // mismatch falls through without a log.
            if (thisEvent is UnityEvent<T> unityEvent)
            {
                unityEvent.Invoke(arg);
            }
        }
        else
        {
            Debug.LogError($"未找到事件{eventName}");
        }
    }
}
}
