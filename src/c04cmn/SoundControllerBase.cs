using System.Collections.Generic;
using UnityEngine;

namespace c04cmn
{
	/// <summary>
	/// Root of the sound tree: finds the groups and players below it by object name and links the
	/// volume tree.
	/// </summary>
	public class SoundControllerBase : SoundObject {

		/// <summary>
		/// オブジェクト名 → サウンドプレイヤ
		/// </summary>
		protected Dictionary<string, SoundPlayerBase> SoundHandleTable = new Dictionary<string, SoundPlayerBase>();

		/// <summary>
		/// オブジェクト名 → サウンドグループ
		/// </summary>
		protected Dictionary<string, SoundGroupBase> SoundGroupTable = new Dictionary<string, SoundGroupBase>();

		void Awake()
		{
			// ボリュームの親子をつなぐ
			Setup();

			foreach (SoundPlayerBase player in GetComponentsInChildren<SoundPlayerBase>(true))
			{
				SoundHandleTable[player.name] = player;
			}
			foreach (SoundGroupBase group in GetComponentsInChildren<SoundGroupBase>(true))
			{
				SoundGroupTable[group.name] = group;
			}
		}

		/// <summary>
		/// 名前のサウンドを再生
		/// </summary>
		public void PlayByOrder(string name)
		{
			SoundPlayerBase player = null;
			if (OutSoundPlayer(name, ref player))
			{
				player.Play();
			}
		}

		/// <summary>
		/// 名前からサウンドプレイヤを取得 無ければfalse
		/// </summary>
		public bool OutSoundPlayer(string name, ref SoundPlayerBase player)
		{
			return SoundHandleTable.TryGetValue(name, out player);
		}

		/// <summary>
		/// 名前からサウンドグループを取得 無ければfalse
		/// </summary>
		public bool OutSoundGroup(string name, ref SoundGroupBase group)
		{
			return SoundGroupTable.TryGetValue(name, out group);
		}
	}
}
