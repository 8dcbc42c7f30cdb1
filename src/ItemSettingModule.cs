/*
 * Swaps the sibling Image's sprite between a normal and a selected sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSettingModule : MonoBehaviour
{
    private Image img;

    public Sprite sprNormal;
    public Sprite sprSelect;

    private bool _selected;
    private bool _highlight;
    private bool _normal = true;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    /// <summary>
    /// Each of the three flag setters reapplies the sprite, but only Selected decides which sprite
    /// is shown.
    /// </summary>
    public bool Normal
    {
        get
        {
            return _normal;
        }
        set
        {
            _normal = value;
            OnPropertyChanged();
        }
    }

    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            OnPropertyChanged();
        }
    }

    public bool Highlight
    {
        get
        {
            return _highlight;
        }
        set
        {
            _highlight = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Clears Selected, so after Init the normal sprite is shown.
    /// </summary>
    public void Init()
    {
        Normal = true;
        Selected = false;
        Highlight = false;
    }

    /// <summary>
    /// Image is fetched again here when a setter runs before Awake, for example Init called on an
    /// object that has not been activated yet.
    /// </summary>
    private void OnPropertyChanged()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
        }

        img.sprite = Selected ? sprSelect : sprNormal;
    }

}
