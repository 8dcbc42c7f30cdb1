/*
 * Cutscene dialog that shows an image or a loaded Spine skeleton with an optional frame and
 * subtitles. OnShow styles text by language, blocks back, takes the image id from args[0] and the
 * frame flag from args[1], and when a third argument exists instantiates a skeleton prefab instead
 * of showing the image. SetupSubtitle raises the static IsWaitingSubtitle flag and runs SetText;
 * once the text has settled, confirm or Tap clears the flag. FadeIn, Zoom and the hide path tween
 * the visuals, and OnHideComplete resets them and destroys the skeleton.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ObreBex;

public class UICutScene : UIManDialog
{
    public GameObject image;
    public GameObject frame;
    public GameObject fire;
    public GameObject button;
    public TextMeshProUGUI[] texts;
    public Animator anim;

    private GameObject spineObject;

    private string _imageId = string.Empty;
    [UIManProperty]
    public string ImageId
    {
        get
        {
            return _imageId;
        }
        set
        {
            _imageId = value;
            OnPropertyChanged();
        }
    }

    private string _subtitle = string.Empty;
    [UIManProperty]
    public string Subtitle
    {
        get
        {
            return _subtitle;
        }
        set
        {
            _subtitle = value;
            OnPropertyChanged();
        }
    }

    private bool _showFrame = false;
    [UIManProperty]
    public bool ShowFrame
    {
        get
        {
            return _showFrame;
        }
        set
        {
            _showFrame = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Static, so the waiting state is shared across instances and readable without a handler
    /// reference.
    /// </summary>
    public static bool IsWaitingSubtitle { get; set; }

    private bool alreadyShow = false;

    private float typeSpeed = 0.05f;

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);
        float   fontSize; 
        TextAlignmentOptions alignmentOptions;
        // English uses 48-point centred text; every other language uses 33.6-point left-aligned
        // text, applied to all entries in texts.
        if (GM.GameConfig.Language ==  GameLanguge.EN)
        {
            fontSize = 48;
            alignmentOptions = TextAlignmentOptions.Center;
        }
        else
        {
            fontSize = 33.6f;
            alignmentOptions = TextAlignmentOptions.Left;
        }
        foreach (var text in texts)
        {
            text.fontSize = fontSize;
            text.alignment = alignmentOptions;
        }
        GM.UI.AllowBack = false;
        Subtitle = string.Empty;
        ImageId = args[0].ToString();
        if (ImageId == "BLACK")
        {
            fire.SetActive(true);
        }
        else
        {
            fire.SetActive(false);
        }

        if (args.Length > 1)
        {
            // args[1] must be a boxed bool, or the cast throws.
            this.ShowFrame = (bool)args[1];
        }
        else
        {
            this.ShowFrame = false;
        }

        // Only the presence of a third argument matters, not its value. The prefab loads from
        // Others/<id>/<id> under Resources, is parented beside the image, moved to world origin
        // and scaled by 100.
        if (args.Length > 2)
        {
            image.gameObject.SetActive(false);
            var assetPath = "Others/" + ImageId + "/" + ImageId;
            var spineAsset = Resources.Load<GameObject>(assetPath);
            spineObject = Object.Instantiate(spineAsset);
            spineObject.transform.SetParent(image.transform.parent,true);
            spineObject.transform.position = Vector3.zero;
            spineObject.transform.localScale = new Vector3(100, 100, 1);
        }
        else
        {
            image.gameObject.SetActive(true);
        }

        button.SetActive(false);
        // Zero-duration tweens restore image and frame alpha to 1 at once, undoing transparency
        // left by FadeIn or OnHideComplete.
        LeanTween.alpha(image.GetComponent<RectTransform>(), 1f, 0f);
        LeanTween.alpha(frame.GetComponent<RectTransform>(), 1f, 0f);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Fades the skeleton from 1 to 0 over 0.49 s, skipped when its alpha is already 0, as
        // after FadeIn.
        if (spineObject != null && spineObject.GetComponent<SkeletonAnimation>().skeleton.A != 0)
            LeanTween.value(gameObject, 1f, 0f, 0.49f).setOnUpdate(OnUpdateSpineAlpha);
    }

    void OnUpdateSpineAlpha(float alpha)
    {
        var skeleton = spineObject.GetComponent<SkeletonAnimation>().skeleton;
        skeleton.A = alpha;
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();
        alreadyShow = false;
        GM.UI.AllowBack = true;

        button.SetActive(false);
        fire.SetActive(false);
        Subtitle = string.Empty;
        // Colours are left fully transparent; the next OnShow restores alpha.
        image.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        frame.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        if (spineObject != null)
            Destroy(spineObject);
    }

    public void SetupSubtitle(string subtitle)
    {
        button.SetActive(false);
        IsWaitingSubtitle = true;
        alreadyShow = false;
        StartCoroutine(SetText(subtitle));
    }

    /// <summary>
    /// With a subtitle already showing, plays HideText and waits 1 s before swapping; the new text
    /// then shows for 2 s before the button appears and taps count. From an empty subtitle that is
    /// 2 s, otherwise 3 s.
    /// </summary>
    IEnumerator SetText(string text)
    {
        if (!string.IsNullOrEmpty(Subtitle))
        {
            anim.Play("HideText");
            yield return new WaitForSeconds(1f);
        }

        Subtitle = text;
        anim.Play("ShowText");
        yield return new WaitForSeconds(2f);
        alreadyShow = true;
        button.SetActive(true);
    }

    public void SetImage(string image, bool showFrame)
    {
        ImageId = image;
        ShowFrame = showFrame;
    }

    /// <summary>
    /// Moves and scales only the image object, not the skeleton, over time seconds; it also hides
    /// the subtitle and button.
    /// </summary>
    public void Zoom(float x, float y, float size, float time)
    {
        button.SetActive(false);
        anim.Play("HideText");
        LeanTween.moveLocal(image, new Vector3(x, y, 0), time);
        LeanTween.scale(image, new Vector3(size, size, size), time).setEase(LeanTweenType.linear);
    }

    /// <summary>
    /// Fades image, frame and any skeleton from opaque to transparent over time seconds.
    /// </summary>
    public void FadeIn(float time)
    {
        button.SetActive(false);
        LeanTween.alpha(image.GetComponent<RectTransform>(), 0f, time).setEase(LeanTweenType.linear);
        LeanTween.alpha(frame.GetComponent<RectTransform>(), 0f, time).setEase(LeanTweenType.linear);
        if (spineObject != null) LeanTween.value(gameObject, 1f, 0f, time).setOnUpdate(OnUpdateSpineAlpha);
    }

    private void Update()
    {
        if (this.State == UIState.SHOW && (GM.Controller.UIActions.Confirm.WasPressed))
        {
            Tap();
        }
    }

    public void Tap()
    {
        if (alreadyShow)
        {
            IsWaitingSubtitle = false;
        }
    }
}
