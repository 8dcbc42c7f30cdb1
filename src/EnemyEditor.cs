/*
 * Runs in edit mode as well as play mode. On Start it copies the eye, sight range, field of view
 * and attack range from the BehaviorTree's shared variables into inspector fields.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[ExecuteInEditMode]
public class EnemyEditor : MonoBehaviour
{
    private EnemyView view;
    public Transform trans;
    public Transform eye;
    public float sightRange;
    public float fieldOfViewAngle;
    public float atkRange;
    private Vector3 EyePosition
    {
        get
        {
            // Without an eye transform, the object's own position stands in.
            if (eye == null)
            {
                return transform.position;
            }

            return eye.position;
        }
    }

    private Vector3 Forward
    {
        get
        {
            return trans.forward;
        }
    }
    void Start()
    {
        view = GetComponent<EnemyView>();
        trans = transform;
        var tree = GetComponent<BehaviorTree>();
        // GetVariable looks up each value by its name, and the result is cast to the expected
        // shared type.
        eye = ((SharedTransform)tree.GetVariable("Eye")).Value;
        sightRange = ((SharedFloat)tree.GetVariable("SightRange")).Value;
        fieldOfViewAngle = ((SharedFloat)tree.GetVariable("FieldOfView")).Value;
        atkRange=((SharedFloat)tree.GetVariable("AttackRange")).Value;
    }
}
