/*
 * Holds the data for one shop row in two forms. ShopItemData is a plain bag of public fields.
 * ShopItemModel is an observable model whose UIManProperty properties notify bound views when set.
 * The model also adds view-only state that the plain class lacks: BuyInfo, focus, text colour and
 * the left and right arrow flags.
 */
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;


/// <summary>
/// Plain carrier of public fields with no change notification, unlike ShopItemModel.
/// </summary>
public class ShopItemData
{
    public string Id;
    public string name;
    public string icon;
    public int price;
    public int amountChoice;
    public int amountPlayer;
    public int amountShop;
    public string description;
    public bool isItem;
    public int maxPlayer;
    public bool soldOut;
}
public class ShopItemModel : ObservableModel
{

    /// <summary>
    /// Id and Name start as the text "null" and the other strings start empty, so a view bound
    /// before any assignment shows those values.
    /// </summary>
    string _id = "null";
    string _name = "null";
    string _icon = string.Empty;
    string _buyInfo = string.Empty;
    int _price;
    int _amountChoice;
    int _amountPlayer;
    int _amountShop;
    string _description = string.Empty;
    bool _isItem;
    int _amountMax;
    bool _soldOut;
    bool _isFocus;
    /// <summary>
    /// Text colour starts white; the focus and arrow flags start false, and the counts and price
    /// start at 0.
    /// </summary>
    Color _clText = Color.white;
    bool _showArrowLeft;
    bool _showArrowRight;
    /// <summary>
    /// Each property below follows one pattern: the setter writes its field, then calls
    /// OnPropertyChanged with no equality check, so assigning the same value again still notifies.
    /// </summary>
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

    [UIManProperty]
    public string BuyInfo
    {
        get
        {
            return _buyInfo;
        }

        set
        {
            _buyInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int Price
    {
        get
        {
            return _price;
        }

        set
        {
            _price = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// AmountChoice, AmountPlayer and AmountShop are separate counts; nothing here ties them
    /// together or limits them by AmountMax.
    /// </summary>
    [UIManProperty]
    public int AmountChoice
    {
        get
        {
            return _amountChoice;
        }
        set
        {
            _amountChoice = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int AmountPlayer
    {
        get
        {
            return _amountPlayer;
        }
        set
        {
            _amountPlayer = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int AmountShop
    {
        get
        {
            return _amountShop;
        }
        set
        {
            _amountShop = value;
            OnPropertyChanged();
        }
    }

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

    [UIManProperty]
    public bool IsItem
    {
        get
        {
            return _isItem;
        }
        set
        {
            _isItem = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int AmountMax
    {
        get
        {
            return _amountMax;
        }

        set
        {
            _amountMax = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// SoldOut is a plain flag; no code here sets it from the amounts.
    /// </summary>
    [UIManProperty]
    public bool SoldOut
    {
        get
        {
            return _soldOut;
        }

        set
        {
            _soldOut = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool IsFocus
    {
        get
        {
            return _isFocus;
        }

        set
        {
            _isFocus = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// ColorText reads and writes the _clText field.
    /// </summary>
    [UIManProperty]
    public Color ColorText
    {
        get
        {
            return _clText;
        }

        set
        {
            _clText = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The two arrow flags are independent; setting one does not change the other.
    /// </summary>
    [UIManProperty]
    public bool ShowArrowLeft
    {
        get
        {
            return _showArrowLeft;
        }

        set
        {
            _showArrowLeft = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool ShowArrowRight
    {
        get
        {
            return _showArrowRight;
        }

        set
        {
            _showArrowRight = value;
            OnPropertyChanged();
        }
    }
}
