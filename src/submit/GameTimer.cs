using UnityEngine;

namespace submit
{
	/// <summary>
	/// ゲーム内で使うタイマー
	/// </summary>
	[System.Serializable]
	public class GameTimer
	{
		public float limitTime;				//タイマーの限界時間
		public float leftTime;				//道中経過した時間
		public TYPE type;					//タイマーの種類
		private bool mIsEndOneShot = false;
		private bool mIsTimeUp = false;
		private bool mIsPingPongUp = true;	//現在、pingpongタイマーが往路中か
		
		// 	タイマーの種類
		public enum TYPE {
			NORMAL,			// 1 : leftTime が limit_timeに達したら終了
			/// <summary>
			/// ONE_SHOT reports true only on the first frame it reaches the limit, not forever.
			/// </summary>
			ONE_SHOT,		// 2 : leftTime が limit_timeに達したら終了したのち、常に true を返す
			LOOP,			// 3 : leftTime が limit_time に達したら終了して true を返す。その後0に戻る。
			LOOP_SMOOTH,	// 4 : LOOP の limit_time 超過分を次の周回に運ぶ
			/// <summary>
			/// LOOP_PINGPONG only flips the count direction; no switch case handles it, so it never
			/// times out and timeRate stays unchanged.
			/// </summary>
			LOOP_PINGPONG
		}
		

		
		//コンストラクタ
		public GameTimer()
		{
			// A bare timer hits the limitTime == 0 branch until limitTime is set.
			limitTime = 0.0f;
			leftTime = 0.0f;
		}
		//ざっくりとtimeだけ
		public GameTimer(float _limitTime)
		{
			// Type defaults to NORMAL.
			limitTime = _limitTime;
		}
		//timeとタイマータイプだけ
		public GameTimer(float _limitTime, GameTimer.TYPE _type)
		{
			limitTime = _limitTime;
			type = _type;
		}
		
		
			
		//プロパティ
		public float timeRate{ get; private set; }	//時間の割合 制限時間と同じ値なら1 経過時間が0なら0
		public float timeInverseRate{ get { return 1.0f - timeRate; } }	//経過時間と制限時間が同じなら0 経過時間が0なら1
		/// <summary>
		/// leftTime counts elapsed time, so this is the remaining time.
		/// </summary>
		public float remainingTime{ get { return limitTime - leftTime; } }

		
		
		//軽量化のためにオーバーロードした関数
		/// <summary> 経過時間を更新する 時間経過を等倍で増やす </summary>
		public bool Update(){ return Update(1.0f);}
		/// <summary>経過時間を更新する 時間経過を好きな量で増やす 負の数値を入れれば時間が逆行する</summary>
		public bool Update(float scale){
			//経過時間漬けの値がない場合はgenerator側で経過時間チェックを行った時に
			//今flagが立った感じに調整する
			if (limitTime == 0.0f)
			{
				if (type == TYPE.ONE_SHOT)
				{
					if (mIsEndOneShot == false)
					{
						mIsEndOneShot = true;
						return true;
					}
					return false;
				}
				timeRate = 1.0f;
				return true;
			}


			// 経過時間を増やす
			/* PingPongタイマーの往路中か、他の種類のタイマーの場合は加算、
			PingPongタイマーの復路中なら、経過時間を減らしていく */
			if(type != TYPE.LOOP_PINGPONG || mIsPingPongUp){
				leftTime += Time.deltaTime * scale;
			}
			else{
				leftTime -= Time.deltaTime * scale;
			}

			// 経過時間のチェック
			switch(type)
			{
				// ノーマルタイマー
				case TYPE.NORMAL:
					// 経過時間制限以上は時間を増やさない
					leftTime = Mathf.Min(leftTime, limitTime);
					// 経過時間から後何パーセントあるかを求める
					timeRate = leftTime / limitTime;
					
					mIsTimeUp = (timeRate >= 1.0f);
					break;

				// ワンショットタイマー
				case TYPE.ONE_SHOT:
					// 経過時間制限以上は時間を増やさない
					leftTime = Mathf.Min(leftTime, limitTime);
					// 経過時間から後何パーセントあるかを求める
					timeRate = leftTime / limitTime;
					 
					// タイムアップ中でなく、開始一回目なら時間を終了判定に
					mIsTimeUp = (timeRate >= 1.0f);
					if(mIsTimeUp && !mIsEndOneShot){
						mIsEndOneShot = true;
						mIsTimeUp = true;
					}else{
						mIsTimeUp = false;
					}
					break;

				// ループタイマー
				case TYPE.LOOP:
					// 経過時間制限以上は時間を増やさない
					leftTime = Mathf.Min(leftTime, limitTime);
					// 経過時間から後何パーセントあるかを求める
					timeRate = leftTime / limitTime;
					
					mIsTimeUp = (timeRate >= 1.0f);
					
					// オーバーしたら経過時間を0に戻す
					if(mIsTimeUp){
						// LOOP drops the overshoot; e.g. limit 1 s, reaching 1.03 s restarts at 0.
						leftTime = 0.0f;
					}
					break;

				// ループタイマースムーズ
				case TYPE.LOOP_SMOOTH:
					// オーバーしていたら経過時間を limittimeずつ引いていく
					mIsTimeUp = leftTime >= limitTime;
					if(mIsTimeUp){
						// LOOP_SMOOTH keeps the overshoot: 1.03 s with limit 1 s becomes 0.03 s.
						// Only one limit is subtracted per call.
						leftTime -= limitTime;
					}

					timeRate = leftTime / limitTime;
					
					break;
			}
			
			
			//経過時間でtrueを返す
			return mIsTimeUp;
		}
		
		/// <summary>経過時間、timeRateを0に戻す</summary>
		public void Reset(){
			leftTime = 0.0f;
			timeRate = 0.0f;
			
			mIsEndOneShot = false;
		}
		/// <summary>endtimeとtimeRateを一杯にする</summary>
		public void SetFullTime(){
			// A full timer reports time up at once through IsTimeUp.
			leftTime = limitTime;
			timeRate = 1.0f;
		}
		/// <summary>timeを1~0の値で入力する</summary>
		public void SetLeftTime(float time){
			leftTime = time;
			// Takes seconds, not a 0–1 value; a zero limitTime gives a non-finite rate.
			timeRate = leftTime / limitTime;
		}
		/// <summary>経過時間を1~0の間で入力する</summary>
		public void SetTimeRate(float rate){
			timeRate = rate;
			leftTime = limitTime * rate;
		}
		
		/// <summary>経過時間が経過しているかどうか</summary>
		public bool IsTimeUp(){
			// Compares timeRate only, so it also holds on the frames after a LOOP or ONE_SHOT
			// Update returned false.
			mIsTimeUp = (timeRate >= 1.0f);
			return mIsTimeUp;
		}

	}
}
