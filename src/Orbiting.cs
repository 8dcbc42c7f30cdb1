using UnityEngine;

/// <summary>
/// Circles the parent (or center, when set) around the vertical axis while bActive is set; clear
/// it to release the object, e.g. before a meteor is thrown. Degrees per second follow TIMESCALE.
/// </summary>
public class Orbiting : MonoBehaviour
{
    public bool bActive = true;
    public Transform center;
    public float angle = 90f;

    void Update()
    {
        if (!bActive)
        {
            return;
        }

        Transform pivot = center != null ? center : transform.parent;
        if (pivot == null)
        {
            return;
        }

        transform.RotateAround(pivot.position, Vector3.up, angle * Time.deltaTime * GM.TimeManager.TIMESCALE);
    }
}
