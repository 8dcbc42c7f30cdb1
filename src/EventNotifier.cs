/*
 * Routes named events to callbacks within a channel chosen by the type parameter: each closed
 * EventNotifier<TClass> has its own lazily created instance and listener table. Listen and
 * ListenOnce wrap a callback in a Listener<T> with a fresh id and store it under its event name.
 * Notify<T> calls every listener of that name with the data, then drops once-only listeners and
 * empty names. Delete removes one listener or a whole name, and OverriteListen clears a name
 * before adding. A name's listeners must share the T used by Notify, because each one is cast to
 * Listener<T>.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// イベント通知クラス
/// </summary>
public class EventNotifier<TClass> where TClass : class
{
    /// <summary>
    /// Created on first access to Inst; each TClass gets its own separate static field.
    /// </summary>
    private static EventNotifier<TClass> inst;
    public static EventNotifier<TClass> Inst
    {
        get
        {
            if (inst == null)
            {
                inst = new EventNotifier<TClass>();
            }
            return inst;
        }
    }

    /// <summary>
    /// Maps event name to listener id to listener. A name stays present only while it has at least
    /// one listener, because Delete and Notify remove emptied entries.
    /// </summary>
    private Dictionary<string, Dictionary<long, Listener>> dict = new Dictionary<string, Dictionary<long, Listener>>();

    /// <summary>
    /// リスン開始
    /// </summary>
    /// <returns>リスナー</returns>
    public Listener Listen(string eventType, Action callback)
    {
        // Wraps the parameterless callback as a Listener<object>, so it fires for
        // Notify(eventType) and for Notify<object>.
        return Listen<object>(eventType, (obj) =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// リスン開始
    /// </summary>
    /// <returns>リスナー</returns>
    public Listener Listen<T>(string eventType, System.Action<T> callback)
    {
        var listener = new Listener<T>();
        listener.EventType = eventType;
        listener.Callback = callback;
        TryAddListener(eventType, listener);

        return listener;
    }

    /// <summary>
    /// すでにリッスンされてた場合上書き
    /// </summary>
    /// <returns>リスナー</returns>
    public Listener OverriteListen(string eventType, Action callback)
    {
        // Removes every listener of the name, not only those added by earlier OverriteListen
        // calls.
        Delete(eventType);
        return Listen(eventType, callback);
    }

    /// <summary>
    /// すでにリッスンされてた場合上書き
    /// </summary>
    /// <returns>リスナー</returns>
    public Listener OverriteListen<T>(string eventType, System.Action<T> callback)
    {
        Delete(eventType);
        return Listen(eventType, callback);
    }

    /// <summary>
    /// 一回だけリスンする
    /// </summary>
    public void ListenOnce(string eventType, Action callback)
    {
        ListenOnce<object>(eventType, (Object obj) =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// 一回だけリスンする
    /// </summary>
    public void ListenOnce<T>(string eventType, System.Action<T> callback)
    {
        var listener = new Listener<T>();
        listener.EventType = eventType;
        listener.IsOnce = true;
        listener.Callback = callback;
        TryAddListener(eventType, listener);
    }

    private void TryAddListener(string eventType, Listener listener)
    {
        if (dict.ContainsKey(eventType))
        {
            var responderDict = dict[eventType];
            var listenerId = listener.Id;
            // Ids come from the Listener constructor counter, so a match here means the same
            // listener, or one whose Id was set by hand, is being stored again; it replaces the
            // existing entry.
            if (responderDict.ContainsKey(listenerId))
            {
                responderDict[listenerId] = listener;
            }
            else
            {
                responderDict.Add(listenerId, listener);
            }
        }
        else
        {

            var responderDict = new Dictionary<long, Listener>();
            responderDict.Add(listener.Id, listener);

            dict.Add(eventType, responderDict);
        }
    }

    public void Delete(Listener listener)
    {
        if (listener != null)
        {
            var eventType = listener.EventType;
            if (dict.ContainsKey(eventType))
            {
                var responderDict = dict[eventType];
                var listenerId = listener.Id;
                if (responderDict.ContainsKey(listenerId))
                {
                    responderDict.Remove(listenerId);
                    if (responderDict.Count == 0)
                    {
                        dict.Remove(eventType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// リスナー削除。同じイベントにリスンしていたものが削除される。
    /// </summary>
    public void Delete(string eventType)
    {
        if (dict.ContainsKey(eventType))
        {
            dict.Remove(eventType);
        }
    }

    /// <summary>
    /// 全リスナー削除。
    /// 指定のEventNotifierのオブジェクトが全部削除される。
    /// </summary>
    public void DeleteAll()
    {
        dict.Clear();
    }

    /// <summary>
    /// イベントを通知する
    /// </summary>
    /// <returns>リスナーが存在したか</returns>
    public bool Notify(string eventType)
    {
        return Notify<object>(eventType, null);
    }

    /// <summary>
    /// イベントを通知する
    /// </summary>
    /// <returns>リスナーが存在したか</returns>
    public bool Notify<T>(string eventType, T data)
    {
        var exist = false;
        if (dict.ContainsKey(eventType))
        {
            var onceList = new List<long>();
            var responderDict = dict[eventType];
            // Iterates over a copy so callbacks can add or delete listeners without breaking the
            // enumeration; listeners added during the loop are not called this round.
            var keyValueList = new List<KeyValuePair<long, Listener>>(responderDict);
            foreach(var kv in keyValueList)
            {
                var responder = kv.Value;
                // Throws InvalidCastException if this listener was registered with a type other
                // than T; for example, Notify(name) uses T = object, which suits listeners from
                // the parameterless Listen.
                var listener = (Listener<T>)responder;
                if (listener.Callback != null)
                {
                    listener.Callback(data);
                }

                // Once-only listeners are collected here and removed only after all callbacks have
                // run.
                if (responder.IsOnce)
                {
                    onceList.Add(responder.Id);
                }
                exist = true;
            }

            // 一回だけのものを削除
            foreach (var key in onceList)
            {
                // A callback may already have deleted this listener, so the key is checked before
                // removal.
                if (responderDict.ContainsKey(key))
                {
                    responderDict.Remove(key);
                }
            }

            // もし、0個ならリストにも無いものとする
            var responderDictCount = responderDict.Count;
            if (responderDictCount == 0)
            {
                dict.Remove(eventType);
            }
        }

        // True when the name had at least one listener, even if every Callback was null.
        return exist;
    }
}
