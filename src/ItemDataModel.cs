/*
 * Bindable view model for one item in a list screen. The properties with UIManProperty store their
 * value and call OnPropertyChanged so bound views update; SelectedNum, MaxOwn and IsRead keep
 * their backing fields at the end of the class. Slot, IconNormal, IconHighlight and IsMaterial are
 * plain public fields with no change notification, so views do not refresh when only they change.
 */
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class ItemDataModel : ObservableModel
{
    private string _id = string.Empty;
    [UIManProperty]
    public string Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
            OnPropertyChanged();
        }
    }

    private string _name = string.Empty;
    [UIManProperty]
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
            OnPropertyChanged();
        }
    }

    private string _description = string.Empty;
    [UIManProperty]
    public string Description
    {
        get
        {
            return _description;
        }
        set
        {
            _description = value;
            OnPropertyChanged();
        }
    }

    private string _icon = string.Empty;
    [UIManProperty]
    public string Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Amount defaults to 0, and the setter does not clamp, so any int, including a negative one,
    /// passes straight to the view.
    /// </summary>
    private int _amount = 0;
    [UIManProperty]
    public int Amount
    {
        get
        {
            return _amount;
        }
        set
        {
            _amount = value;
            OnPropertyChanged();
        }
    }

    private bool _canEquipt = false;
    [UIManProperty]
    public bool CanEquipt
    {
        get
        {
            return _canEquipt;
        }
        set
        {
            _canEquipt = value;
            OnPropertyChanged();
        }
    }

    private bool _equipt = false;
    [UIManProperty]
    public bool Equipt
    {
        get
        {
            return _equipt;
        }
        set
        {
            _equipt = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Slot is a list of ints, whereas ItemData carries a single slot number; as a bare field,
    /// adding or removing entries raises no change event.
    /// </summary>
    public List<int> Slot = new List<int>();

    [UIManProperty]
    public int SelectedNum
    {
        get
        {
            return _selectedNum;
        }
        set
        {
            _selectedNum = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int MaxOwn
    {
        get
        {
            return _maxOwn;
        }
        set
        {
            _maxOwn = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool IsRead
    {
        get
        {
            return _isRead;
        }
        set
        {
            _isRead = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// These plain fields are read directly by their users; changing them does not notify bound
    /// views.
    /// </summary>
    public string IconNormal;
    public string IconHighlight;
    public bool IsMaterial;
    /// <summary>
    /// Backing fields for SelectedNum, MaxOwn and IsRead, defaulting to 0, 0 and false.
    /// </summary>
    private int _selectedNum;
    private int _maxOwn;
    private bool _isRead;
}
