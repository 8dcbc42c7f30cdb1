/*
 * Fills and handles a dialog for choosing a teleport destination. OnShow rebuilds the bound
 * villages list from region points, appends a Cancel entry and turns off the manager's back
 * handling. The list holds every region when the cheat-unlock flag is set and otherwise only
 * visited ones. Choosing a destination closes the inventory and any shown camp screen, then shows
 * the battle screen. It then consumes the teleport item, saves at the chosen start point and calls
 * the player's teleport.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using ObreBex;
using ObreBex.MVVM;
using UnityEngine.UI;

public class UITeleport : UIManDialog
{
    public ListInputController listButton;
    /// <summary>
    /// Rebuilt on each show; entries hold a start-point id and a label, with Cancel always last.
    /// </summary>
    public ObservableList<TeleVillageModel> villages = new ObservableList<TeleVillageModel>();
    public override void OnShow(params object[] args)
    {
        UIManager uiMan = GM.UI;
        uiMan.OnBack += OnBack;
        base.OnShow(args);
        
        villages.Clear();
        
        List<MasterRegionPoint> pointList = GM.Service<FieldService>().GetAllRegionPoint();
        List<MasterRegionPoint> pointUnlockList = GM.Service<HistoryService>().GetAllRegionHasVisited();
        
        foreach (var model in GM.Combat.bCheatUnlocked ? pointList : pointUnlockList)
        {
            // Regions with an empty StartPointTeleId have no teleport target and are skipped.
            if (model.StartPointTeleId != string.Empty)
            {
                TeleVillageModel teleVillage = new TeleVillageModel();
                teleVillage.Id = model.StartPointTeleId;

                // Only the first line of the region message is kept: "North Road\nA quiet path"
                // gives "North Road".
                teleVillage.Name = GM.Service<MessageService>().
                    GetCommonMessageValueById(model.RegionId).
                    Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None)[0];

                villages.Add(teleVillage);
            }
        }
        
        TeleVillageModel cancelTeleVillage = new TeleVillageModel();
        // OnClickItem recognises this entry by the literal id "Cancel".
        cancelTeleVillage.Id = "Cancel";
        cancelTeleVillage.Name = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_CANCEL);
        villages.Add(cancelTeleVillage);
        
        listButton.Select();
        GM.UI.AllowBack = false;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }
    
    public override void OnHide()
    {
        base.OnHide();
        // This dialog's OnShow does not pause, so resume runs only when something else did.
        if (GM.TimeManager.Paused)
        {
            GM.TimeManager.Resume();
        }
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        
        if (UIMan.Instance.GetHandler<UIInventory>())
        {
            UIMan.Instance.GetHandler<UIInventory>().HideTelePopup();
            UIMan.Instance.GetHandler<UIInventory>().tabs.Enable = false;
        }
        
        if (!GM.UI.AllowBack)
        {
            GM.UI.AllowBack = true;
        }
    }
    
    /// <summary>
    /// While back is disabled, a press hides the dialog and re-enables back but stays subscribed;
    /// otherwise it also unsubscribes.
    /// </summary>
    void OnBack()
    {
        HideMe();
        if (!GM.UI.AllowBack)
        {
            GM.UI.AllowBack = true;
        }
        else
        {
            UIManager uiMan = GM.UI;
            uiMan.OnBack -= OnBack;
        }
    }

    public void OnClickItem(TeleVillageModel data)
    {
        if (data.Id == "Cancel")
        {
            if (UIMan.Instance.GetHandler<UIInventory>())
            {
                UIMan.Instance.GetHandler<UIInventory>().listItem.Select();
            }
            UIMan.Instance.HideDialog<UITeleport>();
        }
        else
        {
            GM.SteamFeatureManager.ActiveAchievement(SteamFeatureManager.AchievementType.HERE_I_COME);

            HideMe();
            UIMan.Instance.HideDialog<UIInventory>();
            if (GM.UI.Camp != null && GM.UI.Camp.State == UIState.SHOW)
            {
                UIMan.Instance.HideScreen<UICamp>();
            }

            UIMan.Instance.ShowScreen<UIBattle>();
            GM.Cam.CAM_FX_CONTROLLER.DeactiveAllEffects();
            
            UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();

            MasterSpawnPoint masterSpawnPoint = GM.Service<FieldService>().GetStartPointById(data.Id);
            string mapId = masterSpawnPoint.MapId;
            
            // The item is consumed before either save branch runs.
            GM.Service<ItemService>().UseItem(GM.Player.ItemTeleId);

            // On the same map the start point and current HP are written and slot 0 is saved; on
            // another map the id goes to the event controller's SaveGame instead.
            if (mapId == userInfo.LastMapId)
            {
                GM.Service<UserInfoService>().SetStartPoint(data.Id);
                userInfo.HP = (int) GM.Player.PlayerModel.Hp;
                GM.Storage.SaveGame(0);
            }
            else
            {
                GM.GameEvent.Controller.SaveGame(data.Id);
            }
            
            GM.Player.UseItemTele();
        }
    }
}
