/*
 * Measures a distance chosen by two flags against range times percent. The flags pick the start
 * point (self or target) and the end point (self or group center).
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IsInRange : Conditional
{
    public SharedBool self;

    public SharedBool group;

    public SharedVector3 center;

    public SharedFloat range;

    public SharedVector3 target;

    public float percent = 1;

    public override TaskStatus OnUpdate()
    {
        Vector3 dest = transform.position;
        Vector3 start = transform.position;

        // The four cases are: self without group compares self to self, so the distance is 0; not
        // self compares the target; group measures to the center.
        if (!self.Value)
        {
            start = target.Value;
        }
        if (group.Value)
        {
            dest = center.Value;
        }

        // The check includes the boundary, so equal distance succeeds.
        if (Vector3.Distance(start, dest) <= range.Value*percent)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
