/*
 * Lets any MonoBehaviour queue an action for its GameObject's destruction by finding or adding the
 * MonoEventHandler on it.
 */
using System;
using UnityEngine;

/// <summary>
/// 拡張メソッド集
/// </summary>
public static class MonoEventHandlerExt
{
    /// <summary>
    /// OnDestroyを呼ぶキューに入れる
    /// </summary>
    public static void QueueOnDestroy(this MonoBehaviour mono, Action action)
    {
        var handler = GetHandler(mono);
        handler.QueueOnDestroy(action);
    }

    // ハンドリングできるようになるまでにオブジェクトを登録しておく
    private static MonoEventHandler GetHandler(MonoBehaviour mono)
    {
        var handler = mono.GetComponent<MonoEventHandler>();
        // Adds a handler only when the GameObject has none, so repeated calls share one queue.
        if (handler == null)
        {
            handler = mono.gameObject.AddComponent<MonoEventHandler>();
        }

        return handler;
    }
}
