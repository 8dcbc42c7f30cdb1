/*
 * Observable view model for one tattoo attribute node: id, icon, open state, ink-slot flag,
 * description, required points as text and a text colour. The setters store the value and raise
 * OnPropertyChanged so bound UIMan views refresh. TattooAttributeModule passes the id or the whole
 * model to whichever tattoo dialog is showing.
 */
using UnityEngine;
using ObreBex.MVVM;
using ObreBex;

public class TattooAttributeModel : ObservableModel
{
    /// <summary>
    /// String fields start as string.Empty so bound text never receives null before the first
    /// assignment.
    /// </summary>
    private string _attributeId = string.Empty;
    [UIManProperty]
    public string AttributeId
    {
        get { return _attributeId; }
        set
        {
            _attributeId = value;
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

    private bool _isOpen;
    [UIManProperty]
    public bool IsOpen
    {
        get
        {
            return _isOpen;
        }
        set
        {
            _isOpen = value;
            OnPropertyChanged();
        }
    }

    private bool _isInkSlot;
    [UIManProperty]
    public bool IsInkSlot
    {
        get { return _isInkSlot; }
        set
        {
            _isInkSlot = value;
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
    /// Held as a string, so callers format the point count before assigning it.
    /// </summary>
    private string _pointRequire = string.Empty;
    [UIManProperty]
    public string PointRequire
    {
        get { return _pointRequire; }
        set
        {
            _pointRequire = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Starts black until the code that fills the model assigns another colour.
    /// </summary>
    private Color _colorText = Color.black;
    [UIManProperty]
    public Color ColorText
    {
        get { return _colorText; }
        set
        {
            _colorText = value;
            OnPropertyChanged();
        }
    }
}
