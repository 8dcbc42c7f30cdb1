/*
 * Behavior tree action that sets hasStartAttack on the object's EnemyView each time it starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class CallUpdateHasTargetAction : Action
{
	private EnemyView view;

	public override void OnAwake()
	{
        base.OnAwake();

		view = GetComponent<EnemyView>();
	}
	public override void OnStart()
	{
        base.OnStart();

		view.hasStartAttack = true;
	}
}
