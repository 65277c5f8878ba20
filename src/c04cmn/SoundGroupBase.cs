/*
 * Extends the SoundObject volume chain with a user mute, an admin mute, a bus volume and a local
 * volume, and multiplies them into the parent's MasterVolume. SetVolume stores the local volume
 * and snapshots the result into the public double-underscore fields. Start resets the local volume
 * to 1.
 */
using System;
using UnityEngine;

namespace c04cmn
{
	#pragma warning disable 0649
	
	public class SoundGroupBase : SoundObject {

		[Header("消音")]
		public bool Mute;
		
		
		/// <summary>
		/// 親オブジェクトから取得できるLocalVolume
		/// </summary>
		public float __LocalVolume = 1.0f;

		/// <summary>
		/// 親オブジェクトから取得できるMasterVolume
		/// </summary>
		public float __MasterVolume = 1.0f;
		
	    [SerializeField]
		[Header("システムミュート")]
		bool systemMute = false;
		
	    [SerializeField]
		[Header("バス音量")]
		[Range(0,1)]
		float BassVolume = 1;
			
		// SystemSound用の音量フィールド
		float localVolume = 1.0f;
		
		public override float MasterVolume {
			get {
				if (systemMute) {
					return 0;
				}
				else {
					// Admin mute takes precedence. Otherwise BassVolume 0.5, localVolume 0.8 and a
					// parent at 0.5 give 0.2, and a missing parent counts as 1.
					return Mute ? 0 : BassVolume * localVolume * (master ? master.MasterVolume : 1);
				}
			}
		}
		/// <summary>
		/// 自身のLocalVolumeを取得
		/// </summary>
		public float GetVolume()
		{
			return localVolume;
		}
		
		/// <summary>
		/// 自身のLocalVolumeを設定
		/// </summary>
		public void SetVolume(float volume)
		{
			// 自身と子の音量を更新
			__LocalVolume = localVolume = volume;
			// A snapshot: later changes to the mutes, the bus volume or the parent are not
			// reflected until SetVolume runs again.
			__MasterVolume = MasterVolume;
		}


				
		/// <summary>
		/// システムから設定するためのミュートフラグ
		/// </summary>
		public void _SetAdminMute(bool isMute)
		{
			systemMute = isMute;
		}

		/// <summary>
		/// システムから設定するためのミュートフラグ
		/// </summary>
		public bool _GetAdminMute()
		{
			return systemMute;
		}
		
		// リセット命令
		public void Reset()
		{
			// ボリュームを1に
			SetVolume(1.0f);
		}
		
		void Start ()
		{
			// リセット
			Reset();
		}
	
	}
}
