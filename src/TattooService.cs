/*
 * Combines read-only master tables (inks, tattoo points per level, attributes, buffs) with
 * per-user records (owned inks and opened attributes) to answer tattoo queries and apply changes.
 * The constructor first fetches every store through CrudFactory, then seeds default attributes if
 * the user has none. An owned ink's InkStatus flag and an attribute's InkId are kept in step:
 * setting, swapping or removing an ink updates both. Points left are the current level's total
 * minus the PointRequire of every opened attribute. GetBuff adds the values of slotted inks to the
 * buffs listed by every opened attribute.
 */
using System.Collections.Generic;

public class TattooService 
 {
    /// <summary>
    /// All six stores stay null until Init assigns them, so every other method depends on the
    /// constructor having run Init first.
    /// </summary>
    IMasterCrud<MasterInk> masterInkCrud;
    IMasterCrud<MasterTattooPoint> masterTattooPointCrud;
    IMasterCrud<MasterTattooAttribute> masterTattooAttributeCrud;
    IMasterCrud<MasterTattooBuff> masterTattooBuff;
    IUserCrud<UserInk> userInkCrud;
    IUserCrud<UserTattooAttribute> userTattooAttributeCrud;

    public TattooService()
    {
        // Init must run before the seeding below, because the seeding reads and writes through the
        // stores that Init assigns.
        Init();
        InitTattooAtrributeDefault();
    }

    public void Init()
    {
        masterInkCrud = CrudFactory.GetMasterCrud<MasterInk>();
        masterTattooPointCrud = CrudFactory.GetMasterCrud<MasterTattooPoint>();
        masterTattooAttributeCrud = CrudFactory.GetMasterCrud<MasterTattooAttribute>();
        masterTattooBuff = CrudFactory.GetMasterCrud<MasterTattooBuff>();

        userInkCrud = CrudFactory.GetUserCrud<UserInk>();
        userTattooAttributeCrud = CrudFactory.GetUserCrud<UserTattooAttribute>();
    }
    #region Mực
    public MasterInk GetMasterInk(string id)
    {
        return masterInkCrud.Find(id);
    }

    public List<MasterInk> GetAllMasterInk()
    {
        return masterInkCrud.GetListAll();
    }
    public UserInk GetUserInk(string id)
    {
        UserInk data = userInkCrud.Find(id);

        return data;
    }

    public List<UserInk> GetAllUserInk()
    {
        return userInkCrud.GetListAll();
    }

    /// <summary>
    /// InkStatus true marks an ink as currently placed in an attribute slot, and GetBuff counts
    /// only inks flagged this way.
    /// </summary>
    public void ChangeInkStatus(string id, bool status)
    {
        UserInk data = userInkCrud.Find(id);
        data.InkStatus = status;
        userInkCrud.InsertOrUpdate(data);
    }

    public void BuyInk(string id)
    {
        // Writes a fresh record with status false, so buying an id that is already owned replaces
        // its record and clears its status.
        UserInk data = new UserInk { Id = id, InkStatus = false };
        userInkCrud.InsertOrUpdate(data);
    }

    public void CheatInk()
    {
        // Grants every ink defined in the master table, each one unslotted.
        List<MasterInk> listMaster = GetAllMasterInk();
        foreach (var item in listMaster)
        {
            UserInk data = new UserInk { Id = item.Id , InkStatus = false };
            userInkCrud.InsertOrUpdate(data);
        }
    }
    #endregion

    #region Hình xăm

    /// <summary>
    /// Adds up PointRequire over all opened attributes, including defaults, and skips ids that have
    /// no master row. Example: opened attributes requiring 3 and 5 points give 8.
    /// </summary>
    public int GetTotalPointUsed()
    {
        int pointUsed = 0;
        List<UserTattooAttribute> arrAtr = userTattooAttributeCrud.GetListAll<UserTattooAttribute>();
        foreach (UserTattooAttribute atr in arrAtr)
        {
            MasterTattooAttribute masterAtr = masterTattooAttributeCrud.Find(atr.Id);
            if (masterAtr != null)
            {
                pointUsed += masterAtr.PointRequire;
            }
        }
        return pointUsed;
    }

    public int GetTattooPointWithLevelCurernt() {
        int totalTattooPoint = 0;

        // The level string is the key into the point table, and a level with no row yields 0 total
        // points.
        string level = GM.Service<UserInfoService>().GetUserInfo().Level;
        MasterTattooPoint data = masterTattooPointCrud.Find(level);
        if (data != null)
        {
            totalTattooPoint = data.TotalPoint;
        }

        return totalTattooPoint;
    }

    public int GetTattooPointRemain() {
        // Nothing clamps the result: with a level total of 10 and 12 points used it returns -2.
        return GetTattooPointWithLevelCurernt() - GetTotalPointUsed();
    }

    public bool HasInkSlot(string id) {
        MasterTattooAttribute data = masterTattooAttributeCrud.Find(id);
        return data.IsInkSlot;
    }

    public bool HasSetInkToSlot(string id)
    {
        UserTattooAttribute atrUser = userTattooAttributeCrud.Find(id);
        // An empty InkId means the slot is free, since opening an attribute and removing an ink
        // both reset it to string.Empty.
        return atrUser.InkId != string.Empty;
    }

    public string GetIdInkInSlot(string id)
    {
        UserTattooAttribute atrUser = userTattooAttributeCrud.Find(id);
        return atrUser.InkId;
    }
    #endregion

    #region Hình xăm đặc biệt
    /// <summary>
    /// Mặc định full hình xăm tại status = 1
    /// </summary>
    void InitTattooAtrributeDefault() {
        // Seeding happens only while the user store holds no rows, so later constructions leave
        // existing data untouched.
        var row = userTattooAttributeCrud.FindOne();
        if (row == null)
        {
            List<MasterTattooAttribute> arr = masterTattooAttributeCrud.GetListAll();

            foreach (MasterTattooAttribute masterAtr in arr)
            {
                if (masterAtr.Status == 1)
                {
                    // IsDefault true makes CloseAtrribute return early for these rows, so neither
                    // reset can remove them.
                    UserTattooAttribute dataUser = new UserTattooAttribute { Id = masterAtr.Id, IsDefault = true };
                    userTattooAttributeCrud.InsertOrUpdate(dataUser);
                }

            }
        }
    }

    // GetMasterTattooAttribute
    public MasterTattooAttribute GetMasterTattooAttribute(string id)
    {
        return masterTattooAttributeCrud.Find(id);
    }

    // GetAllMasterTattooAttribute
    public List<MasterTattooAttribute> GetAllMasterTattooAttribute()
    {
        return masterTattooAttributeCrud.GetListAll();
    }

    
    public UserTattooAttribute GetUserTattooAttribute(string id)
    {
        UserTattooAttribute data = userTattooAttributeCrud.Find(id);
        return data;
    }


    public List<UserTattooAttribute> GetAllUserTattooAttribute()
    {
        return userTattooAttributeCrud.GetListAll();
    }

    public void OpenAttribute(string id) {
        // The slot starts empty; this overwrites any existing record that has the same id.
        UserTattooAttribute data = new UserTattooAttribute { Id = id, IsDefault = false, InkId = string.Empty };
        userTattooAttributeCrud.InsertOrUpdate(data);
    }

    public void CloseAtrribute(string id)
    {
        UserTattooAttribute data = userTattooAttributeCrud.Find(id);
        // Default attributes are never closed.
        if (data.IsDefault) return;

        // The ink is released first so that its status returns to false before the attribute
        // record disappears.
        if (data.InkId != string.Empty)
        {
            RemoveInkFromAtrribute(data);
        }
        userTattooAttributeCrud.Delete(id);
    }

    public void ResetAttributeTree(int treeId)
    {
        List<UserTattooAttribute> arr = userTattooAttributeCrud.GetListAll();

        foreach(UserTattooAttribute atr in arr)
        {
            // Each opened record's tree is looked up in the master table, and every record in the
            // given tree is closed, with its ink released.
            if (GetMasterTattooAttribute(atr.Id).AttributeTree == treeId)
            {
                CloseAtrribute(atr.Id);
            }
        }
    }

    public void ResetAllAttribute()
    {
        // Default attributes survive this reset because CloseAtrribute returns before deleting
        // them.
        List<UserTattooAttribute> arr = userTattooAttributeCrud.GetListAll();

        foreach (UserTattooAttribute atr in arr)
        {
                CloseAtrribute(atr.Id);
        }
    }

    /// <summary>
    /// Lắp mực vào thuộc tính, nếu thuộc tính đã có mực -> đổi mực
    /// </summary>
    /// <param name="atbId"></param>
    /// <param name="inkId"></param>
    public void SetInkToAttribute(string atbId, string inkId) {
        // Example: if the attribute holds ink A and ink B is set, A's status becomes false, the
        // attribute is saved with B, then B's status becomes true. Setting the same ink again
        // flips it to false and then back to true.
        UserTattooAttribute atrUser = userTattooAttributeCrud.Find(atbId);
        if (atrUser.InkId == string.Empty)
        {
            atrUser.InkId = inkId;
        }
        else 
        {
            ChangeInkStatus(atrUser.InkId, false);
            atrUser.InkId = inkId;
        }
        userTattooAttributeCrud.InsertOrUpdate(atrUser);
        ChangeInkStatus(inkId, true);
    }
    /// <summary>
    /// bỏ mực, trả về trạng thái mực
    /// </summary>
    public void RemoveInkFromAtrribute(string atbId)
    {
        UserTattooAttribute data = userTattooAttributeCrud.Find(atbId);
        // Does nothing for an attribute that is not opened or has no ink.
        if (data != null && data.InkId != string.Empty)
        {
            ChangeInkStatus(data.InkId, false);
            data.InkId = string.Empty;
            userTattooAttributeCrud.InsertOrUpdate(data);
        }
    }

    /// <summary>
    /// Used by CloseAtrribute with the record it has already loaded, so no second lookup is made.
    /// </summary>
    void RemoveInkFromAtrribute(UserTattooAttribute userAtb)
    {
        if (userAtb.InkId != string.Empty)
        {
            ChangeInkStatus(userAtb.InkId, false);
            userAtb.InkId = string.Empty;
            userTattooAttributeCrud.InsertOrUpdate(userAtb);
        }
    }

    /// <summary>
    /// Kiểm trả xem thuộc tính có yêu cầu thuộc tính đi trước
    /// </summary>
    /// <param name="data"></param>
    /// <returns> true nếu thuộc tính trước đó đã được mở, hoặc nếu không có thuộc tính trước, false ngược lại  </returns>
    public bool IsOpenedAttributeBefore(MasterTattooAttribute data)
    {
        if (string.IsNullOrEmpty(data.AttributeBefore))
        {
            return true;
        }
        else
        {
            // A prerequisite counts as opened as soon as its user record exists; it does not need
            // an ink in its slot.
            if (userTattooAttributeCrud.Find(data.AttributeBefore) != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tính tổng buff trên tất cả mực + thuộc tính đã lắp mực
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetBuff(TattooType type)
    {
        // Adds up two sources: inks currently slotted whose type matches, and buffs attached to
        // opened attributes.
        int buff = 0;

        var arrInk = userInkCrud.GetListAll();
        foreach (var item in arrInk)
        {
            if (item.InkStatus == true)
            {
                MasterInk masterInk = GetMasterInk(item.Id);
                if (masterInk.Type == type)
                {
                    buff += masterInk.BuffValue;
                }
            }
        }

        List<UserTattooAttribute> arrAtb = userTattooAttributeCrud.GetListAll();
        foreach (var atrUser in arrAtb)
        {
            MasterTattooAttribute atrMaster = GetMasterTattooAttribute(atrUser.Id);
            // Every buff listed by an opened attribute counts when its type matches, whether or
            // not the attribute has ink. Example: an attribute listing buffs worth 5 and 3 of this
            // type adds 8.
            foreach (var idAtrBuff in atrMaster.BuffId)
            {
                MasterTattooBuff masBuff = masterTattooBuff.Find(idAtrBuff);

                if (masBuff.Type == type)
                {

                    buff += masBuff.BuffValue;
                }
            }
           
        }

        return buff;
    }

    public int GetBuff(PlayerStatus _type)
    {
        // Converts by name, so Enum.Parse throws ArgumentException if TattooType has no member
        // with the same name. The summing that follows matches the TattooType overload.
        TattooType type = (TattooType)System.Enum.Parse(typeof(TattooType), _type.ToString());
        int buff = 0;

        var arrInk = userInkCrud.GetListAll();
        foreach (var item in arrInk)
        {
            if (item.InkStatus == true)
            {
                MasterInk masterInk = GetMasterInk(item.Id);
                if (masterInk.Type == type)
                {
                    buff += masterInk.BuffValue;
                }
            }
        }

        List<UserTattooAttribute> arrAtb = userTattooAttributeCrud.GetListAll();
        foreach (var atrUser in arrAtb)
        {
            MasterTattooAttribute atrMaster = GetMasterTattooAttribute(atrUser.Id);
            foreach (var idAtrBuff in atrMaster.BuffId)
            {
                MasterTattooBuff masBuff = masterTattooBuff.Find(idAtrBuff);

                if (masBuff.Type == type)
                {

                    buff += masBuff.BuffValue;
                }
            }

        }
        return buff;
    }

    public MasterTattooBuff GetTattooBuffValue(string id)
    {
       return masterTattooBuff.Find(id);
    }

    #endregion
}
