// Stand-in for UnityEngine.UI's LayoutElement: it holds the layout sizes that are set; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        public float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
    }
}
