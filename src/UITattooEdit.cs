/*
 * Runs the tattoo editing dialog: the player picks a tree tab, browses that tree's attributes,
 * spends tattoo points to open them, and fills or empties ink slots with owned inks. The tab and
 * list callbacks (OnTreeClick, OnAttributeSelect, OnAttributeClick, OnInkClick) rebuild the bound
 * observable lists and move a three-step state machine through HOME, SETTING_ATTRIBUTE and
 * SETTING_INK. Each change is pushed to TattooService, the TattooView and the player's buff
 * totals. The back button walks the state machine backwards. Each popup unhooks the back handler
 * and disables the tabs until its callback hooks them again. After openings, ink changes and ink
 * removal, ShowTattooInfo rewrites the weapon buff rows and the bound point and buff properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class UITattooEdit : UIManDialog
{
    /// <summary>
    /// Tab bar of attribute trees. Its Enable flag also gates the reset keys and the info toggle in
    /// Update, so it is switched off whenever a popup or the ink list is open.
    /// </summary>
    public TabInputController tabController;
    public ListInputController attributeControler;
    public ListInputController inkControler;
    /// <summary>
    /// Bound rows for the tree in idTreeCurrent. OnTreeClick clears and refills it, while
    /// OnAttributeClick and the ink handlers edit single rows in place.
    /// </summary>
    public ObservableList<TattooAttributeModel> attributes = new ObservableList<TattooAttributeModel>();
    /// <summary>
    /// Bound rows for the ink picker. It is filled only on entering SETTING_INK and cleared again
    /// when backing out of it.
    /// </summary>
    public ObservableList<InkModel> inks = new ObservableList<InkModel>();
    public float SpeedFocus = 0.5f;
    public GameObject attributeScrollBar;
    public GameObject inkScrollBar;
    public Color clTattoo;
    public Color clInk;
    public Color clNormal;
    /// <summary>
    /// Ten weapon buff rows, with names here and values in wpBuffInfo at the same index.
    /// ShowTattooInfo writes indexes 0 to 9, so both arrays need at least ten elements.
    /// </summary>
    public TextMeshProUGUI[] wpBuffName;
    public TextMeshProUGUI[] wpBuffInfo;
    public TattooView tattooView;

    /// <summary>
    /// Where the dialog is in its edit flow. OnBack reads it to decide whether to leave the ink
    /// picker, leave attribute focus or close the dialog. It starts as HOME, the enum's default
    /// value.
    /// </summary>
    private EditStatus statusCurrent;
    private TattooAttributeModel attributeModelCurrent;
    /// <summary>
    /// Tree whose attributes are listed; it is -1 until the first OnTreeClick. ShowTattooInfo picks
    /// the weapon rows from it, and the reset and back-from-ink paths redraw the list with it.
    /// </summary>
    private int idTreeCurrent = -1;
    private TattooService tattooService;
    private string ICON_TATTOO = "icon_tattoo";
    private string ICON_TATTOOLOCK = "icon_tattoolock";
    private string ICON_TATTOOCANUNLOCK = "icon_tattoocanunlock";
    /// <summary>
    /// Resolved once when this instance is constructed. The shop screen hosts the title, footer
    /// buttons and point display that this dialog drives.
    /// </summary>
    private UIShop uiShop = UIMan.Instance.GetHandler<UIShop>();
    List<TattooType> notWeaponBuff = new List<TattooType>()
    {
        TattooType.INKSLOT, TattooType.HP, TattooType.STAMINA, TattooType.ATK, TattooType.DEF, TattooType.POISON,
        TattooType.DEAD_POISON, TattooType.BURN, TattooType.FROST_BITE, TattooType.PARALYSIS, TattooType.SLEEP,
        TattooType.CURSE, TattooType.HEAT, TattooType.ICE
    };
    /// <summary>
    /// False after OnShow and after backing out to HOME, so the next attribute selection only
    /// highlights. Once true, each selection zooms the view and enters SETTING_ATTRIBUTE.
    /// </summary>
    private bool focusOnSelect = false;
    /// <summary>
    /// Counts how many times OnBack is currently subscribed to GM.UI.OnBack, so ClosePopup can tell
    /// whether to subscribe again. Every += in this class is paired with ++ and every -= with --;
    /// keep them paired when adding popups.
    /// </summary>
    private int numOnBack = 0;

    private enum EditStatus
    {
        HOME,
        SETTING_ATTRIBUTE,
        SETTING_INK
    }

    /// <summary>
    /// Runs each time the dialog opens. It hooks the back handler, loads the remaining points and
    /// reset item counts, selects the first tab and puts the tattoo title and footer on the shop
    /// frame. ShowBuffInfo starts hidden here.
    /// </summary>
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        GM.UI.OnBack += OnBack;
        numOnBack++;
        tattooService = GM.Service<TattooService>();
        TattooPoint = tattooService.GetTattooPointRemain();
        tabController.Enable = true;
        tabController.Sort();
        tabController.Select(0);
        inkScrollBar.SetActive(false);
        uiShop.IsShowBackground = true;
        uiShop.IsShowTattooPoint = true;
        uiShop.SetTitle("TATTOO");
        ShowFooter();
        ShowBuffInfo = false;
        UserItem tattooRT = GM.Service<ItemService>().GetUserItem(GlobalDefine.ITEM_TATTOO_RESET_TREE);
        UserItem tattooRA = GM.Service<ItemService>().GetUserItem(GlobalDefine.ITEM_TATTOO_RESET_ALL);
        // A missing inventory entry comes back null and counts as zero reset items.
        NumResetTree = tattooRT != null ? tattooRT.Amount : 0;
        NumResetAll = tattooRA != null ? tattooRA.Amount : 0;
        tattooView.HideAllTattoo();
        tattooView.OnShow();
        focusOnSelect = false;
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
        tabController.Enable = false;
    }

    /// <summary>
    /// Hands the shop back to its main menu only once hiding has completed.
    /// </summary>
    public override void OnHideComplete()
    {
        base.OnHideComplete();
        tattooView.OnHide();
        uiShop.BackMainMenu();
    }

    /// <summary>
    /// Footer for HOME and SETTING_ATTRIBUTE. SetInkToSlot replaces it with a shorter set, and
    /// OnBack restores it when leaving the ink list.
    /// </summary>
    private void ShowFooter()
    {
        uiShop.footer.HideAllFooter();
        uiShop.footer.ShowFooterButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_SHOWHIDEINFO);
        uiShop.footer.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGEATTRIBUTE);
        uiShop.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        uiShop.footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        uiShop.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        uiShop.footer.ShowFooterButton(FooterButtons.TRIANGLE, LocalizeKey.FOOTER_RESETTREE);
        uiShop.footer.ShowFooterButton(FooterButtons.SQUARE, LocalizeKey.FOOTER_RESETALL);
    }

    /// <summary>
    /// Back handler that steps one state back per press. From the ink list it swaps the attribute
    /// list back in and redraws the current tree with OnTreeClick, so the slot shows the chosen
    /// ink's icon and colour, then returns to SETTING_ATTRIBUTE. From HOME it unsubscribes itself
    /// before hiding the dialog.
    /// </summary>
    private void OnBack()
    {
        switch (statusCurrent)
        {
            case EditStatus.HOME:
                {
                    GM.UI.OnBack -= OnBack;
                    numOnBack--;
                    HideMe();
                    break;
                }
            case EditStatus.SETTING_ATTRIBUTE:
                {
                    statusCurrent = EditStatus.HOME;
                    focusOnSelect = false;
                    tattooView.ShowFullTattooOpened(Vector3.zero, Vector2.one);
                    break;
                }
            case EditStatus.SETTING_INK:
                {
                    inks.Clear();
                    inkControler.Deselect(false);
                    inkScrollBar.SetActive(false);
                    attributeScrollBar.SetActive(true);
                    attributeControler.gameObject.SetActive(true);
                    attributeControler.Select();
                    OnTreeClick(idTreeCurrent);
                    statusCurrent = EditStatus.SETTING_ATTRIBUTE;
                    ShowFooter();
                    tabController.Enable = true;
                    break;
                }
        }
    }

    /// <summary>
    /// Polls the controller each frame while shown. The reset keys are read before the tab check
    /// because ResetTree and ResetAll apply that gate themselves. The left/right info toggle is
    /// blocked while the tabs are disabled, as during popups and ink selection.
    /// </summary>
    private void Update()
    {
        if (State != UIState.SHOW) return;
        if (GM.Controller.UIActions.Triangle.WasPressed)
        {
            ResetTree();
        }
        if (GM.Controller.UIActions.Square.WasPressed)
        {
            ResetAll();
        }
        if (!tabController.Enable) return;
        if (GM.Controller.UIActions.Left.WasPressed || GM.Controller.UIActions.Right.WasPressed)
        {
            ShowBuffInfo = !ShowBuffInfo;
        }
    }

    /// <summary>
    /// Rebuilds the attribute rows for one tree from master data. Each icon starts as locked and
    /// becomes can-unlock when IsOpenedAttributeBefore holds. Ownership replaces it: an owned ink
    /// slot shows its ink's icon, name and ink colour, or the literal icon "null" with the slot
    /// label when no ink is set. An owned normal attribute shows the tattoo icon and tattoo colour.
    /// Unowned rows keep the lock or can-unlock icon and the normal colour.
    /// </summary>
    public void OnTreeClick(int treeId)
    {
        attributes.Clear();
        List<MasterTattooAttribute> allAttribute = tattooService.GetAllMasterTattooAttribute();
        foreach (MasterTattooAttribute atb in allAttribute)
        {
            if (atb.AttributeTree == treeId)
            {
                UserTattooAttribute userAttribute = tattooService.GetUserTattooAttribute(atb.Id);
                string des = string.Empty;
                string icon = ICON_TATTOOLOCK;
                Color textColor = clNormal;
                if (tattooService.IsOpenedAttributeBefore(atb))
                {
                    icon = ICON_TATTOOCANUNLOCK;
                }
                if (userAttribute != null)
                {
                    if (atb.IsInkSlot)
                    {
                        if (userAttribute.InkId != string.Empty)
                        {
                            MasterInk ink = tattooService.GetMasterInk(userAttribute.InkId);
                            des = GM.Service<MessageService>().GetCommonMessageValueById(ink.Name);
                            icon = ink.Icon;
                            textColor = clInk;
                        }
                        else
                        {
                            des = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INKSLOT);
                            icon = "null";
                        }
                    }
                    else
                    {
                        des = GM.Service<MessageService>().GetCommonMessageValueById(atb.Description);
                        icon = ICON_TATTOO;
                        textColor = clTattoo;
                    }
                    
                }
                else
                {
                    if (atb.IsInkSlot)
                    {
                        des = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INKSLOT);
                    }
                    else
                    {
                        des = GM.Service<MessageService>().GetCommonMessageValueById(atb.Description);
                    }                    
                }
                // IsOpen and PointRequire both follow ownership. An unowned attribute costing 3
                // points shows "3"; an owned one shows an empty cost.
                attributes.Add(new TattooAttributeModel()
                {
                    AttributeId = atb.Id,
                    IsOpen = userAttribute == null? false:true,
                    Description =  des,
                    Icon = icon,
                    IsInkSlot = atb.IsInkSlot,
                    PointRequire = userAttribute == null? atb.PointRequire.ToString() :string.Empty,
                    ColorText = textColor
                });
            }
        }
        attributeControler.Refresh(true);
        attributeControler.Select(0,false);
        // Stored after the rebuild. AccepResetTree, AccepResetAll and the back-from-ink path pass
        // this value back in to redraw the same tree.
        idTreeCurrent = treeId;
    }

    /// <summary>
    /// Only previews the whole tree in the TattooView. The attribute list itself is rebuilt by
    /// OnTreeClick.
    /// </summary>
    public void OnTreeSelect(int treeId)
    {
        tattooView.ShowFullTattooTree(treeId);
    }

    /// <summary>
    /// Cursor callback for the attribute list. The first call after entering HOME only marks the
    /// attribute in the view. Each later call zooms to it, clears GM.UI.AllowBack and enters
    /// SETTING_ATTRIBUTE. In both cases the buff panel is redrawn, and it switches to the
    /// all-weapon rows when the attribute has an ink slot.
    /// </summary>
    public void OnAttributeSelect(string atbId)
    {
        if (focusOnSelect)
        {
            tattooView.ShowTattooById(atbId, focusOnSelect);
            GM.UI.AllowBack = false;
            statusCurrent = EditStatus.SETTING_ATTRIBUTE;
        }
        else
        {
            tattooView.ShowTattooSelected(atbId);
        }
        // Set after the branch, so only the first selection after OnShow or a return to HOME takes
        // the highlight-only path.
        focusOnSelect = true;
        ShowTattooInfo(tattooService.HasInkSlot(atbId));
    }

    /// <summary>
    /// Confirm callback for an attribute row. It caches the row in attributeModelCurrent for the
    /// ink and removal handlers. It then opens the attribute when CanOpenAttribute allows it. For
    /// an owned ink slot it opens the ink list when the slot is empty, or asks to remove the ink
    /// when it is filled. An owned attribute without an ink slot gets only the zoom.
    /// </summary>
    public void OnAttributeClick(TattooAttributeModel model)
    {
        GM.UI.AllowBack = false;
        statusCurrent = EditStatus.SETTING_ATTRIBUTE;
        tattooView.ShowTattooById(model.AttributeId, true);
        attributeModelCurrent = model;//cache attribute
        if (CanOpenAttribute(model.AttributeId))
        {
            //Open attribute
            GM.Sound.PlayEffect(SoundType.SFX_ADD_TATTOO);
            OpenAttribute(model.AttributeId);
            // The row is patched in place rather than rebuilt, matching what OnTreeClick shows for
            // a freshly owned attribute: an ink slot gets the "null" icon and normal colour, other
            // attributes get the tattoo icon and colour.
            model.IsOpen = true;
            model.PointRequire = string.Empty;
            string iconCache = "icon_tattoo";
            Color colorText = clNormal;
            if (model.IsInkSlot)
            {
                iconCache = "null";
            }
            else
            {
                colorText = clTattoo;
            }
            model.Icon = iconCache;
            model.ColorText = colorText;
            // Flags the master's AttributeNext row as can-unlock without rebuilding the tree. The
            // loop stops at the first match, and nothing changes if no listed row has that id.
            foreach (TattooAttributeModel atbModel in attributes)
            {
                if (atbModel.AttributeId == tattooService.GetMasterTattooAttribute(model.AttributeId).AttributeNext)
                {
                    atbModel.Icon = ICON_TATTOOCANUNLOCK;
                    break;
                }
            }
        }
        else
        {
            UserTattooAttribute usAtb = tattooService.GetUserTattooAttribute(model.AttributeId);
            if (tattooService.HasInkSlot(model.AttributeId) && usAtb != null)
            {
                if (usAtb.InkId == string.Empty)
                {
                    SetInkToSlot(model.AttributeId);
                }
                else
                {
                    RemoveInkFromSlot(model.AttributeId);
                }
            }
        }
    }

    /// <summary>
    /// Confirm callback for the ink list in SETTING_INK; an ink already in use is ignored. If the
    /// slot already holds an ink, that ink's row is freed first, so replacing ink A with ink B
    /// leaves A selectable and B marked used. The cached attribute row then takes the ink's name,
    /// and the buff panel and player buffs are recomputed.
    /// </summary>
    public void OnInkClick(InkModel inkModel)
    {
        if (inkModel.IsUse)
        {
            Logger.Log("Ink used");
            return;
        }
        GM.Sound.PlayEffect(SoundType.SFX_ADD_TATTOO);
        if (tattooService.HasSetInkToSlot(attributeModelCurrent.AttributeId))
        {
            string id = tattooService.GetIdInkInSlot(attributeModelCurrent.AttributeId);
            foreach (InkModel model in inks)
            {
                if (model.InkId == id)
                    model.IsUse = false;
            }
        }
        tattooService.SetInkToAttribute(attributeModelCurrent.AttributeId, inkModel.InkId);
        tattooView.ShowTattooOpenById(attributeModelCurrent.AttributeId);
        inkModel.IsUse = true;
        attributeModelCurrent.Description = inkModel.Name;
        ShowTattooInfo(true);
        GM.Player.SetAllBuffFromTattoo();
    }

    /// <summary>
    /// Decides whether the attribute can be opened now. It shows a popup for every refusal except
    /// an attribute that is already owned, which is only logged. Checks run in order: already
    /// owned, missing master data, not enough points, then an AttributeBefore prerequisite that is
    /// not yet opened. For example, with 3 points left and PointRequire 5 it shows the
    /// not-enough-points popup and returns false before the prerequisite is checked.
    /// </summary>
    private bool CanOpenAttribute(string id)
    {
        if (tattooService.GetUserTattooAttribute(id) != null)
        {
            Logger.Log("Attribute opened");
            return false;
        }
        MasterTattooAttribute masterAtb = tattooService.GetMasterTattooAttribute(id);
        if (masterAtb != null)
        {
            if (tattooService.GetTattooPointRemain() < masterAtb.PointRequire)
            {
                ShowPopup(LocalizeKey.TXT_NOTENOUGHTPOINT);
                return false;
            }
        }
        else
        {
            ShowPopup("Can't find Tattoo Attribute");
            return false;
        }
        if (masterAtb != null)
        {
            if (masterAtb.AttributeBefore != null && !tattooService.IsOpenedAttributeBefore(masterAtb))
            {
                ShowPopup(LocalizeKey.TXT_TATTOOBEFORENOTOPEN);
                return false;
            }
        }
        else
        {
            Logger.Log("Can't find Tattoo Attribute");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Commits the opening through TattooService first, so the view refresh, the buff panel (which
    /// also reloads the remaining points) and the player's applied buffs all read the new state.
    /// </summary>
    private void OpenAttribute(string id)
    {
        tattooService.OpenAttribute(id);
        tattooView.ShowTattooOpenById(id);
        ShowTattooInfo(tattooService.HasInkSlot(id));
        GM.Player.SetAllBuffFromTattoo();
    }

    /// <summary>
    /// Switches the dialog into SETTING_INK. It hides the attribute list, fills the ink list from
    /// every owned ink with IsUse taken from InkStatus, selects it, trims the footer and disables
    /// the tabs, which also mutes the reset keys and the info toggle in Update. With no owned inks
    /// it only shows a popup and the state does not change.
    /// </summary>
    private void SetInkToSlot(string id)
    {
        if (tattooService.GetAllUserInk().Count <= 0)
        {
            ShowPopup(LocalizeKey.TXT_NOTENOUGHTINK);
            return;
        }
        attributeControler.Deselect(false);
        attributeControler.gameObject.SetActive(false);
        attributeScrollBar.SetActive(false);
        inkScrollBar.SetActive(true);
        inks.Clear();
        List<UserInk> allInk = tattooService.GetAllUserInk();
        foreach (UserInk userInk in allInk)
        {
            MasterInk masterInk = tattooService.GetMasterInk(userInk.Id);
            inks.Add(new InkModel()
            {
                InkId = userInk.Id,
                IsUse = userInk.InkStatus,
                Name = GM.Service<MessageService>().GetCommonMessageValueById(masterInk.Name),
                Icon = masterInk.Icon
            });
        }
        inkControler.Refresh(true);
        inkControler.Select();
        statusCurrent = EditStatus.SETTING_INK;
        ShowTattooInfo(true);
        GM.Player.SetAllBuffFromTattoo();
        uiShop.footer.HideAllFooter();
        uiShop.footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        uiShop.footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        uiShop.footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        tabController.Enable = false;
    }

    private void RemoveInkFromSlot(string id)
    {
        // Yes goes to AccepRemoveInk and No goes to ClosePopup. Both restore the back handler and
        // the tabs, which the lines below take away while the popup is open.
        UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_REMOVEINK, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO,
            AccepRemoveInk, ClosePopup);
        attributeControler.Deselect(false);
        GM.UI.OnBack -= OnBack;
        numOnBack--;
        tabController.Enable = false;
    }

    /// <summary>
    /// Works on attributeModelCurrent, the row cached by OnAttributeClick. After the service
    /// removes the ink, the row is reset to the empty-slot label, the "null" icon and the normal
    /// colour, matching OnTreeClick's empty-slot row. The back handler is then resubscribed with
    /// the counter kept in step.
    /// </summary>
    private void AccepRemoveInk(object[] param)
    {
        tattooService.RemoveInkFromAtrribute(attributeModelCurrent.AttributeId);
        GM.Sound.PlayEffect(SoundType.SFX_UNDO_TATTOO);
        attributeModelCurrent.Description = GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_INKSLOT);
        attributeModelCurrent.Icon = "null";
        attributeModelCurrent.ColorText = clNormal;
        ShowTattooInfo(true);
        GM.Player.SetAllBuffFromTattoo();
        GM.UI.OnBack += OnBack;
        numOnBack++;
        attributeControler.Select();
        tabController.Enable = true;
    }

    /// <summary>
    /// Asks to reset the current tree when at least one reset-tree item is held; otherwise it shows
    /// a popup. It is ignored while the tabs are disabled, so it cannot stack on another popup or
    /// the ink list.
    /// </summary>
    private void ResetTree()
    {
        if (!tabController.Enable) return;
        if (NumResetTree > 0)
        {
            UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_RESETTHISTREE, LocalizeKey.TXT_YES,
                LocalizeKey.TXT_NO,
                AccepResetTree, ClosePopup);
            attributeControler.Deselect(false);
            GM.UI.OnBack -= OnBack;
            numOnBack--;
            tabController.Enable = false;
        }
        else
        {
            ShowPopup(LocalizeKey.TXT_NOTENOUGHTITEMTORESET);
        }
        
    }

    /// <summary>
    /// Yes path of the reset-tree popup. It resubscribes the back handler, resets the tree in the
    /// service, and redraws its rows and the player's buffs. It then uses one item and lowers the
    /// bound count to match, so 2 items become 1 without re-reading the inventory.
    /// </summary>
    private void AccepResetTree(object[] param)
    {
        GM.UI.OnBack += OnBack;
        numOnBack++;
        tattooService.ResetAttributeTree(idTreeCurrent);
        OnTreeClick(idTreeCurrent);
        GM.Player.SetAllBuffFromTattoo();
        tabController.Enable = true;
        GM.Service<ItemService>().UseItem(GlobalDefine.ITEM_TATTOO_RESET_TREE);
        NumResetTree--;
    }

    /// <summary>
    /// Same flow as ResetTree, but for all trees and gated on reset-all items.
    /// </summary>
    private void ResetAll()
    {
        if (!tabController.Enable) return;
        if (NumResetAll > 0)
        {
            UIMan.Instance.ShowLocalizePopup(string.Empty, LocalizeKey.TXT_RESETALL, LocalizeKey.TXT_YES, LocalizeKey.TXT_NO,
            AccepResetAll, ClosePopup);
            attributeControler.Deselect(false);
            GM.UI.OnBack -= OnBack;
            numOnBack--;
            tabController.Enable = false;
        }
        else
        {
            ShowPopup(LocalizeKey.TXT_NOTENOUGHTITEMTORESET);
        }
    }

    /// <summary>
    /// Mirrors AccepResetTree. Only the current tree's rows are redrawn, since that is the only
    /// tree listed.
    /// </summary>
    private void AccepResetAll(object[] param)
    {
        GM.UI.OnBack += OnBack;
        numOnBack++;
        tattooService.ResetAllAttribute();
        OnTreeClick(idTreeCurrent);
        GM.Player.SetAllBuffFromTattoo();
        tabController.Enable = true;
        GM.Service<ItemService>().UseItem(GlobalDefine.ITEM_TATTOO_RESET_ALL);
        NumResetAll--;
    }

    /// <summary>
    /// Refreshes the weapon buff rows and the bound buff properties. For an ink slot, or when tree
    /// 6 is current, rows 0 to 9 list power attack and gauge for the five weapon types named there.
    /// Otherwise rows 0 to 5 list the six buffs of the current tree's weapon, and rows 6 to 9 are
    /// blanked.
    /// </summary>
    private void ShowTattooInfo(bool isInkSlot = false)
    {
        if (isInkSlot || idTreeCurrent == 6)
        {
            wpBuffName[0].text = GM.Service<MessageService>().GetCommonMessageValueById(TattooType.KATANA_POWER_ATK.ToString());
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
            //Show buff by tab
            TattooType atk = TattooType.NONE;
            TattooType def = TattooType.NONE;
            TattooType hp = TattooType.NONE;
            TattooType st = TattooType.NONE;
            TattooType powerAtk = TattooType.NONE;
            TattooType gauge = TattooType.NONE;
            // Trees 1 to 5 each map to one weapon's six TattooType values; for tree 3, rows 0 to 5
            // get DAGGER_ATK, DAGGER_DEF, DAGGER_HP, DAGGER_ST, DAGGER_POWER_ATK and DAGGER_GAUGE.
            // Any other id leaves all six as TattooType.NONE.
            switch (idTreeCurrent)
            {
                case 1:
                    {
                        atk = TattooType.KATANA_ATK;
                        def = TattooType.KATANA_DEF;
                        hp = TattooType.KATANA_HP;
                        st = TattooType.KATANA_ST;
                        powerAtk = TattooType.KATANA_POWER_ATK;
                        gauge = TattooType.KATANA_GAUGE;
                        break;
                    }
                case 2:
                    {
                        atk = TattooType.GREATSWORD_ATK;
                        def = TattooType.GREATSWORD_DEF;
                        hp = TattooType.GREATSWORD_HP;
                        st = TattooType.GREATSWORD_ST;
                        powerAtk = TattooType.GREATSWORD_POWER_ATK;
                        gauge = TattooType.GREATSWORD_GAUGE;
                        break;
                    }
                case 3:
                    {
                        atk = TattooType.DAGGER_ATK;
                        def = TattooType.DAGGER_DEF;
                        hp = TattooType.DAGGER_HP;
                        st = TattooType.DAGGER_ST;
                        powerAtk = TattooType.DAGGER_POWER_ATK;
                        gauge = TattooType.DAGGER_GAUGE;
                        break;
                    }
                case 4:
                    {
                        atk = TattooType.TWINAXE_ATK;
                        def = TattooType.TWINAXE_DEF;
                        hp = TattooType.TWINAXE_HP;
                        st = TattooType.TWINAXE_ST;
                        powerAtk = TattooType.TWINAXE_POWER_ATK;
                        gauge = TattooType.TWINAXE_GAUGE;
                        break;
                    }
                case 5:
                    {
                        atk = TattooType.SHIELDSWORD_ATK;
                        def = TattooType.SHIELDSWORD_DEF;
                        hp = TattooType.SHIELDSWORD_HP;
                        st = TattooType.SHIELDSWORD_ST;
                        powerAtk = TattooType.SHIELDSWORD_POWER_ATK;
                        gauge = TattooType.SHIELDSWORD_GAUGE;
                        break;
                    }
            }
            wpBuffName[0].text = GM.Service<MessageService>().GetCommonMessageValueById(atk.ToString());
            wpBuffInfo[0].text = tattooService.GetBuff(atk) + "%";
            wpBuffName[1].text = GM.Service<MessageService>().GetCommonMessageValueById(def.ToString());
            wpBuffInfo[1].text = tattooService.GetBuff(def) + "%";
            wpBuffName[2].text = GM.Service<MessageService>().GetCommonMessageValueById(hp.ToString());
            wpBuffInfo[2].text = tattooService.GetBuff(hp) + "%";
            wpBuffName[3].text = GM.Service<MessageService>().GetCommonMessageValueById(st.ToString());
            wpBuffInfo[3].text = tattooService.GetBuff(st) + "%";
            wpBuffName[4].text = GM.Service<MessageService>().GetCommonMessageValueById(powerAtk.ToString());
            wpBuffInfo[4].text = tattooService.GetBuff(powerAtk) + "%";
            wpBuffName[5].text = GM.Service<MessageService>().GetCommonMessageValueById(gauge.ToString());
            wpBuffInfo[5].text = tattooService.GetBuff(gauge) + "%";
            for (int i = 6; i < 10; i++)
            {
                wpBuffName[i].text = string.Empty;
                wpBuffInfo[i].text = string.Empty;
            }
        }

        //Show buff for player
        TattooPoint = tattooService.GetTattooPointRemain();
        // The point total, just reloaded from the service, is copied to the shop's display as well
        // as to this dialog's bound property.
        uiShop.TattooPoint = TattooPoint;

        // Player-wide totals, read regardless of the current tree. Each setter raises a property
        // change for its bound view.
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
    /// Shows an OK-only message. Like the confirm popups, it deselects the list, unsubscribes the
    /// back handler and disables the tabs until ClosePopup runs.
    /// </summary>
    private void ShowPopup(string content)
    {
        UIMan.Instance.ShowLocalizePopup(string.Empty, content, "OK", ClosePopup);
        attributeControler.Deselect(false);
        GM.UI.OnBack -= OnBack;
        numOnBack--;
        tabController.Enable = false;
    }

    /// <summary>
    /// Shared close and No handler for every popup. Back is resubscribed only when numOnBack is 0,
    /// so it is never added twice. For example, a popup opened from HOME drops the count from 1 to
    /// 0, and this brings it back to 1.
    /// </summary>
    private void ClosePopup(object[] param)
    {
        attributeControler.Select();
        if (numOnBack == 0)
        {
            GM.UI.OnBack += OnBack;
            numOnBack++;
        }
        tabController.Enable = true;
    }

    #region UIManProperty
    /// <summary>
    /// Each UIManProperty setter stores the value and raises OnPropertyChanged so that bound views
    /// update.
    /// </summary>
    [UIManProperty]
    public string WeaponSelect
    {
        get
        {
            return _wpSelect;
        }
        set
        {
            _wpSelect = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int TattooPoint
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

    [UIManProperty]
    public int BuffATK
    {
        get
        {
            return _buffATK;
        }
        set
        {
            _buffATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDEF
    {
        get
        {
            return _buffDEF;
        }
        set
        {
            _buffDEF = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffHP
    {
        get
        {
            return _buffHP;
        }
        set
        {
            _buffHP = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffST
    {
        get
        {
            return _buffST;
        }
        set
        {
            _buffST = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_ATK
    {
        get
        {
            return _buffWP_ATK;
        }
        set
        {
            _buffWP_ATK = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_DEF
    {
        get
        {
            return _buffWP_DEF;
        }
        set
        {
            _buffWP_DEF = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_ST
    {
        get
        {
            return _buffWP_ST;
        }
        set
        {
            _buffWP_ST = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_HP
    {
        get
        {
            return _buffWP_HP;
        }
        set
        {
            _buffWP_HP = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_POWER
    {
        get
        {
            return _buffWP_POWER;
        }
        set
        {
            _buffWP_POWER = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffWP_GAUGE
    {
        get
        {
            return _buffWP_GAUGE;
        }
        set
        {
            _buffWP_GAUGE = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Reset-tree items held. The count is loaded in OnShow and lowered locally after each use;
    /// ResetTree refuses while it is 0.
    /// </summary>
    [UIManProperty]
    public int NumResetTree
    {
        get
        {
            return _numResetTree;
        }
        set
        {
            _numResetTree = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int NumResetAll
    {
        get
        {
            return _numResetAll;
        }
        set
        {
            _numResetAll = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffPoison
    {
        get
        {
            return _buffPoison;
        }
        set
        {
            _buffPoison = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffDeadPoison
    {
        get
        {
            return _buffDeadPoison;
        }
        set
        {
            _buffDeadPoison = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffBurn
    {
        get
        {
            return _buffBurn;
        }
        set
        {
            _buffBurn = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffFrostBite
    {
        get
        {
            return _buffFrostBite;
        }
        set
        {
            _buffFrostBite = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffParalysis
    {
        get
        {
            return _buffParalysis;
        }
        set
        {
            _buffParalysis = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffSleep
    {
        get
        {
            return _buffSleep;
        }
        set
        {
            _buffSleep = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffCurse
    {
        get
        {
            return _buffCurse;
        }
        set
        {
            _buffCurse = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffHot
    {
        get
        {
            return _buffHot;
        }
        set
        {
            _buffHot = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffCold
    {
        get
        {
            return _buffCold;
        }
        set
        {
            _buffCold = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffEXP
    {
        get
        {
            return _buffEXP;
        }
        set
        {
            _buffEXP = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int BuffGOLD
    {
        get
        {
            return _buffGOLD;
        }
        set
        {
            _buffGOLD = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Toggled by left/right in Update while the tabs are enabled.
    /// </summary>
    [UIManProperty]
    public bool ShowBuffInfo
    {
        get
        {
            return _showBuffInfo;
        }
        set
        {
            _showBuffInfo = value;
            OnPropertyChanged();
        }
    }

    private string _wpSelect = string.Empty;
    private int _tattooPoint;
    private int _buffATK;
    private int _buffDEF;
    private int _buffHP;
    private int _buffST;
    private int _buffWP_ATK;
    private int _buffWP_DEF;
    private int _buffWP_ST;
    private int _buffWP_HP;
    private int _buffWP_POWER;
    private int _buffWP_GAUGE;
    private int _numResetTree;
    private int _numResetAll;    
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
    /// <summary>
    /// OnShow overrides this with false each time the dialog opens.
    /// </summary>
    private bool _showBuffInfo = true;
    #endregion UIManProperty
}
