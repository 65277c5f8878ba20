/*
 * Forms a tree of volume nodes over the Transform hierarchy. Setup links each child's master to
 * its parent node, and MasterVolume follows those links up to the root, where it is 1.
 */
using UnityEngine;


namespace c04cmn
{
	#pragma warning disable 0649
	
	public class SoundObject : MonoBehaviour {
		
		/// <summary>
		/// 親のSoundObject（子のみ）
		/// </summary>
		[HideInInspector]
		public SoundObject master;


		/// <summary>
		/// 各バスを判別するためのID（システムのみ）
		/// </summary>
		[HideInInspector]
		public int id;
		
		/// <summary>
		/// マスターを編み出すためのボリューム値
		/// </summary>
		public virtual float MasterVolume {
			get {
				return master ? master.MasterVolume : 1.0f;
			}
		}
		
		
		/// <summary>
		/// ダイレクト参照用の再帰
		/// </summary>
		public void Setup()
		{
			// Only direct children are checked, and descent continues only through children that
			// have a SoundObject. A node under a plain GameObject is never linked.
			foreach(Transform t in transform)
			{
		    	SoundObject obj = t.GetComponent<SoundObject>();
		    	if (obj != null) 	// 子オブジェクトにSoundObjectが有った場合
				{
		        	obj.master = this;       // 子オブジェクトに自身のインスタンスを登録する
		        	obj.Setup();             // 今度は再帰的に子オブジェクトの子オブジェクトの初期化を行う
		    	}
			}
		}
		
	}
}
