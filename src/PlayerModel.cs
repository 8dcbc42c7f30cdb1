/*
 * Player model holding combat, experience and stamina stats as observable properties. The
 * constructor takes the prefab from the master record and keeps the user info fetched from
 * UserInfoService. The Hp and Stamina setters also write their value into that user info, so it
 * follows the live values, while the other stats live only here. Setters other than those of the
 * default values and UserData notify subscribers under their property name. Alive is computed from
 * Hp, and its setter only raises the notification.
 */
using System;

[Serializable]
public class PlayerModel : ObjectModel<MasterPlayer>
{
    private float hp;
    private float hpMax;

    private int exp;
    private int expNeed;

    private string level;

    private float stamina;
    private float staminaMax;

    private float staminaRegen;
    private float staminaRegenDelay;

    private float atk;
    private float def;


    private int hpMaxDefault;
    private float staminaMaxDefault;
    private float atkDefault;
    private float defDefault;
    private bool playerFreeze = false;
    private UserInfo userData;

    public int Atk1;
    public int Atk2;
    public int Atk3;

    /// <summary>
    /// Main and Sub start as empty weapon models rather than null.
    /// </summary>
    public WeaponModel Main = new WeaponModel();
    public WeaponModel Sub = new WeaponModel();


    public PlayerModel(MasterPlayer masterPlayer) : base(masterPlayer)
    {
        Prefab = masterPlayer.Prefab;

        // The Hp and Stamina setters dereference this user info, so it must be present before
        // either is assigned, including from PlayerFactory.SetUserInfo.
        userData = GM.Service<UserInfoService>().GetUserInfo();
    }

    public UserInfo UserData
    {
        get
        {
            return userData;
        }
    }


    public float HpMax
    {
        get
        {
            return hpMax;
        }
        set
        {
            hpMax = value;
            Notify();
        }
    }

    public float Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
            userData.HP = value;
            Notify();
        }
    }

    public int Exp
    {
        get
        {
            return exp;
        }
        set
        {
            exp = value;
            Notify();
        }
    }

    public int ExpNeed
    {
        get
        {
            return expNeed;
        }
        set
        {
            expNeed = value;
            Notify();
        }
    }

    public string Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            Notify();
        }
    }

    //공격력
    public float Atk
    {
        get
        {
            return atk;
        }
        set
        {
            atk = value;
            Notify();
        }
    }

    //방어력
    public float Def
    {
        get
        {
            return def;
        }
        set
        {
            def = value;
            Notify();
        }
    }

    //스테미나 현재
    public float Stamina
    {
        get
        {
            return stamina;
        }
        set
        {
            stamina = value;
            userData.Stamina = value;
            Notify();
        }
    }

    //스테미나 최대
    public float StaminaMax
    {
        get
        {
            return staminaMax;
        }
        set
        {
            staminaMax = value;
            Notify();
        }
    }

    //스테미나 회복 단위
    public float StaminaRegen
    {
        get
        {
            return staminaRegen;
        }
        set
        {
            staminaRegen = value;
            Notify();
        }
    }

    //스테미나 회복 대기 시간
    public float StaminaRegenDelay
    {
        get
        {
            return staminaRegenDelay;
        }
        set
        {
            staminaRegenDelay = value;
            Notify();
        }
    }
    public bool Alive
    {
        get
        {
            // Alive turns false at zero or below; for example, Hp 0.5 still counts as alive.
            return Hp > 0;
        }
        set
        {
            // Assigning Alive stores nothing. It only pushes an Alive notification, because the Hp
            // setter notifies "Hp" alone and Alive subscribers would otherwise not hear of a
            // death.
            Notify();
        }
    }

    public bool PlayerFreeze
    {
        get
        {
            return playerFreeze;
        }
        set
        {
            playerFreeze = value;
            Notify();
        }
    }
    public int HpMaxDefault
    {
        get
        {
            return hpMaxDefault;
        }
        set
        {
            // The default setters never call Notify, so a subscription to a default value runs
            // only on its initial call.
            hpMaxDefault = value;
        }
    }
    public float StaminaMaxDefault
    {
        get
        {
            return staminaMaxDefault;
        }
        set
        {
            staminaMaxDefault = value;
        }
    }
    public float AtkDefault
    {
        get
        {
            return atkDefault;
        }
        set
        {
            atkDefault = value;
        }
    }
    public float DefDefault
    {
        get
        {
            return defDefault;
        }
        set
        {
            defDefault = value;
        }
    }

}
