/*
 * Queues ranking telop requests and shows them, using this object's children as a pool. AddTelop
 * appends an entry and PlayTelop starts playback. Each Update then activates the first inactive
 * child and drops the oldest entry, at most one per frame, and playback stops once the queue is
 * empty. Init runs from Start and from ClearTelop: it calls TelopOut on every active child and
 * empties the queue, so entries added between Awake and Start are discarded.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
    /// <summary>
    /// ランキング専用のテロップ管理クラス
    /// </summary>
    public class RankingTelopManager : Singleton<RankingTelopManager>
    {
        // データの構造体
        private struct TelopData
        {
            public int Number;
        }

        private List<TelopData> m_Data;
        private bool m_isPlay;

        void Awake()
        {
            // シーン上に、RankingTelopManagerがあるかどうか
            if (this != I)
            {
                Debug.Log("RankingTelopManager.cs Awake() : RankingTelopManager is already instantiated.");
                Destroy(this.gameObject);
                return;
            }

            // 初期化
            m_Data = new List<TelopData>();
        }

        void Start()
        {
            Init();
        }

        void Update()
        {
            if (m_isPlay == true && m_Data.Count > 0)
            {
                // 待機中がいるか調べる
                int index = SearchPool();
                // With no inactive child, the entry stays queued and is retried on the next frame.
                if (index >= 0)
                {
                    var child = transform.GetChild(index).transform;
                    child.gameObject.SetActive(true);
                    m_Data.RemoveAt(0);     // データ削除
                }
            }

            // This also clears the flag when PlayTelop was called with nothing queued.
            if (m_Data.Count == 0)
            {
                m_isPlay = false;
            }
        }

        /// <summary>
        /// テロップの初期化処理
        /// </summary>
        private void Init()
        {
            // テロップを出していたら、強制的に終了する
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).transform.gameObject.activeInHierarchy == true)
                {
                    // Only children active in the hierarchy are told to leave; inactive ones are
                    // already free pool slots.
                    transform.GetChild(i).GetComponent<TelopControl>().TelopOut();
                }
            }

            // 再生中フラグをオフ
            m_isPlay = false;

            // データを空にする
            m_Data.Clear();
        }

        /// <summary>
        /// テロップの追加
        /// </summary>
        /// <param name="Num"></param>
        public void AddTelop(int Num)
        {
            // 情報を作成
            TelopData temp = new TelopData();
            temp.Number = Num;

            // 情報を追加
            m_Data.Add(temp);

        }

        /// <summary>
        /// クリア処理
        /// </summary>
        public void ClearTelop()
        {
            Init();
        }

        /// <summary>
        /// テロップの再生開始
        /// </summary>
        public void PlayTelop()
        {
            m_isPlay = true;
        }

        /// <summary>
        /// 待機中のオブジェクトを検索
        /// </summary>
        /// <returns></returns>
        private int SearchPool()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).transform.gameObject.activeInHierarchy == false)
                {
                    return i;
                }
            }

            // -1 means every child is currently active.
            return -1;
        }
    }
}
