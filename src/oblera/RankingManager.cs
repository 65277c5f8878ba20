/*
 * Keeps the saved high-score table in PlayerPrefs and draws it into the ranking UI. Row i is
 * stored under the PrefKeys ranking keys with i appended, and the row count is the number of nodes
 * m_Content holds. UpdateParam merges an optional new result into the saved rows, sorts them by
 * score, drops the lowest, writes them back and returns a new-record mask. DrawScoreRanking and
 * DrawNodeRanking load the rows, sort a view by score or node count, and give each node its row's
 * saved index so CallResult can reopen that row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    public class RankingManager : Singleton<RankingManager>
    {
        [Header("ランキングの要素を入れる場所"), SerializeField]
        private RankingCreater m_Content;

        [Header("ランキングスクロール用"), SerializeField]
        private ScrollRect m_ScrollRect;


        /// <summary>
        /// Copy of the last submitted result; the draw methods use it to find the row to highlight.
        /// </summary>
        ScoreParam m_OldParam = new ScoreParam();
        /// <summary>
        /// Mask from the latest UpdateParam; a call without a result resets it to zero.
        /// </summary>
        private int m_NewRecord;

        //=======
        // 更新処理
        //=======
        void Update()
        {
            // Scroll inertia is on only while the Ranking scene is current.
            if (SceneManager.NowScene == SceneManager.eSceneName.Ranking)
            {
                m_ScrollRect.inertia = true;
            }
            else
            {
                m_ScrollRect.inertia = false;
            }
        }

        public int UpdateParam(ScoreParam param = null)
        {
            if (param != null)
            {
                // The fields are copied one by one into this manager's own object.
                m_OldParam.Node = param.Node;
                m_OldParam.Score = param.Score;
                m_OldParam.AverageTime = param.AverageTime;
                m_OldParam.Accuracy = param.Accuracy;
                m_OldParam.MissTap = param.MissTap;
            }

            // Without a result, the call just reloads, re-sorts, saves and redraws the stored
            // rows.
            m_NewRecord = 0;
            int CallResultParam = 0;

            //ランキングの元データ
            List<RankingParam> players = new List<RankingParam>();

            // ランキング入りしていたらセーブする
            if (param != null)
            {
                //情報を代入
                players.Add(new RankingParam(PlayerPrefs.GetString(PrefKeys.PlayerName), param.Score, param.Node, param.AverageTime, param.Accuracy)
                );
            }

            //データを読み込む
            for (int i = 0; i < m_Content.GetRankingNodes().Length; i++)
            {
                //情報を代入
                players.Add(new RankingParam(PlayerPrefs.GetString(PrefKeys.RankingName + i),
                                             PlayerPrefs.GetInt(PrefKeys.RankingScore + i),
                                             PlayerPrefs.GetInt(PrefKeys.RankingNode + i),
                                             PlayerPrefs.GetFloat(PrefKeys.RankingAverage + i),
                                             PlayerPrefs.GetFloat(PrefKeys.RankingAccuracy + i)));
            }

            // バブルソート   
            // Listを左端から見ていき要素数-1 回比較を繰り返す
            //比較してリストの後ろの方が大きければ入れ替え
               
            for (int i = 0; i < players.Count - 1; i++)
            {
                // Swapping only on strictly greater keeps equal scores in their earlier order, so
                // the new result ranks above a stored row with the same score.
                for (int j = players.Count - 1; j > i; j--)
                {
                    if (players[j].Score > players[j - 1].Score)
                    {
                        RankingParam temp = players[j];
                        players[j] = players[j - 1];
                        players[j - 1] = temp;
                    }
                }
            }

            // ランクインしていればフラグ立てる
            if (param != null)
            {
                //最下位を除外
                players.RemoveAt(players.Count - 1);

                // The extra row was dropped above, so this compares with the last kept row. With
                // five slots scored 100, 80, 60, 40, 20, a new 50 ends fifth, 20 is dropped, and
                // 50 >= 40 sets the Score bit.
                if (param.Score >= players[players.Count - 1].Score)
                {
                    CallResultParam |= (int)eNewRecordMask.Score;
                }

                // Compares with the node count of the lowest-scoring kept row, since the list is
                // in score order here.
                if (param.Node >= players[players.Count - 1].Node)
                {
                    CallResultParam |= (int)eNewRecordMask.Node;
                }

                m_NewRecord = CallResultParam;
            }


            for (int i = 0; i < m_Content.GetRankingNodes().Length; i++)
            {
                //情報を代入
                if (players[i].Name == "")
                {
                    // Empty names are replaced with "GeneGene" both on screen and in the saved
                    // data.
                    players[i].Name = "GeneGene";
                }

                m_Content.GetRankingNode(i).UpdateParam(players[i].Name, players[i].Score, players[i].Node);

                //情報を代入
                PlayerPrefs.SetString(PrefKeys.RankingName + i, players[i].Name);
                // Rows are written back in score order, so saved index 0 holds the top score after
                // this call.
                PlayerPrefs.SetInt(PrefKeys.RankingScore + i, players[i].Score);
                PlayerPrefs.SetInt(PrefKeys.RankingNode + i, players[i].Node);
                PlayerPrefs.SetFloat(PrefKeys.RankingAverage + i, players[i].Average);
                PlayerPrefs.SetFloat(PrefKeys.RankingAccuracy + i, players[i].Accuracy);
            }

            // Zero when no result was given or none of its values qualified.
            return CallResultParam;
        }

        public List<RankingParam> LoadParam()
        {
            Debug.Log("ranking");
            // Rows come back in saved order, the order CallResult indexes into.
            List<RankingParam> players = new List<RankingParam>();

            //データを読み込む
            for (int i = 0; i < m_Content.GetRankingNodes().Length; i++)
            {
                //情報を代入
                players.Add(new RankingParam(PlayerPrefs.GetString(PrefKeys.RankingName + i),
                                             PlayerPrefs.GetInt(PrefKeys.RankingScore + i),
                                             PlayerPrefs.GetInt(PrefKeys.RankingNode + i),
                                             PlayerPrefs.GetFloat(PrefKeys.RankingAverage + i),
                                             PlayerPrefs.GetFloat(PrefKeys.RankingAccuracy + i)));
            }
            return players;
        }

        /// <summary>
        /// Opens the result screen for a saved row; index is the row's position in saved order,
        /// which each draw gives the row it shows.
        /// </summary>
        public void CallResult(int index)
        {
            SceneManager.I.NextScene("Result");
            MenuManager.I.Change("Result");

            List<RankingParam> param = LoadParam();
            ScoreParam result = new ScoreParam();
            result.Score = param[index].Score;
            result.Node = param[index].Node;
            result.AverageTime = param[index].Average;
            result.Accuracy = param[index].Accuracy;

            // Passing 0 shows the stored row without new-record badges.
            ResultManager.I.UpdateParam(result, 0);
        }

//=========//
//スコア用    //
//=========//

        public submit.TwitterButton m_twitterButton;
        public void DrawScoreRanking()
        {
            //データを読める形に
            List<RankingParam> param = LoadParam();
            // Copy of the list in saved order. IndexOf below matches by reference because
            // RankingParam does not override Equals, so rows with equal values still get distinct
            // indices.
            List<RankingParam> saved = new List<RankingParam>(param);
            if (m_twitterButton != null)
            {
                // While the TwitterButton flag is set, nothing is redrawn, and nodes keep their
                // previous values and IDs.
                if (m_twitterButton.m_IsReleased == true)
                {
                    return;
                }
            }

            // バブルソート   
            // Listを左端から見ていき要素数-1 回比較を繰り返す
            //比較してリストの後ろの方が大きければ入れ替え
               
            for (int i = 0; i < param.Count - 1; i++)
            {
                for (int j = param.Count - 1; j > i; j--)
                {
                    if (param[j].Score > param[j - 1].Score)
                    {
                        RankingParam temp = param[j];
                        param[j] = param[j - 1];
                        param[j - 1] = temp;
                    }
                }
            }

            string tempStr = "";
            for (int i = 0; i < m_Content.GetRankingNodes().Length; i++)
            {
                tempStr = param[i].Name;
                if (tempStr == "")
                {
                    tempStr = "GeneGene";
                }

                m_Content.GetRankingNode(i).UpdateParam(tempStr, param[i].Score, param[i].Node);
                // Stores where this row sits in the saved list, for the node's click handler.
                m_Content.GetRankingNode(i).ID = saved.IndexOf(param[i]);
            }

            //しっくりくる場所に光らせる
            if ((m_NewRecord & (int)eNewRecordMask.Score) == (int)eNewRecordMask.Score)
            {
                // check limits the highlight to the first row matching both the score and the node
                // count of the last submission.
                bool check = false;
                for (int i = 0; i < param.Count; i++)
                {
                    if (param[i].Score == m_OldParam.Score
                        && param[i].Node == m_OldParam.Node
                        && check == false)
                    {
                        m_Content.GetRankingNode(i).RankIn = true;
                        check = true;

                    }
                    else
                    {
                        m_Content.GetRankingNode(i).RankIn = false;
                    }
                }
            }
            else
            {
                // Without the Score bit, every row's highlight is cleared.
                for (int i = 0; i < param.Count; i++)
                {
                    m_Content.GetRankingNode(i).RankIn = false;
                }
            }
        }

//=========//
//ノード用    //
//=========//

        public void DrawNodeRanking()
        {
            //データを読める形に
            List<RankingParam> param = LoadParam();
            // Saved-order copy used for node IDs, as in DrawScoreRanking.
            List<RankingParam> saved = new List<RankingParam>(param);

            // バブルソート   
            // Listを左端から見ていき要素数-1 回比較を繰り返す
            //比較してリストの後ろの方が大きければ入れ替え
               
            for (int i = 0; i < param.Count - 1; i++)
            {
                for (int j = param.Count - 1; j > i; j--)
                {
                    // Descending by node count; only the view is reordered, saved rows stay in
                    // score order and each row keeps its saved index.
                    if (param[j].Node > param[j - 1].Node)
                    {
                        RankingParam temp = param[j];
                        param[j] = param[j - 1];
                        param[j - 1] = temp;
                    }
                }
            }

            string tempStr = "";

            for (int i = 0; i < m_Content.GetRankingNodes().Length; i++)
            {
                //情報を代入
                tempStr = param[i].Name;
                if (tempStr == "")
                {
                    tempStr = "GeneGene";
                }

                m_Content.GetRankingNode(i).UpdateParam(tempStr, param[i].Score, param[i].Node);
                m_Content.GetRankingNode(i).ID = saved.IndexOf(param[i]);
            }

            //しっくりくる場所に光らせる
            if ((m_NewRecord & (int)eNewRecordMask.Score) == (int)eNewRecordMask.Score)
            {
                // The highlight still depends on the Score bit and on matching both values, so it
                // follows the submitted row to its node-sorted position.
                bool check = false;
                for (int i = 0; i < param.Count; i++)
                {
                    if (param[i].Score == m_OldParam.Score
                        && param[i].Node == m_OldParam.Node
                        && check == false)
                    {
                        m_Content.GetRankingNode(i).RankIn = true;
                        check = true;

                    }
                    else
                    {
                        m_Content.GetRankingNode(i).RankIn = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < param.Count; i++)
                {
                    m_Content.GetRankingNode(i).RankIn = false;
                }
            }

        }

    };
}
