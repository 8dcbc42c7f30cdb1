using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;

#if LOGGER
using ME;
#endif

public class NPCIdleAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    private NpcView view;
    private AnimationViewComponent anim;
    private TransformViewComponent tran;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<NpcView>();
        anim = view.GetComponent<AnimationViewComponent>();
        tran = view.GetComponent<TransformViewComponent>();
    }

    public override void OnStart()
    {
        base.OnStart();

        var curSpeed = anim.GetFloat(AnimatorParameter.SPEED);
        if (curSpeed == 0.2f || curSpeed == 1f)
        {
            tran.StopMove();
            LeanTween.value(view.gameObject,curSpeed, 0f, 0.25f).setOnUpdate((t) => anim.SetFloat(AnimatorParameter.SPEED, t));
        }
    }


}
