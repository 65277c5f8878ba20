/*
 * Keeps one SoundManager alive across scenes, holding the SoundController and the per-level BGM
 * names. Awake destroys any later duplicate, and Start prefixes every level name with mBGMHeader.
 * The static Sound class plays a name through that controller, and BGM holds static track names
 * plus the CurrentBGM state that ResumeAllConnectionSound switches on. MutationController hands
 * out step indices that cycle.
 */
namespace oblera
{
    using System;

    using UnityEngine;


    public class SoundManager : Singleton<SoundManager>
    {
        /// <summary>
        /// One level's four directional track names, given short in the inspector and full after
        /// Start.
        /// </summary>
        [System.Serializable]
        public class LevelBGM
        {
            public string Forward;
            public string Side;
            public string Down;
            public string Up;
        }
        [Header("BGM接頭語")]
        [SerializeField]
        private string mBGMHeader = "m01_stage_abstract_";

        [HideInInspector]
        public SoundController sound;

        [HideInInspector]
        public BGM bgm = new BGM();     // 定義はあとにある

        [Header("レベル毎に鳴らすBGM")]
        public LevelBGM[] mLevelBGM;

        /// <summary>
        /// Each getter returns the current step, then advances it and wraps at its Max: with
        /// ForwardMax 2, getForward yields 0, 1, 0, 1, and with SideMax 1, getSide always yields 0.
        /// </summary>
        public class MutationController
        {
            public int ForwardMax = 2;
            public int VerticalMax = 2;
            public int SideMax = 1;

            public int ForwardStep;
            public int VerticalStep;
            public int SideStep;

            public MutationController()
            {
                this.init();
            }
            /// <summary>
            /// Resets all three steps to 0, while the Max values stay as they are.
            /// </summary>
            public void init()
            {
                ForwardStep = 0; VerticalStep = 0; SideStep = 0;
            }

            public int getForward()
            {
                int result = ForwardStep;
                ForwardStep++; if (ForwardStep >= ForwardMax) { ForwardStep = 0; }
                return result;
            }
            public int getVertical()
            {
                int result = VerticalStep;
                VerticalStep++; if (VerticalStep >= VerticalMax) { VerticalStep = 0; }
                return result;
            }
            public int getSide()
            {
                int result = SideStep;
                SideStep++; if (SideStep >= SideMax) { SideStep = 0; }
                return result;
            }
        }
        [HideInInspector]
        public MutationController mutationController = new MutationController();


        private void Awake()
        {
			// An instance that is not the registered singleton removes its whole GameObject, so
			// the first one survives scene loads.
			if (this != Singleton<SoundManager>.I)
			{
				Debug.Log("SoundManager.cs Awake() : SoundManager is already instantiated.");
                Destroy(gameObject);
				return;
			}
            DontDestroyOnLoad(gameObject);              // シーンを横断する時に必要
            // Needs a SoundController on the same GameObject.
            this.sound = gameObject.GetComponent<SoundController>();
        }

        private void Start()
        {
            // Names are prefixed in place, so they are full track names only after Start has run.
            for (int i = 0; i < mLevelBGM.Length; i++)
            {
                mLevelBGM[i].Forward = this.mBGMHeader + mLevelBGM[i].Forward;
                mLevelBGM[i].Side    = this.mBGMHeader + mLevelBGM[i].Side;
                mLevelBGM[i].Down    = this.mBGMHeader + mLevelBGM[i].Down;
                mLevelBGM[i].Up      = this.mBGMHeader + mLevelBGM[i].Up;
            }
        }
    }

    public static class Sound
    {
        public static SoundController Controller { get { return Singleton<SoundManager>.I.sound; } }
        public static void Play(string sound)
        {
            // Plays by name, then looks up the same player; for a player flagged isConnectOther,
            // isConnected is cleared.
            Controller.PlayByOrder(sound);                      // gobjの保存名のオーディオを再生
            SoundPlayer res = Sound.Controller.GetSoundPlayer(sound);
            if (res.isConnectOther)
            {
                res.isConnected = false;
            }
        }
    }

    // bgm一覧
    public class BGM
    {
        public static string Title = "m01_stage_abstract_01loop";
        public static string Bridge = "m01_stage_abstract_05bridge";
        public static string[] Forward  = new string[] { "m01_stage_abstract_01a", "m01_stage_abstract_01b", "m01_stage_abstract_01c" };
        public static string[] Side     = new string[] { "m01_stage_abstract_02a", "m01_stage_abstract_02b" };
        public static string[] Down     = new string[] { "m01_stage_abstract_03a", "m01_stage_abstract_03b" };
        public static string[] Up       = new string[] { "m01_stage_abstract_04a", "m01_stage_abstract_04b", "m01_stage_abstract_04c" };

        public static string[] MutationForward  = new string[] { "m01_stage_abstract_06a", "m01_stage_abstract_06b" };
        public static string[] MutationVertical = new string[] { "m01_stage_abstract_07a", "m01_stage_abstract_07b" };
        public static string[] MutationSide     = new string[] { "m01_stage_abstract_08a" };

        /// <summary>
        /// MAX and MutationMAX are members too, so the mutation values, Title and Bridge come after
        /// them in order.
        /// </summary>
        public enum BGMList
        {
            Forward,	//	前
            Side,	//	横
            Down,	//	下
            Up,		//	上
            MAX,    // 通常時

            MutationForward,    // 突然変異前方
            MutationVertical,   // 突然変異上
            MutationSide,       // 突然変異横
            MutationMAX,        // 突然変異

            Title,      // タイトル
            Bridge,     // ブリッジ
        }
        /// <summary>
        /// Starts at Title, which ResumeAllConnectionSound treats like Forward.
        /// </summary>
        public BGM.BGMList CurrentBGM = BGM.BGMList.Title;


    }
}
