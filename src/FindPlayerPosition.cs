/*
 * Polls the player's position into a shared vector at most once per sensitive seconds of scaled
 * time.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class FindPlayerPosition : Action
{
    public SharedFloat sensitive;
    public SharedVector3 lastPlayerPosition;

    /// <summary>
    /// The timer starts at 0, so the first tick reads the position at once.
    /// </summary>
    private float timer;

    public override TaskStatus OnUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else
        {
            timer = sensitive.Value;
            // With no player view, the old position is kept and the timer still resets.
            if (GM.Player.PlayerView)
            {
                lastPlayerPosition.Value = GM.Player.PlayerView.transform.position;
            }
        }
        return TaskStatus.Success;
    }
}
