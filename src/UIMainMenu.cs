/*
 * Drives the main menu screen: when shown, it hides the map picker, fades the menu in, starts the
 * menu music and clears the game parameters. When the show finishes, it picks the default menu
 * entry and sets the Load and Continue flags from whether a save exists. The buttons start,
 * continue or load a game, or open camp screens and dialogs, deselecting the list first. Credit
 * and License get their spine objects and selection back through OnDialogHide when their dialog
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObreBex;
using UnityEngine.Events;
using B83.Image.GIF;

public class UIMainMenu : UIManScreen
{
    public CanvasGroup  gameMenu;
    public FixedListInputController menuList;
    public GameObject   mapSelect;
    public GameObject[] spineObjs;

    private bool        _enableContinue;
    private bool        _enableLoad;

    /// <summary>
    /// The setter stores the field before calling OnPropertyChanged, so anything reacting to the
    /// change reads the new value; EnableLoad works the same way.
    /// </summary>
    [UIManProperty]
	public  bool EnableContinue
	{
		get { return _enableContinue; }
		set 
		{
			_enableContinue = value;
			OnPropertyChanged();
		}
	}

    [UIManProperty]
    public bool EnableLoad
    {
        get { return _enableLoad; }
        set
        {
            _enableLoad = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        gameMenu.gameObject.SetActive(true);
        mapSelect.SetActive(false);

        // Fade Game Root
        LeanTween.value(gameMenu.gameObject, 0, 1, 0.5f)
            .setOnUpdate((float alpha) =>
        {
            gameMenu.alpha = alpha;
        });

        GM.Sound.InstantPlayMusic(SoundType.BGM_MENU_THEME.ToString());
        SystemSingleton<GM>.Instance.ClearParam();
    }

    public void ShowSpine(bool show)
    {
        foreach (GameObject obj in spineObjs)
            obj.SetActive(show);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();

        // With a save present, entry 1 is selected and both flags are true; without one, entry 0
        // is selected and both flags are false.
        if (GM.Storage.HasSaved())
        {
            menuList.Select(1);
            EnableLoad = true;
            EnableContinue = true;
        }
        else
        {
            menuList.Select(0);
            EnableLoad = false;
            EnableContinue = false;
        }

            ShowSpine(true);
    }

    public override void OnHide()
    {
        base.OnHide();
        ShowSpine(false);
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
    }

    public void NewGame()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();

        GM.Sound.StopMusic(3);
        SystemSingleton<GM>.Instance.NewGame();
    }

    public void Continue()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        HideMe();
        SystemSingleton<GM>.Instance.Continue();
    }

    public void LoadGame()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);

        UIMan.Instance.ShowScreen<UICamp>(CampUIType.SAVEGAME);
    }

    public void Option()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        menuList.Deselect();
        UIMan.Instance.ShowScreen<UICamp>(CampUIType.SETTING);
    }

    /// <summary>
    /// Holds the map id last passed to LoadMap(string) and keeps this default until that call.
    /// </summary>
    public string mapToLoad = "mapdata_9001";
    public void LoadMap()
    {
        mapSelect.SetActive(true);
    }

    /// <summary>
    /// Records the chosen map id, then takes the same path as the New Game button: sound, hiding
    /// this screen, stopping the music and starting the game.
    /// </summary>
    public void LoadMap(string mapID)
    {
        mapToLoad = mapID;
        NewGame();
    }

    public void LoadZone()
    {
        menuList.Deselect();
        UIMan.Instance.ShowDialog<UIJumpZone>();
    }

    public void LoadMapList()
    {
        menuList.Deselect();
        UIMan.Instance.ShowDialog<UIJumpMap>();
    }

    /// <summary>
    /// Selects the list again with no index given; Option, LoadZone and LoadMapList deselect it
    /// without passing a closing callback.
    /// </summary>
    public void ReSelect()
    {
        menuList.Select();
    }

    public void Exit()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        Application.Quit();
    }

    public void Credit()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        ShowSpine(false);
        menuList.Deselect();
        UIMan.Instance.ShowDialog<UICredit>(new UICallback(new System.Action<object[]>[] { OnDialogHide }));
    }

    public void License()
    {
        GM.Sound.PlayEffect(SoundType.SFX_ENTER);
        ShowSpine(false);
        menuList.Deselect();
        UIMan.Instance.ShowDialog<UILicense>(new UICallback(new System.Action<object[]>[] { OnDialogHide }));
    }

    /// <summary>
    /// Closing callback for the credit and license dialogs, undoing the ShowSpine(false) and
    /// Deselect done before they opened.
    /// </summary>
    void OnDialogHide(object[] args)
    {
        ShowSpine(true);
        menuList.Select();
    }
}
