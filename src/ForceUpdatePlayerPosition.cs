/*
 * Copies the player's position into lastPlayerPosition, then waits sensitive seconds of scaled
 * time before copying again.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class ForceUpdatePlayerPosition : Action
{
    public SharedFloat sensitive;
    public SharedVector3 lastPlayerPosition;

    private float timer;

    public override TaskStatus OnUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            // The wait restarts here even when no player view exists to read.
            timer = sensitive.Value;
            if (GM.Player.PlayerView)
            {
                lastPlayerPosition.Value = GM.Player.PlayerView.transform.position;
            }
        }
        return TaskStatus.Success;
    }
}
