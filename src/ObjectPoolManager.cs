using UnityEngine;

#if LOGGER
using ME;
#endif

public class ObjectPoolManager : MonoBehaviour, IManager<ObjectPoolManager>
{

    public bool IsReady
    {
        get;
        set;
    }

    public ObjectPoolManager Init()
    {
        if (IsReady)
            return this;

        IsReady = true;
        return this;
    }

    public void PreloadObject(GameObject obj)
    {
        if (!SimplePool.PoolExisted(obj))
        {
            SimplePool.PreloadJustMoveOut(obj, 1);
        }
    }


    public GameObject SpawnObject(GameObject obj, Vector3 pos, Quaternion rot)
    {
        return SimplePool.Spawn(obj, pos, rot);
    }
    
    public void DespawnObject(GameObject obj, bool justMoveOut = false)
    {
        if (justMoveOut)
        {
            SimplePool.DespawnJustMoveOut(obj);
        }
        else
        {
            SimplePool.Despawn(obj);
        }
        
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
