/*
 * Keeps an Image's sprite matched to the current language. The localized message text for
 * idLocalize is used as a sprite name under Resources/Images, and the sprite is reloaded whenever
 * the game config raises OnChangeLanguage.
 */
using UnityEngine;
using ObreBex;
using UnityEngine.UI;

public class ImageLoadMultiLanguage : MonoBehaviour
{
    public string idLocalize;
    private Image img;

    // Use this for initialization
    void Awake()
    {
        img = GetComponent<Image>();
        // Subscribing before the first load means later language switches reload the sprite
        // without any extra call.
        GM.GameConfig.OnChangeLanguage += Localization;
        Localization();
    }
    void Start()
    {
    }
    void OnDestroy()
    {
        if (GM.Exists) GM.GameConfig.OnChangeLanguage -= Localization;
    }
    // Update is called once per frame
    void Update()
    {

    }
    void Localization()
    {
        // An empty id leaves the current sprite untouched, so the handler can subscribe before the
        // id is set.
        if(string.IsNullOrEmpty(this.idLocalize))
            return;     

        img.sprite = Resources.Load<Sprite>("Images/" + GM.Service<MessageService>().GetCommonMessageValueById( idLocalize ) ); 
    }
}
