/*
 * Adds Time.deltaTime toward a limit on each update call and keeps the elapsed fraction, 0 to 1,
 * that getTimeRate returns.
 */
using UnityEngine;

namespace oblera
{
	/// <summary>
	/// ゲーム内で使うタイマー 経過時間と制限時間に対する割合を持つ
	/// </summary>
	[System.Serializable]
	public class GameTimer
	{
		public float mTimeLimit;	//制限時間
		public float mTimeCnt;		//経過時間
		public float mTimeRate;		//経過の割合 0～1

		//コンストラクタ
		public GameTimer()
		{
		}
		public GameTimer(float limit)
		{
			mTimeLimit = limit;
		}

		/// <summary>時間を進める 時間切れになったらtrue（以後もtrueのまま）</summary>
		public bool update()
		{
			return update(false);
		}

		/// <summary>時間を進める isLoopなら時間切れでtrueを返し、超過分を持ち越して最初から</summary>
		public bool update(bool isLoop)
		{
			//制限時間がない場合はすぐに時間切れ
			if (mTimeLimit <= 0f)
			{
				// A zero or negative limit counts as time up at once, which also keeps the rate
				// below from dividing by zero.
				mTimeRate = 1f;
				return true;
			}

			mTimeCnt += Time.deltaTime;
			bool isTimeUp = mTimeCnt >= mTimeLimit;
			if (isTimeUp)
			{
				// With isLoop the overshoot carries over: limit 2 and count 2.3 give count 0.3 and
				// rate 0.15; otherwise the count holds at 2, so rate stays 1 and every later
				// update returns true.
				mTimeCnt = isLoop ? mTimeCnt % mTimeLimit : mTimeLimit;
			}
			mTimeRate = mTimeCnt / mTimeLimit;
			return isTimeUp;
		}

		/// <summary>経過時間、割合を0に戻す</summary>
		public void reset()
		{
			mTimeCnt = 0f;
			mTimeRate = 0f;
		}

		public float getTimeRate()
		{
			return mTimeRate;
		}
	}
}
