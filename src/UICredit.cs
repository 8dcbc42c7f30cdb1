/*
 * Plays the credits movie and then returns to the "Start" scene. OnShow stops music and effects.
 * Once the dialog has finished showing, OnShowComplete plays the movie texture for the current
 * language and starts the Wait coroutine. After 100 seconds Wait grants an achievement. Five
 * seconds later it clears the scrolling flag, hides the battle screen, hides this dialog, clears
 * the screen queue and loads "Start". Update watches the same flag, so clearing it while the
 * dialog is shown also hides the dialog and loads "Start"; Pause clears it this way.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ObreBex;

public class UICredit : ObreBex.UIManDialog
{
    public RawImage imageEN;
    public RawImage imageJP;
    /// <summary>
    /// Set true by OnShowComplete and cleared by Pause or by Wait. While the dialog is in the SHOW
    /// state, a false value makes Update leave for the "Start" scene.
    /// </summary>
    private bool scrolling;
    
    public override void OnShow (params object[] args)
    {
        base.OnShow(args);
        GM.Sound.StopMusic();
        GM.Sound.StopEffect();
    }
    
    public override void OnShowComplete ()
    {
        base.OnShowComplete();
        scrolling = true;
        // Any language other than EN plays the JP movie, and the other image is hidden so only one
        // is visible.
        if (GM.GameConfig.Language == GameLanguge.EN)
        {
            imageEN.gameObject.SetActive(true);
            imageJP.gameObject.SetActive(false);
            (imageEN.mainTexture as MovieTexture).Play();
        }
        else
        {
            imageJP.gameObject.SetActive(true);
            imageEN.gameObject.SetActive(false);
            (imageJP.mainTexture as MovieTexture).Play();

        }
        
        // Started by its name so that Pause can stop it with the same string.
        StartCoroutine("Wait");
    }
    public override void OnHide ()
    {
        base.OnHide();
    }
    public override void OnHideComplete ()
    {
        base.OnHideComplete();
        Callback(0);
    }
    
    /// <summary>
    /// Stops the timer and the movie, then clears scrolling. While the dialog is shown, the next
    /// Update therefore hides it and loads "Start".
    /// </summary>
    public void Pause()
    {
        StopCoroutine("Wait");
        if (GM.GameConfig.Language == GameLanguge.EN)
            (imageEN.mainTexture as MovieTexture).Pause();
        else
            (imageJP.mainTexture as MovieTexture).Pause();

        scrolling = false;
    }

    /// <summary>
    /// Only restarts the movie for the current language. The Wait coroutine is not restarted here
    /// and scrolling is not set back to true.
    /// </summary>
    public void Resume()
    {
        if (GM.GameConfig.Language == GameLanguge.EN)
            (imageEN.mainTexture as MovieTexture).Play();
        else
            (imageJP.mainTexture as MovieTexture).Play();
    }
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(100f);
            GM.SteamFeatureManager.ActiveAchievement(SteamFeatureManager.AchievementType.GOKEN);
            yield return new WaitForSeconds(5);
            scrolling = false;

            ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.HideScreen<UIBattle>();
            yield return new WaitForSeconds(0.25f);
            HideMe();
            ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.ClearScreenQueue();
            SceneManager.LoadScene("Start");
        }

        private void Update()
        {
            if (State == UIState.SHOW)
            {
                if (!scrolling)
                {
                    HideMe();
                    ObreBex.SingletonBehaviour<ObreBex.UIMan>.Instance.ClearScreenQueue();
                    SceneManager.LoadScene("Start");
                }
            }
        }
}
