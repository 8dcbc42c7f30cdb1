/*
 * Holds the bindable display fields for one enemy entry: an id, icon, name, amount, image,
 * description and a read flag. Every property setter stores the value and then calls
 * OnPropertyChanged, so UIMan-bound views refresh whenever a field is assigned, even when the new
 * value equals the old one.
 */
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class EnemyDataModel : ObservableModel
{
    /// <summary>
    /// Fields start as empty strings rather than null, so bound text shows blank until data is
    /// assigned.
    /// </summary>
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
    string _name = string.Empty;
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

    /// <summary>
    /// Amount is kept as a string here, unlike the int Amount in ItemDataModel, so any number
    /// formatting happens before assignment.
    /// </summary>
    string _amount = string.Empty;
    [UIManProperty]
    public string Amount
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

    string _image = string.Empty;
    [UIManProperty]
    public string Image
    {
        get
        {
            return _image;
        }
        set
        {
            _image = value;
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

    private bool _isRead = false;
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
}
