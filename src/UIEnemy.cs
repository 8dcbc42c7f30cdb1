/*
 * A UIMan screen that exposes HitPoint and HitPointPercent as bindable properties. Each setter
 * stores the value and calls OnPropertyChanged so that bound views update. The lifecycle overrides
 * only pass the call on to the base screen.
 */
using UnityEngine;
using UnityEngine.UI;
using ObreBex;

public class UIEnemy : UIManScreen
{
    public override void OnShow (params object[] args)
    {
        base.OnShow (args);
    }
    public override void OnShowComplete ()
    {
        base.OnShowComplete ();
    }
    public override void OnHide ()
    {
        base.OnHide ();
    }

    public override void OnHideComplete ()
    {
        base.OnHideComplete ();
    }
    private float _hitPoint;
    /// <summary>
    /// Starts at 1 until a value is assigned; HitPoint starts at 0.
    /// </summary>
    private float _hitPointPercent = 1;

    [UIManProperty]
    public float HitPointPercent
    {
        get { return _hitPointPercent; }
        set
        {
            _hitPointPercent = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float HitPoint
    {
        get { return _hitPoint; }
        set
        {
            _hitPoint = value;
            OnPropertyChanged();
        }
    }
}
