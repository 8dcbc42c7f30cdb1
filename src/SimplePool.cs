using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools of GameObjects, one per prefab. Spawn reuses a pooled object before it clones the
/// prefab. Despawn deactivates an object and keeps it for reuse; the JustMoveOut variants keep it
/// active and park it out of sight instead, so reuse does not run OnDisable/OnEnable. An object
/// that no pool knows is destroyed by Despawn.
/// </summary>
public static class SimplePool
{
    private static readonly Vector3 OUT_OF_SIGHT = new Vector3(-10000f, -10000f, -10000f);

    private class Pool
    {
        public GameObject prefab;
        public List<GameObject> free = new List<GameObject>();
    }

    private static Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();
    private static Dictionary<GameObject, Pool> members = new Dictionary<GameObject, Pool>();

    public static bool PoolExisted(GameObject prefab)
    {
        return prefab != null && pools.ContainsKey(prefab);
    }

    public static void PreloadJustMoveOut(GameObject prefab, int quantity)
    {
        Pool pool = GetPool(prefab);

        for (int i = 0; i < quantity; i++)
        {
            GameObject obj = Create(pool, OUT_OF_SIGHT, Quaternion.identity);
            pool.free.Add(obj);
        }
    }

    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        Pool pool = GetPool(prefab);
        GameObject obj = null;

        // Pooled objects destroyed meanwhile (e.g. by a scene load) are dropped.
        while (obj == null && pool.free.Count > 0)
        {
            obj = pool.free[pool.free.Count - 1];
            pool.free.RemoveAt(pool.free.Count - 1);
        }

        if (obj == null)
        {
            return Create(pool, pos, rot);
        }

        obj.transform.position = pos;
        obj.transform.rotation = rot;
        obj.SetActive(true);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        Pool pool = GetMemberPool(obj);

        if (pool == null)
        {
            Object.Destroy(obj);
            return;
        }

        obj.SetActive(false);
        Release(pool, obj);
    }

    public static void DespawnJustMoveOut(GameObject obj)
    {
        Pool pool = GetMemberPool(obj);

        if (pool == null)
        {
            Object.Destroy(obj);
            return;
        }

        obj.transform.position = OUT_OF_SIGHT;
        Release(pool, obj);
    }

    /// <summary>
    /// Adopts an object that already exists (e.g. a placed copy in a tile) into the prefab's pool as
    /// a free, inactive object.
    /// </summary>
    public static void AddObjectToPool(GameObject prefab, GameObject obj)
    {
        Pool pool = GetPool(prefab);

        members[obj] = pool;
        obj.SetActive(false);
        Release(pool, obj);
    }

    private static Pool GetPool(GameObject prefab)
    {
        Pool pool;

        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Pool { prefab = prefab };
            pools.Add(prefab, pool);
        }

        return pool;
    }

    private static Pool GetMemberPool(GameObject obj)
    {
        Pool pool;

        return obj != null && members.TryGetValue(obj, out pool) ? pool : null;
    }

    private static GameObject Create(Pool pool, Vector3 pos, Quaternion rot)
    {
        GameObject obj = Object.Instantiate(pool.prefab, pos, rot);

        obj.SetActive(true);
        members.Add(obj, pool);
        return obj;
    }

    private static void Release(Pool pool, GameObject obj)
    {
        if (!pool.free.Contains(obj))
        {
            pool.free.Add(obj);
        }
    }
}
