using UnityEngine;
using System.Collections.Generic;

#if LOGGER
using ME;
#endif

public class MapObjectManager : MonoBehaviour, IManager<MapObjectManager>
{
    private Dictionary<string, GameObject> dicMapObject = new Dictionary<string, GameObject>();

    public bool IsReady
    {
        get;
        set;
    }

    public MapObjectManager Init()
    {
        if (IsReady)
            return this;

        IsReady = true;
        return this;
    }

    public bool InitMapObject(string key, GameObject mo)
    {
        if (!dicMapObject.ContainsKey(key))
        {
            dicMapObject.Add(key, mo);
            return true;
        }
        return false;
    }

    public void ResetMapObject()
    {
        dicMapObject.Clear();
    }
    public void AddObjectToPool(string key, GameObject mo)
    {
        if (dicMapObject.ContainsKey(key))
        {
            SimplePool.AddObjectToPool(dicMapObject[key], mo);
        }
    }

    public void SpawnMapObject(MapObjectData mod)
    {
        if (mod.onlyToActiveObject)
        {
            if (mod.gRef == null)
                return;
            mod.gRef.SetActive(true);
            return;
        }

        if (mod.gRef != null)
            return;

        if(!dicMapObject.ContainsKey(mod.mapObjectName))
            return;

        if(dicMapObject[mod.mapObjectName] == null)
            return;
            
        Quaternion angle;
        angle = new Quaternion();
        angle.eulerAngles = mod.rotation;

        GameObject mo = SimplePool.Spawn(dicMapObject[mod.mapObjectName], mod.pos, angle);

        if (mo == null)
            return;

        mo.transform.localScale = mod.scale;

        mod.gRef = mo;

        SpriteRenderer sr = mo.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.flipX = mod.flipX;
            sr.flipY = mod.flipY;
            sr.sortingOrder = mod.orderInLayer;
            sr.color = mod.c;

            foreach (Transform t in sr.transform)
        	{
                var spriteRenderer = t.GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    if (spriteRenderer.sortingOrder != sr.sortingOrder)
                    {
                        spriteRenderer.sortingOrder = sr.sortingOrder;
                    }
                    spriteRenderer.flipX = sr.flipX;
                    spriteRenderer.flipY = sr.flipY;

                    if (t.name == "shadow" && mod.shadowOrderInLayer != -99)
                    {
                        spriteRenderer.sortingOrder = mod.shadowOrderInLayer;
                    }
                }

                var flipPaticle = t.GetComponent<FlipPaticle>();
                if (flipPaticle != null)
                {
                    flipPaticle.CheckFlip();
                }

                var flipCollider = t.GetComponent<FlipCollider>();
                if (flipCollider != null)
                {
                    flipCollider.CheckFlip();
                }
        	}

        }


        Transform tBoss = mo.transform.FindChild("spine");
        
        if (tBoss != null)
        {
            var s1 = tBoss.localScale;
            if (mod.flipX)
            {
                if (s1.x > 0)
                {
                    s1.x *= -1f;
                }
            }
            else
            {
                if (s1.x < 0)
                {
                    s1.x *= -1f;
                }
            }
            if (mod.flipY)
            {
                if (s1.y > 0)
                {
                    s1.y *= -1f;
                }
            }
            else
            {
                if (s1.y < 0)
                {
                    s1.y *= -1f;
                }
            }
            tBoss.localScale = s1;

            var mR = tBoss.GetComponent<MeshRenderer>();
            mR.sortingOrder = mod.orderInLayer;

            
        }
    }
    public void DespawnMapObject(MapObjectData mod)
    {
        if (mod.gRef != null)
        {
            if (mod.onlyToActiveObject)
            {
                mod.gRef.SetActive(false);
                return;
            }
            SimplePool.Despawn(mod.gRef);
            mod.gRef = null;
        }
    }

	void Start () 
    {
	}

	void Update ()
    {
	}
}
