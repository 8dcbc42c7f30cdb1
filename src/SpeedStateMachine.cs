/*
 * Animator state behaviour that controls a state's playback through the SpeedUp float. On entry it
 * fetches, once, a speed curve named by animation from the PlayerView when character is cp_9999,
 * or otherwise from the EnemyView. Each update samples the curve at the state's normalized time,
 * and on exit SpeedUp is reset to 1. Without a curve, SpeedUp stays at 1.
 */
using System;
using UnityEngine;


public class SpeedStateMachine : StateMachineBehaviour
{
    public string character = string.Empty;
    public string animation = string.Empty;
    [NonSerialized]
    public AnimationCurve speedCurve;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // The curve is fetched only while it is null, then kept; it is NonSerialized, so it isn't
        // saved with the asset.
        if (!string.IsNullOrEmpty(character) && !string.IsNullOrEmpty(animation) && speedCurve == null)
        {
            if (character == "cp_9999")
            {
                PlayerView view = animator.GetComponent<PlayerView>();
                speedCurve = view.GetAnimCurve(animation);
            }
            else
            {
                EnemyView view = animator.GetComponent<EnemyView> ();
				speedCurve = view.GetAnimCurve (animation);
			}
		}
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate (animator, stateInfo, layerIndex);

        float speed = 1f;
        if (speedCurve != null) {
            // On a looping state normalizedTime keeps rising past 1, so the curve is sampled
            // beyond 1 there.
            speed = speedCurve.Evaluate(stateInfo.normalizedTime);
        }

        animator.SetFloat("SpeedUp", speed);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        base.OnStateExit(animator, stateInfo, layerIndex);
        animator.SetFloat("SpeedUp", 1f);
    }
}
