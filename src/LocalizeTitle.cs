/*
 * Switches two sets of objects by the configured language. The English objects are active only
 * when the language is EN, and the Japanese set is active otherwise. This is reapplied on Awake
 * and on every language change.
 */
using UnityEngine;

/// <summary>
/// Localize title.
/// </summary>
public class LocalizeTitle : MonoBehaviour {

    public GameObject[] englishObjs;
    public GameObject[] japanObjs;

    void Awake ()
    {
        // Subscribed for the object's lifetime and removed on destroy, so later language changes keep
        // reaching it.
        GM.GameConfig.OnChangeLanguage += Localization;
        Localization();
    }
	
    void OnDestroy ()
    {
        // The handler is removed only while GM.Exists is true, so GM.GameConfig is not read
        // otherwise.
        if (GM.Exists) GM.GameConfig.OnChangeLanguage -= Localization;
    }

    //Localization
    void Localization ()
    {
        // Any language other than EN, not only Japanese, activates the Japanese set.
        if(GM.GameConfig.Language == GameLanguge.EN)
        {
            for (int i = 0; i < englishObjs.Length; i++)
            {
                englishObjs[i].SetActive(true);
            }

            for (int i = 0; i < japanObjs.Length; i++)
            {
                japanObjs[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < englishObjs.Length; i++)
            {
                englishObjs[i].SetActive(false);
            }

            for (int i = 0; i < japanObjs.Length; i++)
            {
                japanObjs[i].SetActive(true);
            }
        }
    }
}
