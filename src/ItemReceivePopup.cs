/*
 * Shows a brief notice for a received item, ink or material. PopUp resolves the id to an icon and
 * a localized name, resets the popup to slot 0, activates it and starts Hide. Hide fades the popup
 * out, then removes it from the battle UI and destroys it. Up moves the popup 70 units higher on
 * each call.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ObreBex;

public class ItemReceivePopup : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image icon;
    public TextMeshProUGUI info;
    public float targetY;

    private int _index;
    private float yOffset = 70f;

    public void PopUp(string itemId, int amount, bool toStorage)
    {
        string suffix = string.Empty;
        if (toStorage)
        {
            suffix = " " + GM.Service<MessageService>().GetCommonMessageValueById(LocalizeKey.TXT_SENT_TO_STORAGE);
        }

        // The storage suffix reaches the text only through amountTxt, so it shows only when amount
        // is above 1 or the item carries gold; amount 3 sent to storage gives x3 plus the suffix.
        string amountTxt = string.Empty;
        if (amount > 1)
        {
            amountTxt = " x" + amount + suffix;
        }

        // Ids starting with INK_ go to tattoo inks; other ids try items first and then materials.
        if (itemId.StartsWith("INK_"))
        {
            var ink = GM.Service<TattooService>().GetMasterInk(itemId);
            icon.sprite = ResourceFactory.Load<Sprite>("Images/Tattoo/" + ink.Icon);
            info.text = GM.Service<MessageService>().GetCommonMessageValueById(ink.Name) + amountTxt;
        }
        else
        {
            var item = GM.Service<ItemService>().GetMasterItem(itemId);
            if(item != null)
            {
                // Gold items ignore amount and show the buff-adjusted gold value instead.
                if (item.Gold > 0)
                {
                    amountTxt = " x" +  GM.Service<ItemService>().GetBonusGoldByBuff(item.Gold) + suffix;
                }

                icon.sprite = ResourceFactory.Load<Sprite>("Images/" + item.Icon);
                info.text = GM.Service<MessageService>().GetCommonMessageValueById(item.Name) + amountTxt;
            }
            else
            {
                var material = GM.Service<MaterialService>().GetMaterial(itemId);
                icon.sprite = ResourceFactory.Load<Sprite>("Images/" + material.Icon);
                info.text = GM.Service<MessageService>().GetCommonMessageValueById(material.Name) + amountTxt;
            }
        }

        _index = -1;
        Up();
        gameObject.SetActive(true);

        Hide();
    }

    public void Up()
    {
        _index++;
        var t = transform;
        t.localPosition = new Vector3(0f, yOffset * _index, 0f);
    }

    public void Hide()
    {
        // Waits 1 s, fades alpha from 1 to 0 over 2 s, then unregisters from UIBattle and destroys
        // itself, so each popup lasts about 3 s.
        LeanTween.value(canvasGroup.gameObject, 1f, 0f, 2f).setOnUpdate((float alpha) =>
        {
            canvasGroup.alpha = alpha;
        }).setOnComplete(() =>
        {
            var ui = SingletonBehaviour<UIMan>.Instance.GetHandler<UIBattle>();
            ui.RemoveItem(gameObject);
            GameObject.Destroy(gameObject);
        }).setDelay(1f);
    }
}
