/*
 * Extends the shared sound player base with hand-off logic for linked background music. Every
 * frame, after the base update, a player flagged isConnectOther that is playing and has passed its
 * intro plus one full loop, measured in samples, chooses once what plays next. Outside the InGame
 * scene, the Title track rewinds by one loop, while any other track starts Title. In game, the
 * next track is picked by direction for the current level, or from the mutation and bridge set at
 * the maximum level. Each pick is written to the shared BGM object's CurrentBGM, and the matching
 * direction is passed to GeneGenerator.
 */
using UnityEngine;


namespace oblera
{
    public class SoundPlayer:c04cmn.SoundPlayerBase
    {

#region 変数
        //--------------------------------------------------------
        // 非公開メンバ変数
        //--------------------------------------------------------
        [HeaderAttribute("GeneBGMシステムの対象かどうか")]
        public bool isConnectOther;

        /// <summary>
        /// At the maximum level this flag decides between the mutation set and the bridge: a player
        /// without it always hands off to Bridge.
        /// </summary>
        [HeaderAttribute("MutationBGMかどうか")]
        public bool isMutation;
		
        /// <summary>
        /// Set once a hand-off happens, so later frames skip the check; nothing in this class sets
        /// it back to false. The Title rewind leaves it false so that Title can keep looping.
        /// </summary>
        [HideInInspector]
        public bool isConnected;

        private BGM bgm;
#endregion         

#region 非公開メソッド
        //--------------------------------------------------------
        // メンバ関数
        //--------------------------------------------------------

        //----------------------------------------------
        // 曲の再生制御メソッド
        //----------------------------------------------
        //起動時メソッド() BGM参照の取得

        void Start()
        {
            // Taken from SoundManager, so every player reads and writes the same CurrentBGM in the
            // connection methods below.
            bgm = Singleton<SoundManager>.I.bgm;
        }


        //更新メソッド() : 曲の再生状況を監視

        void Update()
        {
            // 更新
            base.Update();

            // 演奏状態で、ループの後半か
            if (isConnectOther && !isConnected && IsPlaying() && AudioPlaySample > Loop.IntroSamples + Loop.LoopSamples)
            {
				// The condition above waits for AudioPlaySample to pass intro plus loop. With
				// 88,200 intro samples and 352,800 loop samples, that is sample 441,000, or ten
				// seconds at 44,100 Hz.
				if(SceneManager.NowScene != SceneManager.eSceneName.InGame)
				{
					// ゲーム中でない場合
	
		            // もしも演奏しているのが"Title"なら
                    if (this.gameObject.name == BGM.Title)
                    {
						//タイトルの末尾に戻す
						Audio.timeSamples -= Loop.LoopSamples;
						// Keeps the timer in step with the rewound sample position: 352,800 loop
						// samples at 44,100 Hz take 8 seconds off playTimer.
						playTimer -= (float)Loop.LoopSamples / (float)Audio.clip.frequency;
                    }
					else
					{
		                // A non-Title track starts Title and marks itself connected, so it hands
		                // off only once.
		                Sound.Play(BGM.Title);
						isConnected = true;
					}
					
					// Runs on every out-of-game hand-off, including each Title rewind.
					Singleton<SoundManager>.I.mutationController.init();
				}
				else
				{
					// Marked before picking, so later frames skip the check even though the pick
					// below starts another track.
					isConnected = true;
				
	                // At the top level the mutation routing applies; every lower level uses the
	                // four direction tracks of its own level.
	                if (Singleton<GeneGenerator>.I.getLevel() == Singleton<GeneGenerator>.I.getMaxLevel())
					{
						
						InMutationConnection();
					}
					else
					{
						
						InGameConnection();
					}

				}
            }
        }

        //ゲーム中に1~3番目と繋がれるか
        void InGameConnection()
        {
			
			 // ゲーム中なら
            // 次の曲は(Forward,Up,Side,Down)からランダムが確定    
            BGM.BGMList NextBGM = (BGM.BGMList)UnityEngine.Random.Range((int)BGM.BGMList.Forward, (int)BGM.BGMList.Up);

            // 重複回避(もしも(Forward,Up,Side,Down)なら--> %3になる)
            if (bgm.CurrentBGM <= NextBGM) { NextBGM = (BGM.BGMList)((int)NextBGM + 1); }
			
            // もしも演奏しているのが"Title"なら

            if (this.gameObject.name == BGM.Title)
            {
                // なら、次に演奏したいsetは強制[Forward]
                NextBGM = BGM.BGMList.Forward;

                // Forwardは一番を再生させる
                StopByOrder(0);
            }

            // ----------------------------------

            // 現在の演奏曲を[次の曲]へ変更
            bgm.CurrentBGM = NextBGM;

            // 次に再生したいsetを次の曲用に番号変更
            switch (NextBGM)
            {
                // BGMを同じレベル、次なる(Forward,Up,Side,Down)に変更、
                case BGM.BGMList.Forward:
                    // mLevelBGM is indexed by the current level, so it must hold an entry for
                    // every level GeneGenerator can report. The direction passed next matches the
                    // track just started.
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Forward);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.FORWARD);
                    break;
                case BGM.BGMList.Up:
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Up);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.UP);
                    break;
                case BGM.BGMList.Side:
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Side);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.SIDE);
                    break;
                case BGM.BGMList.Down:
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Down);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.DOWN);
                    break;
                // Reached only if NextBGM falls outside the four direction values; it then plays
                // the Forward track.
                default:
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Forward);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.FORWARD);
                    break;
            }
        }


        //4番目の時に繋がれるか
        void InMutationConnection()
        {
			
            // 最大難易度

            // 次の曲は(Side,Vertical,Forward)からランダムが確定   
            BGM.BGMList NextBGM = (BGM.BGMList)UnityEngine.Random.Range((int)BGM.BGMList.MutationForward, (int)BGM.BGMList.MutationSide);

            // 重複回避
            if (bgm.CurrentBGM <= NextBGM) { NextBGM = (BGM.BGMList)((int)NextBGM + 1); }

            // MutationBGMでないなら、次はBridgeBGM
            if (!isMutation)
            {
                // Overrides the random draw above, which comes from the int Random.Range overload
                // and so never returns its max argument. Any player not flagged isMutation moves
                // on to Bridge, and if that player is Title it also calls StopByOrder(0).
                NextBGM = BGM.BGMList.Bridge;

                // もしも演奏しているのが"Title"なら
                if (this.gameObject.name == BGM.Title)
                {
                    // Forwardは一番を再生させる
                    StopByOrder(0);
                }
            }
            else if (this.gameObject.name == BGM.Bridge)
            {
                // A mutation-flagged Bridge player always moves to the forward mutation track
                // instead of a random one.
                NextBGM = BGM.BGMList.MutationForward;
            }

            // 現在の演奏曲を[次の曲]へ変更
            bgm.CurrentBGM = NextBGM;

            // 次に再生したいsetを次の曲用に番号変更
            switch (NextBGM)
            {
                // BGMを同じレベル、次なる(Side,Vertical,Forward)に変更、
                case BGM.BGMList.MutationForward:
                    // The mutation controller supplies the index into each mutation array, so its
                    // getters must stay within the matching array's length.
                    Sound.Play(BGM.MutationForward[Singleton<SoundManager>.I.mutationController.getForward()]);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.FORWARD);
                    break;
                case BGM.BGMList.MutationVertical:
                    Sound.Play(BGM.MutationVertical[Singleton<SoundManager>.I.mutationController.getVertical()]);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.VERTICAL);
                    break;
                case BGM.BGMList.MutationSide:
                    Sound.Play(BGM.MutationSide[Singleton<SoundManager>.I.mutationController.getSide()]);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.SIDE);
                    break;
                case BGM.BGMList.Bridge:
                    Sound.Play(BGM.Bridge);

                    // Bridge is paired with the UP direction.
                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.UP);
                    break;
                // Plays the current level's Forward track for any value outside the four cases.
                default:
                    Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Forward);

                    Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.FORWARD);
                    break;
            }
        }

#endregion

    }

}
