using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Debug = UnityEngine.Debug;

#if LOGGER
using ME;
#endif

public class CheckHPLostPercent : Conditional 
{
    public float HpPercentlostToCheck;

    public bool fixLostPercent = false;

    private EnemyView view;
    private int maxHP = 0;
    private float lastestHp = 0;

    public override void OnAwake()
    {
        view = GetComponent<EnemyView>();
        GetMaxHP();
    }

    public override TaskStatus OnUpdate()
    {
        GetMaxHP();

        if (lastestHp != view.Model.Hp)
        {
            float lostHp = -view.Model.Hp + lastestHp;
            float percentLost = lostHp / maxHP * 100f;

            if (percentLost > HpPercentlostToCheck)
            {
                lastestHp = view.Model.Hp;

                if (fixLostPercent)
                {
                    //remaining percent to next hp checkpoint
                    lastestHp += ((percentLost - HpPercentlostToCheck) / 100f * maxHP);
                }
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }

        return TaskStatus.Failure;
    }


    void GetMaxHP()
    {
        if (maxHP != 0)
            return;

        view = GetComponent<EnemyView>();
        if (view != null && view.Model != null)
        {
            maxHP = view.Model.Master.Hp;
            lastestHp = maxHP;
        }
    }

}
