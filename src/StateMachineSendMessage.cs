/*
 * Animator state behaviour that turns state entry, state exit and one chosen point in the state's
 * playback into SendMessage calls on the animator's GameObject. Each message is optional and is
 * skipped when its string is empty.
 */
using UnityEngine;

public class StateMachineSendMessage : StateMachineBehaviour {
    
    public string EnterStateMessage = string.Empty, ExitStateMessage = string.Empty;
    public string SpecialEventMessage = string.Empty;
    public float eventTime = 0f;
    bool activated;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Re-armed on each entry, so the special event fires at most once each time the state is
        // entered, even when the state loops.
        activated = false;
        if (!string.IsNullOrEmpty(EnterStateMessage))
        {
            animator.SendMessage(EnterStateMessage, SendMessageOptions.DontRequireReceiver);
        }       
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // An eventTime of 0 turns the special event off; normalizedTime counts loops, so 0.5 fires
        // halfway through the first pass and 1.2 fires partway into the second.
        if (!activated && eventTime > 0)
        {
            if(!string.IsNullOrEmpty(SpecialEventMessage) && stateInfo.normalizedTime >= eventTime)
            {
                animator.SendMessage(SpecialEventMessage, SendMessageOptions.DontRequireReceiver);
                activated = true;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!string.IsNullOrEmpty(ExitStateMessage))
        {
            animator.SendMessage(ExitStateMessage, SendMessageOptions.DontRequireReceiver);
        }
    }    
}
