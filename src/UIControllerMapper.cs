/*
 * Maps controller buttons to on-screen Buttons of one UIManBase. Setup must run before LateUpdate
 * does anything; it caches every child Button (inactive ones included) together with its
 * ButtonMapper at the same index and picks the initially selected element. Each LateUpdate, while
 * the UI is shown, interactable and not in a dialog transition, any mapper whose assigned control
 * was pressed gets clicked, subject to acceptOnFocus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObreBex;

public class UIControllerMapper : MonoBehaviour
{
    public Button[] buttons;
    public ButtonMapper[] buttonMappers;
    public UIManBase uiManBase;
    public GameObject defaultElement;
    public bool findDefaultElement = false;
    bool inited = false;
    
    public void Setup()
    {
        uiManBase = GetComponent<UIManBase>();
        buttons = GetComponentsInChildren<Button>(true);
        // Parallel to buttons: an entry stays null where the Button has no ButtonMapper, and the
        // loops below skip those.
        buttonMappers = new ButtonMapper[buttons.Length];
        for (var i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].transition == Selectable.Transition.SpriteSwap)
            {
                // For sprite-swap buttons the image is set to the pressed sprite during setup.
                buttons[i].image.sprite = buttons[i].spriteState.pressedSprite;
            }
            var mapper = buttons[i].GetComponent<ButtonMapper>();
            if (mapper != null)
            {
                buttonMappers[i] = mapper;
                // Every mapper starts without focus.
                mapper.IsFocus = false;
            }
        }

        if (defaultElement != null || findDefaultElement)
        {
            SetDefaultElement();
        }

        inited = true;
    }

    private void SetDefaultElement()
    {
        // With findDefaultElement, only the assigned defaultElement is selected; otherwise every
        // mapper flagged defaultButton is selected in turn, so the last flagged one in child order
        // wins.
        if (findDefaultElement)
        {
            if (defaultElement != null)
            {
                EventSystem.current.SetSelectedGameObject(defaultElement);
            }
        }
        else
        {
            for (var i = 0; i < buttons.Length; i++)
            {
                var mapper = buttonMappers[i];
                if (mapper != null)
                {
                    if (mapper.defaultButton && EventSystem.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(mapper.gameObject);
                    }
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (!inited)
        {
            return;
        }
        if (uiManBase.State == UIState.SHOW && uiManBase.GroupCanvas.interactable && !SingletonBehaviour<UIMan>.Instance.IsInDialogTransition)
        {
            for (var i = 0; i < buttons.Length; i++)
            {
                var mapper = buttonMappers[i];
                if (mapper != null)
                {
                    if (GM.Controller.GetControl(mapper.button).WasPressed)
                    {
                        // A mapper with acceptOnFocus reacts to its control only while it holds
                        // focus; others react regardless of focus.
                        if (!mapper.acceptOnFocus || (mapper.acceptOnFocus && mapper.IsFocus))
                        {
                            mapper.DoClick();
                        }
                    }
                }
            }
        }
    }
}
