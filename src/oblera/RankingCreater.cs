/*
 * Builds a vertical ranking list in Awake: one prefab node per sprite in m_RankingSprite, stacked
 * downward m_HeightSpace apart, each given its sprite and its index as ID. The getters read the
 * nodes back as child RankingNode components.
 */
using UnityEngine;

namespace oblera
{
    public class RankingCreater : MonoBehaviour
    {
        [Header("ランキングの要素プレハブ")]
        [SerializeField]
        private GameObject m_RankingNodePrefab;

        [SerializeField]
        private Sprite[] m_RankingSprite;

        private RectTransform m_RectTransform;

        [SerializeField]
        [Header("ノードの間隔")]
        private float m_HeightSpace = 70.0f;

        void Awake()
        {
            m_RectTransform = this.transform as RectTransform;
            Vector2 size = m_RectTransform.sizeDelta;
            // The height becomes spacing times count. For example, 5 sprites at 70 give 350 units,
            // matching nodes at y 0, -70, -140, -210 and -280.
            m_RectTransform.sizeDelta = new Vector2(size.x, m_HeightSpace * m_RankingSprite.Length);

            Vector3 pos = Vector3.zero;
            for (int i = 0; i < m_RankingSprite.Length; i++)
            {
                GameObject obj = Instantiate(m_RankingNodePrefab) as GameObject;
                obj.transform.SetParent(this.transform);
                // SetParent keeps the world transform, so local position, rotation and scale are
                // reset after it.
                obj.transform.localPosition = pos;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;

                obj.GetComponent<RankingNode>().Ranking = m_RankingSprite[i];
                obj.GetComponent<RankingNode>().ID = i;

                pos.y -= m_HeightSpace;
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// ランキングノードたちを返す
        /// </summary>
        /// <returns></returns>
        public RankingNode[] GetRankingNodes()
        {
            // The array is sized from all children, so any child without a RankingNode leaves a
            // null entry.
            RankingNode[] node = new RankingNode[this.transform.childCount];

            // 各ノードを取得して返す
            for (int i = 0; i < this.transform.childCount; i++)
            {
                node[i] = this.transform.GetChild(i).GetComponent<RankingNode>();
            }

            return node;
        }

        public RankingNode GetRankingNode(int index)
        {
            return this.transform.GetChild(index).GetComponent<RankingNode>();
        }
    }
}
