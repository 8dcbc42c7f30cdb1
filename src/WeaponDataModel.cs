/*
 * Holds one weapon's id, name, icon, image, description and read flag for UI binding. Every setter
 * stores the value and raises a change notification through ObservableModel, with no equality
 * check.
 */
using UnityEngine;

using ObreBex.MVVM;
using ObreBex.Service;

public class WeaponDataModel : ObservableModel
{
    /// <summary>
    /// Starts false, so a fresh model reads as unread until IsRead is set.
    /// </summary>
    bool _isRead = false;
    string _id = string.Empty;
    string _name = string.Empty;
    string _icon = string.Empty;
    string _image = string.Empty;
    string _description = string.Empty;

    /// <summary>
    /// The constructor is empty, so all values come from the field initializers and string
    /// properties start empty rather than null.
    /// </summary>
    public WeaponDataModel()
    {
    }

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
    public string Image
    {
        get { return _image; }
        set
        {
            _image = value;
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
    public bool IsRead
    {
        get { return _isRead; }
        set
        {
            _isRead = value;
            OnPropertyChanged();
        }
    }
}
