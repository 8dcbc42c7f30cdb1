/*
 * Reports player- or enemy-tagged colliders that touch this trigger to listener, once per object
 * until the component is re-enabled. Enter, stay and exit all call Collision. Collision records
 * each new object in checkes before filtering, so objects sharing this tag or carrying other tags
 * are remembered too and never reported.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionListener : MonoBehaviour
{
    public System.Action<GameObject> listener;

    public List<GameObject> checkes = new List<GameObject>();

    void OnEnable()
    {
        checkes.Clear();
    }

    public void OnTriggerExit(Collider other)
    {
        Collision(other);
    }

    public void OnTriggerStay(Collider other)
    {
        Collision(other);
    }

    public void OnTriggerEnter(Collider other)
    {
        Collision(other);
    }

    public void Collision(Collider other)
    {
        if (checkes.Contains(other.gameObject))
        {
            return;
        }
        
        Logger.LogFormat("{0} -- {1}", name, other.name);

        checkes.Add(other.gameObject);

        if (other.tag != tag)
        {
            if (other.CompareTag("Player") ||  other.CompareTag("Enemy"))
            {
                listener.Execute(other.gameObject);
            }
        }
    }
}
