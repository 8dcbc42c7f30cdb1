/*
 * Options dialog that, on every show, finds all LanguageToggle children and turns on only those
 * whose language matches the configured one, turning the rest off.
 */
using UnityEngine;
using ObreBex;

public class UIGameOption : UIManDialog
{
    LanguageToggle[] languageToggles;
    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Searched on each show, so toggles added later are picked up; GetComponentsInChildren
        // skips inactive children by default.
        languageToggles = GetComponentsInChildren<LanguageToggle>();
        
        for(int i =0; i < languageToggles.Length; i++)
        {
            if(languageToggles[i].language == GM.GameConfig.Language)
            {
                languageToggles[i].ToggleValue = true;
            }
            else
            {
                languageToggles[i].ToggleValue = false;
            }
        }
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
    }
}
