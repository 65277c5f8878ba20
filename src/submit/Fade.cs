/*
 * Drives a full-screen fade around an asynchronous scene load. A request moves the state from NONE
 * to FADE_IN, which raises the image's alpha over fadeTime while the load is held back from
 * activating. Once both the fade and the load are ready, every other object is destroyed and
 * activation is allowed. FADE_OUT then lowers the alpha after the load finishes, and NONE destroys
 * the fade's parent object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace submit
{
	public class Fade : MonoBehaviour {
		public Color fadeColor = Color.black;
		public float fadeTime = 0.5f;
		
		public enum STATE{ 
			NONE,
			FADE_IN,
			LOAD_WAIT,
			FADE_OUT,
		};
		private STATE mState;
		private STATE mPreState;
		
		
		private Color mColor;
		
		private GameTimer mFadeTimer;
		
		private AsyncOperation mAsync;
		
		private Image mImage;
		public GameObject loadingObj;




		// Use this for initialization
		void Start () {
			// The parent is kept across loads because this component has to keep running through
			// the scene switch it starts.
			DontDestroyOnLoad( gameObject.transform.parent.gameObject );
			
			mFadeTimer = new GameTimer(fadeTime);
			
			mColor = fadeColor;
			// Starts fully transparent; after this only the alpha changes, and fadeColor supplies
			// the RGB.
			mColor.a = 0.0f;
			
			mImage = GetComponentInChildren<Image>();
			loadingObj.SetActive(false);
		}
		
		// Update is called once per frame
		void Update () {
			if(mState!=mPreState){
				mPreState = mState;
			}
			
			// NONE is the enum default, so a request must arrive before the first Update or the
			// object destroys itself at once; SceneManager sends one right after creating it.
			switch(mState){
				case STATE.NONE:
					Object.Destroy(transform.parent.gameObject);
				break;
				case STATE.FADE_IN:
					mFadeTimer.Update();
					// With fadeTime 0.5, timeRate is 0.5 after 0.25 s and alpha is 0.5; the
					// loading object appears after that point.
					mColor.a =  Mathf.Lerp(0.0f , 1.0f, mFadeTimer.timeRate);
					mImage.color = mColor;
					if( mFadeTimer.timeRate > 0.5f && !loadingObj.activeSelf){
						loadingObj.SetActive(true);
					} 
					
					// While activation is held, Unity stops progress at 0.9 when loading is done,
					// so this waits for both the fade and the load.
					if(mFadeTimer.IsTimeUp() && mAsync.progress >=0.9f){
						// Old objects are removed before activation is released, so only this fade
						// and its parent carry over.
						DestroyAll();
						System.GC.Collect();
						mState = STATE.FADE_OUT;
						mFadeTimer.Reset();
						mAsync.allowSceneActivation = true;
					}
				break;
				case STATE.FADE_OUT:
					// The fade-out timer advances only once the new scene is active, so the screen
					// stays covered while it activates.
					if(mAsync.isDone){
						mFadeTimer.Update();
						loadingObj.SetActive(false);
						mColor.a =  Mathf.Lerp(1.0f , 0.0f, mFadeTimer.timeRate);
						mImage.color = mColor;
						if(mFadeTimer.IsTimeUp()){
							mState = STATE.NONE;
							mFadeTimer.Reset();
						}
					}
					break;
			}
			

			
		}
		
		public void ChangeFadeScene(string sceneName) {
			// A request that arrives during a fade is ignored.
			if(mState == STATE.NONE){
				mAsync = Application.LoadLevelAsync(sceneName);
				mAsync.allowSceneActivation = false;
				mState = STATE.FADE_IN;
			}
		}
		
		/// <summary>
		/// The caller controls allowSceneActivation; if it is still true, the scene can switch
		/// before the fade covers the screen.
		/// </summary>
		public void ChangeFadeScene(AsyncOperation asyncOperation){
			if(mState == STATE.NONE){
				mAsync = asyncOperation;
				mState = STATE.FADE_IN;
			}
		}
		
		IEnumerator LoadAsync(string nextScene){
			mAsync = Application.LoadLevelAsync(nextScene);
			mAsync.allowSceneActivation = false;
			while(mAsync.progress < 0.9f){
				Debug.Log("mAsync.isDone");
				yield return new WaitForEndOfFrame();
			}
			
			yield return mAsync;
		}
		
		
		/// <summary>
		/// Objects are kept by name alone: anything named like this object or its parent survives,
		/// and every other object found is destroyed.
		/// </summary>
		private void DestroyAll(){
			var objs = GameObject.FindObjectsOfType<GameObject>();
			
			for(int i=0 ; i<objs.Length ; ++i){
				if( (objs[i].name != gameObject.name) && (objs[i].name != gameObject.transform.parent.name) ){
					Object.Destroy( objs[i] );
				}
			}
		}
		
		public float getRate(){
			// Returns 0 until Start has created the timer.
			if(mFadeTimer==null){
				return 0.0f;
			}
			return mFadeTimer.timeRate;
		}
		
		public Fade.STATE getState(){
			return mState;
		}
		
		public void playStartSE(){
			
		}
	}
}
