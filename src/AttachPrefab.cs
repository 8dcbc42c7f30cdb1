/*
 * Clones a prefab loaded from a resource path and hands a component of the clone to callers. Get
 * reuses the first entry of the serialized instances list unless duplicates are allowed. Otherwise
 * it queues the caller's callback in _waitings and loads the prefab, synchronously or
 * asynchronously. It then clones the prefab, optionally reparents the clone under parentIns and
 * drains the queue. SetMeParrent and SetNoneParrent choose the parent for later clones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttachPrefab : MonoBehaviour
{
    [SerializeField]
    private string path;

    [SerializeField]
    private bool isDuplicate;

    [SerializeField]
    private Transform parentIns;

    [SerializeField]
    private bool isWorld;

    [SerializeField]
    private bool isAsync = true;

    [SerializeField]
    private List<Transform> instances = new List<Transform>();

    private List<Action<Transform>> _waitings = new List<Action<Transform>>();

    public void Get<T>(Action<T> onGet, Action<T> onCreate = null) where T : Component
    {
        // With an existing instance and no duplicates, onGet runs right away and nothing further
        // is queued or loaded.
        if (instances.Count > 0 && !isDuplicate)
        {
            var component = instances[0].GetComponent<T>();

            onGet.Execute(component);
            return;
        }

        Action<Transform> transform = (instance) =>
        {
            var component = instance.GetComponent<T>();

            onGet.Execute(component);
        };

        // The callback is queued before loading so the synchronous path, which creates the clone
        // at once, still finds it. With several calls pending, the first clone to finish is handed
        // to every queued callback.
        _waitings.Add(transform);

        Action<Transform> actionCreate = (transform1) =>
        {
            var instance = Instantiate(transform1, transform1.position, transform1.rotation);
            var component = instance.GetComponent<T>();

            if (parentIns != null) instance.SetParent(parentIns, isWorld);

            onCreate.Execute(component);

            _waitings.ForEach(w => w.Execute(instance));

            _waitings.Clear();
        };

        if (isAsync)
            GM.Res.LoadAsync<GameObject>(path, (rs) => { actionCreate.Execute(rs.transform); });
        else
        {
            var rs = ResManager.LoadResource<GameObject>(path);
            actionCreate.Execute(rs.transform);
        }
    }

    public void SetMeParrent()
    {
        parentIns = transform.parent;
    }

    public void SetNoneParrent()
    {
        parentIns = null;
    }

    public void TestLoad()
    {
        Get<Transform>((t) => { Logger.Log("AADDD"); });
    }
}
