/*
 * Shows a bound value as TextMeshPro text and a bound Color as the text's tint. Init fetches the
 * required text component and wires each binding field to its handler, so both handlers depend on
 * Init having run.
 */
using UnityEngine;
using TMPro;

namespace ObreBex.MVVM
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    [DisallowMultipleComponent]
    public class TextProBinder : BinderBase
    {
        protected TextMeshProUGUI text;
        public string Format;

        [HideInInspector]
        public BindingField textValue = new BindingField("Text", false);
        [HideInInspector]
        public BindingField textColor = new BindingField("Color", true);

        public override void Init(bool forceInit)
        {
            if (CheckInit(forceInit))
            {
                text = GetComponent<TextMeshProUGUI>();
                SubscribeOnChangedEvent(textValue, OnUpdateText);
                SubscribeOnChangedEvent(textColor, OnUpdateColor);
            }
        }

        public void OnUpdateText(object newText)
        {
            if (newText == null)
                return;
            // With no Format the value's ToString is shown as is; otherwise it fills the format,
            // so Format "HP: {0}" with 5 shows "HP: 5".
            if (string.IsNullOrEmpty(Format))
                text.text = newText.ToString();
            else
                text.text = string.Format(Format, newText.ToString());
        }

        public void OnUpdateColor(object newColor)
        {
            if (newColor == null)
                return;
            // A value that is not a boxed Color fails the cast, so the warning is logged and the
            // current color is kept.
            try
            {
                text.color = (Color)newColor;
            }
            catch
            {
                UnuLogger.LogWarning("Binding field is not a color!");
            }
        }

    }
}
