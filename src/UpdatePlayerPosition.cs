/*
 * Behavior tree task that samples the player's position into lastPlayerPosition every sensitive
 * seconds of scaled time. The timer starts at zero, so the first tick samples at once. Nothing is
 * written while no player view exists.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class UpdatePlayerPosition : Action
{
    public SharedFloat sensitive;
    public SharedVector3 lastPlayerPosition;

    float timer = 0;

    public override TaskStatus OnUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime* GM.TimeManager.TIMESCALE;
        }
        else
        {
            timer = sensitive.Value;

            if (GM.Player.PlayerView)
            {
                lastPlayerPosition.Value = GM.Player.PlayerView.transform.position;
            }
        }
        return TaskStatus.Success;
    }
}
