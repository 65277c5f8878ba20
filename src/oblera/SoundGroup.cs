//----------------------------------------
//サウンドグループクラス
//----------------------------------------
using UnityEngine;

namespace oblera
{
    /// <summary>
    /// SoundGroupBaseを継承した独自のサウンドグループ
    /// </summary>
    /// <remarks>
    /// グループに対して共にボリュームの制御などを
    /// 追加・削除したいときはこちらを使ってください
    /// </remarks>
    public class SoundGroup : c04cmn.SoundGroupBase
    {
    }
}
