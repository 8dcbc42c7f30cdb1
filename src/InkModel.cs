/*
 * Observable view model for one ink entry: id, owned flag, display name and description, price and
 * icon name. Each setter stores the value and then raises OnPropertyChanged, so bound UIMan views
 * refresh on every assignment, even when the value is unchanged.
 */
using ObreBex.MVVM;
using ObreBex;

public class InkModel : ObservableModel 
{
    /// <summary>
    /// String fields start as string.Empty, so getters return an empty string rather than null
    /// before the first assignment.
    /// </summary>
    private string _inkId = string.Empty;
    [UIManProperty]
    public string InkId
    {
        get { return _inkId; }
        set
        {
            _inkId = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// True when the player already owns the ink; UIInkShop checks it to refuse a second purchase.
    /// </summary>
    private bool _isUse;
    [UIManProperty]
    public bool IsUse
    {
        get { return _isUse; }
        set
        {
            _isUse = value;
            OnPropertyChanged();
        }
    }

    private string _name = string.Empty;
    [UIManProperty]
    public string Name
    {
        get { return _name; }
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
        get { return _description; }
        set
        {
            _description = value;
            OnPropertyChanged();
        }
    }

    private int _price;
    [UIManProperty]
    public int Price
    {
        get { return _price; }
        set
        {
            _price = value;
            OnPropertyChanged();
        }
    }

    private string _icon = string.Empty;
    [UIManProperty]
    public string Icon
    {
        get { return _icon; }
        set
        {
            _icon = value;
            OnPropertyChanged();
        }
    }
}
