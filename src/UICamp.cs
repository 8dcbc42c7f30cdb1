/*
 * Runs the camp screen. OnShow pauses the game and opens the sub-dialog chosen by its first
 * argument, with the camp menu as the default. It then refreshes the player summary, the copied
 * buff and debuff lists and the tattoo view. OnHideComplete undoes this in reverse by hiding the
 * tattoo view and unpausing, so the pause lasts from the show until the hide ends. Most bindable
 * properties feed the HP, stamina and EXP bars, level, gold and tattoo points, and ShowInfoUser
 * writes them. The footer methods only forward to the Footer component.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;

using ObreBex;
using ObreBex.Service;
using MFramework;
using ObreBex.MVVM;
using Fungus;
using BodyPartsColor.Data;
using BodyPartsColor;

using MoreMountains.Tools;
using MoreMountains.Feedbacks;

using DG.Tweening;

using Pathfinding;
using BodyPartsColor.UI;

public class UICamp : UIManScreen
{
    #region Footer
    public Footer footer;
    #endregion

    public TattooView tattoo;

    #region MVVM

    /// <summary>
    /// Copies of UIBattle's buff and debuff lists, refilled by DelayShowBuffDeBuff each time the
    /// screen is shown.
    /// </summary>
    public ObservableList<StatusEffectModel> listBuff = new ObservableList<StatusEffectModel>();
    public ObservableList<StatusEffectModel> listDeBuff = new ObservableList<StatusEffectModel>();

    #region private field

    bool _showStats;
    bool _showTitle;
    string _title = string.Empty;
    private bool _showTattoo;
    private bool _showPoint;
    int _gold;
    string _tattooPoint = "0";
    string _hpInfo = string.Empty;
    string _stInfo = string.Empty;
    string _expInfo = string.Empty;
    /// <summary>
    /// Slider values start at 1, so the bars read full until ShowInfoUser runs.
    /// </summary>
    float _hpSliderValue = 1f;
    float _staminaSliderValue = 1f;
    float _hpMax = 1;
    float _stMax = 1;
    float _expSliderValue = 1f;
    int _level = 1;

    #endregion

    #region binding data

    [UIManProperty]
    public string Title
    {
        get
        {
            return _title;
        }
        set
        {
            _title = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool ShowStats
    {
        get
        {
            return _showStats;
        }
        set
        {
            _showStats = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool ShowTitle
    {
        get
        {
            return _showTitle;
        }
        set
        {
            _showTitle = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int Gold
    {
        get
        {
            return _gold;
        }
        set
        {
            _gold = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string TattooPoint
    {
        get
        {
            return _tattooPoint;
        }
        set
        {
            _tattooPoint = value;
            OnPropertyChanged();
        }
    }

    //HPInfo
    [UIManProperty]
    public string HPInfo
    {
        get
        {
            return _hpInfo;
        }
        set
        {
            _hpInfo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string STInfo
    {
        get
        {
            return _stInfo;
        }
        set
        {
            _stInfo = value;
            OnPropertyChanged();
        }
    }
    //ExpInfo
    [UIManProperty]
    public string EXPInfo
    {
        get
        {
            return _expInfo;
        }
        set
        {
            _expInfo = value;
            OnPropertyChanged();
        }
    }

    //HPSliderValue
    [UIManProperty]
    public float HPSliderValue
    {
        get
        {
            return _hpSliderValue;
        }
        set
        {
            _hpSliderValue = value;
            OnPropertyChanged();
        }
    }
    //StaminaSliderValue
    [UIManProperty]
    public float StaminaSliderValue
    {
        get
        {
            return _staminaSliderValue;
        }
        set
        {
            _staminaSliderValue = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This is a scale factor, not a width in pixels. ShowInfoUser sets it to 1 plus the HP item
    /// buff as a percent.
    /// </summary>
    [UIManProperty]
    public float HPMaxWidth
    {
        get
        {
            return _hpMax;
        }
        set
        {
            _hpMax = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public float STMaxWidth
    {
        get
        {
            return _stMax;
        }
        set
        {
            _stMax = value;
            OnPropertyChanged();
        }
    }
    //ExpSliderValue
    [UIManProperty]
    public float EXPSliderValue
    {
        get
        {
            return _expSliderValue;
        }
        set
        {
            _expSliderValue = value;
            OnPropertyChanged();
        }
    }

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


    [UIManProperty]
    public bool ShowTattoo
    {
        get
        {
            return _showTattoo;
        }
        set
        {
            _showTattoo = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public bool ShowPoint
    {
        get
        {
            return _showPoint;
        }
        set
        {
            _showPoint = value;
            OnPropertyChanged();
        }
    }
    #endregion

    #endregion

    #region Public api

    /// <summary>
    /// Static, so it is shared across instances; OnHideComplete sets it back to false.
    /// </summary>
    public static bool IsShow = false;


    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // pause game
        SystemSingleton<GM>.Instance.PauseGame(true);

        // A null or empty args array falls back to MENU; otherwise args[0] must be a CampUIType or
        // the cast throws.
        var ui = CampUIType.MENU;
        if (args != null && args.Length > 0)
            ui = (CampUIType)args[0];

        switch (ui)
        {
            case CampUIType.STORAGE:
                SingletonBehaviour<UIMan>.Instance.ShowDialog<UIStorage>();
                break;
            case CampUIType.SETTING:
                SingletonBehaviour<UIMan>.Instance.ShowDialog<UISystemSetting>();
                break;
            case CampUIType.SAVEGAME:
                SingletonBehaviour<UIMan>.Instance.ShowDialog<UISaveGame>();
                break;
            default:
                // The camp menu opens only in the GAME scene and only if its static IsShow flag is
                // false. The flag is set before ShowDialog, so a second OnShow does not open the
                // menu again.
                if(!UICampMenu.IsShow && SingletonBehaviour<UIMan>.Instance.GetActiveScene() == UnityScene.GAME)
                {
                    GM.Sound.PlayEffect(SoundType.SFX_CAMP_OPEN);
                    UICampMenu.IsShow = true;
                    SingletonBehaviour<UIMan>.Instance.ShowDialog<UICampMenu>();
                }
                break;
        }

        // These refreshes run for every camp UI type, after the sub-dialog is requested.
        ShowInfoUser();

        ShowBuffDebuff();

        tattoo.OnShow();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Runs only after the hide finishes, so the game stays paused through the hide animation;
    /// ShowStats and IsShow are reset for the next show.
    /// </summary>
    public override void OnHideComplete()
    {
        base.OnHideComplete();

        tattoo.OnHide();

        SystemSingleton<GM>.Instance.PauseGame(false);

        ShowStats = false;

        IsShow = false;
    }

    /// <summary>
    /// default footer camp
    /// - [o] : Confirm
    /// - [x] : Back
    /// - [up down] : Select
    /// </summary>
    public void SetDefaultFooterCamp()
    {
        // Clears every footer button first so only these three remain.
        footer.HideAllFooter();
        footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
    }

    public void SetFooter(List<FooterButtons> lst)
    {
        footer.ShowFooter(lst);
    }

    /// <summary>
    /// Copies the params array into a list so both overloads end in the same Footer.ShowFooter
    /// call.
    /// </summary>
    public void SetFooter(params FooterButtons[] lst)
    {
        var input = new List<FooterButtons>();
        foreach (FooterButtons item in lst)
        {
            input.Add(item);
        }
        footer.ShowFooter(input);
    }

    public void UpdateFooterText(FooterButtons ft, string info)
    {
        footer.UpdateButtonFooterText(ft, info);
    }

    public void ShowFooterButton(FooterButtons ft, string info) { footer.ShowFooterButton(ft, info); }

    /// <summary>
    /// Only restores the default footer; it shows or hides no dialog.
    /// </summary>
    public void BackCampMenu()
    {
        SetDefaultFooterCamp();
    }

    public void SetTitle(string title)
    {
    }

    #endregion

    #region Information

    public void ShowBuffDebuff()
    {
        StartCoroutine(DelayShowBuffDeBuff());
    }

    /// <summary>
    /// Waits one frame before reading UIBattle, so the copy is taken after the current frame's
    /// updates. If no UIBattle handler exists, both lists are left empty.
    /// </summary>
    IEnumerator DelayShowBuffDeBuff()
    {
        yield return null;
        listBuff.Clear();
        var ui = SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>();
        if (ui != null)
        {
            foreach (var item in ui.listBuff)
            {
                listBuff.Add(item);
            }
        }

        listDeBuff.Clear();
        if (ui != null)
        {
            foreach (var item in ui.listDeBuff)
            {
                listDeBuff.Add(item);
            }
        }
    }

    public void ShowInfoUser()
    {
        // Nothing is refreshed on the START scene, so the previously bound values stay in place.
        if (SingletonBehaviour<UIMan>.Instance.GetActiveScene() == UnityScene.START)
            return;

        UserInfo userinfo = GM.Service<UserInfoService>().GetUserInfo();
        var master = GM.Service<UserInfoService>().GetLevel(userinfo.Level);

        // nextLevel is the level after the current one. The EXP bar spans from the total EXP
        // needed for the current level to the total needed for the next.
        var nextLevel = GM.Service<UserInfoService>().GetLevel(userinfo.Level).Level + 1;

        var TargetTotalExp = GM.Service<UserInfoService>().GetTotalLevelExp(nextLevel);

        var playerView = GM.Player.PlayerView;
        var pm = playerView.Model;
        // The stamina ratio is clamped to 0..1, and the text caps the current value at the max. So
        // 120 of 100 reads 100/100 with a full bar.
        StaminaSliderValue = pm.Stamina / pm.StaminaMax;
        StaminaSliderValue = Mathf.Clamp01(StaminaSliderValue);

        var nowSt = Mathf.RoundToInt(pm.Stamina);
        var maxSt = Mathf.RoundToInt(pm.StaminaMax);
        nowSt = Mathf.Min(nowSt, maxSt);
        STInfo = nowSt + "/" + maxSt;

        HPSliderValue = pm.Hp / pm.HpMax;
        HPSliderValue = Mathf.Clamp01(HPSliderValue);

        // The HP text rounds both values and has no cap, unlike the stamina text.
        HPInfo = string.Concat(Mathf.Round(pm.Hp), "/", Mathf.Round(pm.HpMax));

        // Widths are 1 plus the stat's item buff as a percent: a stamina buff of 25 gives
        // STMaxWidth 1.25.
        STMaxWidth = 1 + (GM.Player.GetItemBuff(TattooType.STAMINA) / 100f);
        HPMaxWidth = 1 + (GM.Player.GetItemBuff(TattooType.HP) / 100f);
        Level = master.Level;

        var currentTotalExp = GM.Service<UserInfoService>().GetTotalLevelExp(nextLevel - 1);

        // Example: totals of 1000 for the current level and 1500 for the next, with Exp 1200, give
        // 200/500 and a slider of 0.4. The float cast keeps the division from truncating to 0.
        EXPInfo = (userinfo.Exp - currentTotalExp) + "/" + (TargetTotalExp - currentTotalExp);
        var expPercent = (float)(userinfo.Exp - currentTotalExp) / (TargetTotalExp - currentTotalExp);
        EXPSliderValue = Mathf.Clamp01(expPercent);

        // Gold is read from a fresh GetUserInfo call rather than from the userinfo fetched above.
        Gold = GM.Service<UserInfoService>().GetUserInfo().Gold;


        // The remaining tattoo points are shown as text.
        TattooPoint = GM.Service<TattooService>().GetTattooPointRemain().ToString();
    }
    #endregion

}
