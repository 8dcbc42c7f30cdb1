/*
 * Behavior tree action that, when it starts, pushes its configured values into the enemy's
 * AnimationViewComponent, then succeeds on the first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class AnimAction : Action
{
    public string trigger = string.Empty;
    public string booleanParam = string.Empty;
    public bool booleanValue;

    public BehaviorDesigner.Runtime.SharedFloat floatValue = -1f;
    public string floatParam = string.Empty;

    public string intParam = string.Empty;
    public float intValue = -1f;

    private EnemyView ev;
    private AnimationViewComponent anim;

    public override void OnAwake()
    {
        base.OnAwake();

        ev = GetComponent<EnemyView>();
        // The animation component is read from the EnemyView's object, so OnAwake must run before
        // OnStart uses anim.
        anim = ev.GetComponent<AnimationViewComponent>();
    }

    public override void OnStart()
    {
        base.OnStart();

        // An empty name skips that parameter, so any mix of trigger, bool, float and int can be
        // applied in one start, always in this order.
        if (trigger.Length > 0)
        {
            anim.SetTrigger(trigger);
        }
        if (booleanParam.Length > 0)
        {
            anim.SetBool(booleanParam, booleanValue);
        }

        if (floatParam.Length > 0)
        {
            anim.SetFloat(floatParam, floatValue.Value);
        }

        if (intParam.Length > 0)
        {
            // intValue is a float truncated by the cast, so 2.9 sets 2 and -1.5 sets -1.
            anim.SetInt(intParam, (int)intValue);
        }
    }
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
