/*
 * Rotates the object speed degrees about Y each frame; speed is read only at Start.
 */
using UnityEngine;
public class RotateAnim : MonoBehaviour
{
    public float speed;
    Vector3 rotate;

    void Start()
    {
        rotate = new Vector3(0,speed,0);
    }

    void Update()
    {
        transform.Rotate(rotate);
    }
}
