/*
 * Drives the DonutsIndicator on the same object from a GameTimer. While it is playing in the
 * InGame scene, each frame the timer's rate is mapped through mIndicatorAnimation and passed to
 * SetRate. When a non-looping timer reports that it has finished, the mEndType action runs instead
 * of the indicator update. Play, Stop and Reset let other classes toggle and restart the run.
 */
using UnityEngine;


using UnityEngine.UI;


namespace oblera
{
	/*
	 *	制限時間(mLimitTime) (秒)			!エディタ起動中には変更不可
	 *	アニメーション動作(mIndicatorAnimation)
	 *	アニメーション後の動作(mEndType)
	 *	繰り返すかどうか(mIsLoop)
	 *
	 *	Unityのパブリック関数を使うと、他クラスからも制御可能です。
	*/

	[RequireComponent(typeof(DonutsIndicator))]

	public class DonutsTimer : MonoBehaviour
	{
		public enum OnEndType : int
		{
			DoNothing = 0,
			Inactivate,
			Destroy,
		};

		//制限時間
		[SerializeField, Header( "制限時間" )]
		private float mLimitTime;
		//インジケータの動き
		[SerializeField, Header( "インジケータの動き" )]
		private AnimationCurve mIndicatorAnimation;
		
		//動作するか
		private bool mIsPlay;

		private	DonutsIndicator	mIndicator;

		//繰り返すかどうか
		[SerializeField, Header( "繰り返すかどうか" )]
		private bool mIsLoop = true;

		[SerializeField, Header( "アニメーションが終わった時の処理" )]
		private OnEndType mEndType = OnEndType.Inactivate;

		[SerializeField, Header( "生成された時点でアニメーションを開始する" )]
		private bool mIsPlayOnAwake = true;

		//タイマー
		private GameTimer mTimer = new GameTimer();



		//以下アウトライン---------------

		//最初に呼ばれる関数
		private void	Awake()
		{
			//内部参照を生成しておく
			mIndicator = this.gameObject.GetComponent<DonutsIndicator>();

			mTimer.mTimeLimit = Mathf.Max( mLimitTime, 0f );


			//開始直後の状態に初期化
			Reset();
		}

		//毎フレーム呼ばれる関数
		private void Update()
		{
			if ( !mIsPlay ) return;

			if ( SceneManager.NowScene != SceneManager.eSceneName.InGame )
			{
				return;
			}


			//アニメーションが終わったらOnEndに設定された動作をする
			if ( mTimer.update( mIsLoop ) && !mIsLoop )
			{
				switch ( mEndType )
				{
					case OnEndType.DoNothing:	Stop();	break;
						
					// Inactivate resets first, so the object comes back at time zero when it is
					// reactivated.
					case OnEndType.Inactivate:	Reset(); this.gameObject.SetActive( false );	break;
						 
					case OnEndType.Destroy:	Destroy( this.gameObject );	break;
				}
			}
			else
			{
				//	インジケータを更新
				updateIndicator();
			}
		}

		//インジケータ管理処理
		private void updateIndicator()
		{
			//	インジケータを更新
			mIndicator.SetRate( mIndicatorAnimation.Evaluate( mTimer.mTimeRate ) );
		}




		//ここまでアウトライン----------




		//---------publicな関数---------


		//リセット呼ぶと最初からやり直す
		public void Reset()
		{
			mTimer.mTimeCnt = 0.0f;
			mIsPlay = mIsPlayOnAwake;

			if ( mIsPlayOnAwake )
			{
				updateIndicator();
			}
		}

		//再生
		public void Play()
		{
			mIsPlay = true;
		}

		//一時停止
		public void Stop()
		{
			mIsPlay = false;
		}

		//停止
		public void Stop( bool isReset )
		{
			// Reset may set mIsPlay to true, so Stop runs afterwards to leave the timer stopped in
			// either case.
			if ( isReset )
			{
				Reset();
			}
			Stop();
		}

		public void SetTimer( float limit )
		{
			mTimer.mTimeLimit = Mathf.Max( limit, 0f );
		}

		public bool isPlaying()
		{
			return mIsPlay;
		}
	}
}
