/*
 * Observable model holding one map name; each assignment, even of the same value, notifies bound
 * views through OnPropertyChanged.
 */
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;


public class MapButtonModel : ObservableModel
{
    string _mapName = string.Empty;
    [UIManProperty]
    public string MapName
    {
        get
        {
            return _mapName;
        }
        set
        {
            _mapName = value;
            OnPropertyChanged();
        }
    }
}
