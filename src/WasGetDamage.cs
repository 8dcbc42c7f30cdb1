/*
 * Behavior-tree condition that succeeds only on updates where the enemy's HP fell since the
 * previous update.
 */
using BehaviorDesigner.Runtime.Tasks;

public class WasGetDamage : Conditional
{
    private EnemyView view;
    private float lastestHPCache;

    public override void OnAwake()
    {
        base.OnAwake();
        view = GetComponent<EnemyView>();
    }

    public override TaskStatus OnUpdate()
    {
        // The cache starts at 0, so the first update fails for non-negative HP.
        if (view.Model.Hp < lastestHPCache)
        {
            lastestHPCache = view.Model.Hp;
            return TaskStatus.Success;
        }

        lastestHPCache = view.Model.Hp;
        return TaskStatus.Failure;
    }
}
