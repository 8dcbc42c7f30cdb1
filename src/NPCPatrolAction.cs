using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;

#if LOGGER
using ME;
#endif

public class NPCPatrolAction : BehaviorDesigner.Runtime.Tasks.Action 
{
    public float restRate = 0f;
    public float restTime = 0f;

    private bool resting = false;
    private bool isInIdleAction = false;
    private float timeMove = 0f;
    private float remainRestTime = 0f;
    private float rotateTime = 0.25f;
    private Vector3? currentTargetPosition = null;

    private NpcView view;
    private Vector3 initPos;
    private AnimationViewComponent anim;
    private TransformViewComponent tran;

    public override void OnAwake()
    {
        base.OnAwake();
        view = this.GetComponent<NpcView>();
        initPos = transform.position;
        anim = view.GetComponent<AnimationViewComponent>();
        tran = view.GetComponent<TransformViewComponent>();

    }

    public override void OnStart()
    {
        base.OnStart();
        if (currentTargetPosition == null)
        {
            NextPosition();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (resting)
        {
            remainRestTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            if (!isInIdleAction)
            {
                LeanTween.value(view.gameObject, 0.2f, 0f, 0.25f).setOnUpdate((t) => anim.SetFloat(AnimatorParameter.SPEED, t));
                tran.StopMove();
                isInIdleAction = true;
            }

            if (remainRestTime < 0f)
            {
                resting = false;
                isInIdleAction = false;
                NextPosition();
            }
        }
        else
        {
            timeMove -= Time.deltaTime * GM.TimeManager.TIMESCALE;
            if (timeMove <= 0f)
            {
                resting = true;
                remainRestTime = UnityEngine.Random.Range(1f, 2.5f);
                isInIdleAction = false;
            }
            else
            {
                if (rotateTime > 0f)
                {
                    rotateTime -= Time.deltaTime * GM.TimeManager.TIMESCALE;

                    view.transform.rotation = Quaternion.Slerp(view.transform.rotation,
                    Quaternion.LookRotation(currentTargetPosition.Value - view.transform.position),
                    0.25f);
                }
                            
            }
        }
        return TaskStatus.Running;
    }

    private void NextPosition()
    {
        resting = false;
        isInIdleAction = false;
        currentTargetPosition = view.GetPatrolPosition(initPos);
        rotateTime = 0.25f;

        Vector3 pos = view.transform.position;
        float distance = 0f;
        Vector3 distanceVt = currentTargetPosition.Value - pos;
        distance = distanceVt.magnitude;
        timeMove = distance / AnimSpeedParameter.RUN;

        view.MoveTo(currentTargetPosition.Value);
    }
}
