/*
 * Reveals this object's children in index order, one every m_DispRate seconds, and restarts from
 * the first child whenever the object is enabled. With five children and the default 0.1 seconds,
 * the last child appears after about half a second.
 */
using UnityEngine;

namespace oblera
{
    public class LevelGuide_DispTimer : MonoBehaviour
    {

        [Header("文字が出現する間隔"), SerializeField]
        private float m_DispRate = 0.1f;

        private GameObject[] m_Children;

        private float m_Timer;
        private int m_ActiveCount;

        // Use this for initialization
        void Start()
        {
            Init();

            // The children are cached once in Start; the stop check in Update still reads
            // transform.childCount.
            m_Children = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                m_Children[i] = transform.GetChild(i).gameObject;
            }
        }

        // Update is called once per frame
        void Update()
        {

            //全て出現していたら処理しない
            if (m_ActiveCount >= transform.childCount)
            {
                return;
            }

            m_Timer += Time.deltaTime;

            if (m_Timer >= m_DispRate)
            {
                m_Children[m_ActiveCount].SetActive(true);
                // Resetting to zero instead of subtracting drops any leftover time, and at most
                // one child appears per frame.
                m_Timer = 0.0f;
                m_ActiveCount++;
            }

        }

        private void Init()
        {
            m_Timer = 0f;
            // Only the counters are reset; children already shown stay active until something else
            // hides them.
            m_ActiveCount = 0;

        }

        public void OnEnable()
        {
            Init();
        }
    }
}
