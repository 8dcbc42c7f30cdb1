/*
 * Lets the robot change form once its Hp falls below 100 and it has not already changed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class IsRobotCanChange : Conditional
{
    private NPCRobot npcRobot;
    private EnemyView  view;
    public override void OnAwake()
    {
        base.OnAwake();
        npcRobot = GetComponent<NPCRobot>();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        int health = view.Model.Hp;
        // Once bChanged is set, this fails no matter what the health is.
        if (health< 100 && !npcRobot.bChanged)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
