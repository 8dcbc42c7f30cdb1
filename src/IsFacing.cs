/*
 * Tests whether the target lies within fieldOfView degrees of the eye's forward direction.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IsFacing : Conditional
{
    public SharedFloat fieldOfView;

    public SharedTransform eye;

    public SharedVector3 target;

    public override TaskStatus OnUpdate()
    {
        Vector3 direction = (target.Value - eye.Value.position);
        float angle = Vector3.Angle(direction, eye.Value.forward);
        // The angle is measured from forward to one side, so fieldOfView acts as a half-angle: 60
        // accepts 60 degrees on either side.
        return angle < fieldOfView.Value ? TaskStatus.Success : TaskStatus.Failure;
    }
}
