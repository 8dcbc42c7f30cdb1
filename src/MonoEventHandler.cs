/*
 * Collects actions for a GameObject and runs them in the order they were queued when Unity
 * destroys the component, skipping nulls; DisallowMultipleComponent keeps one handler per
 * GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviourのイベントハンドラ
/// </summary>
[DisallowMultipleComponent]
public class MonoEventHandler : MonoBehaviour {

    private Queue<Action> onDestroyQueue = new Queue<Action>();

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy()
    {
        // The queue is emptied as it runs, so each queued action fires once.
        while (onDestroyQueue.Count > 0)
        {
            var callback = onDestroyQueue.Dequeue();
            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// OnDestroyを呼ぶキューに追加
    /// </summary>
    public void QueueOnDestroy(Action action)
    {
        onDestroyQueue.Enqueue(action);
    }
}
