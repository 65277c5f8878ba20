//----------------------------------------
//サウンドフィルタクラス
//----------------------------------------
using UnityEngine;

namespace oblera
{
    /// <summary>
    /// SoundFilterBaseを継承した独自のサウンドフィルタ
    /// </summary>
    /// <remarks>
    /// <para>サウンドプレイヤのフィルタ処理を
    ///         追加・削除したいときはこちらを使ってください</para>
    /// <para>やっていることはサウンドプレイヤの
    ///         AddXXXX, RemoveXXXX（XXXXはフィルタの名前）</para>
    /// </remarks>
    public class SoundFilter : c04cmn.SoundFilterBase
    {
    }
}
