//----------------------------------------
//サウンドコントローラクラス
//----------------------------------------
using UnityEngine;

namespace oblera
{
    /// <summary>
    /// SoundControlBaseを継承した独自のサウンドコントローラ
    /// </summary>
    /// <remarks>
    /// 独自のサウンドプレイヤ、ハンドル管理 処理を追加したいときはこちらを使ってください
    /// </remarks>
    public class SoundController : c04cmn.SoundControllerBase
    {
        /// <summary>
        /// ハンドルにサウンドプレイヤのインスタンスを<br/>
        /// ハンドルからサウンドプレイヤのインスタンスを取得する処理
        /// </summary>
        /// <param name="name">索引</param>
        /// <returns>サウンドプレイヤのインスタンス / null</returns>
        public SoundPlayer GetSoundPlayer(string name)
        {
            // OutSoundPlayer fills this by reference when it finds the name; the as cast gives
            // null for a player of another type, and a failed lookup also returns null.
            c04cmn.SoundPlayerBase player = null;
            if (OutSoundPlayer(name, ref player))
                return player as SoundPlayer;

            return null;
        }

        /// <summary>
        /// <para>ハンドルにサウンドグループのインスタンスをハンドルにサウンドグループのインスタンスを登録出来る</para>
        /// <para>ハンドルからサウンドグループのインスタンスを取得する処理</para>
        /// </summary>
        /// <param name="name">索引</param>
        /// <returns>サウンドプレイヤのインスタンス / null</returns>
        public SoundGroup GetSoundGroup(string name)
        {
            // The same lookup for groups, returning null for a missing name or for a group that is
            // not a SoundGroup.
            c04cmn.SoundGroupBase group = null;
            if (OutSoundGroup(name, ref group))
                return group as SoundGroup;

            return null;
        }

        /// <summary>
        /// もうひとつのサウンドを演奏しているサウンドを一時停止
        /// </summary>
        public void PauseAllConnectionSound()
        {
            //リピート中のサウンドプレイヤを検索
            foreach (SoundPlayer player in SoundHandleTable.Values)
            {
                //もうひとつのサウンドを演奏しているサウンドを探す
                //そして再生中なら一時停止
                if (player.isConnectOther && player.IsPlaying())
                {
                    // Only players flagged isConnectOther that are playing are paused, and all
                    // others are left alone.
                    player.Pause();
                }
            }

        }

        /// <summary>
        /// もうひとつのサウンドを演奏しているサウンドを再生再開
        /// </summary>
        public void ResumeAllConnectionSound()
        {
            // Counts connected players resumed here and those already playing, to tell whether any
            // connected sound exists.
            int pausenum = 0;
            int playingnum = 0;

            // The foreach casts each table value to SoundPlayer.
            foreach (SoundPlayer player in SoundHandleTable.Values)
            {
                //もうひとつのサウンドを演奏しているサウンドを探す
                if (player.isConnectOther)
                {
                    //一時停止中のサウンドがあれば再生
                    if (player.IsPause())
                    {
                        // A paused connected player resumes and is counted, so no new BGM is
                        // started.
                        player.Play();
                        pausenum++;
                    }
                    else if (player.IsPlaying())
                    {
                        playingnum++;
                    }
                }
            }

            //もし変化がなかったら、つまりそういう方向にサウンドを持っていたことがなかったら、新規で再生する
            //再生中だったときも何もしない
            if (pausenum == 0 && playingnum == 0)
            {
                // When neither count rose, a fresh BGM for the current level is chosen from
                // CurrentBGM and the generator's direction is set to match; mLevelBGM is indexed
                // by the level, so the level must lie within that array.
                switch (Singleton<SoundManager>.I.bgm.CurrentBGM)
                {
                    // Title is treated as Forward.
                    case BGM.BGMList.Title:
                        Sound.Play(Singleton<SoundManager>.I.mLevelBGM[Singleton<GeneGenerator>.I.getLevel()].Forward);
                        Singleton<GeneGenerator>.I.changeDirection(GeneGenerator.DIRECTION.FORWARD);
                        break;
                    case BGM.BGMList.Forward:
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
                    // Any other value, such as a mutation track or Bridge, is only logged.
                    default:
                        Debug.Log(Singleton<SoundManager>.I.bgm.CurrentBGM);
                        break;
                }
            }
        }
    }
}
