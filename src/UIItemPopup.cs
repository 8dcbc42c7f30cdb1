/*
 * Dialog that lists the inn rewards for the id given as the first show argument. On show it puts
 * the UIShop screen into waiting mode and builds one row per reward that has a master item. Rows
 * the user already owns are marked, and a clear-all badge with its own message appears when every
 * reward is owned. Rows are clones of a template and are destroyed on hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ObreBex;
using ObreBex.MVVM;



public class PopUpItemModel : ObreBex.MVVM.ObservableModel
{
    /// <summary>
    /// Holds the master item's description text, not a count.
    /// </summary>
    string amount;
    [UIManProperty]
    public string Amount
    {
        get { return amount; }
        set
        {
            amount = value;

            OnPropertyChanged();
        }
    }

    bool isOwned;
    [UIManProperty]
    public bool IsOwned
    {
        get { return isOwned; }
        set
        {
            isOwned = value;

            OnPropertyChanged();
        }
    }
}

public class UIItemPopup : UIManDialog
{

    Type currentScreen;
    public Type CurrentScreen
    {
        get { return currentScreen; }
        set { currentScreen = value; }
    }

    List<PopUpItemModel> lstUserItem = new List<PopUpItemModel>();

    public GameObject clearAllItem;
    public GameObject item;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        lstUserItem.Clear();

        // The shop screen loses its menu buttons, waits for quit input and records this popup as
        // its current screen.
        UIMan.Instance.GetHandler<UIShop>().ShowButtonMenu(false);
        UIMan.Instance.GetHandler<UIShop>().NotifiWaitingForQuitInput(true);
        UIMan.Instance.GetHandler<UIShop>().CurrentScreen = typeof(UIItemPopup);
        UIMan.Instance.GetHandler<UIShop>().ShowNPCShopMsg("INN_STAMP_REWARD_MSG", null);


        clearAllItem.SetActive(false);
        List<string> list = GM.Service<ShopService>().GetListUserRewardedId();
        // args[0] must be the reward set id as a string.
        List<MasterInnRewardData> lstReward = GM.Service<ShopService>().GetRewardItems((string)args[0]);

        var rewardedAmount = 0;


        foreach (var item in lstReward)
        {
            var practiceModel = GM.Service<ItemService>().GetMasterItem(item.ItemId);
            if(practiceModel != null){
                var uim = new PopUpItemModel();
                uim.Amount = practiceModel.Description;
                // Ownership is matched on the reward entry's Id, not on its ItemId.
                if (list.Contains(item.Id))
                {
                    uim.IsOwned = true;
                    rewardedAmount++;
                }
                else
                {
                    uim.IsOwned = false;
                }

                CreatePopupItemManual(uim);
            }
        }

        // Rewards without a master item still count in lstReward.Count: with three rewards, one
        // missing its item and two owned, 2 differs from 3 and the badge stays hidden.
        if (rewardedAmount == lstReward.Count)
        {
            clearAllItem.SetActive(true);
            // Replaces the stamp reward message shown above.
            UIMan.Instance.GetHandler<UIShop>().ShowNPCShopMsg("INN_REWARD_CLEAR_MSG", null);
        }

    }

    /// <summary>
    /// Creates a popup item row from the item template.
    /// </summary>
    /// <param name="puim"></param>
    public void CreatePopupItemManual(PopUpItemModel puim)
    {
        GameObject g = Instantiate(item);
        // The clone is placed beside the template; SetParent keeps the world transform, so the
        // scale is reset to one afterwards.
        g.transform.SetParent(item.transform.parent);
        g.transform.localScale = Vector3.one;
        g.SetActive(true);

        var uiPopUpItemModule = g.GetComponent<UIPopupItemModule>();
        // Values are copied into the clone's existing model rather than assigning a new one, so
        // the module's DataInstance setter does not run here.
        uiPopUpItemModule.DataInstance.Amount = puim.Amount;
        uiPopUpItemModule.DataInstance.IsOwned = puim.IsOwned;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Every active child under the template's parent is destroyed, so the template itself
        // survives only while it is inactive.
        foreach (Transform transform in item.transform.parent)
        {
            if (transform.gameObject.activeSelf)
            {
                Destroy(transform.gameObject);
            }
        }
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }

    public void ClickConfirm()
    {
        GM.UI.Back();
    }
}
