/*
 * Counts lifeTime down each frame by game-scaled delta time and destroys the whole game object
 * once it drops below zero.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour
{
    public float lifeTime = 5f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        lifeTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;

        if (lifeTime < 0)
        {
            DestroyMe();
        }
    }

    void DestroyMe()
    {
        Destroy(gameObject);
    }
}
