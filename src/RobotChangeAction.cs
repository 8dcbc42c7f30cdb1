/*
 * Calls ChangeModel on the robot each time it updates, then reports success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class RobotChangeAction : Action
{
    private NPCRobot npcRobot;

    public override void OnAwake()
    {
        base.OnAwake();
        npcRobot = GetComponent<NPCRobot>();
    }

    public override TaskStatus OnUpdate()
    {
        // This runs on every update the task gets.
        npcRobot.ChangeModel();
        return TaskStatus.Success;
    }


}
