/*
 * Dialog listing what the player owns, either items or materials, as buttons named from master
 * data; items are listed when it first shows. Selecting an entry opens UIHistoryItemDetail and
 * hands the back action to it. When that detail dialog hides it calls ReSelect here, which
 * subscribes to GM.UI.OnBack again.
 */
using UnityEngine;
using System.Collections.Generic;
using ObreBex.MVVM;
using ObreBex;
using DG.Tweening;

public class UIHistoryItem : UIManDialog
{
    public ListInputController listItemCtr;

    public ObservableList<ItemButton> items = new ObservableList<ItemButton>();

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

        ItemClick();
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
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIHistory>().ReSelect();
    }

    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    public void ReSelect()
    {
        GM.UI.OnBack += OnBack;

        // On return the footer is cut down to circle and XXX, not the four buttons set in OnShow.
        List<FooterButtons> lstButtons = new List<FooterButtons>();
        lstButtons.Add(FooterButtons.CIRCLE);
        lstButtons.Add(FooterButtons.XXX);

        SingletonBehaviour<UIMan>.Instance.GetHandler<UICamp>().SetFooter(lstButtons);
    }

    public void ItemClick()
    {
        items.Clear();

        // One button per user item, in the order ItemService returns them; IdString keeps the item
        // id for the detail dialog.
        var userData = GM.Service<ItemService>().GetAllUserItem();
        for(int i = 0; i < userData.Count; i++) {
            MasterItem item = GM.Service<ItemService>().GetMasterItem(userData[i].Id);
            items.Add(new ItemButton()
            {
                IdString = userData[i].Id,
                _text = item.Name
            });
        }
        // Refresh runs once, after the whole list has been rebuilt.
        listItemCtr.Refresh();
    }

    public void MaterialClick()
    {
        items.Clear();
        // Same rebuild as ItemClick but from MaterialService, so the buttons carry material ids to
        // the detail dialog.
        var userData = GM.Service<MaterialService>().GetAllUserMaterial();

        for (int i = 0; i < userData.Count; i++) {
            var mat = GM.Service<MaterialService>().GetMaterial(userData[i].Id);
            items.Add(new ItemButton()
            {
                IdString = userData[i].Id,
                _text = mat.Name
            });
        }
        listItemCtr.Refresh();
    }

    public void InkClick()
    {

    }

    public void OnItemClick(string id)
    {
        SingletonBehaviour<UIMan>.Instance.ShowDialog<UIHistoryItemDetail>(id);
        GM.UI.OnBack -= OnBack;
    }
}
