/*
 * Shows or hides a UI object, and on each Show sets its RectTransform anchors to either the pair
 * captured in Awake or one of the serialized alternative pairs.
 */
using UnityEngine;

namespace oblera
{
    public class FilterControl : MonoBehaviour
    {
        private RectTransform m_RectTransform;
        private Anchors m_DefaultSize;
        [SerializeField] private Anchors[] m_ChangeSize;

        private void Awake()
        {
            m_RectTransform = transform as RectTransform;
            m_DefaultSize.Min = m_RectTransform.anchorMin;
            m_DefaultSize.Max = m_RectTransform.anchorMax;
        }

        public void Show(int index = -1)
        {
            gameObject.SetActive(true);
            Anchors anchors;
            // Index -1 restores the Awake-time anchors; any other value selects from m_ChangeSize
            // and must be within its bounds.
            anchors = index == -1 ? m_DefaultSize : m_ChangeSize[index];
            m_RectTransform.anchorMin = anchors.Min;
            m_RectTransform.anchorMax = anchors.Max;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        [System.Serializable]
        public struct Anchors
        {
            public Vector2 Min;
            public Vector2 Max;
        }
    }
}
