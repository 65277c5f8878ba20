/*
 * Fills the Result screen from a ScoreParam and derives its grade labels. UpdateParam clears the
 * number displays, shows each new-record badge from its bit in the mask, and writes node, score,
 * average time and accuracy. It then picks a score grade and an average-time grade from the two
 * threshold lists set in the Inspector. sub_GetResultEvaluation and sub_GetResultScore turn the
 * stored grade and score into text. RankingBack returns to Ranking when that was the previous
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    public class ResultManager : Singleton<ResultManager>
    {


        /// <summary>
        /// Score grade whose sprite is shown once the score reaches score; the list is scanned from
        /// the end, so higher grades belong at higher indices.
        /// </summary>
        [Serializable]
        public struct EvaluationParam
        {
            public Sprite sprite;
            public int score;
        }

        /// <summary>
        /// Average-time grade whose sprite is shown when the average is at or below time.
        /// </summary>
        [Serializable]
        public struct AvaEvalutionParam
        {
            public Sprite sprite;
            public float time;
        }

        [SerializeField]
        private NumberToString m_Node;
        [SerializeField]
        private NumberToString m_Score;
        [SerializeField]
        private TimeToString m_Average;
        [SerializeField]
        private RateToString m_Best;
        [SerializeField]
        private GameObject m_NewRecordNode;
        [SerializeField]
        private GameObject m_NewRecordScore;
        [SerializeField]
        private Image m_Evaluation;
        [SerializeField]
        private Image sub_AvaEvaluation;
        [SerializeField]
        private AvaEvalutionParam[] sub_AvaEvaluationList;
        [SerializeField]
        private EvaluationParam[] m_EvaluationList;

        #region 自分用開放パブリック
        /// <summary>
        /// True when either the Score bit or the Node bit was set in the last UpdateParam.
        /// </summary>
        public bool sub_IsNewRecord = false;
        #endregion

        #region 自分用非開放プライベート
        /// <summary>
        /// Index of the chosen score grade, read by sub_GetResultEvaluation; -1 until the first
        /// UpdateParam.
        /// </summary>
        private int sub_Evaluation = -1;
        #endregion

        void Start()
        {

        }

        public void UpdateParam(ScoreParam param, int newRecord = 0)
        {
            m_Node.Number = 0;
            m_Score.Number = 0;
            m_Average.Reset();
            m_Best.Reset();

            if ((newRecord & (int)eNewRecordMask.Score) == (int)eNewRecordMask.Score)
            {
                m_NewRecordScore.SetActive(true);
                sub_IsNewRecord = true;
            }
            else
            {
                m_NewRecordScore.SetActive(false);
                sub_IsNewRecord = false;
            }

            if ((newRecord & (int)eNewRecordMask.Node) == (int)eNewRecordMask.Node)
            {
                m_NewRecordNode.SetActive(true);
                // Either bit sets the flag, so a record in node count alone still counts.
                sub_IsNewRecord = true;
            }
            else
            {
                m_NewRecordNode.SetActive(false);
            }



            m_Node.Number = param.Node;
            m_Score.Number = param.Score;
            // Both -1 and 0 mean there is no valid average, shown as an error state.
            if (param.AverageTime == -1 || param.AverageTime == 0)
            {
                m_Average.Error = true;
            }
            else
            {
                m_Average.Time = param.AverageTime;
            }

            m_Best.Rate = param.Accuracy;

            //一番いい評価に切り替える
            for (int i = m_EvaluationList.Length - 1; i > 0; i--)
            {
                // With thresholds 0, 1000, 3000, 6000, 10000 and a score of 4500, 10000 and 6000
                // fail and 3000 passes, giving grade 2. Index 0 is never tested; it is the
                // fallback.
                if (m_EvaluationList[i].score <= param.Score)
                {
                    sub_Evaluation = i;
                    break;
                }
                // If the list has a single entry, the loop never runs and sub_Evaluation keeps its
                // previous value.
                sub_Evaluation = 0;
            }

            // Same search as above, repeated to pick the sprite.
            m_Evaluation.sprite = m_EvaluationList[0].sprite;
            for (int i = m_EvaluationList.Length - 1; i > 0; i--)
            {
                if (m_EvaluationList[i].score <= param.Score)
                {
                    m_Evaluation.sprite = m_EvaluationList[i].sprite;
                    break;
                }
            }

            sub_AvaEvaluation.sprite = sub_AvaEvaluationList[0].sprite;
            for (int i = sub_AvaEvaluationList.Length - 1; i >= 0; i--)
            {
                // A non-positive average ends the method, leaving sprite 0 of the time list.
                if (param.AverageTime <= 0)
                {
                    return;
                }

                // The first entry from the end whose limit covers the average wins: limits 3.0,
                // 2.0, 1.0 with an average of 1.5 select index 1.
                if (sub_AvaEvaluationList[i].time >= param.AverageTime)
                {
                    sub_AvaEvaluation.sprite = sub_AvaEvaluationList[i].sprite;
                    break;
                }
            }
        }

        public void RankingBack()
        {
            // Returns only when the previous scene was Ranking; otherwise the call does nothing.
            if (SceneManager.OldScene != SceneManager.eSceneName.Ranking)
            {
                return;
            }

            //文字列取得
            string sName = SceneManager.eSceneName.Ranking.ToString();

            //元のシーンへ
            SceneManager.I.NextScene(sName);
            // The scene name doubles as the menu argument.
            MenuManager.I.Change(sName);

        }

        public string sub_GetResultEvaluation()
        {
            string str = "NONE";
            // Grades 0 to 4 map to labels; any other value, including the initial -1, gives
            // "NONE".
            switch (sub_Evaluation)
            {
                case 0: str = "DUDE"; break;
                case 1: str = "COMMON"; break;
                case 2: str = "BETTER"; break;
                case 3: str = "AMAZING"; break;
                case 4: str = "STYLISH"; break;
                default: break;
            }
            return str;

        }

        public string sub_GetResultScore()
        {
            // Group separators with no decimals: 12345 becomes "12,345" under a culture that uses
            // commas.
            string scoreStr = string.Format("{0:#,0}", m_Score.Number);
            return scoreStr;
        }
    }
}
