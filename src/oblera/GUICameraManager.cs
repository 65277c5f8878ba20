/*
 * Keeps a single GUICameraManager. In Awake, an instance that is not the Singleton's registered
 * one logs a notice and is removed.
 */
using UnityEngine;

namespace oblera
{
	public class GUICameraManager : Singleton<GUICameraManager> 
	{
		// ===============================================================================
		// private function
		// ===============================================================================	
		// ------------------------------------------------------------------

		void Awake () 
		{	
			// 他に存在していないかチェック
			// そのうちの１つが破壊される
			if ( this != Singleton<GUICameraManager>.I ) 
			{
				Debug.Log( "GUICameraManager.cs Awake() : GUICameraManager is already instantiated." );
				// This removes the whole GameObject, not just this component.
				Destroy( this.gameObject );
			}
		}
		// ------------------------------------------------------------------
		void Update ()
		{
			
		}
	}
}
