/*
 * Popup that shows a message plus one button per extra show argument. OnShow takes args[0] as the
 * message and each later argument as a button label whose callback index is its argument position,
 * which UICustomButton hands back through Callback; the button box is then repositioned by button
 * count.
 */
using System;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

public class UICommonPopup : UIManDialog
{

    public RectTransform transBoxButton;
    public float contentHeight = 0;

    private string _message = string.Empty;
    [UIManProperty]
    public string Message
    {
        get
        {
            return _message;
        }
        set
        {
            _message = value;
            OnPropertyChanged();
        }
    }

    public ObservableList<CustomButtonData> buttons = new ObservableList<CustomButtonData>();

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // A null args array keeps the previous message and buttons.
        if (args == null)
            return;
        buttons.Clear();
        Message = args[0].ToString();
        for (int i = 1; i < args.Length; i++)
        {
            buttons.Add(new CustomButtonData()
            {
                label = args[i].ToString(),
                callbackIndex = i,
            });
        }
        HandleBoxButtonPosition();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }

    /// <summary>
    /// Adjust the y axis of boxButton if number of button is too small
    /// </summary>
    void HandleBoxButtonPosition()
    {
        // Under 4 buttons the box y is half the summed content height minus half its own height: 2
        // buttons, contentHeight 60 and a box 100 high give 60 - 50 = 10.
        if (buttons.Count < 4)
        {
            float contentHeight = buttons.Count * this.contentHeight / 2f;
            float buttonHeight = transBoxButton.rect.height / 2f;
            Vector2 anchoredPosition = transBoxButton.anchoredPosition;
            anchoredPosition.y = contentHeight - buttonHeight;
            transBoxButton.anchoredPosition = anchoredPosition;
        }
        else
        {
            transBoxButton.anchoredPosition = Vector2.zero;
        }
    }
}
