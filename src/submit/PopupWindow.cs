/*
 * Schedules and tracks a store-review popup whose state and launch count persist in PlayerPrefs.
 * AddLaunchCount raises the stored count on each launch unless the user has opted out. A display
 * request arms a one-second delay when at least POPUP_COUNT launches have built up and the stored
 * state matches. Update then opens the native popup through PopupUtility, resets the count, polls
 * each frame for the answer and stores the resulting state.
 */
using UnityEngine;

namespace submit
{
	//Popupの状態管理
	public class PopupWindow : MonoBehaviour
	{
		private static PopupWindow mInstance = null;
		/// <summary>
		/// Taken from UrlToReview when the component is constructed.
		/// </summary>
		private string url = UrlToReview.url;

		//表示文字列シリーズ
		private string title;
		private string mes;
		private string yes_str;
		private string late_str;
		private string no_forever_str;

		//ポップアップを起動する回数
		private static float POPUP_WAIT_TIME = 1.0f;	//シーンが切り替わって発生させるまでの猶予時間
		/// <summary>
		/// With 3, the popup becomes eligible once the count reaches 3, for example on the third
		/// launch after a fresh install.
		/// </summary>
		private static int POPUP_COUNT = 3;

		//ポップアップのPlayerPrefsのKey
		private static string STATE_KEY = "submit_launch_key_state";
		private static string LAUNCH_COUNT_KEY = "submit_launch_key_count";

		//ポップアップのState
		public enum STATE
		{
			//初めて起動した
			FIRST,

			//ポップアップを後でで見送った状態
			LATE_POPUP,

			//ポップアップしないようになった
			NO_POPUP_FOREVER
		}

		/// <summary>
		/// Both public fields are overwritten from PlayerPrefs in Start, so values set in the
		/// inspector do not last.
		/// </summary>
		public int mLaunchCount = 0;
		public int mState = (int)STATE.FIRST;
		private bool mIsPopup = false;
		private bool mIsPopupWait = false;
		private bool isPressYes = false;
		private GameTimer mTimer;


	
		#region pubulic
		//シングルトンインスタンス
		public static PopupWindow Instance
		{
			get
			{
				// インスタンスの確認
				if (mInstance == null)
				{
					// Looked up lazily; it stays null when no PopupWindow exists, and callers
					// check for that.
					mInstance = FindObjectOfType<PopupWindow>();
				}
				return mInstance;
			}
		}


		// Use this for initialization
		void Start()
		{
			// GetiOSVersion returns a fixed 10, so the standard strings are the ones chosen.
			if (GetiOSVersion() < 7.0f)
			{
				title = UrlToReview.ios6Title;
				mes = UrlToReview.ios6Mes;
				yes_str = UrlToReview.ios6Yes;
				late_str = UrlToReview.ios6late;
				no_forever_str = UrlToReview.ios6no_forever;
			}
			else
			{
				title = UrlToReview.title;
				mes = UrlToReview.mes;
				yes_str = UrlToReview.yes;
				late_str = UrlToReview.late;
				no_forever_str = UrlToReview.no_forever;
			}
			mTimer = new GameTimer();
			mTimer.limitTime = POPUP_WAIT_TIME;
			// A full timer leaves no countdown pending before the first request; Reset restarts it
			// from zero when a popup is armed.
			mTimer.SetFullTime();
			// Stored as an int and read back with FIRST as the default when the key is absent.
			mState = PlayerPrefs.GetInt(STATE_KEY, (int)STATE.FIRST);
			// Read once here; AddLaunchCount later changes only PlayerPrefs, not this field.
			mLaunchCount = PlayerPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
		}

		//最初の玄関に戻ってきた時にこの関数を呼び出す
		//ポップアップさせるかどうかを判断する
		public static void AddLaunchCount()
		{
			STATE state = (STATE)PlayerPrefs.GetInt(STATE_KEY, (int)STATE.FIRST);
			// Users who opted out stop accumulating launches.
			if (state == STATE.NO_POPUP_FOREVER) return;

			int count = PlayerPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
			count++;
			PlayerPrefs.SetInt(LAUNCH_COUNT_KEY, count);
		}

		public void DisplayPopupWindow()
		{
			// This path fires only for users who chose later before.
			if (mState != (int)STATE.LATE_POPUP) return;
			if (mLaunchCount >= POPUP_COUNT)
			{
				//ポップアップウインドウを時間差で発生させる
				mIsPopupWait = true;
				mIsPopup = false;
				mTimer.Reset();
			}
		}

		public void DisplayPopupWindowHighScore()
		{
			// The high-score path fires only for users who have never answered.
			if (mState != (int)STATE.FIRST) return;
			if (mLaunchCount >= POPUP_COUNT)
			{
				//マイベスト更新時ならポップアップウインドウを時間差で発生させる
				mIsPopupWait = true;
				mIsPopup = false;
				mTimer.Reset();
			}
		}

		//ポップアップウインドウ停止
		public void StopPopupWindow()
		{
			mIsPopupWait = false;
			mIsPopup = false;
			mTimer.Reset();
		}


		//ポップアップウインドウが表示中かどうかを返す
		public bool IsPopupWindow()
		{
			return mIsPopup;
		}



		public static float GetiOSVersion()
		{
			return 10.0f;
		}

		// Update is called once per frame
		void Update()
		{
			//ポップアップウインドウ待ち
			if (mIsPopupWait)
			{
				//待機時間をカウント
				if (mTimer.Update())
				{
					// Reached about one second after arming, since the timer is NORMAL with limit
					// POPUP_WAIT_TIME; resetting the count means three more launches before the
					// next request can arm.
					mIsPopup = true;
					mIsPopupWait = false;
					PopupUtility.OpenPopupWindow(title, mes, yes_str, late_str, no_forever_str);
					mLaunchCount = 0;
					PlayerPrefs.SetInt(LAUNCH_COUNT_KEY, mLaunchCount);
				}
				//待機時間中にタップされたら待機中止
				else if (Input.GetButtonDown("Fire1"))
				{
					// Cancelling leaves the count and state unchanged, so the next request can arm
					// again.
					mIsPopup = false;
					mIsPopupWait = false;
					mTimer.Reset();
				}
			}

			//ポップアップウインドウの選択待ち
			if (!mIsPopup) return;

			//PopupUtilityから返り値を取得
			PopupUtility.RESULT result = PopupUtility.getResult();
			switch (result)
			{
			// WAIT keeps the popup marked open and polls again next frame.
			case PopupUtility.RESULT.WAIT:
				{
				}
				break;
			case PopupUtility.RESULT.YES:
				{
					// isPressYes is never cleared, so the store page opens at most once in this
					// component's lifetime.
					if (isPressYes == true)
					{
						return;
					}
					isPressYes = true;
					Application.OpenURL(url);
					mIsPopup = false;
					mState = (int)PopupWindow.STATE.NO_POPUP_FOREVER;	//はい押したので次回からはポップアップしない状態へ
					PlayerPrefs.SetInt(STATE_KEY, mState);
				}
				break;
			case PopupUtility.RESULT.LATE:
				{
					mIsPopup = false;
					mState = (int)PopupWindow.STATE.LATE_POPUP;	//後でを押したので次回起動時には見送り状態に移行
					PlayerPrefs.SetInt(STATE_KEY, mState);
				}
				break;
			case PopupUtility.RESULT.NOFOREVER:
				{
					mIsPopup = false;
					mState = (int)PopupWindow.STATE.NO_POPUP_FOREVER;	//もう表示しないを押したので次回からはポップアップしない状態へ
					PlayerPrefs.SetInt(STATE_KEY, mState);
				}
				break;
			}
		}
	#endregion
	}
}
