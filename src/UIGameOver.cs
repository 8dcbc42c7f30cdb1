/*
 * Game-over dialog that pauses time and blocks back while shown, closing the camp menu first if it
 * is visible. One button restarts from the autosave; the other asks for confirmation and either
 * quits to the Start scene or reselects the button list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ObreBex;

public class UIGameOver : UIManDialog
{
    public FixedListInputController listButton;
    private int _countdownTime;
    [UIManProperty]
    public int CountdownTime
    {
        get
        {
            return _countdownTime;
        }
        set
        {
            _countdownTime = value;
            OnPropertyChanged();
        }
    }

    public override void OnShow(params object[] args)
    {
        GM.TimeManager.Pause();
        GM.UI.AllowBack = false;
        if ((UIMan.Instance.GetHandler<UICampMenu>() != null) && (UIMan.Instance.GetHandler<UICampMenu>().State == UIState.SHOW))
        {
            UIMan.Instance.GetHandler<UICampMenu>().HideMe();
        }
        // Pause, back lock and camp-menu hide all happen before base.OnShow, unlike the other
        // dialogs here, which call the base first.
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
        GM.UI.AllowBack = true;
        GM.TimeManager.Resume();
    }

    public void BtnResetGame()
    {
        ReturnLastSave();
    }

    public void BtnReturnToMenu()
    {
        listButton.Deselect(false);
        // Deselecting first leaves no highlighted button behind the popup; OnCancel reselects
        // index 1.
        SingletonBehaviour<UIMan>.Instance.ShowPopup("Quit game?", "Quit this game?", "Quit", "Cancel", OnQuit, OnCancel);
    }

    void OnQuit(params object[] data)
    {
        HideMe();
        SingletonBehaviour<UIMan>.Instance.ClearScreenQueue();
        GM gm = SystemSingleton<GM>.Instance;
        gm.GameOver = false;
        GM.Player.isDie = false;
        GM.Player.ResetStats();
        SceneManager.LoadScene("Start");
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>().ResetUI();
    }

    void OnCancel(params object[] data)
    {
        listButton.Select(1);
    }

    /// <summary>
    /// Clears effects, death and game-over flags, hides this dialog, restarts from the checkpoint,
    /// resets battle UI and player stats, and loads the autosave slot last.
    /// </summary>
    public void ReturnLastSave()
    {
        GM.Cam.CAM_FX_CONTROLLER.DeactiveAllEffects();
        GM.Player.isDie = false;
        SystemSingleton<GM>.Instance.GameOver = false;
        UIMan.Instance.HideDialog<UIGameOver>();
        GM.TimeManager.RestartCheckPoint();
        UIMan.Instance.GetHandler<UIBattle>().ResetUI();
        GM.Player.ResetStats();
        GM.Storage.LoadGame((int)StorageSlot.AUTOSAVE);
    }
}
