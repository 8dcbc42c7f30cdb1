/*
 * Turns the agent toward the target on the horizontal plane, optionally offset by a fixed angle or
 * facing away. The turn is either eased with Slerp or snapped.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class RotateToTargetAction : Action
{
    EnemyView view;

    public SharedVector3 target;

    public SharedFloat rotateSpeed;

    public bool inverseMove;

    public bool slerp=true;

    public float angle;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        Vector3 direction = target.Value - transform.position;
        // Dropping the vertical part keeps the rotation to yaw only.
        direction.Set(direction.x, 0, direction.z);
        if (angle != 0)
        {
            // This rotates the aim direction by angle degrees around the world up axis.
            direction= Quaternion.AngleAxis(angle, Vector3.up) * direction;
        }
        var rot = Quaternion.LookRotation(direction * (inverseMove ? -1 : 1));
        if (slerp)
        {
            // The step is rotateSpeed times scaled frame time. For example, 5 at 0.02 seconds
            // covers 10% of the remaining turn each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot,
            rotateSpeed.Value * Time.deltaTime * GM.TimeManager.TIMESCALE);
        }
        else
        {
            transform.rotation = rot;
        }
        return TaskStatus.Success;
    }
}
