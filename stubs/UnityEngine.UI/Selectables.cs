// Stand-in for UnityEngine.UI's controls (Selectable, Button, Toggle, ToggleGroup, Scrollbar, ScrollRect,
// InputField) with Navigation and SpriteState: values, selection and events are real
// (a click or submit invokes onClick, isOn and value changes invoke onValueChanged); visual
// transitions are not drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Navigation holds no settings in this stub, unlike Unity's, which has a mode and explicit
    /// neighbours for each direction.
    /// </summary>
    [Serializable]
    public struct Navigation
    {
    }

    [Serializable]
    public struct SpriteState
    {
        /// <summary>
        /// The stub holds only the pressed sprite, unlike Unity's SpriteState, which also has
        /// highlighted, selected and disabled sprites.
        /// </summary>
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        protected bool isPointerInside { get; set; }
        protected bool isPointerDown { get; set; }
        protected bool hasSelection { get; set; }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        // As when the component is added in the editor, a missing target graphic is the Graphic on this object.
        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null && gameObject != null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }

        protected override void OnDisable()
        {
            isPointerInside = isPointerDown = hasSelection = false;
            base.OnDisable();
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
                if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
            }
        }

        void Set(bool value, bool send)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, send);
                }
            }
            if (send) onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this, false); }
        }
        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            base.OnDisable();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
        /// <summary>
        /// The stub does not check that the toggle belongs to this group, unlike Unity, which
        /// throws an ArgumentException when it does not.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in m_Toggles.ToArray())
                if (t != toggle && t != null)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
        public bool AnyTogglesOn() { return m_Toggles.Any(t => t != null && t.isOn); }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return v;
            }
            set { Set(value, true); }
        }
        public void SetValueWithoutNotify(float input) { Set(input, false); }

        void Set(float input, bool send)
        {
            float before = value;
            m_Value = Mathf.Clamp01(input);
            if (send && before != value) m_OnValueChanged.Invoke(value);
        }
    }

    // Scrolling is the content's anchored offset inside the viewport: 0 at the top left, growing by
    // the content's hidden size; normalized positions are that offset over the hidden size.
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }

        RectTransform View { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }
        float Hidden(int axis) { return m_Content == null ? 0f : m_Content.rect.size[axis] - View.rect.size[axis]; }

        public float horizontalNormalizedPosition
        {
            get { float h = Hidden(0); return h <= 0f ? 0f : Mathf.Clamp01(-m_Content.anchoredPosition.x / h); }
            set
            {
                float h = Hidden(0);
                if (h <= 0f) return;
                m_Content.anchoredPosition = new Vector2(-Mathf.Clamp01(value) * h, m_Content.anchoredPosition.y);
                Changed();
            }
        }
        public float verticalNormalizedPosition
        {
            // When the content fits inside the view, the stub gives a fixed 0 across and 1 down,
            // whatever the offset. Unity instead gives 0 or 1 depending on which side of the
            // content sticks out.
            get { float h = Hidden(1); return h <= 0f ? 1f : Mathf.Clamp01(1f - m_Content.anchoredPosition.y / h); }
            set
            {
                float h = Hidden(1);
                if (h <= 0f) return;
                m_Content.anchoredPosition = new Vector2(m_Content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * h);
                Changed();
            }
        }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }

        /// <summary>
        /// The stub updates the scrollbars and raises onValueChanged at once, from inside the
        /// setter. Unity does this in the ScrollRect's LateUpdate, once the content has moved.
        /// Setting normalizedPosition here can therefore raise the event twice, once for each axis.
        /// </summary>
        void Changed()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }

    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        public string text { get { return m_Text; } set { SetText(value, true); } }

        /// <summary>
        /// The stub only turns null into an empty string and cuts the text to the character limit,
        /// where Unity's InputField also drops characters that its content type or line type
        /// rejects.
        /// </summary>
        void SetText(string value, bool send)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (send) m_OnValueChanged.Invoke(value);
        }
    }
}
