/*
 * Shows a popup for a received item. OnShow treats the first argument's string form as an item Id
 * and binds that master item's icon to ItemIcon. While the dialog is shown, Update closes it when
 * the Confirm action is active.
 */
using UnityEngine;
using InControl;
using DG.Tweening;
using ObreBex;

public class UIItemReceive : ObreBex.UIManDialog {

    private string _itemIcon = string.Empty;

    [ObreBex.UIManProperty]
    public string ItemIcon
    {
        set
        {
            _itemIcon = value;
            OnPropertyChanged();
        }
        get { return _itemIcon; }
    }
    public override void OnShow (params object[] args)
	{			
		base.OnShow(args);
        string itemId = args[0].ToString();
        ItemIcon = GM.Service<ItemService>().GetMasterItem(itemId).Icon;
	}		
		
	public override void OnShowComplete ()
	{
		base.OnShowComplete();		
		
	}

    public override void OnHide ()
	{
		base.OnHide();		
	}
			
	public override void OnHideComplete ()
	{
		base.OnHideComplete();
		
	}

    /// <summary>
    /// Polled every frame, and only in the SHOW state, so a confirm press during the show or hide
    /// animation does not close it again.
    /// </summary>
    void Update()
    {
        if (State == UIState.SHOW)
        {
            if (GM.Controller.UIActions.Confirm)
            {
                HideMe();
            }
        }
    }
}
