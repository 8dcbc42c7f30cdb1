
/// <summary>
/// Fills ObjectView from its own BaseObjectView in Awake if unset. Unless bNotUseAtkEvent is set,
/// AtkEvent fetches attack data by id and has GM.Combat instance it.
/// </summary>
public class CharacterViewComponent : BaseViewComponent
{
    public bool bNotUseAtkEvent;

    void Awake()
    {
        if (this.ObjectView == null)
        {
            this.ObjectView = GetComponent<BaseObjectView>();
        }
    }
    public void AtkEvent(string atkId)
    {
        if (bNotUseAtkEvent)
        {
            return;
        }

        MasterAttackData data = GM.Service<FieldService>().GetAttackDataById(atkId);

        GM.Combat.InstanceAttack(data, this.ObjectView);
    }
}
