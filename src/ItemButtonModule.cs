/*
 * Holds the data and click handling for list buttons. ItemButton is the serializable per-button
 * record, and ItemButtonModel is a bindable pair of text and id. ItemButtonModule sends clicks to
 * a shop, history-item or enemy-history handler, using the Id or IdString of its bound record.
 */
using System;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

[Serializable]
public class ItemButton
{
    public int Id;
    public string IdString;
    public string _text;

    /// <summary>
    /// Copies Id and _text only, so IdString in the copy keeps its default value.
    /// </summary>
    public ItemButton Clone()
    {
        ItemButton copy = new ItemButton
        {
            Id = Id,
            _text = _text,
        };

        return copy;
    }
}

public class ItemButtonModel : ObservableModel
{
    private string _txtButton = string.Empty;
    [UIManProperty]
    public string TxtButton
    {
        set
        {
            _txtButton = value;
            OnPropertyChanged();

        }
        get { return _txtButton; }
    }
    
    private int _iD = 0;
    [UIManProperty]
    public int ID
    {
        set
        {
            _iD = value;
            OnPropertyChanged();

        }
        get { return _iD; }
    }
}


public class ItemButtonModule : UIManModule<ItemButton>
{
    public override ItemButton DataInstance
    {
        get
        {
            return base.DataInstance;
        }

        set
        {
            base.DataInstance = value;
        }
    }

    public void OnClick()
    {
        UIShop ui = GetComponentInParent<UIShop>();
        // Menu clicks are passed on only while the parent shop is shown and its menu buttons are
        // enabled; otherwise the click is dropped.
        if (ui.State == UIState.SHOW && ui.IsShowMenuButton)
        {
            ui.OnMenuItemClick(DataInstance.Id);
        }
    }

    /// <summary>
    /// history
    /// </summary>
    public void OnHistoryItemClick()
    {
        UIMan.Instance.GetHandler<UIHistoryItem>().OnItemClick(DataInstance.IdString);
    }

    /// <summary>
    /// EnemyHistory
    /// </summary>
    public void OnEnemyClick()
    {
        UIMan.Instance.GetHandler<UIHistoryEnemy>().OnEnemyClick(DataInstance.IdString);
    }
}
