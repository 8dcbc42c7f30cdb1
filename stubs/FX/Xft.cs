// Stand-in for Xft's weapon trail (XftWeapon.XWeaponTrail): keeps whether the trail is showing; a smooth
// stop ends it after the fade time. Nothing is drawn. Members the game calls only.
using UnityEngine;

namespace XftWeapon
{
    public class XWeaponTrail : MonoBehaviour
    {
        float m_FadeLeft = -1f;

        public bool IsActive { get; private set; }

        public void Activate() { IsActive = true; m_FadeLeft = -1f; }
        public void Deactivate() { IsActive = false; m_FadeLeft = -1f; }
        public void StopSmoothly(float fadeTime)
        {
            if (!IsActive) return;
            m_FadeLeft = fadeTime;
            if (fadeTime <= 0f) Deactivate();
        }

        void Update()
        {
            if (m_FadeLeft < 0f) return;
            m_FadeLeft -= Time.deltaTime;
            if (m_FadeLeft <= 0f) Deactivate();
        }
    }
}
