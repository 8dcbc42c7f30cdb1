/*
 * Scripted cutscene dialog: showing it pauses the game, consumes the dragon item and starts two
 * coroutines, one playing audio after 1.3 s and one stepping through the scene objects. After 33.5
 * s the sequence loots the GMK_DRAGON_TEMPLE item, hides the dialog and 0.3 s later opens a common
 * talk message; OnHideComplete unpauses the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class UIDragonCutscene : UIManDialog
{
    public GameObject cutScene1;
    public GameObject cutScene1_FX;
    public GameObject cutScene1_Cover;
    public GameObject cutScene2;

    public AudioSource audioSource;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        SystemSingleton<GM>.Instance.PauseGame(true);
        GM.Service<ItemService>().UseDragonItem();
        StartCoroutine(InternalShow());
        StartCoroutine(StartSound());
    }

    IEnumerator StartSound()
    {
        yield return new WaitForSeconds(1.3f);
        audioSource.Play();
    }

    IEnumerator InternalShow()
    {
        // Steps: after 1.5 s scene 1 on; 10 s later FX on; 1 s later cover on; 1 s later scene 1
        // swapped for scene 2; 20 s later scene 2 and cover off.
        yield return new WaitForSeconds(1.5f);
        cutScene1.SetActive(true);
        yield return new WaitForSeconds(10f);
        cutScene1_FX.SetActive(true);
        yield return new WaitForSeconds(1f);
        cutScene1_Cover.SetActive(true);
        yield return new WaitForSeconds(1f);
        cutScene1.SetActive(false);
        cutScene2.SetActive(true);
        yield return new WaitForSeconds(20f);
        cutScene2.SetActive(false);
        cutScene1_Cover.SetActive(false);

        UIManExt.IsWaitingForCloseDialogue = true;
        GM.GameEvent.Controller.LootItem("GMK_DRAGON_TEMPLE");
        HideMe();
        yield return new WaitForSeconds(0.3f);
        GM.GameEvent.Controller.TalkCommon("...", LocalizeKey.TXT_DRAGON_TEMPLE_UNLOCK_MSG, null);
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
        SystemSingleton<GM>.Instance.PauseGame(false);
    }

}
