/*
 * Holds one material's display data for UI binding. Each property stores its value and raises a
 * change notification through ObservableModel on every assignment, even when the value is
 * unchanged. No property depends on another.
 */
using UnityEngine;

using ObreBex.MVVM;
using ObreBex.Service;

public class MaterialItemData : ObservableModel
{
    /// <summary>
    /// String fields start as empty strings, so before the first set their getters return an empty
    /// string rather than null.
    /// </summary>
    string _id = string.Empty;
    string _icon = string.Empty;
    string _name = string.Empty;
    string _description = string.Empty;
    int _amount;
    int _maxOwn;
    int _selectedNum;

    [ObreBex.UIManProperty]
    public string Id
    {
        get { return _id; }
        set
        {
            _id = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public string Icon
    {
        get { return _icon; }
        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public string Name
    {
        get { return _name; }
        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public string Description
    {
        get { return _description; }
        set
        {
            _description = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public int Amount
    {
        get { return _amount; }
        set
        {
            _amount = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public int MaxOwn
    {
        get { return _maxOwn; }
        set
        {
            _maxOwn = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// No range check is made here, so SelectedNum can exceed Amount or MaxOwn unless the caller
    /// limits it.
    /// </summary>
    [ObreBex.UIManProperty]
    public int SelectedNum
    {
        get { return _selectedNum; }
        set
        {
            _selectedNum = value;
            OnPropertyChanged();
        }
    }
}
