/*
 * Drives the camp menu's tattoo dialog. On show, it reads the remaining tattoo points, hides and
 * resets the tattoo view, selects the first tab, and sets the camp title and footer hints.
 * Clicking a tree fills the observable attribute list from master data, user progress and
 * localized text, then refreshes and focuses the attribute list. Selecting an attribute highlights
 * it in the tattoo view, and ShowTattooInfo rewrites the buff panel for the current tree.
 * statusCurrent records whether the player is on the home view or inspecting an attribute, and
 * OnBack uses it with GM.UI.AllowBack to step back one level.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using ObreBex.MVVM;
using ObreBex;

public class UITattooCamp : UIManDialog
{
    #region Input
    public TabInputController tabController;
    public ListInputController listAttributeControler;
    #endregion

    #region Properties
    /// <summary>
    /// Each UIManProperty setter stores the value and raises OnPropertyChanged for binding. The
    /// buff values are filled by ShowTattooInfo.
    /// </summary>
    [UIManProperty]
    public int TattooPoint {
        get {
            return this._tattooPoint;
        }
        set
        {
            this._tattooPoint = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffATK {
        get {
            return this._buffATK;
        }
        set {
            this._buffATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDEF {
        get {
            return this._buffDEF;
        }
        set {
            this._buffDEF = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffHP {
        get {
            return this._buffHP;
        }
        set {
            this._buffHP = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffST {
        get {
            return this._buffST;
        }
        set {
            this._buffST = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffKatanaATK
    {
        get
        {
            return this._buffKatanaATK;
        }
        set
        {
            this._buffKatanaATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffKatanaGauge
    {
        get
        {
            return this._buffKatanaGauGe;
        }
        set
        {
            this._buffKatanaGauGe = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffGreatSwATK
    {
        get
        {
            return this._buffGreatSwATK;
        }
        set
        {
            this._buffGreatSwATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffGreateSwGauge
    {
        get
        {
            return this._buffGreatSwGauge;
        }
        set
        {
            this._buffGreatSwGauge = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDaggerATK
    {
        get
        {
            return this._buffDaggerATK;
        }
        set
        {
            this._buffDaggerATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDaggerGauge
    {
        get
        {
            return this._buffDaggerGauge;
        }
        set
        {
            this._buffDaggerGauge = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffTwinAxeAtk
    {
        get
        {
            return this._buffTwinAxeATK;
        }
        set
        {
            this._buffTwinAxeATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffTwinAxeGauge
    {
        get
        {
            return this._buffTwinAxeGauge;
        }
        set
        {
            this._buffTwinAxeGauge = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffShieldSwATK
    {
        get
        {
            return this._buffShieldSwATK;
        }
        set
        {
            this._buffShieldSwATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffShieldSwGauge
    {
        get
        {
            return this._buffShieldSwGauge;
        }
        set
        {
            this._buffShieldSwGauge = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffPoison
    {
        get
        {
            return this._buffPoison;
        }
        set
        {
            this._buffPoison = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDeadPoison
    {
        get
        {
            return this._buffDeadPoison;
        }
        set
        {
            this._buffDeadPoison = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffBurn
    {
        get
        {
            return this._buffBurn;
        }
        set
        {
            this._buffBurn = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffFrostBite
    {
        get
        {
            return this._buffFrostBite;
        }
        set
        {
            this._buffFrostBite = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffParalysis
    {
        get
        {
            return this._buffParalysis;
        }
        set
        {
            this._buffParalysis = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffSleep
    {
        get
        {
            return this._buffSleep;
        }
        set
        {
            this._buffSleep = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffCurse
    {
        get
        {
            return this._buffCurse;
        }
        set
        {
            this._buffCurse = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffHot
    {
        get
        {
            return this._buffHot;
        }
        set
        {
            this._buffHot = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffCold
    {
        get
        {
            return this._buffCold;
        }
        set
        {
            this._buffCold = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffEXP
    {
        get
        {
            return this._buffEXP;
        }
        set
        {
            this._buffEXP = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffGOLD
    {
        get
        {
            return this._buffGOLD;
        }
        set
        {
            this._buffGOLD = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Flipped by Left or Right in Update, and reset to false on each show.
    /// </summary>
    [UIManProperty]
    public bool ShowBuffInfo
    {
        get
        {
            return this._showBuffInfo;
        }
        set
        {
            this._showBuffInfo = value;
            OnPropertyChanged();
        }
    }
    #endregion

    /// <summary>
    /// Items for the attribute list, cleared and rebuilt on every OnTreeClick.
    /// </summary>
    public ObservableList<TattooAttributeModel> attributes = new ObservableList<TattooAttributeModel>();

    /// <summary>
    /// clTattoo colours an opened normal attribute, clInk an ink slot that holds ink, and clNormal
    /// everything not opened.
    /// </summary>
    public Color clTattoo;
    public Color clInk;
    public Color clNormal;

    /// <summary>
    /// Label pairs for the weapon buff rows. ShowTattooInfo writes indices 0 to 9, so each array
    /// needs at least ten entries.
    /// </summary>
    public TextMeshProUGUI[] wpBuffName;
    public TextMeshProUGUI[] wpBuffInfo;

    public TattooView tattooView;

    /// <summary>
    /// Where the dialog is for back handling. HOME lets back leave the dialog, and
    /// SETTING_ATTRIBUTE means an attribute is focused in the tattoo view.
    /// </summary>
    private enum EditStatus {
        HOME,
        SETTING_ATTRIBUTE,
        SETTING_INK
    }



    private EditStatus statusCurrent;
    private TattooAttributeModel attributeModelCurrent;
    /// <summary>
    /// Starts at -1 and is set by OnTreeClick. ShowTattooInfo reads it to choose which buff rows to
    /// show.
    /// </summary>
    private int idTreeCurrent = -1;
    private TattooService tattooService;

    /// <summary>
    /// Icon keys for an opened attribute, a locked one, and one that IsOpenedAttributeBefore marks
    /// as unlockable.
    /// </summary>
    private string ICON_TATTOO = "icon_tattoo";
    private string ICON_TATTOOLOCK = "icon_tattoolock";
    private string ICON_TATTOOCANUNLOCK = "icon_tattoocanunlock";

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Added on every show. Only the HOME case of OnBack and ShowPopup remove it.
        GM.UI.OnBack += OnBack;
        tattooService = GM.Service<TattooService>();
        // Remaining points are read fresh on each show.
        TattooPoint = tattooService.GetTattooPointRemain();

        // All tattoo pieces are hidden before the view's own OnShow runs.
        tattooView.HideAllTattoo();
        tattooView.OnShow();

        // The tab controller is enabled and re-sorted before tab 0 is selected, so index 0 refers
        // to the current first tab.
        tabController.Enable = true;
        tabController.Sort();
        tabController.Select(0);

        GM.UI.Camp.ShowTattoo = false;
        GM.UI.Camp.ShowStats = false;
        GM.UI.Camp.SetTitle(LocalizeKey.TXT_TATTOO);
        GM.UI.Camp.footer.HideAllFooter();
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        // Footer hints for this dialog. The left/right hint matches the ShowBuffInfo toggle in
        // Update.
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGEATTRIBUTE);
        GM.UI.Camp.footer.ShowFooterButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_SHOWHIDEINFO);
        // Each show starts with the buff panel closed and focusOnSelect false, so the first
        // attribute selection after opening only highlights.
        ShowBuffInfo = false;
        focusOnSelect = false;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Tab input is disabled as soon as hiding starts, while the tattoo view is released only
        // when hiding completes.
        tabController.Enable = false;
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        tattooView.OnHide();
    }

    /// <summary>
    /// On HOME, it unsubscribes and leaves the back action to GM.UI. On SETTING_ATTRIBUTE, it
    /// returns to HOME, shows the full opened tattoo and re-enables back. Any other state is
    /// ignored.
    /// </summary>
    private void OnBack()
    {
        switch (statusCurrent)
        {
            case EditStatus.HOME:
                GM.UI.OnBack -= OnBack;
                break;
            case EditStatus.SETTING_ATTRIBUTE:
                {
                    statusCurrent = EditStatus.HOME;
                    tattooView.ShowFullTattooOpened(Vector3.zero, Vector2.one);

                    // AllowBack was cleared when SETTING_ATTRIBUTE was entered, and is restored
                    // here.
                    GM.UI.AllowBack = true;
                    break;
                }
        }
    }

    private System.Collections.Generic.List<TattooType> notWeaponBuff = new System.Collections.Generic.List<TattooType>() {
        TattooType.INKSLOT,
        TattooType.HP,
        TattooType.STAMINA,
        TattooType.ATK,
        TattooType.DEF,
        TattooType.POISON,
        TattooType.DEAD_POISON,
        TattooType.BURN,
        TattooType.FROST_BITE,
        TattooType.PARALYSIS,
        TattooType.SLEEP,
        TattooType.CURSE,
        TattooType.HEAT,
        TattooType.ICE
    };

    /// <summary>
    /// While shown, Left or Right flips ShowBuffInfo. Both pressed in one frame still flip it only
    /// once.
    /// </summary>
    private void Update()
    {
        if (State != UIState.SHOW)
        {
            return;
        }
        if (GM.Controller.UIActions.Left.WasPressed ||
            GM.Controller.UIActions.Right.WasPressed)
        {
            ShowBuffInfo = !ShowBuffInfo;
        }
    }

    /// <summary>
    /// Rebuilds attributes for one tree from all master attributes, keeping only those whose
    /// AttributeTree equals treeId, in the master list's order.
    /// </summary>
    public void OnTreeClick(int treeId)
    {
        attributes.Clear();
        List<MasterTattooAttribute> mttas = tattooService.GetAllMasterTattooAttribute();
        foreach (MasterTattooAttribute mtta in mttas)
        {
            if (mtta.AttributeTree == treeId)
            {
                // utta is null when the player has not opened this attribute. That decides IsOpen,
                // the point cost text and the icon.
                UserTattooAttribute utta = tattooService.GetUserTattooAttribute(mtta.Id);
                string desc = string.Empty;
                // Icon priority: locked by default, and unlockable if IsOpenedAttributeBefore
                // holds. Once opened, it is overwritten with the ink's icon, the literal key
                // "null" for an empty ink slot, or the opened tattoo icon.
                string icon = ICON_TATTOOLOCK;
                Color textColor = clNormal;
                if (tattooService.IsOpenedAttributeBefore(mtta))
                {
                    icon = ICON_TATTOOCANUNLOCK;
                }
                if (utta != null)
                {
                    if (mtta.IsInkSlot)
                    {
                        // An opened ink slot with an ink id shows that ink's localized name, its
                        // icon and clInk. With an empty id, it shows the generic ink slot text.
                        if (utta.InkId != string.Empty)
                        {
                            MasterInk mi = tattooService.GetMasterInk(utta.InkId);
                            desc = GM.Service<MessageService>().GetCommonMessageValueById(mi.Name);
                            icon = mi.Icon;
                            textColor = clInk;
                        }
                        else
                        {
                            desc = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INKSLOT);
                            icon = "null";
                        }
                    }
                    else
                    {
                        desc = GM.Service<MessageService>().GetCommonMessageValueById(mtta.Description);
                        icon = ICON_TATTOO;
                        textColor = clTattoo;
                    }
                }
                else
                {
                    // Unopened attributes keep the lock or unlockable icon and clNormal. Only
                    // their text differs between an ink slot and a normal attribute.
                    if (mtta.IsInkSlot)
                    {
                        desc = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INKSLOT);
                    }
                    else
                    {
                        desc = GM.Service<MessageService>().GetCommonMessageValueById(mtta.Description);
                    }
                }
                // PointRequire is empty once opened. Otherwise it is the master cost as text, so a
                // cost of 3 shows "3".
                attributes.Add(new TattooAttributeModel()
                {
                    AttributeId = mtta.Id,
                    IsOpen = utta != null,
                    Description = desc,
                    Icon = icon,
                    IsInkSlot = mtta.IsInkSlot,
                    PointRequire = utta != null ? string.Empty : mtta.PointRequire.ToString(),
                    ColorText = textColor
                });
            }
        }
        // The list controller is refreshed only after every item is added, so it sees the complete
        // set.
        listAttributeControler.Refresh(true);
        listAttributeControler.Select();

        // Set after the list is built. ShowTattooInfo reads idTreeCurrent; the list's Select above
        // selects a frame later, so that selection sees this tree.
        this.idTreeCurrent = treeId;
    }

    #region Event
    /// <summary>
    /// Selecting a tree only shows it in full in the view. The attribute list is rebuilt only by
    /// OnTreeClick.
    /// </summary>
    public void OnTreeSelect(int treeId)
    {
        tattooView.ShowFullTattooTree(treeId);
    }

    /// <summary>
    /// False right after OnShow. OnAttributeSelect sets it true and nothing here clears it, so
    /// every selection after the first in a session enters SETTING_ATTRIBUTE.
    /// </summary>
    private bool focusOnSelect = false;

    /// <summary>
    /// On the first call after a show, the attribute is only highlighted. Every later call focuses
    /// it in the view, enters SETTING_ATTRIBUTE and turns AllowBack off. Either way, the buff panel
    /// is refreshed, using the ink-slot layout when this attribute has an ink slot.
    /// </summary>
    public void OnAttributeSelect(string atbId)
    {
        if (focusOnSelect)
        {
            tattooView.ShowTattooById(atbId, focusOnSelect);
            statusCurrent = EditStatus.SETTING_ATTRIBUTE;
            GM.UI.AllowBack = false;
        }
        else
        {
            tattooView.ShowTattooSelected(atbId);
        }

        focusOnSelect = true;
        ShowTattooInfo(tattooService.HasInkSlot(atbId));
    }

    /// <summary>
    /// A click always enters SETTING_ATTRIBUTE and focuses the attribute, whatever focusOnSelect
    /// holds.
    /// </summary>
    public void OnAttributeClick(TattooAttributeModel model)
    {
        statusCurrent = EditStatus.SETTING_ATTRIBUTE;
        GM.UI.AllowBack = false;
        tattooView.ShowTattooById(model.AttributeId, true);
    }

    #endregion

#region Private
    /// <summary>
    /// Backing fields for the bound properties above. Assign through the properties so that
    /// OnPropertyChanged fires.
    /// </summary>
    private int _tattooPoint;
    private int _buffATK;
    private int _buffDEF;
    private int _buffHP;
    private int _buffST;
    private int _buffKatanaATK;
    private int _buffKatanaGauGe;
    private int _buffGreatSwATK;
    private int _buffGreatSwGauge;
    private int _buffDaggerATK;
    private int _buffDaggerGauge;
    private int _buffTwinAxeATK;
    private int _buffTwinAxeGauge;
    private int _buffShieldSwATK;
    private int _buffShieldSwGauge;
    private int _buffPoison;
    private int _buffDeadPoison;
    private int _buffBurn;
    private int _buffFrostBite;
    private int _buffParalysis;
    private int _buffSleep;
    private int _buffCurse;
    private int _buffHot;
    private int _buffCold;
    private int _buffEXP;
    private int _buffGOLD;

    private bool _showBuffInfo;

    #endregion

    /// <summary>
    /// Fills the weapon buff labels and all bound buff values from TattooService. For an ink slot
    /// attribute, or when the current tree is the ink slot tree, all ten rows list the power attack
    /// and gauge buffs of the five weapons. For a weapon tree, six rows list that weapon's buffs.
    /// </summary>
    private void ShowTattooInfo(bool isInkSlot = false)
    {
        if (isInkSlot || 
            idTreeCurrent == (int)Tatoo.Type.INKSLOT)
        {
            wpBuffName[0].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.KATANA_POWER_ATK.ToString());
            // GetBuff returns an int that is shown with a percent sign appended, so 15 becomes
            // "15%".
            wpBuffInfo[0].text = tattooService.GetBuff(TattooType.KATANA_POWER_ATK) + "%";
            wpBuffName[1].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.KATANA_GAUGE.ToString());
            wpBuffInfo[1].text = tattooService.GetBuff(TattooType.KATANA_GAUGE) + "%";
            wpBuffName[2].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.GREATSWORD_POWER_ATK.ToString());
            wpBuffInfo[2].text = tattooService.GetBuff(TattooType.GREATSWORD_POWER_ATK) + "%";
            wpBuffName[3].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.GREATSWORD_GAUGE.ToString());
            wpBuffInfo[3].text = tattooService.GetBuff(TattooType.GREATSWORD_GAUGE) + "%";
            wpBuffName[4].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.DAGGER_POWER_ATK.ToString());
            wpBuffInfo[4].text = tattooService.GetBuff(TattooType.DAGGER_POWER_ATK) + "%";
            wpBuffName[5].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.DAGGER_GAUGE.ToString());
            wpBuffInfo[5].text = tattooService.GetBuff(TattooType.DAGGER_GAUGE) + "%";
            wpBuffName[6].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.TWINAXE_POWER_ATK.ToString());
            wpBuffInfo[6].text = tattooService.GetBuff(TattooType.TWINAXE_POWER_ATK) + "%";
            wpBuffName[7].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.TWINAXE_GAUGE.ToString());
            wpBuffInfo[7].text = tattooService.GetBuff(TattooType.TWINAXE_GAUGE) + "%";
            wpBuffName[8].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.SHIELDSWORD_POWER_ATK.ToString());
            wpBuffInfo[8].text = tattooService.GetBuff(TattooType.SHIELDSWORD_POWER_ATK) + "%";
            wpBuffName[9].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.SHIELDSWORD_GAUGE.ToString());
            wpBuffInfo[9].text = tattooService.GetBuff(TattooType.SHIELDSWORD_GAUGE) + "%";
        }
        else
        {
            TattooType textName1 = TattooType.NONE;
            TattooType textName2 = TattooType.NONE;
            TattooType textName3 = TattooType.NONE;
            TattooType textName4 = TattooType.NONE;
            TattooType textName5 = TattooType.NONE;
            TattooType textName6 = TattooType.NONE;
            // A tree id that matches no weapon case leaves all six rows as NONE, and they are then
            // looked up with that type.
            switch (idTreeCurrent)
            {
                case (int)Tatoo.Type.KATANA:
                    textName1 = TattooType.KATANA_ATK;
                    textName2 = TattooType.KATANA_DEF;
                    textName3 = TattooType.KATANA_HP;
                    textName4 = TattooType.KATANA_ST;
                    textName5 = TattooType.KATANA_POWER_ATK;
                    textName6 = TattooType.KATANA_GAUGE;
                    break;
                case (int)Tatoo.Type.GREAT_SWORD:
                    textName1 = TattooType.GREATSWORD_ATK;
                    textName2 = TattooType.GREATSWORD_DEF;
                    textName3 = TattooType.GREATSWORD_HP;
                    textName4 = TattooType.GREATSWORD_ST;
                    textName5 = TattooType.GREATSWORD_POWER_ATK;
                    textName6 = TattooType.GREATSWORD_GAUGE;
                    break;
                case (int)Tatoo.Type.DAGGER:
                    textName1 = TattooType.DAGGER_ATK;
                    textName2 = TattooType.DAGGER_DEF;
                    textName3 = TattooType.DAGGER_HP;
                    textName4 = TattooType.DAGGER_ST;
                    textName5 = TattooType.DAGGER_POWER_ATK;
                    textName6 = TattooType.DAGGER_GAUGE;
                    break;
                case (int)Tatoo.Type.TWIN_AXE:
                    textName1 = TattooType.TWINAXE_ATK;
                    textName2 = TattooType.TWINAXE_DEF;
                    textName3 = TattooType.TWINAXE_HP;
                    textName4 = TattooType.TWINAXE_ST;
                    textName5 = TattooType.TWINAXE_POWER_ATK;
                    textName6 = TattooType.TWINAXE_GAUGE;
                    break;
                case (int)Tatoo.Type.SHIELD_SWORD:
                    textName1 = TattooType.SHIELDSWORD_ATK;
                    textName2 = TattooType.SHIELDSWORD_DEF;
                    textName3 = TattooType.SHIELDSWORD_HP;
                    textName4 = TattooType.SHIELDSWORD_ST;
                    textName5 = TattooType.SHIELDSWORD_POWER_ATK;
                    textName6 = TattooType.SHIELDSWORD_GAUGE;
                    break;
            }

            wpBuffName[0].text = GM.Service<MessageService>().GetCommonMessageValueById(textName1.ToString());
            wpBuffInfo[0].text = tattooService.GetBuff(textName1) + "%";
            wpBuffName[1].text = GM.Service<MessageService>().GetCommonMessageValueById(textName2.ToString());
            wpBuffInfo[1].text = tattooService.GetBuff(textName2) + "%";
            wpBuffName[2].text = GM.Service<MessageService>().GetCommonMessageValueById(textName3.ToString());
            wpBuffInfo[2].text = tattooService.GetBuff(textName3) + "%";
            wpBuffName[3].text = GM.Service<MessageService>().GetCommonMessageValueById(textName4.ToString());
            wpBuffInfo[3].text = tattooService.GetBuff(textName4) + "%";
            wpBuffName[4].text = GM.Service<MessageService>().GetCommonMessageValueById(textName5.ToString());
            wpBuffInfo[4].text = tattooService.GetBuff(textName5) + "%";
            wpBuffName[5].text = GM.Service<MessageService>().GetCommonMessageValueById(textName6.ToString());
            wpBuffInfo[5].text = tattooService.GetBuff(textName6) + "%";
            // Rows 6 to 9 are used only by the ink slot layout, so here they are cleared to keep
            // its text from staying visible.
            for (int i = 6; i < 10; i++)
            {
                wpBuffName[i].text = string.Empty;
                wpBuffInfo[i].text = string.Empty;
            }
        }

        // The point total and the general buffs are re-read on every call, so they match
        // TattooService at the time of each selection.
        TattooPoint = tattooService.GetTattooPointRemain();

        BuffHP = tattooService.GetBuff(TattooType.HP);
        BuffST = tattooService.GetBuff(TattooType.STAMINA);
        BuffATK = tattooService.GetBuff(TattooType.ATK);
        BuffDEF = tattooService.GetBuff(TattooType.DEF);

        BuffPoison = tattooService.GetBuff(TattooType.POISON);
        BuffDeadPoison = tattooService.GetBuff(TattooType.DEAD_POISON);
        BuffBurn = tattooService.GetBuff(TattooType.BURN);
        BuffFrostBite = tattooService.GetBuff(TattooType.FROST_BITE);
        BuffParalysis = tattooService.GetBuff(TattooType.PARALYSIS);
        BuffSleep = tattooService.GetBuff(TattooType.SLEEP);
        BuffCurse = tattooService.GetBuff(TattooType.CURSE);
        BuffHot = tattooService.GetBuff(TattooType.HEAT);
        BuffCold = tattooService.GetBuff(TattooType.ICE);
        BuffEXP = tattooService.GetBuff(TattooType.EXP);
        BuffGOLD = tattooService.GetBuff(TattooType.GOLD);
    }

    /// <summary>
    /// Logs the content as an error and shows an OK popup. It also unsubscribes OnBack, and OnOK,
    /// passed as the popup callback, subscribes it again.
    /// </summary>
    private void ShowPopup(string content)
    {
        Logger.LogError("Error: " + content);
        UIMan.Instance.ShowPopup(string.Empty, content, "OK", OnOK);
        GM.UI.OnBack -= OnBack;
    }

    /// <summary>
    /// Pairs with ShowPopup. Called without that earlier unsubscribe, it would add OnBack a second
    /// time, and the handler would then run twice per back press.
    /// </summary>
    private void OnOK(params object[] param)
    {
        GM.UI.OnBack += OnBack;
    }
}
