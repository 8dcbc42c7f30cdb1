/*
 * Shared game enums for tutorials, tutorial steps, time-scale effects, user-data changes and
 * weapon kinds; only WeaponType sets its numbers explicitly.
 */
using UnityEngine;

public enum TutorialType
{
    Teleport,
    Gimmick,
    Item,
    StoreInkTattoo,
    StoreBlackSmithInn,
    ItemPage1,
    ItemPage2,
    BadStatus,
    ChangeWeapon,

    /// <summary>
    /// BasicControl follows ChangeWeapon, so its value is 9.
    /// </summary>
    BasicControl,
}

public enum TutTaskType
{
    SHOW_ONLY,
    CLICK_AT_POINT,
    MOVE_TO_POINT,
}

public enum TimeScaleType
{
    NONE,
    HIT,
    BOSS_DIED,
    SLOW_OTHERS_ONLY,
}

public enum UserDataChangeAction
{
    INSERT_OR_UPDATE,
    DELETE,
}

public enum WeaponType
{
    None = 0,
    Katana = 1,
    GreatSword = 2,
    Dagger = 3,
    TwinAxe = 4,
    ShieldSword = 5,
}
