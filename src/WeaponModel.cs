using System;

[Serializable]
public class WeaponModel
{
    public MasterWeapon Master;
    public SwordEnum SwordEnum;
    public string Prefab;
    // 显示隐藏
    public bool IsShow;
    // 普通攻击ID,从1开始
    public int AtkId;
    // 单双手武器显示
    public bool IsOneHand;
    public int Combat;
    public float Precent;

    /// <summary>
    /// Leaves every field at its default, so AtkId is 0 here, unlike the other constructor, which
    /// sets it to 1.
    /// </summary>
    public WeaponModel()
    {

    }
    public WeaponModel(MasterWeapon master)
    {
        Master = master;
        SwordEnum = master.SwordType;
        Prefab = master.Prefab;
        AtkId = 1;
        // Only SwordEnum.Sword counts as one-handed; any other sword type is two-handed.
        IsOneHand = master.SwordType == SwordEnum.Sword;
    }

    
}
