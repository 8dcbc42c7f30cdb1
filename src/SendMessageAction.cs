/*
 * Behavior tree action that sends the named message to its own GameObject once when the task
 * starts and then succeeds on every update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class SendMessageAction : Action
{
    public string actionName = string.Empty;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void OnStart()
    {
        base.OnStart();

        if (!string.IsNullOrEmpty(actionName))
        {
            // DontRequireReceiver means that when no component has a method of this name, nothing
            // happens and no error is logged.
            gameObject.SendMessage(actionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
