/*
 * Typewriter dialogue box built on UIMan's dialog base. OnShow resets state and reads the args
 * through SetupContent; OnShowComplete starts ActiveEffect, which appends fullText to the bound
 * Content one character every typeSpeed seconds, then shows nextIcon and, if asked, starts
 * AutoHide. A Confirm press goes to Tap, which first completes the text and on a later press calls
 * Skip; Skip hides the box only while UIManExt.IsWaitingForCloseDialogue is set. OnHideComplete
 * releases a pending gimmick lock, clears the texts, re-allows back and invokes the stored
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;
using ObreBex.MVVM;

[System.Serializable]
public class DialogueData
{
    public string talker;
    public string content;
    public string image;
    public DialogueData(string _talker, string _content, string _image)
    {
        talker = _talker;
        content = _content;
        image = _image;
    }
}

/// <summary>
/// Dialogue box that types its text out. Args: [0] talker, [1] text, [3] optional auto-hide flag, [4]
/// optional float type speed, [5] optional Action run after hiding.
/// </summary>
public class DialogueBox : UIManDialog
{
    string _talker = string.Empty;
    string _content = string.Empty;
    string _image = string.Empty;
    string fullText;
    /// <summary>
    /// SetupContent only overwrites this when args[4] is given, so a speed passed once carries over
    /// to later shows that omit it.
    /// </summary>
    float typeSpeed = 0.025f;
    bool autoHide = false;
    public GameObject nextIcon;
    public GameObject title;
    
    System.Action onHideCompleteAction;
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        
        title.SetActive(false);
        GM.UI.AllowBack = false;
        // Cleared before the args are read, so a callback from an earlier show never runs for one
        // that passes no args[5].
        onHideCompleteAction = null;
        SetupContent(args);
        nextIcon.SetActive(false);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
        StartCoroutine("ActiveEffect");
    }

    public override void OnHide()
    {
        base.OnHide();
        
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        // Releases the controller lock only when GimmickBlock is waiting for this dialogue to
        // close.
        if (GimmickBlock.waitUnlock)
        {
            GimmickBlock.waitUnlock = false;
            GM.Controller.Locked = false;
        }

        Talker = string.Empty;
        Content = string.Empty;
        GM.UI.AllowBack = true;

        UIManExt.IsWaitingForCloseDialogue = false;
        if (onHideCompleteAction != null)
        {
            onHideCompleteAction.Invoke();
        }
    }
        
    void SetupContent(params object[] args)
    {
        // With fewer than two args nothing is changed, and the previous fullText is typed again.
        if (args != null && args.Length >= 2)
        {
            Talker = (string)args[0];
            Content = string.Empty;
            fullText = (string)args[1];
            autoHide = args.Length > 3 && (bool)args[3];
            if (args.Length > 4)
            {
                typeSpeed = (float) args[4];
            }

            // The literal "..." as talker hides the title.
            if (Talker == "...")
            {
                title.SetActive(false);
            }
            else
            {
                title.SetActive(true);
            }
            
            if (args.Length >= 6 && args[5] != null)
            {
                onHideCompleteAction = (System.Action) args[5];
            }
        }
    }

    /// <summary>
    /// Restarts typing with new args without showing the box again; coroutines are stopped by name,
    /// so the ActiveEffect string must match the method name.
    /// </summary>
    public void ChangeText(params object[] args)
    {
        StopCoroutine("ActiveEffect");
        SetupContent(args);
        StartCoroutine("ActiveEffect");
    }
        
    [UIManProperty]
    public string Talker
    {
        get
        {
            return _talker;
        }
        set
        {
            _talker = value;
            OnPropertyChanged();
        }
    }
        
    [UIManProperty]
    public string Content
    {
        get
        {
            return _content;
        }
        set
        {
            _content = (value);
            OnPropertyChanged();
        }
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

    void Update()
    {
        if (State == UIState.SHOW && GM.Controller.UIActions.Confirm.WasPressed)
        {
            Tap();
        }
    }
    
    System.Collections.IEnumerator ActiveEffect()
    {
        int currentChar = 0;
        // Content grows one step per wait, and each step fires a property change for the binding.
        while (currentChar < fullText.Length)
        {
            // "</i>" is copied whole: the cursor skips 3 characters here plus 1 at the loop end, 4
            // in all; "<i>" skips 2 plus 1. Each tag therefore costs a single wait.
            if (fullText[currentChar] == '<' && fullText[currentChar + 1] == '/')
            {
                Content += "</i>";
                currentChar += 3;
            }
            else if (fullText[currentChar] == '<' && fullText[currentChar + 1] == 'i')
            {
                Content += "<i>";
                currentChar += 2;
            }
            else
            {
                Content += fullText[currentChar];
            }

            yield return new WaitForSeconds(typeSpeed);
            currentChar++;
        }
        nextIcon.SetActive(true);
        if (autoHide)
        {
            StartCoroutine("AutoHide");
        }
    }
    
    /// <summary>
    /// Stops typing and any pending auto-hide and clears the dialogue flags; the close sound plays
    /// even when the box stays open.
    /// </summary>
    public void Skip()
    {
        StopCoroutine("AutoHide");
        StopCoroutine("ActiveEffect");
        UIManExt.IsShowingDialogue = false;
        UIManExt.IsHidingDialogue = false;
        GM.Sound.PlayEffect(SoundType.SFX_CLOSE_DIALOGUE);
        if (UIManExt.IsWaitingForCloseDialogue)
        {
            HideMe();
        }
    }

    IEnumerator DelaySkip()
    {
        yield return new WaitForSeconds(0.25f);
        UIManExt.IsShowingDialogue = false;
    }

    /// <summary>
    /// The first press shows the whole text at once; once Content equals fullText, the next press
    /// skips.
    /// </summary>
    public void Tap()
    {
        if (Content.Equals(fullText))
        {
            Skip();
        }
        else 
        {
            StopCoroutine("ActiveEffect");
            Content = fullText;
            nextIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Skips one second after typing finishes when autoHide is set.
    /// </summary>
    IEnumerator AutoHide()
    {
        yield return new WaitForSeconds(1);
        Skip();
    }
}
