/*
 * Tracks achievement progress as one float per achievement, where 1.0 means unlocked and lower
 * values are partial progress, and persists each value in PlayerPrefs under PrefKeys.Achievement
 * followed by its index. Game code calls the per-achievement check methods. Each one returns at
 * once if its value is already 1.0; otherwise it tests its threshold, and on success writes 1.0,
 * calls Save with that index and then UnLock. Save with an index queues unlocked indices in the
 * scroll controller's release list, while UnLock raises the NEW flag and adds a telop. The
 * tap-count checks chain from the lowest threshold to the highest, and Change reloads the saved
 * values into the nodes and clears the NEW flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
	public class AchievementManager : Singleton<AchievementManager>
	{
		/// <summary>
		/// Each value's number is both the index into m_AchiveList and the suffix of its
		/// PlayerPrefs key, so reordering or inserting members would pair saved progress with
		/// different achievements.
		/// </summary>
		public enum eAchiveList					// 実績リスト
		{
			Encounter = 0,						// ①初めて起動した
			Sensory_Moter,						// ②ノードを累計〇回タップした
		    Pavlovs_Dogs,						// ③ノードを累計Num回タップした
			Trigger_Happy,						// ④ノードを累計Num回タップした
			Check_In,							// ⑤名前を変更した
			Black_In_Black,						// ⑥黒に到達する
			Evolution,							// ⑦スコアがNumを超えた
			Never_Give_Up,						// ⑧1プレイでNum回ミスタップした
			Pinpoint,							// ⑨ラインタイム±0.00secを達成した
		    Perfectionism,						// ⑩平均0.30秒以下で30個以上タップした
			Hawk_Eye,							// ⑪50ノード以上で精度100%を達成した
			Gene_Generator,						// ⑫Mutation Modeで99個以上を達成した
		}

        /// <summary>
        /// Filled in Change from the integer stored under PrefKeys.NodePattern by a plain cast,
        /// with no check that it names a defined member.
        /// </summary>
        eAchiveList m_SelectNode;			    // 選択中のノード

        [SerializeField]
        private SummaryChanger m_Summarys = null;// 称号表示
        [SerializeField]
        private ScrollController m_Nodes = null; // ノード

        /// <summary>
        /// Set by UnLock, cleared by Change, and copied to the NEW icon every frame by Update.
        /// </summary>
        bool m_IsUnLock = false;					// 何か解除されたか
        [Header("「NEW」アイコン")]
        [SerializeField]
        private GameObject m_NewIcon = null;

		// Twitter用
		public submit.TwitterButton m_twitterButton = null;		// ボタンオブジェクト

        /// <summary>
        /// Holds one entry per achievement, indexed by eAchiveList. Load only overwrites existing
        /// entries and never grows the list, so its length comes from the serialized data and must
        /// cover every enum value and every node returned by GetAchievements, or indexing throws.
        /// </summary>
        [Range(0.0f, 1.0f)]
        [SerializeField]
        List<float> m_AchiveList = new List<float>();

		/// <summary>
		/// Each threshold below is compared with &gt;= against the value passed in, so with
		/// SensoryMoterNum at 100 the hundredth tap unlocks.
		/// </summary>
		[SerializeField]
		[Header("②ノードを累計○○回タップした")]
		int SensoryMoterNum = 100;
		[SerializeField]
		[Header("③ノードを累計○○回タップした")]
		int PavlovsDogsNum = 1000;
		[SerializeField]
		[Header("④ノードを累計○○回タップした")]
		int TriggerHappyNum = 5000;
		[SerializeField]
		[Header("⑦スコアが○○を超えた")]
		int EvolutionValue = 100000;
		[SerializeField]
		[Header("⑧1プレイで○○回ミスタップした")]
		int NeverGiveUpNum = 4;
		/// <summary>
		/// Perfectionism unlocks only when both limits hold: the average at or below this rate and
		/// the count at or above AvarageHitterNum. For example, 0.28 s over 31 taps passes, but
		/// 0.28 s over 29 taps does not.
		/// </summary>
		[SerializeField]
		[Header("⑩平均○.○○秒以下で○○個以上タップした")]
		float AvarageHitterRate = 0.3f;
		[SerializeField]
		int AvarageHitterNum = 30;
		[SerializeField]
		[Header("⑪○○ノード以上で精度100%を達成した")]
		int HawkEyeNum = 100;
		[SerializeField]
		[Header("⑫Mutation Modeで○○個以上を達成した")]
		int GeneGeneratorNum = 99;

        void Start()
        {
            // 初期化
            Initialize();
        }

        void Update()
        {
            // New！表示
            m_NewIcon.SetActive(m_IsUnLock);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Initialize()
        {
            // 実績達成状況
            Load();

            // 全実績取得
            List<AchiveNode> achivements = m_Nodes.GetAchievements();

            // 実績ノードの初期化
            for (int i = 0; i < achivements.Count; ++i)
            {
                // Node i receives the progress at index i, so node order in the scroll controller
                // must match the enum order.
                achivements[i].Initialize(i, m_AchiveList[i]);
            }
        }

        /// <summary>
        /// ノードの切り替え
        /// </summary>
        public void Change()
        {
			// twitterボタンが解放状態なら
			if(m_twitterButton != null && m_twitterButton.m_IsReleased)
				return;
			
            // 保存してあるノードの呼び出し
            m_SelectNode = (eAchiveList)PlayerPrefs.GetInt(PrefKeys.NodePattern);

            // 実績達成状況
            Load();

            // This step runs only when the Twitter button is absent or not released; otherwise
            // Change returns before this point and the NEW flag stays on. The node is selected
            // after Load, so the nodes refreshed below get the saved values rather than ones
            // cached since Start.
            m_Nodes.SelectNode((int)m_SelectNode);

            // 全実績取得
            List<AchiveNode> achivements = m_Nodes.GetAchievements();

            // 実績ノードに状況を伝達
            for (int i = 0; i < achivements.Count; ++i)
            {
                // LockRate receives the raw 0 to 1 value, so a half-finished tap count passes 0.5
                // and an unlocked achievement passes 1.0.
                achivements[i].LockRate(m_AchiveList[i]);
            }

            m_Nodes.ResetPosition();

            // 移動したのでNewはもう表示しない
            m_IsUnLock = false;
        }

        /// <summary>
        /// 称号の切り替え
        /// </summary>
        /// <param name="index">切り替え先</param>
        public void Change(int index)
        {
            // Forwards the index unchanged to the summary display; no range check is made here.
            m_Summarys.Change(index);
        }

        /// <summary>
        /// ロード
        /// </summary>
        public void Load()
        {
            // Reads every slot of the list; a key never written yields the PlayerPrefs default of
            // 0, so a fresh install loads every achievement as locked with no progress.
            for (int i = 0; i < m_AchiveList.Count; ++i)
            {
                m_AchiveList[i] = PlayerPrefs.GetFloat(PrefKeys.Achievement + i);
            }
        }

        /// <summary>
        /// セーブ
        /// </summary>
        /// <param name="index">個別にセーブしたい場合指定する、指定されなかった場合一括で保存する</param>
        public void Save(int index = -1)
        {
            // 個別にセーブ
            if (index != -1)
            {
                // Writes only this one key. The release-list entry below is added only for a value
                // of exactly 1.0, so progress ratios are saved without raising an event.
                PlayerPrefs.SetFloat(PrefKeys.Achievement + index, m_AchiveList[index]);
                if (m_AchiveList[index] == 1.0f)
                {
                    // 解除されているのでイベント発行対象とする
                    m_Nodes.ReleaseEventID().Add(index);
                }
                // Returning here skips the bulk loop and its log line.
                return;
            }

            // 全実績のセーブ
            for (int i = 0; i < m_AchiveList.Count; ++i)
            {
                // The bulk path writes every slot but adds nothing to the release list, unlike the
                // single-index path.
                PlayerPrefs.SetFloat(PrefKeys.Achievement + i, m_AchiveList[i]);
            }
            Debug.Log("[<color=green>Achievement</color>]Save");
        }

        /// <summary>
        /// 解除した際の処置
        /// </summary>
        public void UnLock(int index)
        {
            // The flag stays set until Change clears it, however many unlocks happen in between.
            m_IsUnLock = true;
	
	        // Queues a telop for this achievement. AllRelease and Reset call PlayTelop afterwards,
	        // but the single checks do not call it themselves.
	        Singleton<TelopManager>.I.AddTelop(index);
        }

		/// <summary>
		/// ①初めて起動した
		/// </summary>
		public void Encounter()
		{
			// Unlocks unconditionally on its first call; later calls return at the 1.0 check.
			int id = (int)eAchiveList.Encounter;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

			// The 1.0 assignment must come before Save, because Save reads the list entry and
			// queues the release event only when it already equals 1.0.
			m_AchiveList[id] = 1.0f;
            Save(id);
            UnLock(id);
			Debug.Log("[<color=blue>Achievement</color>]①初めて起動した");
		}

		/// <summary>
		/// ②ノードを累計〇回タップした
		/// </summary>
		/// <param name="node">ノード累計数</param>
		public void SensoryMoter(int node)
		{
            // This tier continues to PavlovsDogs only once it is unlocked, whether earlier or on
            // this call, so the higher tiers' saved progress stays unchanged while this tier is
            // incomplete.
            int id = (int)eAchiveList.Sensory_Moter;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
            {
                PavlovsDogs(node);
				return;
            }

            if (node >= SensoryMoterNum)
            {
                // Example with the default of 100: a count of 150 unlocks this tier, and then
                // PavlovsDogs stores 150 / 1000 = 0.15.
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]②ノードを累計" + SensoryMoterNum + "回タップした");
                PavlovsDogs(node);
            }
            else
            {
                // 進捗を保存
                m_AchiveList[id] = (float)node / (float)SensoryMoterNum;
                // Example: 40 taps store 40 / 100 = 0.4, and because that is below 1.0 this save
                // queues no release event.
                Save(id);
            }
		}

		/// <summary>
		/// ③ノードを累計Num回タップした
		/// </summary>
		/// <param name="node">ノード累計数</param>
		public void PavlovsDogs(int node)
		{
            int id = (int)eAchiveList.Pavlovs_Dogs;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
            {
                TriggerHappy(node);
				return;
            }

            // Example with the defaults: 1200 taps unlock this tier and pass 1200 to TriggerHappy,
            // which stores 1200 / 5000 = 0.24.
            if (node >= PavlovsDogsNum)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]③ノードを累計" + PavlovsDogsNum + "回タップした");
                TriggerHappy(node);
            }
            else
            {
                // 進捗を保存
                m_AchiveList[id] = (float)node / (float)PavlovsDogsNum;
                Save(id);
            }
		}

		/// <summary>
		/// ④ノードを累計Num回タップした
		/// </summary>
		/// <param name="node">ノード累計数</param>
		public void TriggerHappy(int node)
		{
            // Last tier of the tap chain; it calls no further check.
            int id = (int)eAchiveList.Trigger_Happy;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            if (node >= TriggerHappyNum)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]④ノードを累計" + TriggerHappyNum + "回タップした");
            }
            else
            {
                // 進捗を保存
                m_AchiveList[id] = (float)node / (float)TriggerHappyNum;
                // Example: 2500 taps against the default of 5000 store 0.5.
                Save(id);
            }
		}

		/// <summary>
		/// ⑤名前を変更した
		/// </summary>
		public void CheckIn()
		{
            int id = (int)eAchiveList.Check_In;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

			m_AchiveList[id] = 1.0f;
            Save(id);
            UnLock(id);
			Debug.Log("[<color=blue>Achievement</color>]⑤名前を変更した");
		}

		/// <summary>
		/// ⑥黒に到達する
		/// </summary>
		public void BlackInBlack()
		{
            int id = (int)eAchiveList.Black_In_Black;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            m_AchiveList[id] = 1.0f;
            Save(id);
            UnLock(id);
			Debug.Log("[<color=blue>Achievement</color>]⑥黒に到達した");
		}

		/// <summary>
		/// ⑦スコアがNumを超えた
		/// </summary>
		/// <param name="score">スコア</param>
		public void Evolution(int score)
		{
            int id = (int)eAchiveList.Evolution;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            // A score equal to EvolutionValue also unlocks. No progress is stored here, so the
            // value stays 0 until unlocked.
            if (score >= EvolutionValue)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑦スコアが" + EvolutionValue + "を超えた");
            }
		}

		/// <summary>
		/// ⑧1プレイでNum回ミスタップした
		/// </summary>
		/// <param name="tapNum">ミス数</param>
		public void NeverGiveUp(int tapNum)
		{
            int id = (int)eAchiveList.Never_Give_Up;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            // Compared on each call with the count passed in. The method keeps no running total,
            // so the caller supplies the misses of one play.
            if (tapNum >= NeverGiveUpNum)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑧1プレイで" + NeverGiveUpNum + "回ミスタップした");
            }
		}

		/// <summary>
		/// ⑨ラインタイム±0.00secを達成した
		/// </summary>
		public void Pinpoint(float time)
		{
            int id = (int)eAchiveList.Pinpoint;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            // Unlocks only when the passed time equals zero exactly as a float; any nonzero
            // difference, however small, leaves it locked.
            if (time == 0)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑨ラインタイム±0.00secを達成した");
            }
		}

		/// <summary>
		/// ⑩平均タイム以下で指定数以上タップした
		/// </summary>
		public void AvarageHitter(float avarageTime, int nodeNum)
		{
            int id = (int)eAchiveList.Perfectionism;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            if (avarageTime <= AvarageHitterRate && nodeNum >= AvarageHitterNum)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑩平均0.30秒以下で30個以上タップした");
            }
		}

		/// <summary>
		/// ⑪指定ノード数以上で精度100%を達成した
		/// </summary>
		public void HawkEye(int node, float rate)
		{
            int id = (int)eAchiveList.Hawk_Eye;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            // Needs both a node count of at least HawkEyeNum and a rate of at least 1.0, so a
            // full-accuracy play with fewer nodes stays locked.
            if (node >= HawkEyeNum && rate >= 1.0f)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑪50ノード以上で精度100%を達成した");
            }
		}

		/// <summary>
		/// ⑫Mutation Modeで99個以上を達成した
		/// </summary>
		public void GeneGenerator(int node)
		{
            int id = (int)eAchiveList.Gene_Generator;

			// 解除済みなら抜ける
			if(m_AchiveList[id] == 1.0f)
				return;

            // With the default of 99, a run of 99 unlocks it and a run of 98 does not.
            if (node >= GeneGeneratorNum)
            {
                m_AchiveList[id] = 1.0f;
                Save(id);
                UnLock(id);
                Debug.Log("[<color=blue>Achievement</color>]⑫Mutation Modeで" + GeneGeneratorNum + "個以上を達成した");
            }
		}

		//--------------------------------------------------------
		// Debug : 実績確認用
		//--------------------------------------------------------
		///+----------------------------------------------------------
		///| 全実績開放
		///+----------------------------------------------------------
		public void AllRelease()
		{
            // 全実績取得
            List<AchiveNode> achivements = m_Nodes.GetAchievements();

            // Iterates over the nodes, not over m_AchiveList, so the list must be at least as long
            // as the node list.
            for (int i = 0; i < achivements.Count; ++i)
            {
                // UnLock runs before the value is set. It only sets the flag and queues a telop,
                // so this order does not affect the saved value.
                UnLock(i);
                m_AchiveList[i] = 1.0f;

                // Writes PlayerPrefs directly instead of calling Save, and adds to the release
                // list itself a few lines below, matching what Save(i) does for a value of 1.0.
                PlayerPrefs.SetFloat(PrefKeys.Achievement + i, m_AchiveList[i]);

                // 実績ノードに状況を伝達
                achivements[i].LockRate(m_AchiveList[i]);
                m_Nodes.ReleaseEventID().Add(i);
            }

			// Called once, after the loop has queued every telop.
			Singleton<TelopManager>.I.PlayTelop();
			Debug.Log("[<color=green>Achievement</color>]AllRelease");
		}
		///+----------------------------------------------------------
		///| リセット
		///+----------------------------------------------------------
		public void Reset()
		{
            // Clears the saved values and reloads them, so Encounter unlocks the first launch
            // again; Initialize then hands the list to the nodes.
            for (int i = 0; i < m_AchiveList.Count; ++i)
            {
                // Writing 0 rather than deleting the keys leaves each key present with a zero
                // value, which Load reads back the same as an absent key.
                PlayerPrefs.SetFloat(PrefKeys.Achievement + i, 0.0f);
            }
            Load();
            Encounter();
            // Initialize calls Load a second time, which reads back the zeros and the 1.0 that
            // Encounter just wrote.
            Initialize();
			// Plays the telop that Encounter queued through UnLock.
			Singleton<TelopManager>.I.PlayTelop();
			Singleton<GameManager>.I.setNodeSet(0);		// ノード初期化
			Debug.Log("[<color=green>Achievement</color>]Reset");
		}
	}

}
