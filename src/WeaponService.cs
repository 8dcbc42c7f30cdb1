/*
 * Reads weapon master data (weapons, level rows and material requirements) and the player's owned
 * weapons through CRUD objects that Init obtains from CrudFactory; the constructor calls Init. An
 * owned weapon is a UserWeapon row keyed by the weapon id, and a newly added one starts at level 1
 * with zero EXP. UpWeaponExp adds the weapon's per-kill EXP, capped at the EXP_Require of the next
 * level's row, and GetAllWeaponOwner maps each owned weapon to a level row.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponService 
{
    private IMasterCrud<MasterWeapon> weaponCrud;
    private IMasterCrud<MasterWeaponRequire> weaponRequireCrud;
    private IMasterCrud<MasterWeaponLevel> weaponLevelCrud;
    private IUserCrud<UserWeapon> userWeaponCrud;

    public WeaponService()
    {
        Init();
    }

    public void Init()
    {
        weaponCrud = CrudFactory.GetMasterCrud<MasterWeapon>();
        weaponRequireCrud = CrudFactory.GetMasterCrud<MasterWeaponRequire>();
        weaponLevelCrud = CrudFactory.GetMasterCrud<MasterWeaponLevel>();
        userWeaponCrud = CrudFactory.GetUserCrud<UserWeapon>();
    }

    public MasterWeapon GetMasterWeapon(string id)
    {
        return weaponCrud.Find(id);
    }

    public List<MasterWeapon> GetAllWeapon()
    {
        return weaponCrud.GetListAll();
    }

    /// <summary>
    /// Looks up a MasterWeaponRequire row by its own id, unlike the two-argument overload, which
    /// searches level rows.
    /// </summary>
    public MasterWeaponRequire GetWeaponLevelByWeaponID(string id)
    {
        return weaponRequireCrud.Find(id);
    }


    public MasterWeaponLevel GetWeaponLevelByWeaponID(string id, int level)
    {
        // Linear scan over every level row. Any exception in a row's test or lookup, such as a
        // null WP_Id, is swallowed and the scan continues. Example: id "w1" with level 2 returns
        // the first row whose WP_Id is "w1" and Level is 2, fetched again by its own Id.
        List<MasterWeaponLevel> lstWeaponLevel = weaponLevelCrud.GetListAll();
        foreach (MasterWeaponLevel w in lstWeaponLevel)
        {
            try
            {
                if (w.WP_Id.Equals(id) && w.Level == level)
                    return weaponLevelCrud.Find(w.Id);
            }
            catch
            {
            }
        }
        // Reached when no row matches both the weapon id and the level.
        return null;
    }

    public MasterWeaponLevel GetWeaponLevelById(string id)
    {
        return weaponLevelCrud.Find(id);
    }

    public List<MasterWeaponLevel> GetAllWeaponLevel()
    {
        return weaponLevelCrud.GetListAll();
    }

    public void InitData()
    {
    }

    public UserWeapon GetUserWeapon(string id)
    {
        // FindOne only decides whether InitData runs first; the weapon returned comes from Find by
        // id.
        UserWeapon uw = userWeaponCrud.FindOne();
        if(uw == null)
        {
            InitData();
        }
        return userWeaponCrud.Find(id);
    }

    public void AddUserWeapon(string id)
    {
        UserWeapon uw = new UserWeapon()
        {
            Id = id,
            Level = 1,
            EXP_Current = 0
        };
        // Achievement checking runs before the new record is saved.
        GM.SteamFeatureManager.checkWeaponAchievement(id);
        userWeaponCrud.InsertOrUpdate(uw);
    }

    public void SaveUserWeapon(UserWeapon userWeapon)
    {
        // Levels above 4 are logged as errors and not saved, so 4 is the highest level this method
        // stores; UpWeaponExp also stops at 4.
        if (userWeapon.Level > 4)
        {
            //max lv
            Logger.LogError("Dev: weapon level not found!");
            return;
        }
        userWeaponCrud.InsertOrUpdate(userWeapon);
    }



    /// <summary>
    /// Adds one kill's experience to the weapon. Weapons at level 4 gain nothing, and so does a kill
    /// made before any weapon was used (no weapon id) or with a weapon the player does not own.
    /// </summary>
    public void UpWeaponExp(string id)
    {
        UserWeapon uw = GetUserWeapon(id);
        if (uw == null || uw.Level == 4)
            return;

        MasterWeapon mw = GetMasterWeapon(uw.Id);
        // The cap comes from the next level's row: with EXP_Current 90, ExpPerKill 20 and
        // EXP_Require 100, the result is 100, not 110. The weapon's level is not raised here.
        MasterWeaponLevel mwl = GetWeaponLevelByWeaponID(uw.Id, uw.Level+1);

        if( uw.EXP_Current + mw.ExpPerKill > mwl.EXP_Require)
        {
            uw.EXP_Current = mwl.EXP_Require;
        }else
        {
            uw.EXP_Current += mw.ExpPerKill;
        }

        userWeaponCrud.InsertOrUpdate(uw);
    }

    public List<UserWeapon> GetAllUserWeapon()
    {
        return userWeaponCrud.GetListAll();
    }

    public List<MasterWeaponLevel> GetAllWeaponOwner()
    {
        List<MasterWeaponLevel> lst = new List<MasterWeaponLevel>();
        List<UserWeapon> lstu = GetAllUserWeapon();
        List<MasterWeaponLevel> lstw = GetAllWeaponLevel();

        foreach(UserWeapon uw in lstu)
        {
            // Takes the first level row in list order for the weapon, regardless of the owned
            // level; when there is none, List.Find yields null and that null is added.
            MasterWeaponLevel mwl = lstw.Find(w => { return w.WP_Id == uw.Id; });
            lst.Add(mwl);
        }

        return lst;
    }

    public void DeleteWeaponList()
    {
        userWeaponCrud.ClearCache();
    }



}
