/*
 * Shows a paged, data-driven tutorial chosen by an id passed as the first show argument.
 * ShopService supplies the pages and the tutorial type, and each page's image name and message key
 * feed the bound Image and Message. BtnNext steps through the pages and hides the dialog after the
 * last one. Time is paused and back disabled while it is shown; OnHideComplete restores both and
 * opens a follow-up dialog for TUT_0001 or TUT_0002.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using ObreBex;

public class UITutorial : UIManDialog {
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Kept after ShowTutorial so OnHideComplete can choose the follow-up dialog.
    /// </summary>
    private string questId;
    private int currentPage;
    /// <summary>
    /// Set in OnShow and cleared in OnHideComplete.
    /// </summary>
    public static bool IsShowing { get; set; }

    private enum TutType
    {
        TEXT_ONLY = 0,
        TEXT_IMAGE = 1
    };
	
    public CanvasGroup tutImage;
    public CanvasGroup listButton;
    
    List<MasterTutorialData> listTutDetail = new List<MasterTutorialData>();

    private string _image = string.Empty;
    private string _message = string.Empty;
    private TutType tutType;

    #region behaviours
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        IsShowing = true;
        GM.TimeManager.Pause();
        GM.UI.AllowBack = false;
        UIManager uiMan = GM.UI;
        uiMan.OnBack += OnBack;
        listTutDetail.Clear();
        currentPage = 0;
        // args needs at least one element; its string form is the tutorial id.
        ShowTutorial(args[0].ToString());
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
        IsShowing = false;
        GM.TimeManager.Resume();
        GM.UI.AllowBack = true;
        UIManager uiMan = GM.UI;
        uiMan.OnBack -= OnBack;

        if (questId == "TUT_0001")
        {
            UIMan.Instance.ShowDialog<UITutorialWeapon>();
        }
        else if (questId == "TUT_0002")
        {
            UIMan.Instance.ShowDialog<UITutorialTattoo3>();
        }
    }
    #endregion
    public void ShowTutorial(string id)
    {
        this.questId = id;
        if (questId != null)
        {
            listTutDetail = GM.Service<ShopService>().GetTutorialDetailById(questId);
            // Page 0 is indexed directly, so the detail list needs at least one entry.
            LoadTutorial(0);
        }

        tutType = (TutType)GM.Service<ShopService>().GetTutorialById(id).TutType;
        // TEXT_ONLY hides the image and button list and blocks button input; any other type shows
        // them.
        if (tutType == TutType.TEXT_ONLY)
        {
            this.tutImage.alpha = 0;
            this.listButton.alpha = 0;
            this.listButton.interactable = false;
        }
        else
        {
            this.tutImage.alpha = 1;
            this.listButton.alpha = 1;
            this.listButton.interactable = true;
        }
    }

    /// <summary>
    /// With three pages, two calls load pages 1 and 2 and the third completes.
    /// </summary>
    public void BtnNext()
    {
        currentPage += 1;
        if (currentPage < listTutDetail.Count)
        {
            LoadTutorial(currentPage);
        }
        else
        {
            CompleteTut();
        }
    }

    void LoadTutorial(int index)
    {
        // Image holds the page's image name as given; Message is the localized text for its key.
        this.Image = listTutDetail[index].ImageTut;
        this.Message = GM.Service<MessageService>().GetCommonMessageValueById(listTutDetail[index].Message);
    }
    public void BtnSkip()
    {

    }

    void CompleteTut()
    {
        HideMe();
        GM.TimeManager.Resume();
    }

    public void OnBack()
    {
        HideMe();
    }
    
    [UIManProperty]
    public string Image
    {
        get
        {
            return _image;
        }
        set
        {
            _image = value;
            OnPropertyChanged();
        }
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
            _message = value;
            OnPropertyChanged();
        }
    }
}
