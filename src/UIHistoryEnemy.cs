/*
 * Dialog listing enemies from the player's FieldService enemy records that also have a history
 * entry, either all of them or only those whose location text matches a chosen zone. It holds the
 * back action only while it is in front. It subscribes to GM.UI.OnBack on show and drops the
 * handler when going back or opening the detail dialog, and UIHistoryEnemyDetail calls ReSelect
 * when it hides so the handler is added again. Each rebuild clears items, refills them and then
 * refreshes listItemCtr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObreBex.MVVM;
using ObreBex;
using DG.Tweening;

public class UIHistoryEnemy : UIManDialog
{
    public ListInputController listItemCtr;
    public ListInputController listZoneCtr;
    public List<OrderButton> listZones;

    public ObservableList<ItemButton> items = new ObservableList<ItemButton>();

    private bool zoneClicked;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        GM.UI.OnBack += OnBack;

        List<FooterButtons> lstButtons = new List<FooterButtons>();
        lstButtons.Add(FooterButtons.CIRCLE);
        lstButtons.Add(FooterButtons.XXX);
        lstButtons.Add(FooterButtons.LEFT_RIGHT_ARROW);
        lstButtons.Add(FooterButtons.UP_DOWN_ARROW);

        SingletonBehaviour<UIMan>.Instance.GetHandler<UICamp>().SetFooter(lstButtons);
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
        // Runs after hiding has finished, so the parent's ReSelect happens only once this dialog
        // is gone.
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIHistory>().ReSelect();
    }

    private void OnBack()
    {
        HideMe();
        // Unsubscribing here stops a hidden dialog from reacting to later back presses.
        GM.UI.OnBack -= OnBack;
    }

    public void ReSelect()
    {
        // Subscribes again after the detail dialog closes, pairing with the unsubscribe in
        // OnEnemyClick.
        GM.UI.OnBack += OnBack;
    }

    public void OnTotalClick()
    {
        items.Clear();

        List<UserEnemy> userEnemyList = GM.Service<FieldService>().GetAllUserEnemy();
        for(int i = 0; i < userEnemyList.Count; i++) {
            // Enemies with no history master entry are left out of the list.
            var data = GM.Service<HistoryService>().GetEnemyById(userEnemyList[i].Id);
            if(data != null) {
                items.Add(new ItemButton()
                {
                    IdString = userEnemyList[i].Id
                });
            }
        } 

        listItemCtr.Refresh();
    }

    public void OnZoneClick()
    {
        // Each click flips the zone list between shown and hidden; only buttons with Id up to 5
        // follow the flip, e.g. a button with Id 6 keeps its current state.
        zoneClicked = !zoneClicked;
        int zone = 5;

        foreach (OrderButton child in listZones) {
            if (child.Id <= zone) {
                child.gameObject.SetActive(zoneClicked);
            }    
        }

        listZoneCtr.Refresh();
    }

    /// <summary>
    /// Substring match on the zone number, so zone 1 also matches locations containing 10 or 11. An
    /// enemy is added once, at its first location that matches.
    /// </summary>
    public void OnZoneIndexClick(int zone)
    {
        items.Clear();
        List<UserEnemy> userEnemyList = GM.Service<FieldService>().GetAllUserEnemy();

        for (int i = 0; i < userEnemyList.Count; i++) {
            var data = GM.Service<HistoryService>().GetEnemyById(userEnemyList[i].Id);
            if (data != null) {
                foreach (string loc in data.EnemyLocation) {
                    if (loc.Contains(string.Empty + zone)) {
                        items.Add(new ItemButton()
                        {
                            IdString = userEnemyList[i].Id
                        });
                        break;
                    }
                }
            }
        }

        listItemCtr.Refresh();
    }

    public void OnEnemyClick(string id)
    {
        SingletonBehaviour<UIMan>.Instance.ShowDialog<UIHistoryEnemyDetail>(id);
        // From here on, back presses go to the detail dialog until it hides and calls ReSelect.
        GM.UI.OnBack -= OnBack;
    }
}
