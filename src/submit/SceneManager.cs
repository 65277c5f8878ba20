/*
 * Static front end that finds or creates one Fade, forwards scene-change requests to it and
 * returns it so callers can poll its state.
 */
using UnityEngine;

namespace submit
{
	public static class SceneManager {

		private static Fade mFade = null;

		public static Fade SceneChange(string sceneName){
			checkObject();
			mFade.ChangeFadeScene(sceneName);
			return mFade;
		}

		public static Fade SceneChange(AsyncOperation asyncOperation){
			checkObject();
			mFade.ChangeFadeScene(asyncOperation);
			return mFade;
		}

		/// <summary>
		/// Reuses a live prefab clone found by name, otherwise loads the prefab; a Fade destroyed
		/// after its fade compares equal to null, so the next call makes a new one.
		/// </summary>
		private static void checkObject(){
			if( mFade == null){
				GameObject obj = GameObject.Find("SUB_Fade(Clone)");
				if( obj == null){
					obj = Object.Instantiate( Resources.Load("submit/Prefabs/SUB_Fade") )as GameObject;
				}
				mFade = obj.GetComponentInChildren<Fade>();
			}
		}

	}
}
