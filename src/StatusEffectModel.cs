/*
 * Bindable view model for one status effect icon, holding which PlayerStatus or TattooType it
 * shows, its timing and slider values, its display text and two flags. Only Icon, TimeRemain and
 * SliderValue call OnPropertyChanged in their setters. The other properties just store the value,
 * so changing one of them on its own raises no property-changed event.
 */
using ObreBex.MVVM;
using ObreBex;

public class StatusEffectModel : ObservableModel
{
    private PlayerStatus _statustype;
    private TattooType _tattootype;
    /// <summary>
    /// Text fields start as empty strings rather than null.
    /// </summary>
    private string _icon = string.Empty;
    private float _timeRemain;
    private float _timeLife;
    private float _sliderValue;
    private string _showTime = string.Empty;
    private bool _unlimitBadStatus;
    private bool _immune;

    public StatusEffectModel()
    {
    }

    [UIManProperty]
    public PlayerStatus StatusType
    {
        get { return _statustype; }
        set
        {
            _statustype = value;
        }
    }

    [UIManProperty]
    public TattooType TattooType
    {
        get { return _tattootype; }
        set
        {
            _tattootype = value;
        }
    }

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

    /// <summary>
    /// Raises OnPropertyChanged on every set, even when the new value equals the old one.
    /// </summary>
    [UIManProperty]
    public float TimeRemain
    {
        get { return _timeRemain; }
        set
        {
            _timeRemain = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float TimeLife
    {
        get { return _timeLife; }
        set
        {
            _timeLife = value;
        }
    }

    [UIManProperty]
    public float SliderValue
    {
        get { return _sliderValue; }
        set
        {
            _sliderValue = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string ShowTime
    {
        get { return _showTime; }
        set
        {
            _showTime = value;
        }
    }

    [UIManProperty]
    public bool UnLimitBadStatus
    {
        get { return _unlimitBadStatus; }
        set
        {
            _unlimitBadStatus = value;
        }
    }

    [UIManProperty]
    public bool Immune
    {
        get { return _immune; }
        set
        {
            _immune = value;
        }
    }
}
