/*
 * Animator state behaviour that, when its state is entered, sends the configured action to the
 * PlayerView or EnemyView on the animator's object, chosen by characterType; any other character
 * type does nothing.
 */
using System;
using UnityEngine;

public class ActionStateMachine : StateMachineBehaviour {

    public CharacterType characterType;
    public CharacterAction characterAction;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {


        if (characterType == CharacterType.PLAYER) {
            PlayerView _PlayerView = animator.GetComponent<PlayerView>();
            _PlayerView.Action(characterAction);
        }

		if (characterType == CharacterType.ENEMY)
		{
			EnemyView _EnemyView = animator.GetComponent<EnemyView>();
			_EnemyView.Action(characterAction);
		}

    }
}
