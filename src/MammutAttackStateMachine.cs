using UnityEngine;

/// <summary>
/// Starts the charge whenever the animator enters this state. The animator's object must carry a
/// MammutAttackComponent.
/// </summary>
public class MammutAttackStateMachine : StateMachineBehaviour {
	
	 // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		MammutAttackComponent mammutAttack = animator.GetComponent<MammutAttackComponent>();
		mammutAttack.MammutAttack();
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}
}
