/*
 * Collects game-side pieces for a Unity project built on the ObreBex UI framework, the GM service
 * locator, Behavior Designer and UniRx. The map and zone dialogs write a target map (and for zones
 * a position) into the saved user info, set the skip-event flag and restart play through GM. The
 * stamp dialog pulls one view model per master stamp from ShopService and clones a template row
 * for each, while ShopInnService and UserStampDBService read and write the user stamp and inn
 * reward tables through CrudFactory. The rest are small components: an ellipse carousel for
 * weapons, highlight scaling, UV scrolling, a lerped anchor, an on-screen log tail, two
 * behaviour-tree tasks and timed bad status data.
 */
using UnityEngine;
using System.Collections;
using ObreBex;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UniRx;
using UniRx.Triggers;

#region 8360_jumpmap
/// <summary>
/// UI JumpMap
/// </summary>
public class UIJumpMap : UIManDialog
{
    //#region Public Variables
    public ListInputController lic;
    /// <summary>
    /// Bound list of map buttons; OnShow clears it before refilling, so entries never pile up
    /// across openings.
    /// </summary>
    public ObreBex.MVVM.ObservableList<MapButtonModel> lst = new ObreBex.MVVM.ObservableList<MapButtonModel>();
    //#endregion

    //#region UIManBehaviour
	public UIJumpMap()
	{

	}
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Clearing first matters because LoadMapList only appends.
        lst.Clear();
        LoadMapList();
        lic.Select();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();

        // The main menu handler may be absent; when present it gets focus back after this dialog
        // has fully hidden.
        if(ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.GetHandler<UIMainMenu>() != null)
        {
            ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.GetHandler<UIMainMenu>().ReSelect();
        }
    }
	//#endregion

    //#region Interface Methods

    public void LoadMap(MapButtonModel mmo)
    {
        // The chosen map id is written into the user info and persisted through UserInfoService
        // before SaveGame and Continue run, with IsSkipEvent set first so the resumed session
        // starts at that map with events skipped.
        UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();
        userInfo.LastMapId = mmo.MapName;
        GM.Service<UserInfoService>().SaveUserInfo(userInfo);

        GM.Storage.SaveGame(0);
        SystemSingleton<GM>.Instance.IsSkipEvent = true;
        SystemSingleton<GM>.Instance.Continue();
        HideMe();
    }

    public void LoadMapList()
    {
        // Several start points can share one MapId, so only the first start point of each map
        // yields a button, in the order GetAllStartPoint returns them.
        List<MasterSpawnPoint> slst =GM.Service<FieldService>().GetAllStartPoint();
        // Seen ids are kept as one space-separated string and tested with Contains, so the check
        // is a substring search: after "map_1100 " is stored, a second "map_1100" is skipped.
        string map = string.Empty;
        foreach (var m in slst)
        {
            MapButtonModel a = new MapButtonModel();
            a.MapName = m.MapId;
            if (!map.Contains(m.MapId))
            {
                lst.Add(a);
                map += m.MapId +" ";
            }
        }
    }
    //#endregion

}
#endregion

#region 8396_jump_zone
/// <summary>
/// Zone-jump dialog: shows a fixed list with the first entry selected and, on a pick, moves the
/// player to a hard-coded map and position.
/// </summary>
public class UIJumpZone : UIManDialog
{
    //#region Public Variables
    public FixedListInputController lic;
    //#endregion

    //#region UIManBehaviour
	public UIJumpZone()
	{

	}
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Refresh, then Deselect, then Select(0) so that each opening starts with the first entry
        // highlighted, whatever was selected last time.
        lic.Refresh(false);
        lic.Deselect(false);
        lic.Select(0);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();

        if (ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.GetHandler<UIMainMenu>() != null)
        {
            ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.GetHandler<UIMainMenu>().ReSelect();
        }
    }
    //#endregion

    //#region Interface Methods
    public void JumpZone(int zone)
    {
        string[] lstId =  {
    "SPP_0101"  // 対峙の広場 ---- dibag field 4
    ,"SPP_0105" // ガンマⅡ前戦場跡 --   map 8

    ,"SPP_0119" //bos b1 - townzone 
    ,"SPP_0113" //bos after b1 - town zone 
    ,"SPP_0117" //bos b2 - townzone
};

        // Positions and map ids are parallel arrays read with the same index; both hold nine
        // entries, so valid zones run from 1 to 9.
        Vector3[] lstPosition = {
            new Vector3(-94.0f, 0f, 93.55f), // 対峙の広場 dibag field 4
      new Vector3( -550f,0f,-565.28f ), // ガンマⅡ前戦場跡  map 8

    new Vector3(-189.5123f, 0.08318838f, 356.7654f), //bos b1 - townzone 
     new Vector3(60, 0f,301.08f), //bos after b1 - town zone     
    new Vector3(-317.0606f, 0f, -421f), //bos b2 - townzone      
     new Vector3(-182.6f, 0f, -241.91f), // map_3100
     new Vector3(-27.6f, 0f, -77f), // map_5101
            new Vector3(41.91298f, 0f,-8.0f ), //map_9010
            new Vector3(41.91298f, 0f,-75.0f ) //map_9012
        
        };

        string[] lstMapId = {
    "map_1100"      //対峙の広場
    ,"map_1100"     //ガンマⅡ前戦場跡

        ,"map_3100" //bos b1 - townzone 
        ,"map_9007" //bos after b1 - town zone 
        ,"map_5100" //bos b2 - townzone
        ,"map_3100"
        ,"map_5101"
            ,"map_9010"
            ,"map_9012"
};

        // Zone is 1-based: zone 3 becomes index 2, giving map_3100 at (-189.5, 0.08, 356.8). A
        // value of 0 or above 9 throws IndexOutOfRangeException before anything is saved.
        zone--;
        // The position is stored before the user info is fetched, modified and saved, and the game
        // is then started with Run and events skipped.
        GM.Service<UserInfoService>().SetLastPosition(lstPosition[zone]);
        UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();
        userInfo.LastMapId = lstMapId[zone];
        GM.Service<UserInfoService>().SaveUserInfo(userInfo);
        SystemSingleton<GM>.Instance.IsSkipEvent = true;
        SystemSingleton<GM>.Instance.Run();
        lic.Deselect(false);
        HideMe();
    }
    //#endregion

}
#endregion

#region UIStamp
/// <summary>
/// Master row holding the normal and VIP inn costs.
/// </summary>
public class MasterInnPrice : MasterModel
{
    public int Cost_Normal { get; set; }
    public int Cost_Vip { get; set; }
}


public class MasterStampData:MasterModel
{
    public string ImgSrc { get; set; }
}

public class PopupData
{
    public string title;
    public string message;
    public string buttonText;

    /// <summary>
    /// Callback for the popup's confirm button; it receives an object array.
    /// </summary>
    public System.Action<object[]> onOK;
}

/// <summary>
/// Bindable stamp row: each setter stores the value and raises OnPropertyChanged, so UIMan views
/// bound to these properties refresh at once.
/// </summary>
public class StampItemUIModel : ObreBex.MVVM.ObservableModel
{
    private string id;
    private string indexLatin;
    private int amount;
    private bool isOwned;

    [ObreBex.UIManProperty]
    public string ID
    {
        get { return id; }
        set { id = value; this.OnPropertyChanged(); }
    }

    [ObreBex.UIManProperty]
    public string IndexLatin
    {
        get { return indexLatin; }
        set { indexLatin = value; this.OnPropertyChanged(); }
    }

    [ObreBex.UIManProperty]
    public int Amount
    {
        get { return amount; }
        set { amount = value; this.OnPropertyChanged(); }
    }

    [ObreBex.UIManProperty]
    public bool IsOwned
    {
        get { return isOwned; }
        set { isOwned = value; this.OnPropertyChanged(); }
    }
}


public class UIStamp : UIManDialog
{
    #region Private Variables
    /// <summary>
    /// Receives every model loaded in OnShow.
    /// </summary>
    private List<StampItemUIModel> lstUserStamp = new List<StampItemUIModel>();
    #endregion

    #region Public Variables
    /// <summary>
    /// Set to typeof(UIStamp) on each show and exposed through CurrentScreen.
    /// </summary>
    System.Type currentScreen;

    public System.Type CurrentScreen
    {
        get { return currentScreen; }
        set { currentScreen = value; }
    }

    public UnityEngine.GameObject StampList;
    public UnityEngine.GameObject stampItem;
    #endregion

    //#region UIManBehaviour
    private float originY;


	public UIStamp()
	{

	}
    
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // The game is paused while the stamp dialog is open.
        SystemSingleton<GM>.Instance.PauseGame(true);
        currentScreen = typeof(UIStamp);
        List<StampItemUIModel> lstData = GM.Service<ShopService>().GetUserStampInfo();
        foreach (var d in lstData)
        {
            lstUserStamp.Add(d);
            CreateStampItemManual(d);
        }



        bool isFirstTime = true;
        // The optional first argument must be a bool; with no arguments the call counts as the
        // first time. The first time puts the list at x 0, any other time at x 1000, keeping y and
        // setting z to 0.
        if (args.Length > 0)
        {
            isFirstTime = (bool)args[0];
        }
        if (isFirstTime)
        {
            originY = StampList.transform.position.y;
            StampList.transform.position = new Vector3(0, originY);
        }
        else
        {
            originY = StampList.transform.position.y;
            StampList.transform.position = new Vector3(1000f, originY);
        }
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Clones are activated in CreateStampItemManual, so only active children of the template's
        // parent are destroyed; an inactive template stays to be cloned on the next show.
        foreach (Transform t in stampItem.transform.parent)
        {
            if (t.gameObject.activeSelf)
            {
                Destroy(t.gameObject);
            }
        }
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }
    //#endregion


    //#region Interface Methods
    public void ClickConfirm()
    {
        GM.UI.Back();
    }

    public void CreateStampItemManual(StampItemUIModel data)
    {
        // The clone is parented beside the template; SetParent keeps the world transform by
        // default, so the local scale is reset to one afterwards.
        GameObject spItem = GameObject.Instantiate(stampItem);
        spItem.transform.SetParent(stampItem.transform.parent);
        spItem.transform.localScale = Vector3.one;
        spItem.SetActive(true);
        UIStampItem uu = spItem.GetComponent<UIStampItem>();
        uu.DataInstance.ID = data.ID;
        uu.DataInstance.IsOwned = data.IsOwned;
        uu.DataInstance.Amount = data.Amount;
        // The displayed numeral is derived from the ID, not taken from the model, so a model's
        // IndexLatin is ignored.
        uu.DataInstance.IndexLatin = GetRegetLatin(data.ID);

    }

    string GetRegetLatin(string str)
    {
        // Maps "1" to "10" to Roman numerals, e.g. "4" gives "IV"; any other id, including "11",
        // gives the literal text "Null".
        switch (str)
        {
            case "1": return "I";
            case "2": return "II";
            case "3": return "III";
            case "4": return "IV";
            case "5": return "V";
            case "6": return "VI";
            case "7": return "VII";
            case "8": return "VIII";
            case "9": return "IX";
            case "10": return "X";

        }
        return "Null";
    }

    //#endregion


}

public class UIStampItem : UIManModule<StampItemUIModel>
{

}

/// <summary>
/// Service over the user stamp and inn reward tables and their master data; Init binds all five
/// CRUD objects and is called from the constructor.
/// </summary>
public class ShopInnService
{
    IUserCrud<UserStampDBModel> userStampCrud;
    IUserCrud<UserInnReward> userInnRewardCrud;
    IMasterCrud<MasterStampData> masterStampCrud;
    IMasterCrud<MasterInnReward> masterInnRewardCrud;
    IMasterCrud<MasterInnRewardData> masterInnRewardDataCrud;

    public ShopInnService()
    {
        Init();
    }

    public void Init()
    {
        userStampCrud = CrudFactory.GetUserCrud<UserStampDBModel>();
        masterStampCrud = CrudFactory.GetMasterCrud<MasterStampData>();
        masterInnRewardCrud = CrudFactory.GetMasterCrud<MasterInnReward>();
        masterInnRewardDataCrud = CrudFactory.GetMasterCrud<MasterInnRewardData>();
        userInnRewardCrud = CrudFactory.GetUserCrud<UserInnReward>();
    }

    /// <summary>
    /// Removes every stored user stamp row one id at a time.
    /// </summary>
    public void ResetUserStampData()
    {
        List<UserStampDBModel> lst = userStampCrud.GetListAll();
        foreach (var model in lst)
        {
            userStampCrud.Delete(model.Id);
        }
    }

    /// <summary>
    /// Returns the master reward entries for every stored user reward id, each looked up as a
    /// reward data id. Ids with no reward data add nothing.
    /// </summary>
    public List<MasterInnRewardData> GetLastestRewardItems()
    {
        // Reward ids already granted are stored as the ids of UserInnReward rows.
        List<UserInnReward> lstUserInnRewarded = userInnRewardCrud.GetListAll<UserInnReward>();
        List<MasterInnRewardData> returnLst = new List<MasterInnRewardData>();
        foreach (var uInn in lstUserInnRewarded)
        {
            MasterInnRewardData rw = masterInnRewardDataCrud.Find(uInn.Id);

            if (rw != null)
            {
                returnLst.Add(rw);
            }
        }
        return returnLst;
    }

    public List<MasterInnRewardData> GetRewardItems(string InnID)
    {
        List<MasterInnRewardData> returnData = new List<MasterInnRewardData>();
        // Reward data ids listed on the inn are resolved in list order; an unknown inn gives an
        // empty list and ids without data are skipped.
        MasterInnReward inn = masterInnRewardCrud.Find(InnID);
        if (inn != null)
        {
            foreach (var value in inn.RewardId)
            {
                MasterInnRewardData mRw = masterInnRewardDataCrud.Find(value);
                if (mRw != null)
                {
                    returnData.Add(mRw);
                }
            }
        }
        return returnData;
    }

    public List<string> GetListUserRewardedId()
    {
        List<UserInnReward> lstUserInnRewarded = userInnRewardCrud.GetListAll<UserInnReward>();
        List<string> returnLst = new List<string>();
        foreach (var uInn in lstUserInnRewarded)
        {
            returnLst.Add(uInn.Id);
        }
        return returnLst;
    }

    public void RewardPlayer(string InnID)
    {
        // Only the first reward id on the inn not yet granted is considered: with RewardId [r1,
        // r2, r3] and r1 granted, r2's item is given and r2 is recorded. If r2 has no data,
        // nothing is given, nothing is recorded, and r3 is not tried in this call.
        MasterInnReward inn = masterInnRewardCrud.Find(InnID);
        if (inn != null)
        {
            List<string> lstIdRewarded = GetListUserRewardedId();
            foreach (var value in inn.RewardId)
            {
                if (!lstIdRewarded.Contains(value))
                {
                    MasterInnRewardData mRw = masterInnRewardDataCrud.Find(value);
                    if (mRw != null)
                    {
                        // The item goes to ItemService first, then the id is recorded so the same
                        // reward is passed over on later calls.
                        GM.Service<ItemService>().ReceiveItem(mRw.ItemId, mRw.Amount);
                        
                        UserInnReward ig = new UserInnReward();
                        ig.Id = value;
                        userInnRewardCrud.InsertOrUpdate(ig);
                    }


                    // break just for issue to get only one item at one time in a Inn.
                    break;
                }
            }
        }
    }
    

    /// <summary>
    /// we store userstamp as Id and amount
    /// </summary>
    public void AddNewStamp()
    {
        // Grants the first master stamp, in master list order, that the user does not hold yet,
        // with Amount 1. When every master stamp is already held, nothing is written.
        UserStampDBModel newUserStampdata = new UserStampDBModel();
        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();

        List<string> lstNeedToConcidedered = new List<string>();

        foreach (var userStamp in userData)
        {
            lstNeedToConcidedered.Add(userStamp.Id);
        }

        foreach (var masterSampData in master)
        {
            if (!lstNeedToConcidedered.Contains(masterSampData.Id))
            {
                newUserStampdata.Id = masterSampData.Id;
                newUserStampdata.Amount = 1;
                userStampCrud.InsertOrUpdate(newUserStampdata);
                break;
            }
        }

    }

    public bool CheckEnoughStamp()
    {
        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();


        // Only the number of stored user stamp rows is compared; three or more counts as enough.
        return userData.Count >= 3;
    }

    public List<StampItemUIModel> GetUserStampInfo()
    {
        // One model per master stamp, in master order; IsOwned is true when a user row with the
        // same id exists. Amount and IndexLatin are left at their defaults here.
        List<StampItemUIModel> returnData = new List<StampItemUIModel>();

        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();


        List<string> ownedId = new List<string>();
        foreach (var userStamp in userData)
        {
            ownedId.Add(userStamp.Id);
        }

        foreach (var masterStampData in master)
        {
            StampItemUIModel stampItem = new StampItemUIModel();
            stampItem.ID = masterStampData.Id;
            if (ownedId.Contains(stampItem.ID))
            {
                stampItem.IsOwned = true;
            }
            else
            {
                stampItem.IsOwned = false;        
            }


            returnData.Add(stampItem);
        }
        return returnData;
    }
}

/// <summary>
/// User-side stamp row: the inherited Id names the master stamp and Amount is the count held.
/// </summary>
public class UserStampDBModel : UserModel
{
    public int Amount { get; set; }
}

/// <summary>
/// Same stamp operations as ShopInnService without the inn rewards; its CheckEnoughStamp threshold
/// is two rows instead of three.
/// </summary>
public class UserStampDBService
{
    IUserCrud<UserStampDBModel> userStampCrud;
    IMasterCrud<MasterStampData> masterStampCrud;

    public UserStampDBService()
    {
        Init();
    }

    public void Init()
    {
        userStampCrud = CrudFactory.GetUserCrud<UserStampDBModel>();
        masterStampCrud = CrudFactory.GetMasterCrud<MasterStampData>();
    }

    public void ResetUserStampData()
    {
        List<UserStampDBModel> lst= userStampCrud.GetListAll();
        foreach (var model in lst)
        {
            userStampCrud.Delete(model.Id);
        }
    }

    /// <summary>
    /// we store userstamp as Id and amount
    /// </summary>
    public void AddNewStamp()
    {
        // Same rule as in ShopInnService: one new stamp per call, the first unowned master id,
        // Amount 1.
        UserStampDBModel newUserStampdata = new UserStampDBModel();
        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();

        List<string> lstNeedToConcidedered = new List<string>();

        foreach (var userStamp in userData)
        {
            lstNeedToConcidedered.Add(userStamp.Id);
        }

        foreach (var masterSampData in master)
        {
            if (!lstNeedToConcidedered.Contains(masterSampData.Id))
            {
                newUserStampdata.Id = masterSampData.Id;
                newUserStampdata.Amount = 1;
                userStampCrud.InsertOrUpdate(newUserStampdata);
                break;
            }
        }

    }

    public bool CheckEnoughStamp()
    {
        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();


        // Two or more stored user stamp rows count as enough.
        return userData.Count >= 2;
    }

    public List<StampItemUIModel> GetUserStampInfo()
    {
        List<StampItemUIModel> returnData = new List<StampItemUIModel>();

        List<MasterStampData> master = masterStampCrud.GetListAll();
        List<UserStampDBModel> userData = userStampCrud.GetListAll();


        List<string> ownedId = new List<string>();
        foreach (var userStamp in userData)
        {
            ownedId.Add(userStamp.Id);
        }

        foreach (var masterStampData in master)
        {
            StampItemUIModel stampItem = new StampItemUIModel();
            stampItem.ID = masterStampData.Id;
            if (ownedId.Contains(stampItem.ID))
            {
                stampItem.IsOwned = true;
            }
            else
            {
                stampItem.IsOwned = false;
            }

          
            returnData.Add(stampItem);
        }
        return returnData;
    }
}


#endregion

#region UIWeaponList
/// <summary>
/// Lays the weapon items out on an ellipse centred at (x, y) with radii a and b, rotating them by
/// tweening startAngle and keeping curentIndex and the draw order in step.
/// </summary>
public class EclipseMoveCtrl : MonoBehaviour
{
    //#region Public Variables
    public float x;
    public float y;
    public float startAngle;
    public UIWeaponList uwl;

    /// <summary>
    /// Spacing in degrees between neighbouring items.
    /// </summary>
    private float angleSplit;
    /// <summary>
    /// Target angle of the latest move; each step adds to it rather than to startAngle, so quick
    /// repeated presses accumulate even while a tween is running.
    /// </summary>
    private float destAngle;
    /// <summary>
    /// Index of the selected item, kept within 0 to Count-1.
    /// </summary>
    public int curentIndex;

    public List<Transform> lst2DObject = new List<Transform>();
    public float a = 5;
    public float b = 2.5f;
    public float timeChange = 0.5f;
    //#endregion

    void Start()
    {
        destAngle = startAngle;
        // Both operands are int, so the division is integer: 7 items give 51 degrees, not 51.43;
        // an empty list throws DivideByZeroException.
        angleSplit = 360 / lst2DObject.Count;
        PutGameObjectInPosition();
        UpdateZOderObject();
    }
    //#region Interface Methods
    public void MoveForward()
    {
        Logger.LogWarning("move right");
        // Rotating forward by one step brings the previous item to the selected slot, so the index
        // goes down.
        MoveToAngle(this.destAngle + angleSplit);
        curentIndex--;
        CheckValidCurentIndex();
    }

    public void MoveBackward()
    {
        Logger.LogWarning("move left");
        MoveToAngle(destAngle - angleSplit);
        curentIndex++;
        CheckValidCurentIndex();
    }

    void CheckValidCurentIndex()
    {
        // Wraps the index around: with 4 items, -1 becomes 3 and 4 becomes 0. UIWeaponList is then
        // told the selection as a 1-based number.
        if (curentIndex < 0)
        {
            curentIndex = lst2DObject.Count - 1;
        }
        if (curentIndex >= lst2DObject.Count)
        {
            curentIndex = 0;
        }
        uwl.OnSelectWeapon(curentIndex + 1);
        UpdateZOderObject();
    }

    void TestMove()
    {
        MoveToAngle(startAngle + angleSplit);
    }

    void Update()
    {
    }
    //#endregion

    //#region Private Methods

    private void PutGameObjectInPosition()
    {
        int i = 0;
        foreach (var item in lst2DObject)
        {
            // Item i sits at startAngle + i * angleSplit, so all items keep their spacing while
            // startAngle changes.
            item.position = CalPosByAngle(startAngle + i * angleSplit);
            i++;
        }
    }

    int GetNextIndext(int index, bool isRight)
    {
        // Steps one place right or left with wrap-around, e.g. right of the last index gives 0.
        int next = index;
        if (isRight)
        {
            next++;
            if (next >= lst2DObject.Count)
            {
                next = 0;
            }
        }
        else
        {
            next--;
            if (next < 0)
            {
                next = lst2DObject.Count - 1;
            }
        }

        return next;
    }

    /// <summary>
    /// Brings the neighbours and then the current item to the front.
    /// </summary>
    private void UpdateZOderObject()
    {

        // Later siblings draw on top in uGUI, so the order of these three calls leaves the current
        // item above both neighbours.
        lst2DObject[GetNextIndext(curentIndex, true)].GetComponent<RectTransform>().SetAsLastSibling();
        lst2DObject[GetNextIndext(curentIndex, false)].GetComponent<RectTransform>().SetAsLastSibling();
        lst2DObject[curentIndex].GetComponent<RectTransform>().SetAsLastSibling();


    }

    public void MoveToAngle(float newAngle)
    {
        // The tween runs from the current startAngle to the new angle over timeChange seconds,
        // ignoring time scale, and lays out all items again on each update.
        this.destAngle = newAngle;
        LeanTween.value(this.gameObject, OnUpdateStartAngle, startAngle, newAngle, timeChange).setIgnoreTimeScale(true);

    }

    void OnUpdateStartAngle(float value)
    {
        startAngle = value;
        PutGameObjectInPosition();
    }

    private void MoveByStartAngle()
    {
        int i = 0;
        foreach (var item in lst2DObject)
        {
            item.position = CalPosByAngle(i * angleSplit + startAngle);
            i++;
        }

    }

    public Vector3 CalPosByAngle(float angle)
    {

        // Degrees are converted to radians; with a=5, b=2.5, angle 0 gives (x+5, y) and angle 90
        // gives (x, y+2.5).
        angle *= Mathf.Deg2Rad;
        return new Vector3(x + a * Mathf.Cos(angle), y + b * Mathf.Sin(angle), 0f);

    }
    //#endregion
}
#endregion

#region UIWeaponList2
/// <summary>
/// Highlights one weapon entry by tweening its scale and showing a highlight image, and toggles its
/// equipped icon.
/// </summary>
public class WeaponHighlightControl : MonoBehaviour
{
    //#region Public Variables
    public UnityEngine.UI.Image imgHighlight;
    public GameObject equipIcon;
    //#endregion


    RectTransform myRectTran;
    UIWeaponDataModule data;
    /// <summary>
    /// Scale restored by HideObject.
    /// </summary>
    Vector2 scaleRoot=Vector2.one;

    public UIWeaponDataModule Data
    {
        get {
            return data;
        }
    }

    public RectTransform MyRectTran {
        get {
            return myRectTran;
        }
    }

    //#region Cached Methods
    void Awake()
    {
        // The rect transform and weapon data are cached here, so HighlightObject and HideObject
        // need Awake to have run.
        myRectTran = GetComponent<RectTransform>();
        data = GetComponent<UIWeaponDataModule>();
    }
    //#endregion

    //#region Interface Methods
    public void HighlightObject(float scale)
    {
        // Scales uniformly to the given factor over 0.5 s and shows the highlight at once rather
        // than at the end of the tween.
        Vector2 newS = Vector2.one * scale;
        LeanTween.scale(myRectTran, newS, 0.5f);
        imgHighlight.enabled = true;
    }

    public void HideObject(  bool scale=true)
    {
        // Passing false hides the highlight but leaves the current scale.
        if (scale)
        {
            LeanTween.scale(myRectTran, scaleRoot, 0.5f);
        }
        imgHighlight.enabled = false;
    }

    public void UpdateEquipStatus(bool equiped)
    {
        equipIcon.SetActive(equiped);
    }

    //#endregion
}
#endregion

#region VAnimateUv
/// <summary>
/// Scrolls a renderer's main texture offset at speed units per second, scaled by the game's own
/// time scale.
/// </summary>
public class vAnimateUV : MonoBehaviour
{
    public Vector2 speed;
    public Renderer _renderer;

    /// <summary>
    /// Accumulated offset; it grows without bound rather than wrapping.
    /// </summary>
    Vector2 offSet = new Vector2();
    // Update is called once per frame

    void Update()
    {
        // With speed (0.5, 0) and TIMESCALE 1, two seconds move the offset by 1 in x.
        // Renderer.material gives this renderer its own material instance.
        offSet.x += (speed.x * Time.deltaTime*GM.TimeManager.TIMESCALE);
        offSet.y += (speed.y * Time.deltaTime * GM.TimeManager.TIMESCALE);
        _renderer.material.SetTextureOffset("_MainTex", offSet);
    }
}
#endregion

#region Anchor
/// <summary>
/// Runs in the editor too, so the object follows start and end while editing.
/// </summary>
[ExecuteInEditMode]
public class Anchor : MonoBehaviour
{

    public Transform start;
    public Transform end;
    public float lerp;

    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // lerp 0 puts the object on start, 1 on end and 0.5 halfway; it is then turned to face
        // end.
        transform.position = Vector3.Lerp(start.position, end.position, lerp);
        transform.LookAt(end.position);
    }
}
#endregion

#region ChangeColor
/// <summary>
/// Behaviour-tree action that sets a mesh renderer's material colour when the task starts.
/// </summary>
public class ChangeColor : Action
{
    public Color Color;
    public MeshRenderer MeshRenderer;

    public override void OnStart()
    {
        base.OnStart();
        MeshRenderer.material.color = Color;
    }

    public override TaskStatus OnUpdate()
    {
        return base.OnUpdate();
    }
}
#endregion

#region CheckRange
/// <summary>
/// Behaviour-tree condition that succeeds when the shared player transform is within Range of this
/// agent.
/// </summary>
public class CheckRange : Conditional
{
    public float Range;
    public BehaviorDesigner.Runtime.SharedTransform player;

    public override TaskStatus OnUpdate()
    {
        // A distance equal to Range still succeeds: with Range 5, distance 5 succeeds and 5.1
        // fails.
        if (Range < (transform.position - player.Value.position).magnitude)
            return TaskStatus.Failure;
        return TaskStatus.Success;
    }


}
#endregion

#region AnyTestMode.cs
public class AnyTestMode : MonoBehaviour
{
    public GameObject target;
    public string CamId;

    public void TestLoadMap()
    {
       
    }

    public void Push()
    {
    }
    public void Pop()
    {
    }
    public void PushStr()
    {
    }

    public void UnirxTime()
    {
        // UpdateAsObservable emits once per frame; Take(100) completes after the 100th frame,
        // which logs "CCC" once.
        this.UpdateAsObservable().Take(100).Subscribe(v =>
        {
            Logger.Log(this, "Time " ,  "BBB {0}" ,v.ToString());
        },()=> Logger.Log(this, "Time " ,"CCC"));
    }
}


#endregion

#region SteamLogger.cs
public class SteamLogger : MonoBehaviour
{
    /// <summary>
    /// Static, so all instances share one tail of the latest five log messages.
    /// </summary>
    static Queue<string> queue = new Queue<string>(5 + 1);

    void OnEnable()
    {

        // Application.RegisterLogCallback holds a single handler, so enabling this component
        // replaces any earlier one and disabling clears it.
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void OnGUI()
    {
        // Messages are drawn in a 140-pixel strip along the bottom of the screen, oldest first.
        GUILayout.BeginArea(new Rect(0, Screen.height - 140, Screen.width, 140));
        foreach (string q in queue)
        {
            GUILayout.Label(q);
        }
        GUILayout.EndArea();
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        // Each message is prefixed with Time.time; when a sixth arrives the oldest is dropped.
        queue.Enqueue(Time.time + " - " + message);
        if (queue.Count > 5)
            queue.Dequeue();
    }
}
#endregion

#region TutorialTrigger
/// <summary>
/// Trigger volume that runs the gimmick tutorial when a player-tagged collider enters it.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
    public string TutId;
    public TutType tutType;
    public enum TutType
    {
        gimmick,
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(Tags.PLAYER))
        {
            GM.Tutorial.TutorialGimmick();
        }
    }
}
#endregion

#region TutorialService
/// <summary>
/// User row marking whether a tutorial has been completed.
/// </summary>
public class UserTutorial : UserModel
{
    public bool IsComplete;
}
#endregion

#region BadStatus
/// <summary>
/// Trang thai loi...
/// </summary>
public class BadStatus
{
    /// <summary>
    /// Master data plus two countdowns copied from it; the properties expose them for outside code
    /// to decrease.
    /// </summary>
    MasterBadStatusData data;
    float timeEffectRemain;
    float timeLifeRemain;

    public BadStatus(MasterBadStatusData _dt)
    {
        data = _dt;
        timeEffectRemain = _dt.EffectTime;
        timeLifeRemain = _dt.LifeTime;

    }
    /// <summary>
    /// Overrides the lifetime only; the effect time still comes from the data.
    /// </summary>
    public BadStatus(MasterBadStatusData _dt, float _timeLife)
    {
        data = _dt;
        timeEffectRemain = _dt.EffectTime;
        timeLifeRemain = _timeLife;
    }

    public MasterBadStatusData Data
    {
        get { return data; }
    }

    public float TimeEffectRemain
    {
        get
        {
            return timeEffectRemain;
        }

        set
        {
            timeEffectRemain = value;
        }
    }

    public float TimeLifeRemain
    {
        get
        {
            return timeLifeRemain;
        }

        set
        {
            timeLifeRemain = value;
        }
    }

    public void ResetDuration()
    {
        // Always resets to the master LifeTime, even when the object was built with a custom
        // lifetime.
        this.timeLifeRemain = data.LifeTime;
    }
}

/// <summary>
/// 状態異常サービス
/// </summary>
public class BadStatusService
{
    /// <summary>
    /// Master tables: a bad status entry lists the ids of its bad status data rows.
    /// </summary>
    IMasterCrud<MasterBadStatus> badStatusCrud;
    IMasterCrud<MasterBadStatusData> badStatusDataCrud;

    public BadStatusService()
    {
        Init();
    }

    public void Init()
    {
        badStatusCrud = CrudFactory.GetMasterCrud<MasterBadStatus>();
        badStatusDataCrud = CrudFactory.GetMasterCrud<MasterBadStatusData>();

    }

    public List<MasterBadStatusData> GetEnemyBadStatus(string id)
    {
        // An unknown id gives an empty list.
        MasterBadStatus master = GetBadStatus(id);
        List<MasterBadStatusData> returnData = new List<MasterBadStatusData>();
        if (master != null)
        {
            foreach (var badId in master.BadStatusId)
            {
                // The lookup result is added with no null check, one entry per listed id in list
                // order.
                returnData.Add(GetBadStatusData(badId));
            }
        }
        return returnData;
    }

    public MasterBadStatus GetBadStatus(string id)
    {
        return badStatusCrud.Find(id);
    }

    public MasterBadStatusData GetBadStatusData(string id)
    {
        return badStatusDataCrud.Find(id);
    }
}
#endregion
