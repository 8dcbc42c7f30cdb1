/*
 * Extension methods and static flags for the UIMan user interface: dialogue display, localized
 * popups, full-screen colour and circle transitions, and the active scene name. The popup helpers
 * swap any text that holds "TXT_" for the matching message from MessageService before showing it.
 * The transitions require child objects named "Cover" and "Black" under the UIMan transform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ObreBex;

public static class UIManExt
{

    //Cờ báo chưa đánh hội thoại xong
    public static bool IsShowingDialogue = false;
    public static bool IsHidingDialogue = false;
    public static bool IsFadingScenario = false;
    public static bool IsWaitingForCloseDialogue = false;
    public static string regionPointSave;
    public static bool IsJumpInHouse = false;
    public static Vector2 lastPosition = Vector2.zero;

    //Hiển thị chat dialogue
    public static void ShowDialogue(this UIMan uiman, string talker, string content, string image, bool autoHide, Action OnComplete = null) {
        // The flag is set before either branch, so it is raised whether a new box opens or an open
        // one is reused.
        IsShowingDialogue = true;
        if (!uiman.IsShowingDialog<DialogueBox>())
        {
            // When no DialogueBox is open, one is shown; otherwise the open box's text is swapped
            // in place, so only one dialogue box exists at a time.
            uiman.ShowDialog<DialogueBox>(talker, content, image, autoHide, 0.025f, OnComplete);
        }
        else
        {
            //Đã hiển thị move text
            DialogueBox handler = uiman.GetHandler<DialogueBox>();
            handler.ChangeText(talker, content, image, autoHide, 0.025f, OnComplete);
        }


    }


    //Hiển thị chat dialogue
    public static void ShowLocalizePopup(this UIMan uiman, string title, string message, string button = "OK", Action<object[]> onOK = null, params object[] callbackArgs) {
        // Any title, message or button text containing "TXT_" anywhere is treated as a message id
        // and replaced. Every string passed in must be non-null, because IndexOf is called on each
        // one.
        if (title.IndexOf("TXT_") > -1)
            title = GM.Service<MessageService>().GetCommonMessageValueById(title);

        if (message.IndexOf("TXT_") > -1)
            message = GM.Service<MessageService>().GetCommonMessageValueById(message);

        if (button.IndexOf("TXT_") > -1)
            button = GM.Service<MessageService>().GetCommonMessageValueById(button);

        uiman.ShowPopup(title, message, button, onOK, callbackArgs);
    }
    public static void ShowLocalizePopup(this UIMan uiman, string title, string message, string buttonYes, string buttonNo, Action<object[]> onYes, Action<object[]> onNo = null, params object[] callbackArgs) {
        if (title.IndexOf("TXT_") > -1)
            title = GM.Service<MessageService>().GetCommonMessageValueById(title);

        if (message.IndexOf("TXT_") > -1)
            message = GM.Service<MessageService>().GetCommonMessageValueById(message);

        // Both button labels are looked up on their own, so one may be an id while the other is
        // literal text.
        if (buttonYes.IndexOf("TXT_") > -1)
            buttonYes = GM.Service<MessageService>().GetCommonMessageValueById(buttonYes);
        if (buttonNo.IndexOf("TXT_") > -1)
            buttonNo = GM.Service<MessageService>().GetCommonMessageValueById(buttonNo);

        uiman.ShowPopup(title, message, buttonYes, buttonNo, onYes, onNo, callbackArgs);
    }

    #region Transition / Cover

    public static Color GetCoverColor(this UIMan uiman)
    {
        // FindChild returns null when there is no child named "Cover", and GetComponent would then
        // throw.
        RectTransform overlay1 = uiman.transform.FindChild("Cover").GetComponent<RectTransform>();
        return overlay1.GetComponent<Image>().color;
    }

    public static void BlackOut(this UIMan uiman, float time)
    {
        // Each fade tweens the Cover image colour linearly over time seconds; FadeIn targets
        // Color.clear, which makes the cover fully transparent.
        uiman.TweenColor(Color.black, time);
    }
    public static void WhiteOut(this UIMan uiman, float time)
    {
        uiman.TweenColor(Color.white, time);
    }
    public static void FadeIn(this UIMan uiman, float time)
    {
        uiman.TweenColor(Color.clear, time);
    }

    private static void TweenColor(this UIMan uiman, Color color, float time)
    {
        RectTransform overlay1 = uiman.transform.FindChild("Cover").GetComponent<RectTransform>();
        LeanTween.color(overlay1, color, time).setEase(LeanTweenType.linear).setOnComplete(OnTweenComplete);
    }

    public static void ZoomIn(this UIMan uiman)
    {
        MeshRenderer mr = uiman.transform.FindChild("Black").GetComponent<MeshRenderer>();
        // The shared material is replaced with a copy, so the "_Circle" changes below reach only
        // this renderer and not the material asset or other objects that use it.
        Material copycat = new Material(mr.sharedMaterial);
        mr.sharedMaterial = copycat;
        // Three chained tweens drive "_Circle": 1 to 0.05 over 0.75 s, then 0.05 to 0.07 over 0.5
        // s, then 0.07 to 0 over 0.08 s, about 1.33 s in all.
        LeanTween.value(mr.gameObject, 1f, 0.05f, 0.75f).setOnUpdate((float val) =>
        {
            mr.sharedMaterial.SetFloat("_Circle", val);
        }).setOnComplete(delegate()
        {
            LeanTween.value(mr.gameObject, 0.05f, 0.07f, 0.5f).setOnUpdate((float val) =>
            {
                mr.sharedMaterial.SetFloat("_Circle", val);
            }).setOnComplete(delegate()
            {
                LeanTween.value(mr.gameObject, 0.07f, 0, 0.08f).setOnUpdate((float val) =>
                {
                    mr.sharedMaterial.SetFloat("_Circle", val);
                });
            });
        });
    }

    public static void ClearCircleCover(this UIMan uiman)
    {
        MeshRenderer mr = uiman.transform.FindChild("Black").GetComponent<MeshRenderer>();
        // Sets "_Circle" back to 1 on whichever material is assigned now, which is the copy once
        // ZoomIn has run.
        mr.sharedMaterial.SetFloat("_Circle", 1f);
    }

    private static void OnTweenComplete()
    {
    }

    #endregion Transition / Cover

    public static string GetActiveScene(this UIMan uiman) {
        // The uiman argument is not used; the result comes only from SceneManager.
        return SceneManager.GetActiveScene().name;
    }
}
