/*
 * Represents one row of the ranking list. It shows a name, score and node count, flashes its
 * background while marked as rank-in, and on click asks RankingManager to open the Result screen
 * for its ID. RankingManager sets the text, ID and RankIn on each draw; this component only reads
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    public class RankingNode : MonoBehaviour
    {
        private int m_ID;
        private Image m_RankingNode;
        public Text m_UserName;
        [SerializeField]
        private Image m_RankNumber;
        public NumberToString m_Score;
        public NumberToString m_Node;
        /// <summary>
        /// Backing flag for RankIn; Update reads it every frame.
        /// </summary>
        private bool m_IsRankIn;

        /// <summary>
        /// Peak alpha of the flash and also the length of each half-cycle in seconds.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float m_Flashing = 1f;

        void Start()
        {
            // The Image on this object is the flashing background; Update needs Start to have
            // cached it.
            m_RankingNode = transform.GetComponent<Image>();

            //クリックしたら、リザルト情報を呼び出す。
            GetComponent<Button>().onClick.AddListener(() =>
                {
                    // ID is read at click time: the saved index of the row this node shows now.
                    RankingManager.I.CallResult(ID);
                }
            );
        }

        // Update is called once per frame
        void Update()
        {
            //ランクインしていたら光らせる
            if (m_IsRankIn == true)
            {
                Color nowColor = m_RankingNode.color;
                // PingPong runs from 0 up to m_Flashing and back, so with the default of 1 the
                // alpha cycles every two seconds.
                float temp = Mathf.PingPong(Time.time, m_Flashing);
                m_RankingNode.color = new Color(nowColor.r, nowColor.g, nowColor.b, temp);
            }
            else
            {
                Color nowColor = m_RankingNode.color;
                // Not rank-in means a fully transparent background, with the colour kept.
                m_RankingNode.color = new Color(nowColor.r, nowColor.g, nowColor.b, 0.0f);
            }
        }

//============//

        public void UpdateParam(string name, int score, int node)
        {
            m_UserName.text = name;
            m_Score.Number = score;
            m_Node.Number = node;
        }

        /// <summary>
        /// Reads back the number last given to m_Score.
        /// </summary>
        public int Score
        {
            get
            {
                return m_Score.Number;
            }
        }

        public Sprite Ranking
        {
            get
            {
                return m_RankNumber.sprite;
            }
            set
            {
                m_RankNumber.sprite = value;
            }
        }

        /// <summary>
        /// Saved-order index of the row this node shows, set by DrawScoreRanking and
        /// DrawNodeRanking.
        /// </summary>
        public int ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }

        /// <summary>
        /// When true, Update flashes the background each frame.
        /// </summary>
        public bool RankIn
        {
            get
            {
                return m_IsRankIn;
            }
            set
            {
                m_IsRankIn = value;
            }
        }
    }

}
