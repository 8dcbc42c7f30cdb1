/*
 * Holds one village's id, name and cleared flag for UI binding; each setter stores the value and
 * raises a change notification.
 */
using UnityEngine;

using ObreBex.MVVM;
using ObreBex.Service;

public class TeleVillageModel : ObservableModel
{
    /// <summary>
    /// Starts false, so a new model reads as not cleared until IsClear is set.
    /// </summary>
    bool _isClear;
    string _id = string.Empty;
    string _name = string.Empty;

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
    public bool IsClear
    {
        get { return _isClear; }
        set
        {
            _isClear = value;
            OnPropertyChanged();
        }
    }
}
