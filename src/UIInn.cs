/*
 * Inn screen that exposes Message and NewProperty as bindable strings; its show and hide overrides
 * only pass through to the base screen.
 */
using ObreBex;
using UnityEngine;

public class UIInn : UIManScreen
{
    string _message = string.Empty;
    string _newProperty = string.Empty;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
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

    [UIManProperty]
    public string Message
    {
        get
        {
            return _message;
        }
        set
        {
            // Every assignment notifies bindings, even when the value is unchanged.
            _message = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string NewProperty
    {
        get
        {
            return _newProperty;
        }
        set
        {
            _newProperty = value;
            OnPropertyChanged();
        }
    }

}
