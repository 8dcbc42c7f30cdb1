/*
 * Holds a list of waypoint transforms; its trigger handler does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointGroup : MonoBehaviour
{
    public List<Transform> waypoints;

    void OnTriggerEnter(Collider col)
    {
    }
}
