/*
 * Result-screen button that composes a tweet from the result score and evaluation and passes it to
 * TwitterUtility. Pressing it shrinks the RectTransform to 0.8 of its default scale as feedback.
 * After a tweet, m_IsReleased stays true for m_waitTime seconds, counted in Update, or until the
 * button is disabled.
 */
using UnityEngine;
using oblera;

namespace submit
{
	public class TwitterButton : MonoBehaviour
	{
		private string mTweet;
		private string mTweetHeader;
		private string mTweetMiddleLine;
		private string mTweetFooter;


		private RectTransform mRectTrans;
		private Vector3 mDefaultScale = Vector3.one;
		private float mPushChangeScale = 0.8f;
		private UnityEngine.UI.Button[] m_OtherButtons;
		private ButtonOverride m_ResultButton;

		public bool mIsButtonDisabled = false;

		public bool m_IsReleased = false;

		private float m_time = 0f;
		private float m_waitTime = 2.0f;//ボタンが解放された状態を維持する時間


		// Use this for initialization
		void Start()
		{

			// The tweet is built as header + score + middle line + evaluation + footer.
			mTweetHeader = "無料アプリ「GENEGENE」でSCORE";
			mTweetMiddleLine = "点【";
			mTweetFooter = "】を出した！\n精密なタッチを積み上げて、最高記録を樹立しよう！！\n公式→http://game.example/tsukuren/ #つくれん #GENEGENE #FENNEFEN";

			mRectTrans = transform as RectTransform;
			mDefaultScale = mRectTrans.localScale;

			m_IsReleased = false;


		}



		// Update is called once per frame
		void Update()
		{

			if (m_IsReleased)
			{
				// At 60 fps with m_waitTime 2.0, the flag clears after about 120 frames.
				m_time += Time.deltaTime;
				if (m_time >= m_waitTime)
				{
					m_IsReleased = false;
					m_time = 0f;
				}
			}


		}

		void OnTap() {
			// Taps made with two or more touches are ignored.
			if (Input.touchCount >= 2)
			{
				return;
			}
			if (oblera.SceneManager.NowScene != oblera.SceneManager.eSceneName.Result)
			{
				return;
			}

			// No tweet is sent while the review popup is open, and a pending popup is cancelled so
			// it cannot open during the tweet.
			if (PopupWindow.Instance != null)
			{
				if (PopupWindow.Instance.IsPopupWindow())
				{
					return;
				}
				PopupWindow.Instance.StopPopupWindow();
			}
			//ツイート文を作成
			mTweet = mTweetHeader +Singleton<ResultManager>.I.sub_GetResultScore() + mTweetMiddleLine +  Singleton<ResultManager>.I.sub_GetResultEvaluation() + mTweetFooter;
			//Tweetを起動
			TwitterUtility.tweet(mTweet);
			Debug.Log("Tweet message:" + mTweet);

			m_IsReleased = true;
			// Restores the scale set by PushDown.
			mRectTrans.localScale = mDefaultScale;
		}

		//スキップを行った時に各ボタンをReleaseにする命令
		public void Release()
		{

		}


		public void PushDown()
		{
			// With a default scale of 1 this gives 0.8.
			mRectTrans.localScale = mDefaultScale * mPushChangeScale;
		}
		public void PushUp()
		{
			mRectTrans.localScale = mDefaultScale;
		}

		private void OnEnable()
		{
			// OnEnable runs before Start, so the transform and default scale are captured here as
			// well.
			if (mRectTrans == null)
			{
				mRectTrans = transform as RectTransform;
				mDefaultScale = mRectTrans.localScale;
			}

			mRectTrans.localScale = new Vector3(1.05f, 1.05f, 1f);
			Debug.Log("Reset twitter button's scale. ");
		}
		private void OnDisable()
		{
			if (m_IsReleased)
			{


				// Clears the released state so the next enable starts fresh.
				m_IsReleased = false;
				m_time = 0f;
				Debug.Log("Turn off release flag.");
			}
		}

		//SkipManager用
		public void Tweet()
		{
			// Goes through the same guards as a tap.
			OnTap();
		}

	}
}
