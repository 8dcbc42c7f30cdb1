/*
 * Unity component that builds the tattoo piece objects under a content rect and pans and zooms
 * that content. On Awake a coroutine first instantiates, hidden, one prefab per opened user
 * attribute, marks loading done and fits the view. It then adds pieces for the ids ATB_0001 to
 * ATB_0060 that were not already loaded, one per frame. ShowTattoo scales the content so the
 * bounding box of the visible pieces fills it, while FocusToTarget zooms in on a single piece. A
 * piece counts as visible when its attribute is opened and it either has no ink slot or has ink
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TattooView : MonoBehaviour
{
    /// <summary>
    /// Pieces are parented here, and the content's anchoredPosition and localScale carry all of the
    /// pan and zoom.
    /// </summary>
    public RectTransform transBoxContent;
    /// <summary>
    /// Subtracted from the visible pieces' span when the fit scale is computed.
    /// </summary>
    public Vector2 padding;
    
    TattooService tattooService;
    /// <summary>
    /// Set only after the opened pieces exist, so ShowTattoo fits nothing until then.
    /// </summary>
    private bool doneLoading;
    public float SpeedFocus = 0.5f;
    /// <summary>
    /// Prefix for the generated piece ids; with a two-digit suffix, i = 7 gives "ATB_0007".
    /// </summary>
    private string TattooID = "ATB_00";
    List<TattooPiece> listTattoPiece = new List<TattooPiece>();
    private void Awake()
    {
        tattooService = GM.Service<TattooService>();
        LoadTattooPiece();

    }
    void LoadTattooPiece() {
        StartCoroutine(LazyLoad());
    }

    IEnumerator LazyLoad() 
    {
        List<UserTattooAttribute> listUserTattoo = tattooService.GetAllUserTattooAttribute();
        List<string> listUserTattooId = new List<string>();
        foreach (var user in listUserTattoo)
        {
            listUserTattooId.Add(user.Id);
            // The prefab path comes from the attribute id, and the piece's own Pos sets where it
            // sits in the content.
            string path = ResourceConvention.Instance.GetFilePath(user.Id, ResourceConvention.ResourceType.None);
            var wpModel = Instantiate(ResManager.LoadResource<GameObject>(path));

            wpModel.GetComponent<RectTransform>().SetParent(transBoxContent);
            TattooPiece info = wpModel.GetComponent<TattooPiece>();
            wpModel.GetComponent<RectTransform>().anchoredPosition = info.Pos;

            // SetParent keeps world scale by default and so changes the local scale; this resets
            // it to one.
            wpModel.GetComponent<RectTransform>().localScale = Vector2.one;

            info.InitGetComponent();
            listTattoPiece.Add(info);
            // Stays hidden until the visibility rules in ShowTattoo decide.
            wpModel.SetActive(false);

            // Yields after each piece so that instantiation is spread over frames.
            yield return new WaitForEndOfFrame();
        }

        doneLoading = true;
        // Fits the view once the opened pieces are loaded, before the remaining pieces are added.
        ShowTattoo(false);
        for (int i = 1; i <= 60; i++)
        {
            // Zero-pads values below 10: i = 42 gives "ATB_0042". Ids already loaded in the first
            // pass are skipped, so no piece is created twice.
            string idPiece = i < 10 ? "0" + i : ("" + i);
            idPiece = TattooID + idPiece;
            if (listUserTattooId.Contains(idPiece))
            {
                continue;
            }
            string path = ResourceConvention.Instance.GetFilePath(idPiece, ResourceConvention.ResourceType.None);
            var wpModel = Instantiate(ResManager.LoadResource<GameObject>(path));

            wpModel.GetComponent<RectTransform>().SetParent(transBoxContent);
            TattooPiece info = wpModel.GetComponent<TattooPiece>();
            info.Id = idPiece;
            wpModel.GetComponent<RectTransform>().anchoredPosition = info.Pos;

            wpModel.GetComponent<RectTransform>().localScale = Vector2.one;

            info.InitGetComponent();
            listTattoPiece.Add(info);

            yield return new WaitForEndOfFrame();
        }

    }

    void ShowTattoo(bool hasMoveEffect = false)
    {
        HideAllTattoo();
        // Because && binds tighter than ||, this returns early when the service exists with no
        // opened attributes, or when loading is not done.
        if (tattooService != null && tattooService.GetAllUserTattooAttribute().Count == 0
            || !doneLoading)
        {
            if (hasMoveEffect)
            {
                LeanTween.scale(transBoxContent, Vector2.one, SpeedFocus);
                LeanTween.move(transBoxContent, Vector2.zero, SpeedFocus);
            }
            else
            {
                transBoxContent.localScale = Vector2.one;
                transBoxContent.anchoredPosition = Vector2.zero;
            }
           
            return;
        }

        float topMost = 0f, botMost = 0f, leftMost = 0f, rightMost = 0f;
        // Stays false until the first visible piece seeds the bounds, so the bounds are not
        // compared against the zero start values, which would stretch them to include the origin.
        bool firstElement = false;
        foreach (var uadAtr in tattooService.GetAllUserTattooAttribute())
        {
            foreach (var piece in listTattoPiece)
            {
                if (piece.Id == uadAtr.Id)
                {
                    bool hasInkSlot = tattooService.HasInkSlot(piece.Id);
                    bool hasSetInkToSlot = false;
                    if (hasInkSlot)
                    {
                        hasSetInkToSlot = tattooService.HasSetInkToSlot(piece.Id);
                    }

                    // Same visibility rule as the other methods: no ink slot, or a slot that
                    // already holds ink.
                    if (!hasInkSlot || (hasInkSlot && hasSetInkToSlot))
                    {
                        piece.Open();

                        Vector2 anchorPos = piece.GetComponent<RectTransform>().anchoredPosition;

                        if (firstElement)
                        {
                            // Treats anchoredPosition as the piece's center and extends it by half
                            // of the piece's Size on each side.
                            leftMost = Mathf.Min(leftMost, anchorPos.x - piece.Size.x / 2);
                            rightMost = Mathf.Max(rightMost, anchorPos.x + piece.Size.x / 2);
                            botMost = Mathf.Min(botMost, anchorPos.y - piece.Size.y / 2);
                            topMost = Mathf.Max(topMost, anchorPos.y + piece.Size.y / 2);
                        }
                        else
                        {
                            firstElement = true;
                            leftMost = anchorPos.x - piece.Size.x / 2;
                            rightMost = anchorPos.x + piece.Size.x / 2;
                            botMost = anchorPos.y - piece.Size.y / 2;
                            topMost = anchorPos.y + piece.Size.y / 2;
                        }
                    }
                    
                    break;
                }
            }
        }

        // If nothing passed the visibility test, the bounds stay zero and the content is reset
        // to unit scale at the origin.
        float widthAll = rightMost - leftMost;
        float heightAll = topMost - botMost;
        // Example: content 1000×800, span 400×200 and padding zero give 2.5 and 4, so the scale is
        // 2.5.
        float widthByScreen = transBoxContent.rect.size.x / (widthAll - padding.x);
        float heightByScreen = transBoxContent.rect.size.y / (heightAll - padding.y);
        float scaleFinal = firstElement ? Mathf.Min(widthByScreen, heightByScreen) : 1f;

        Vector2 v2Scale = Vector2.one * scaleFinal;
        Vector2 v2Centerf = new Vector2((rightMost + leftMost) / 2f, (topMost + botMost) / 2f);
        // Moving by the negated, scaled center places the middle of the bounding box at the
        // content origin.
        Vector2 vect2Move = -v2Centerf * scaleFinal;

        if (hasMoveEffect)
        {
            LeanTween.scale(transBoxContent, v2Scale, SpeedFocus);
            LeanTween.move(transBoxContent, vect2Move, SpeedFocus);
        }
        else
        {
            transBoxContent.localScale = v2Scale;
            transBoxContent.anchoredPosition = vect2Move;
        }
    }


    public void OnShow() {
        transBoxContent.gameObject.SetActive(true);

        // Resets to identity so the fit starts from an unscaled, unshifted content.
        transBoxContent.anchoredPosition = Vector2.zero;
        transBoxContent.localScale = Vector2.one;

        ShowTattoo(false);
    }

    public void OnHide() {
        // Deselects every piece before the container is hidden.
        HideAllTattoo();
        transBoxContent.gameObject.SetActive(false);
    }

    public void ShowTattooSelected(string id) {
        for (int i = 0; i < listTattoPiece.Count; i++)
        {
            TattooPiece piece = listTattoPiece[i];
            if (piece.Id.Equals(id))
            {
                piece.OnSelect();
            }
        }
    }

    public void ShowTattooOpenById(string id) {
        for (int i = 0; i < listTattoPiece.Count; i++)
        {
            TattooPiece piece = listTattoPiece[i];
            if (piece.Id.Equals(id))
            {
                piece.Open();
            }
        }
    }


    public void ShowFullTattooOpened(Vector3 pos, Vector2 scale)
    {
        ShowTattoo(true);
    }

    public void ShowFullTattooTree(int treeID) {
        foreach (TattooPiece piece in listTattoPiece)
        {
            if (piece.TreeId == treeID)
            {
                // Pieces in the chosen tree are selected and told whether they are opened; the
                // rest are deselected with the visibility rule.
                piece.OnSelect(tattooService.GetUserTattooAttribute(piece.Id) != null);
            }
            else
            {
                bool atrOpenned = tattooService.GetUserTattooAttribute(piece.Id) != null;
                bool hasInkSlot = false;
                if (atrOpenned)
                {
                    hasInkSlot = tattooService.HasInkSlot(piece.Id);
                }
                bool hasSetInkToSlot = false;
                if (atrOpenned && hasInkSlot)
                {
                    hasSetInkToSlot = tattooService.HasSetInkToSlot(piece.Id);
                }
                // Visible only if opened and either slotless or inked; the slot lookups run only
                // for opened attributes.
                piece.OnDeSelect(atrOpenned && (!hasInkSlot || (hasInkSlot && hasSetInkToSlot)));

            }
        }
    }

    public void ShowTattooById(string atbId, bool focus)
    {
        RectTransform transTarget = null;
        foreach (TattooPiece piece in listTattoPiece)
        {
            if (piece.Id == atbId)
            {
                piece.OnSelect(tattooService.GetUserTattooAttribute(piece.Id) != null);
                Debug.Log("ShowTattooById: " + piece.transform.name);
                // If several pieces share the id, the last one becomes the focus target.
                transTarget = piece.GetComponent<RectTransform>();
            }
            else
            {
                bool atrOpenned = tattooService.GetUserTattooAttribute(piece.Id) != null;
                bool hasInkSlot = false;
                if (atrOpenned)
                {
                    hasInkSlot = tattooService.HasInkSlot(piece.Id);
                }
                bool hasSetInkToSlot = false;
                if (atrOpenned && hasInkSlot)
                {
                    hasSetInkToSlot = tattooService.HasSetInkToSlot(piece.Id);
                }
                piece.OnDeSelect(atrOpenned && (!hasInkSlot || (hasInkSlot && hasSetInkToSlot)));

            }
        }
        if (focus)
        {
            FocusToTarget(transTarget);
        }
       
    }

    public void HideAllTattoo() {
        foreach (var piece in listTattoPiece)
        {
            piece.OnDeSelect();
        }
    }

    private void FocusToTarget(RectTransform _target)
    {
        float paddingFoucus = 0f;
        float widthTattoo = _target.rect.size.x;
        float heightTattoo = _target.rect.size.y;

        // A margin of 100 units is added to the piece size. Example: content 1000×800 and piece
        // 100×60 give 1000/200 = 5 and 800/160 = 5, so the scale is 5.
        float widthPieceByScreen = transBoxContent.rect.size.x / (widthTattoo + 100);
        float heightPieceByScreen = transBoxContent.rect.size.y / (heightTattoo + 100);
        float tattooScaleFinal = Mathf.Min(widthPieceByScreen, heightPieceByScreen);

        
        Vector2 tempAnchoredPos = _target.anchoredPosition;
        LeanTween.scale(transBoxContent, Vector2.one * tattooScaleFinal, SpeedFocus);

        // Moves by the negated, scaled piece position so the target sits at the content origin
        // after the zoom.
        Vector3 finalPosition = -tempAnchoredPos * tattooScaleFinal;
        LeanTween.move(transBoxContent, finalPosition, SpeedFocus);
    }

    
}
