/*
 * Shows two logos in turn while the next scene loads in the background, then hands that load to
 * SceneManager. Each state runs its setup once, on the frame after it is entered, and advances
 * when its GameTimer expires: hold the first logo, fade it out, fade the second in, hold it, then
 * hand off. A mouse press at any point skips straight to the handoff.
 */
using UnityEngine;

namespace submit
{
	public class LogoManager : MonoBehaviour {
		public Sprite fennefenSprite;
		public Sprite tukurenSprite;

		private enum STATE{
			FENNEFEN_LOGO_WAIT,
			FENNEFEN_FADE_OUT,
			WAIT,
			TUKUREN_LOGO_WAIT,
			TUKUREN_FADE_OUT,

		};
		private STATE mState;
		private STATE mPreState;
		public float dispTime = 1.0f;
		public float fadeoutTime = 0.5f;
		private GameTimer timer;
		private SpriteRenderer mSR;
		private bool mIsChangeState = true;
		public string nextSceneName = "submit_Launchar_tate";

		private bool mIsChangeScene;
		private AsyncOperation mAsync;


		// Use this for initialization
		void Start () {
			mSR = GetComponent<SpriteRenderer>();

			// Loading starts at once with activation held, so the logo time doubles as load time.
			mAsync = Application.LoadLevelAsync(nextSceneName);
			mAsync.allowSceneActivation = false;



			Application.targetFrameRate = 60;

			// Counts one launch for the review popup each time this screen starts.
			PopupWindow.AddLaunchCount();

		}

		// Update is called once per frame
		void Update () {
			// mState and mPreState both start at the first enum value, so the initial true of
			// mIsChangeState is what runs the first state's setup.
			if(mState != mPreState){
				mPreState = mState;
				mIsChangeState = true;
			}

			switch( mState ){
			case STATE.FENNEFEN_LOGO_WAIT:
				if(mIsChangeState){
					mSR.sprite = fennefenSprite;
					mSR.color = AlphaChange(mSR.color,1.0f);
					timer = new GameTimer(dispTime);
				}
				if(timer.Update()){
					mState = STATE.FENNEFEN_FADE_OUT;
				}
				break;
			case STATE.FENNEFEN_FADE_OUT:
				if(mIsChangeState){
					timer = new GameTimer(fadeoutTime);
				}
				timer.Update();
				// timeInverseRate runs from 1 to 0; with fadeoutTime 0.5, alpha is 0.5 after 0.25
				// s.
				mSR.color = AlphaChange(mSR.color,timer.timeInverseRate);

				if(timer.IsTimeUp()){
					mState = STATE.WAIT;
				}

				break;
			case STATE.WAIT:
				if(mIsChangeState){
					mSR.sprite = tukurenSprite;
					timer = new GameTimer(fadeoutTime);
				}
				timer.Update();
				// Fades the second sprite in over the same duration.
				mSR.color = AlphaChange(mSR.color,timer.timeRate);
				if(timer.IsTimeUp()){
					mState = STATE.TUKUREN_LOGO_WAIT;
				}
				break;
			case STATE.TUKUREN_LOGO_WAIT:
				if(mIsChangeState){
					mSR.color = AlphaChange(mSR.color,1.0f);
					timer = new GameTimer(dispTime);
				}
				if(timer.Update()){
					mState = STATE.TUKUREN_FADE_OUT;
				}
				break;
			case STATE.TUKUREN_FADE_OUT:
				// From here Fade takes over the screen, and this state does nothing more.
				if(mIsChangeState && !mIsChangeScene){
					SceneManager.SceneChange( mAsync );
					mIsChangeScene = true;
				}
				break;
			default:
				break;
			}
			mIsChangeState = false;


			// GetMouseButton is true while the button is held; mIsChangeScene blocks a second
			// handoff if the sequence also reaches its end.
			if(Input.GetMouseButton(0) && !mIsChangeScene ){
				SceneManager.SceneChange( mAsync );
				mIsChangeScene = true;
			}

		}

		/// <summary>
		/// Returns a copy with alpha set to alpha times maxAlpha; for example, 0.5 and 1 give 0.5.
		/// </summary>
		private Color AlphaChange(Color color,float alpha,float maxAlpha = 1.0f){
			Color ret = color;
			ret.a = alpha * maxAlpha;

			return ret;
		}
	}	
}
