/*
 * Bindable fields for one NPC entry: id, name, description, image and a read flag. Each setter
 * stores the value and calls OnPropertyChanged so UIMan-bound views refresh; strings start empty
 * and IsRead starts false.
 */
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class NpcDataModel : ObservableModel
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

    /// <summary>
    /// Image is stored as a string, not as a sprite or texture reference.
    /// </summary>
    private string _image = string.Empty;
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
