/*
 * Drives a TilingProgressBar from two bound fields. A new value is parsed, stored as the target
 * and animated with a DOTween tween, while Update also steps CurrentValue toward that target every
 * frame. The width field rescales the bar's maximum width and resizes the background and
 * foreground rects. Init must run before either handler, since it fetches the bar component.
 */
using UnityEngine;
using DG.Tweening;

namespace ObreBex.MVVM
{
    [RequireComponent(typeof(TilingProgressBar))]
    [DisallowMultipleComponent]
    public class TilingProgressBarBinder : BinderBase
    {
        protected TilingProgressBar value;

        [HideInInspector]
        public BindingField Value = new BindingField("float", false);
        [HideInInspector]
        public BindingField BGWidth = new BindingField("BGWidth", true);

        /// <summary>
        /// Last value received, shared with Update, which compares CurrentValue against it each
        /// frame.
        /// </summary>
        private float target;

        public float changeSpeed = 0.01f;

        public override void Init(bool forceInit)
        {
            if (CheckInit(forceInit))
            {
                value = GetComponent<TilingProgressBar>();
                SubscribeOnChangedEvent(Value, OnUpdateValue);
                SubscribeOnChangedEvent(BGWidth, OnUpdateBGWidth);
            }
        }

        public void OnUpdateValue(object val)
        {
            if (val == null)
                return;
            // Parsing goes through the value's string form, so any numeric type is accepted, while
            // text that is not a number throws.
            float num = float.Parse(val.ToString());
            target = num;
            // Duration grows with distance: changeSpeed 0.01, current 0.8 and new 0.3 give 0.01 ×
            // 0.5 × 100 = 0.5 seconds.
            DOTween.To(()=>  value.CurrentValue , v => value.UpdateValue(v), num , changeSpeed * (value.CurrentValue - num) * 100f).SetUpdate(UpdateType.Normal);
        }

        private void Update()
        {
            if (value.CurrentValue < target)
            {
                value.CurrentValue = value.CurrentValue + Time.deltaTime * changeSpeed;
            }
            else if (value.CurrentValue > target)
            {
                value.CurrentValue = value.CurrentValue - Time.deltaTime * changeSpeed;
            }
        }

        public void OnUpdateBGWidth(object val)
        {
            if (val == null)
                return;
            float num = float.Parse(val.ToString());
            // Width is a fraction of the default: 0.5 × 400 gives 200, the background gets 200
            // plus spaceBg, and both rects keep their heights.
            value.MaxWidth = num * value.MaxWidthDefault;
            value.background.sizeDelta = new Vector2(value.MaxWidth + value.spaceBg, value.background.sizeDelta.y);
            value.foreground.sizeDelta = new Vector2(value.MaxWidth, value.foreground.sizeDelta.y);
        }

        void UpdateValue(float val)
        {
            value.UpdateValue(val);
        }
    }
}
