/*
 * Counts a displayed score up or down to a new value over m_AnimationTime seconds. NewScore
 * records the previous target, the new target and their difference, then restarts m_Timer. Because
 * m_Timer is created in Start, NewScore needs Start to have run. Update then writes an eased value
 * into m_ScoreDraw each frame, and writes the exact target once the timer reports completion.
 */
using UnityEngine;

namespace oblera
{
    public class ScoreAnimation : MonoBehaviour
    {
        #region フィールド変数
        [SerializeField]
        private AnimationCurve m_AnimationCurve;

        [Header("スコア表示用オブジェクト")]
        [SerializeField]
        private NumberToString m_ScoreDraw;

        /// <summary>
        /// 合計スコア
        /// </summary>
        private int m_Score = 0;

        /// <summary>
        /// 前のスコア
        /// </summary>
        private int m_ScoreOld = 0;

        /// <summary>
        /// 現在のスコア
        /// </summary>
        private int m_ScoreNow = 0;

        /// <summary>
        /// アニメーションをしているか
        /// </summary>
        private bool m_IsAnimation;

        [SerializeField]
        [Range(0.1f, 5)]
        private float m_AnimationTime = 1.0f;

        // タイマー
        private GameTimer m_Timer;

        #endregion

        #region 
        void Start()
        {
            // 時間の作成
            m_Timer = new GameTimer(m_AnimationTime);
        }

        void Update()
        {
            if (m_IsAnimation)
            {
                Animation();
            }
        }

        /// <summary>
        /// アニメーション
        /// </summary>
        private void Animation()
        {
            if (m_Timer.update())
            {
                m_IsAnimation = false;
                // The final frame writes the exact target, so any rounding from Ceil in earlier
                // frames cannot remain on screen.
                if (m_ScoreDraw.Number != m_ScoreNow)
                {
                    m_ScoreDraw.Number = m_ScoreNow;
                }
            }
            else
            {
                // 前回の数 + 差分 × カーブの値
                float temp = m_ScoreOld + m_Score * m_AnimationCurve.Evaluate(m_Timer.getTimeRate());
                // Example: old 100, new 250 and a curve value of 0.5 give 175. Ceil rounds
                // fractions up, so 174.2 shows as 175.
                m_ScoreDraw.Number = (int)Mathf.Ceil(temp);
            }
        }

        public void NewScore(int score)
        {
            m_IsAnimation = true;
            m_Timer.reset();
            // The new animation eases from the previous target rather than from the number
            // currently shown.
            m_ScoreOld = m_ScoreNow;
            m_ScoreNow = score;
            m_Score = m_ScoreNow - m_ScoreOld;
        }

        public void Reset()
        {
            // m_IsAnimation is left as it is here, so a running animation keeps writing into
            // m_ScoreDraw after this.
            m_Score = m_ScoreOld = m_ScoreNow = 0;
            m_ScoreDraw.Number = 0;
        }
        #endregion
    }
}
