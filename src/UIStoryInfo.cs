/*
 * Shows the story pages of one zone, passed as the first show argument. ShowStoryInfo collects the
 * image and text of each story entry in that zone into parallel lists and turns on one page marker
 * per entry in listOrder. Update then pages through them with Left and Right while the dialog is
 * shown, highlighting the current marker in yellow. Back hides the dialog, and once it is hidden
 * UIStory takes back the back handler and footer.
 */
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using UnityEngine.UI;
public class UIStoryInfo : UIManDialog
{
    public List<Text> listOrder;
    
    private string _zone = string.Empty; //zone
    [UIManProperty]
    public string Zone
    {
        set
        {
            _zone = value; OnPropertyChanged();
        }
        get { return _zone; }
    }
    private string _imageStory = string.Empty;
    [UIManProperty]
    public string ImageStory
    {
        set
        {
            _imageStory = value; OnPropertyChanged();
        }
        get { return _imageStory; }
    }
    private string _story = string.Empty;
    [UIManProperty]
    public string Story
    {
        set
        {
            _story = value; OnPropertyChanged();
        }
        get { return _story; }
    }

    List<string> imgStories = new List<string>();
    List<string> stories = new List<string>();
    int iZone = 0;
    int iPageCurrent = 0;
    int iPageMax = 0;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // args[0] must be a boxed int zone number, which is how UIStory.OnClick passes it.
        iZone = (int)args[0];
        // For example, zone 3 shows "ZONE 3".
        Zone = "ZONE " + (iZone);
        ShowStoryInfo();
        GM.UI.OnBack += OnBack;
        List<FooterButtons> footerButtons = new List<FooterButtons>();
        footerButtons.Add(FooterButtons.CIRCLE);
        footerButtons.Add(FooterButtons.XXX);
        footerButtons.Add(FooterButtons.LEFT_RIGHT_ARROW);
        UIMan.Instance.GetHandler<UICamp>().SetFooter(footerButtons);
        UIMan.Instance.GetHandler<UICamp>().ShowFooterButton(FooterButtons.LEFT_RIGHT_ARROW, "Change Pages");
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
        UIMan.Instance.GetHandler<UIStory>().ReSelect();
    }
    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    void Update()
    {
        if (State == UIState.SHOW)
        {
            if (GM.Controller.UIActions.Right.WasPressed)
            {
                // Stops at the last page with no wrap; with 3 pages the index runs from 0 to 2.
                if (iPageCurrent < iPageMax - 1)
                {
                    iPageCurrent++;
                    ImageStory = imgStories[iPageCurrent];
                    Story = stories[iPageCurrent];
                    // All markers go white and then the current one goes yellow, so exactly one is
                    // highlighted.
                    foreach (var item in listOrder)
                    {
                        item.color = Color.white;
                    }
                    listOrder[iPageCurrent].color = Color.yellow;
                }
            }
            else if (GM.Controller.UIActions.Left.WasPressed)
            {
                if (iPageCurrent > 0)
                {
                    iPageCurrent--;
                    ImageStory = imgStories[iPageCurrent];
                    Story = stories[iPageCurrent];
                    foreach (var item in listOrder)
                    {
                        item.color = Color.white;
                    }
                    listOrder[iPageCurrent].color = Color.yellow;
                }
            }
        }
    }

    private void ShowStoryInfo()
    {
        // Resets paging and hides all markers so that pages from a previous zone do not linger.
        iPageCurrent = 0;
        iPageMax = 0;
        imgStories.Clear();
        stories.Clear();

        foreach (var item in listOrder)
        {
            item.color = Color.white;
            item.gameObject.SetActive(false);
        }
        List<MasterStoryInfo> storyInfos = GM.Service<HistoryService>().GetAllStoryInfo();
        int maxEventID = GM.Service<GameEventService>().GetEventProgression();
        for (int i = 0; i < storyInfos.Count; i++)
        {
            if (storyInfos[i].Zone == iZone)
            {
                imgStories.Add(storyInfos[i].ImageStory);
                stories.Add(storyInfos[i].Story);
                // iPageCurrent serves as a counter while collecting, so the Nth matching entry
                // enables listOrder[N]; listOrder needs at least as many markers as the zone has
                // entries.
                listOrder[iPageCurrent].gameObject.SetActive(true);
                iPageCurrent++;
                iPageMax++;
            }
        }
        // The first page is shown right away, which needs at least one entry in the zone; the
        // counter is then reset to page 0.
        ImageStory = imgStories[0];
        Story = stories[0];
        listOrder[0].color = Color.yellow;
        iPageCurrent = 0;
    }
}
