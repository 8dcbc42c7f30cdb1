/*
 * Deactivates its game object lifeTime seconds after each enable, through a name-based Invoke.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    public float lifeTime = 2;

    private void OnEnable()
    {
        Invoke("DisableMe", lifeTime);
    }

    private void DisableMe()
    {
        gameObject.SetActive(false);
    }
}
