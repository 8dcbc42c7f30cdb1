/*
 * Observable view model for one weapon entry, used by UIWeaponDataModule on the blacksmith, weapon
 * history and camp screens. It holds display strings, unlock and evolve flags, four star flags,
 * level and EXP numbers, attack and defence, and a tint colour. Each setter stores the value and
 * raises OnPropertyChanged with no comparison against the old value, so bound UIMan views refresh
 * on every assignment. No property is derived from another, so the code filling the model must
 * keep related ones consistent.
 */
using ObreBex;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using ObreBex.MVVM;

public class UIWeaponDataModel : ObservableModel
{
    /// <summary>
    /// Passed by UIWeaponDataModule to the history screen and, together with Level, to the
    /// blacksmith's evolution handler.
    /// </summary>
    private string _id = string.Empty;
    [UIManProperty]
    public string Id
    {
        get { return _id; }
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
        get { return _name; }
        set
        {
            _name = value;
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

    private string _levelicon = string.Empty;
    [UIManProperty]
    public string LevelIcon
    {
        get { return _levelicon; }
        set
        {
            _levelicon = value;
            OnPropertyChanged();
        }
    }


    private string _lockIcon = string.Empty;
    [UIManProperty]
    public string LockIcon
    {
        get { return _lockIcon; }
        set
        {
            _lockIcon = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// NumMat and EXPInfo are preformatted text; callers convert numbers to strings before
    /// assigning them.
    /// </summary>
    private string _numMat = string.Empty;
    [UIManProperty]
    public string NumMat
    {
        get { return _numMat; }
        set
        {
            _numMat = value;
            OnPropertyChanged();
        }
    }

    private string _expInfo = string.Empty;
    [UIManProperty]
    public string EXPInfo
    {
        get { return _expInfo; }
        set
        {
            _expInfo = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// UIWeaponDataModule forwards an evolution click only while this is true; nothing here
    /// computes it.
    /// </summary>
    private bool _canEvo;    
    [UIManProperty]
    public bool CanEvo
    {
        get { return _canEvo; }
        set
        {
            _canEvo = value;
            OnPropertyChanged();
        }
    }

    private bool _unLocked;
    [UIManProperty]
    public bool UnLocked
    {
        get { return _unLocked; }
        set
        {
            _unLocked = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Each star has its own boolean rather than a shared count, so every one of Star1 to Star4
    /// must be set separately.
    /// </summary>
    private bool _star1;
    [UIManProperty]
    public bool Star1
    {
        get { return _star1; }
        set
        {
            _star1 = value;
            OnPropertyChanged();
        }
    }

    private bool _star2;
    [UIManProperty]
    public bool Star2
    {
        get { return _star2; }
        set
        {
            _star2 = value;
            OnPropertyChanged();
        }
    }

    private bool _star3;
    [UIManProperty]
    public bool Star3
    {
        get { return _star3; }
        set
        {
            _star3 = value;
            OnPropertyChanged();
        }
    }

    private bool _star4;
    [UIManProperty]
    public bool Star4
    {
        get { return _star4; }
        set
        {
            _star4 = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Set independently of Level; changing Level does not update it.
    /// </summary>
    private bool _maxLevel;
    [UIManProperty]
    public bool MaxLevel
    {
        get { return _maxLevel; }
        set
        {
            _maxLevel = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// EXPCurrent and EXPRequire are plain numbers kept apart from the EXPInfo text, and assigning
    /// one does not update the other.
    /// </summary>
    private int _expCurrent;
    [UIManProperty]
    public int EXPCurrent
    {
        get
        {
            return _expCurrent;
        }
        set
        {
            _expCurrent = value;
            OnPropertyChanged();
        }
    }

    private int _expRequire;
    [UIManProperty]
    public int EXPRequire
    {
        get
        {
            return _expRequire;
        }
        set
        {
            _expRequire = value;
            OnPropertyChanged();
        }
    }

    private int _atk;
    [UIManProperty]
    public int ATK
    {
        get
        {
            return _atk;
        }
        set
        {
            _atk = value;
            OnPropertyChanged();
        }
    }

    private int _def;
    [UIManProperty]
    public int DEF
    {
        get
        {
            return _def;
        }
        set
        {
            _def = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Sent with Id to the blacksmith's evolution handler, so it should be the level the list
    /// shows.
    /// </summary>
    private int _level;
    [UIManProperty]
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Slider value that is not computed from EXPCurrent and EXPRequire; it must be assigned along
    /// with them for the bar to match.
    /// </summary>
    private float _expSlider;
    [UIManProperty]
    public float EXPSlider
    {
        get
        {
            return _expSlider;
        }
        set
        {
            _expSlider = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Starts white, which leaves a bound image untinted until another colour is assigned.
    /// </summary>
    private Color _clWeapon = Color.white;
    [UIManProperty]
    public Color ColorWeapon
    {
        get { return _clWeapon; }
        set
        {
            _clWeapon = value;
            OnPropertyChanged();
        }
    }

}
