using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ObreBex;
using ObreBex.MVVM;

using Type = System.Type;
using UnityEngine.SceneManagement;

public class UIShop : UIManScreen
{
    public RectTransform transBoxButton;
    public float contentHeight;
    //값이 참이면, 모든 입력을 받지 않고, LateQuitShop 입력을 받았을때 바로 LastScreen으로 돌아가지도록 한다.
    private bool isWaitingInputToQuit = false;

    private Type currentScreen;

    public GameEventController eventController;

    public ListInputController lstInputControlMapper;

    public ObservableList<ItemButton> buttons = new ObservableList<ItemButton>();

    private Stack<List<ItemButton>> stackHidedMenuButtons = new Stack<List<ItemButton>>();
    private Stack<string> stackMessageShopMenu = new Stack<string>();

    public static bool IsShopping = false;

    private MasterShop shopModel;
    private string npcShopID = string.Empty;

    [HideInInspector]
    public string InnID = string.Empty;

    List<PopupData> lstPopupToShowAfterExit = new List<PopupData>();

    public Type CurrentScreen { get => currentScreen; set => currentScreen = value; }

    bool IsClose;
    #region VM
    private int _tattooPoint;

    private string _npcTalk = string.Empty;

    private bool _isShowMenuButton = false;

    private bool _isShowBotMessagePanel = true;

    private bool _isShowBackground = true;

    private bool _isShowGold = true;

    private bool _isShowTattooPoint = true;

    private string _map = string.Empty;

    private string _mission = string.Empty;

    private string _title = string.Empty;

    private bool _showTitle = false;
    #endregion

    public Footer footer;

    [ObreBex.UIManProperty]
    public int UserMoney
    {
        get
        {
            UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();
            return userInfo.Gold;
        }
        set
        {
            UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();
            userInfo.Gold = value;

            GM.Service<UserInfoService>().SaveUserInfo(userInfo);

            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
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

    [ObreBex.UIManProperty]
    public string NPCTalk
    {
        get
        {
            return _npcTalk;
        }
        set
        {
            _npcTalk = value;

            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public bool IsShowMenuButton
    {
        get
        {
            return _isShowMenuButton;
        }
        set
        {
            _isShowMenuButton = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public bool IsShowBotMessagePanel
    {
        get
        {
            return _isShowBotMessagePanel;
        }
        set
        {
            _isShowBotMessagePanel = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public bool IsShowBackground
    {
        get
        {
            return _isShowBackground;
        }
        set
        {
            _isShowBackground = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public bool IsShowGold
    {
        get
        {
            return _isShowGold;
        }
        set
        {
            _isShowGold = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public bool IsShowTattooPoint
    {
        get
        {
            return _isShowTattooPoint;
        }
        set
        {
            _isShowTattooPoint = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public string Map
    {
        get
        {
            return _map;
        }
        set
        {
            _map = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
    public string Mission
    {
        get
        {
            return _mission;
        }
        set
        {
            _mission = value;
            OnPropertyChanged();
        }
    }

    [ObreBex.UIManProperty]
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

    [ObreBex.UIManProperty]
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

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Disable UIMan back
        GM.UI.AllowBack = false;

        // NOTE: Based the NPC's function will handle the pause/play game
        GM.Instance.PauseGame(true);
        IsShopping = true;
        currentScreen = typeof(UIShop);

        string shopID = args[0].ToString();

        if (args.Length > 1)
        {
            npcShopID = args[1].ToString();
        }

        IsShowMenuButton = true;
        ShowHomeFooter();
        buttons.Clear();

        // Clear all popup queue
        lstPopupToShowAfterExit.Clear();

        // Get shop and build Actions button
        shopModel = GM.Service<ShopService>().GetMasterShop(shopID);

        if(shopID == ShopID.INN)
        {
            InnID = args[1].ToString();

            if (GM.Service<ShopService>().CheckInkRewardStatus(InnID)> 1 && shopModel != null)
            {
                shopModel.MenuItem.Remove("STAMP_CARD");
            }
        }

        if (shopModel != null)
        {
            if (shopModel.MenuItem.Count > 0)
            {
                for (int i = 0; i < shopModel.MenuItem.Count; i++)
                {
                    buttons.Add
                        (
                        new ItemButton()
                        {
                            _text = GM.Service<MessageService>().GetCommonMessageValueById(shopModel.MenuItem[i]),
                            Id = i + 1
                        }
                        );
                }
            }
        }

        this.NPCTalk = GM.Service<MessageService>().GetCommonMessageValueById(shopModel.OpenShop);

        // User's stats
        UserInfo userInfo = GM.Service<UserInfoService>().GetUserInfo();
        this.UserMoney = userInfo.Gold;
        this.Map = userInfo.LastMapId;
        this.Mission = GM.GameEvent.CurrentEventData.luaScript;
        this.TattooPoint = GM.Service<TattooService>().GetTattooPointRemain();

        ShowTitle = false;
        HandleBoxButtonPosition();
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();

        lstInputControlMapper.Deselect(false);

        lstInputControlMapper.Refresh(true);
        lstInputControlMapper.Select(0, false);

        eventController.DoEvent(shopModel.Script);
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();

        GM.Instance.PauseGame(false);

        if (lstPopupToShowAfterExit.Count > 0)
        {
            foreach (var popupData in lstPopupToShowAfterExit)
            {
                UIMan.Instance.ShowPopup(popupData.title, popupData.message, popupData.buttonText, popupData.onOK);
            }
        }
        else
        {
            IsShopping = false;
        }
        GM.Service<HistoryService>().SavePositionVisit(npcShopID);

        var listItem = GM.Service<NPCShopService>().GetAllItemShop();

        for (int i = 0; i < listItem.Count; i++)
        {
            var item = listItem[i];

            if (item.Type==0 && item.CanReset)
            {
                item.Amount = 99;
                GM.Service<NPCShopService>().SaveItemShop(item);
            }
        }
    }

    private void Start()
    {
        // Register UIMan to handle Back action when user press back from the keyboard or controller
        GM.UI.OnBack += OnBack;
    }

    private void HandleBoxButtonPosition()
    {
        if (buttons.Count < 4)
        {
            float expectHeight = buttons.Count * contentHeight / 2;
            float halfBoxHeight = transBoxButton.rect.height / 2;

            Vector2 offset = transBoxButton.anchoredPosition;

            offset.y = expectHeight - halfBoxHeight;

            transBoxButton.anchoredPosition = offset;
        }
        else
        {
            transBoxButton.anchoredPosition = Vector2.zero;
        }
    }

    public void OnBack()
    {
        if (GM.UI.AllowBack) return;

        if (this.State == UIState.SHOW)
        {
            if (isWaitingInputToQuit)
            {
                isWaitingInputToQuit = false;
                InstantQitShop();
            }
            else
            {
                if (CurrentScreen == typeof(UIShop))
                {

                    if (!CheckStackMenu())
                    {
                        Cancel_OnClick();
                    }
                }
                else
                {
                    UIMan.Instance.HideDialog(currentScreen);

                    if (!isWaitingInputToQuit)
                    {
                        this.IsShowMenuButton = true;
                        this.IsShowBotMessagePanel = true;
                    }

                    this.NPCTalk = GM.Service<MessageService>().GetCommonMessageValueById(shopModel.OpenShop);

                    CurrentScreen = typeof(UIShop);

                    lstInputControlMapper.Deselect(false);
                    lstInputControlMapper.Refresh(false);
                    lstInputControlMapper.Select(0, false);

                    ShowHomeFooter();
                }
            }
        }
    }

    public void SetTitle(string title)
    {
        if (title == null)
        {
            title = string.Empty;
        }

        this.Title = title;

        ShowTitle = String.IsNullOrEmpty(title) ? false : true;
    }

    public void AddShowPopupConfirm(string title, string msg, string btnText = "OK", System.Action<object[]> onOK = null)
    {
        PopupData pd = new PopupData();

        pd.title = title;
        pd.message = msg;
        pd.buttonText = btnText;
        pd.onOK = onOK;

        lstPopupToShowAfterExit.Add(pd);
    }

    public void NotifiWaitingForQuitInput(bool shouldQuitInstant)
    {
        isWaitingInputToQuit = shouldQuitInstant;

        if (isWaitingInputToQuit)
        {
            GM.UI.AllowBack = false;
        }
    }

    public void OnMenuItemClick(int index)
    {
#if LOGGER
        Logger.LogWarning(index);
#endif
        // Hide all menu, Lua functions must be have by following that order: Hide menu, Run Script, Show menu
        // No need to hide menu here though, but add in for safety in case they're need

        lstInputControlMapper.Deselect(false);

        eventController.Call(LuaFunc.SELECT, index);
    }

    public bool CheckStackMenu()
    {
        if (stackHidedMenuButtons.Count > 0)
        {
            BackMenuShop();
            return true;
        }

        return false;
    }

    public void ShowFootMenu(List<FooterButtons> lstEnumShow)
    {
        footer.ShowFooter(lstEnumShow);
    }

    public void ShowFooterMenuButton(FooterButtons button, string text)
    {
        footer.ShowFooterButton(button, text);
    }

    public void UpdateFooterMenuText(FooterButtons button, string text)
    {
        footer.UpdateButtonFooterText(button, text);
    }

    void ShowCurentTimeMilis()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;

        Logger.Log((int)timestamp);
    }

    public void ShowHomeFooter()
    {
        footer.HideAllFooter();
        footer.ShowFooterButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_CONFIRM);
        footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_CANCEL);
        footer.ShowFooterButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
    }

    public void BackMainMenu()
    {
        GM.UI.OnBack += OnBack;
        ShowButtonMenu(true);

        lstInputControlMapper.Refresh(true);
        lstInputControlMapper.Select();

        IsShowBotMessagePanel = true;

        IsShowBackground = false;
        ShowTitle = false;
        IsShowGold = false;
        IsShowTattooPoint = false;

        CurrentScreen = typeof(UIShop);
        ShowHomeFooter();
    }

    #region MENU FUNCTION

    public void Cancel_OnClick()
    {
        if (IsClose)
        {
            return;
        }

        IsClose = true;

        NPCTalk = GM.Service<MessageService>().GetCommonMessageValueById(shopModel.QuitShop);
        IsShowMenuButton = false;
        StartCoroutine(DelayQuitShop());
    }

    public void Enhance_OnClick()
    {
        CurrentScreen = typeof(UIBlackSmith);

        UIMan.Instance.ShowDialog<UIBlackSmith>();

        ShowButtonMenu(false);
        IsShowBotMessagePanel = false;

        lstInputControlMapper.Deselect(false);

        GM.UI.OnBack -= OnBack;
    }

    public void TattooEdit_OnClick()
    {
        CurrentScreen = typeof(UITattooEdit);

        UIMan.Instance.ShowDialog<UITattooEdit>();

        ShowButtonMenu(false);
        IsShowBotMessagePanel = false;

        lstInputControlMapper.Deselect(false);

        GM.UI.OnBack -= OnBack;
    }

    public void BuyInk_OnClick()
    {
        CurrentScreen = typeof(UIInkShop);

        UIMan.Instance.ShowDialog<UIInkShop>(npcShopID);

        lstInputControlMapper.Deselect(false);
        ShowButtonMenu(false);

        IsShowBotMessagePanel = false;

        List<FooterButtons> lstBtn = new List<FooterButtons>();
        lstBtn.Add(FooterButtons.CIRCLE);
        lstBtn.Add(FooterButtons.XXX);
        lstBtn.Add(FooterButtons.UP_DOWN_ARROW);

        ShowFootMenu(lstBtn);

        GM.UI.OnBack -= OnBack;
    }

    public void BuyItem_OnClick()
    {
        UIMan.Instance.ShowDialog<UIBuyItem>(npcShopID);
        CurrentScreen = typeof(UIBuyItem);

        lstInputControlMapper.Deselect(false);
        ShowButtonMenu(false);

        IsShowBotMessagePanel = false;

        ShowFooterMenuButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_BUYQUANTITY);
        ShowFooterMenuButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_BUY);
        ShowFooterMenuButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        ShowFooterMenuButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        ShowFooterMenuButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
    }

    public void RePurchase_OnClick()
    {
        CurrentScreen = typeof(UIRePurchase);

        UIMan.Instance.ShowDialog<UIRePurchase>(npcShopID);

        lstInputControlMapper.Deselect(false);
    }

    public void SellItem_OnClick()
    {
        CurrentScreen = typeof(UISell_Shop);

        UIMan.Instance.ShowDialog<UISell_Shop>(npcShopID);

        lstInputControlMapper.Deselect(false);

        ShowButtonMenu(false);
        IsShowBotMessagePanel = false;

        ShowFooterMenuButton(FooterButtons.LEFT_RIGHT_ARROW, LocalizeKey.FOOTER_SALEQUANTITY);
        ShowFooterMenuButton(FooterButtons.CIRCLE, LocalizeKey.FOOTER_SELL);
        ShowFooterMenuButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        ShowFooterMenuButton(FooterButtons.UP_DOWN_ARROW, LocalizeKey.FOOTER_SELECT);
        ShowFooterMenuButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);
    }

    #endregion

    public void QuitShop()
    {
        StartCoroutine(DelayQuitShop());
        StartCoroutine(CloseDialog());
    }

    public void AddChildButtonMenu(List<ItemButton> lst, string msgId)
    {
        //Lưu trạng thái lại
        List<ItemButton> newlst = new List<ItemButton>();
        foreach (ItemButton btn in buttons)
        {
            newlst.Add(btn);
        }
        stackHidedMenuButtons.Push(newlst);

        stackMessageShopMenu.Push(NPCTalk);

        buttons.Clear();

        foreach (ItemButton btn in lst)
        {
            buttons.Add(btn);
        }

        ShowNPCShopMsg(msgId);

        lstInputControlMapper.Refresh(true);
        lstInputControlMapper.Select(0, false);

        HandleBoxButtonPosition();
    }

    public void BackMenuShop()
    {
        var newStack = stackHidedMenuButtons.Pop();
        var message = stackMessageShopMenu.Pop();

        buttons.Clear();

        foreach (ItemButton btn in newStack)
        {
            buttons.Add(btn.Clone());
        }

        if (message.Length > 15)
        {
            NPCTalk = message;
        }
        else
        {
            ShowNPCShopMsg(message);
        }

       
        lstInputControlMapper.Refresh(true);
        lstInputControlMapper.Select(0, false);

        HandleBoxButtonPosition();
    }

    #region Utility and button control

    /// <summary>
    /// Lập tức trở về Scene LastScreen
    /// </summary>
    public void InstantQitShop()
    {
        IsClose = false;

        GM.UI.AllowBack = true;
        GM.UI.Back();

        if (CurrentScreen != typeof(UIShop)) {
            UIMan.Instance.HideDialog(currentScreen);
        }
    }

    IEnumerator LateShowPopupMessage()
    {
        yield return new WaitForSeconds(0.3f);
    }

    public void ShowNPCShopMsg(string msgID, object[] param = null)
    {
        if (param != null)
            NPCTalk = string.Format(GM.Service<MessageService>().GetCommonMessageValueById(msgID), param);
        else
            NPCTalk = GM.Service<MessageService>().GetCommonMessageValueById(msgID);
    }

    public void ShowButtonMenu(bool isShow)
    {
        IsShowMenuButton = isShow;
    }

    public void EraseAllLine()
    {
        lstInputControlMapper.Deselect(false);

        UIMan.Instance.ShowPopup("Confirm erase all Lines!", "Erase all line???", "Yes", "No", ConfirmEraseAllLine, ConfirNotEraseAllLine);
    }

    void ConfirmEraseAllLine(object[] data)
    {

    }

    void ConfirNotEraseAllLine(object[] data)
    {
        lstInputControlMapper.Select();
    }

    #endregion

    IEnumerator DelayQuitShop()
    {
        yield return new WaitForSecondsRealtime(1f);

        IsClose = false;

        GM.UI.AllowBack = true;
        GM.UI.Back();
    }
    IEnumerator CloseDialog()
    {
        yield return new WaitForSecondsRealtime(1f);

        if (CurrentScreen != typeof(UIShop))
        {
            UIMan.Instance.HideDialog(currentScreen);
        }
    }
}
