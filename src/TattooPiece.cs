/*
 * Holds one tattoo piece's id, tree id, position and four colours, and shows the piece by tinting
 * all of its child Image components. InitGetComponent caches the images and hides the object, so a
 * piece stays hidden until OnSelect, Open or OnDeSelect with isOpen shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TattooPiece : MonoBehaviour
{
    public string Id;
    public int TreeId;
    public Vector2 Pos;
    public Color colorUnOpen;
    public Color colorOpen;
    public Color colorSelect;
    public Color colorHide;

    /// <summary>
    /// RectTransform size as read in InitGetComponent. Later changes to the rect are not reflected
    /// here.
    /// </summary>
    private Vector2 size;

    private Image[] imgs;

    public Vector2 Size
    {
        get
        {
            return this.size;
        }
    }

    void Awake()
    {
        InitGetComponent();
    }

    /// <summary>
    /// The image cache is filled only once, but each call hides the object again and re-reads its
    /// size.
    /// </summary>
    public void InitGetComponent()
    {
        if (imgs == null)
        {
            imgs = GetComponentsInChildren<Image>();
        }
        gameObject.SetActive(false);
        size = GetComponent<RectTransform>().sizeDelta;
    }

    public void OnSelect(bool isOpen = false)
    {
        gameObject.SetActive(true);
        foreach (Image img in imgs)
        {
            img.color = colorSelect;
        }
    }

    /// <summary>
    /// isOpen decides between showing the piece in the opened colour and hiding it.
    /// </summary>
    public void OnDeSelect(bool isOpen = false)
    {
        if (isOpen)
        {
            gameObject.SetActive(true);
            foreach (Image img in imgs)
            {
                img.color = colorOpen;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Open(bool showEffect = false)
    {
        if (showEffect)
        {
        }
        else
        {
            gameObject.SetActive(true);
            foreach (Image img in imgs)
            {
                img.color = colorOpen;
            }
        }
    }

}
