using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;

#if LOGGER
using ME;
#endif

public class StareAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    public SharedVector3 target;

    public SharedFloat stareTime;
    public float initStareTime;
    public SharedFloat stareTimeMax;

    EnemyView view;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
        if (stareTimeMax.Value == 0)
        {
            stareTime.Value = initStareTime;
        }
        else
        {
            stareTime.Value = stareTimeMax.Value;
        }

    }

    public override TaskStatus OnUpdate()
    {
		if (stareTime.Value > 0) 
		{
            if (stareTime.Value == stareTimeMax.Value)
            {
                view.StopMove();
            }
            
			stareTime.Value -= Time.deltaTime * GM.TimeManager.TIMESCALE;
		}
        return TaskStatus.Running;
    }
}
