/*
 * Behavior tree condition that finds which side of this object the target lies on, and succeeds
 * when that side matches CheckOnTheRight.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;


public class InRangeDirection : Conditional 
{
    public SharedVector3 target;

    private EnemyView view;

    public bool CheckOnTheRight;



    Vector3 up = new Vector3(1f, 0f, 0f);

    public override TaskStatus OnUpdate()
    {

        var r = target.Value - transform.position;
        // A positive (r × forward) · up means the target is on the left; a dot of 0, with the
        // target straight ahead or behind, counts as the right side.
        var normal = Vector3.Cross(r, transform.forward);
        var dot = Vector3.Dot(normal, transform.up);

        if (dot > 0f)
        {
            if (CheckOnTheRight)
            {
                return TaskStatus.Failure;
            }
        }
        else
        {
            if (!CheckOnTheRight)
            {
                return TaskStatus.Failure;
            }
        }

        return TaskStatus.Success;
    }
}
