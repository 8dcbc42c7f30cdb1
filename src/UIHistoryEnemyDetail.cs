/*
 * Detail dialog for one enemy, filled from the enemy's history entry and FieldService user record
 * when shown. OnShow expects the enemy id string as args[0]. ShowEnemyInfo then sets the location
 * line, the kill count line and the description, and each setter raises OnPropertyChanged for the
 * bound view. Back handling mirrors the list dialog: subscribe on show, unsubscribe when going
 * back, and call UIHistoryEnemy.ReSelect on hiding so the list takes the back action again.
 */
using UnityEngine;
using System.Collections.Generic;
using ObreBex.MVVM;
using ObreBex;

public class UIHistoryEnemyDetail : UIManDialog
{
    public Transform rootModel;

    public ObservableList<ItemButton> skills = new ObservableList<ItemButton>();

    private string enemyId = string.Empty;
    /// <summary>
    /// Label prefixes placed in front of the location and kill count values.
    /// </summary>
    private string strLivePlace = "Live Place: ";
    private string strKillCount = "Kill count: ";
    private string _enemyName = string.Empty;
    private string _enemyType = string.Empty;
    private int _exp;
    private int _gold;
    private string _enemyLocation = string.Empty;
    private string _killCount = string.Empty;
    private string _description = string.Empty;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // A first argument that is not a string makes this cast throw.
        enemyId = (string)args[0];
        ShowEnemyInfo();

        GM.UI.OnBack += OnBack;
        List<FooterButtons> lstButtons = new List<FooterButtons>();
        lstButtons.Add(FooterButtons.CIRCLE);
        lstButtons.Add(FooterButtons.XXX);

        SingletonBehaviour<UIMan>.Instance.GetHandler<UICamp>().SetFooter(lstButtons);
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
        SingletonBehaviour<UIMan>.Instance.GetHandler<UIHistoryEnemy>().ReSelect();
    }

    private void OnBack()
    {
        HideMe();
        GM.UI.OnBack -= OnBack;
    }

    private void ShowEnemyInfo()
    {
        var data = GM.Service<HistoryService>().GetEnemyById(enemyId);
        var enemyData = GM.Service<FieldService>().GetEnemyById(enemyId);

        EnemyLocation = strLivePlace;
        string tempLoc = string.Empty;
        // Each location is added with a "; " prefix, giving text such as "; A; B".
        foreach (string loc in data.EnemyLocation) {
            tempLoc += "; " + loc;
        }

        // Substring(1) drops only the first semicolon, so locations A and B give "Live Place:  A;
        // B" with the leading space kept; with no locations the line is just the label.
        EnemyLocation += tempLoc.Length > 0 ? tempLoc.Substring(1) : tempLoc;
        Description = data.Description;

        UserEnemy userEnemy = GM.Service<FieldService>().GetUserEnemy(enemyId);
        // Concatenation turns the count into text, e.g. "Kill count: 3".
        KillCount = strKillCount + userEnemy.KillCount;
        // Clears skills so that nothing from a previously shown enemy stays.
        skills.Clear();
    }

    [UIManProperty]
    public string EnemyName
    {
        get { return _enemyName; }
        set
        {
            _enemyName = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string EnemyType
    {
        get { return _enemyType; }
        set
        {
            _enemyType = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int Exp
    {
        get { return _exp; }
        set
        {
            _exp = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public int Gold
    {
        get { return _gold; }
        set
        {
            _gold = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string EnemyLocation
    {
        get { return _enemyLocation; }
        set
        {
            _enemyLocation = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string KillCount
    {
        get { return _killCount; }
        set
        {
            _killCount = value;
            OnPropertyChanged();
        }
    }

    [UIManProperty]
    public string Description
    {
        get { return _description; }
        set
        {
            _description = value;
            OnPropertyChanged();
        }
    }
}
