/*
 * Accumulates one play's score, node count, miss taps and reaction times, and pushes each new
 * score total to a ScoreAnimation. AddScore runs for each successful tap. GetParam finalises the
 * average time and accuracy, reports them to achievements and adds to the saved total node count.
 * Reset clears everything for the next run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera {
	public class ScoreManager : Singleton<ScoreManager> {

		private ScoreParam m_Param;
		private List<float> m_TouchTimeRecord;  // 反応記録.

		[SerializeField][Header("スコアアニメーション用")]
		private ScoreAnimation m_ScoreAnim;

		[SerializeField][Header("タッチスコア(点数)")]
		private int m_DefultScore = 50;

		[SerializeField][Header("制限オーバーボーナススコア(点数)")]
		private int m_LimitOverScore = 20;

		[Header("コンボの最大倍率")]
		[SerializeField]
		private float m_ComboMag = 2.0f;

		public ScoreManager(){}

		void Awake(){
			m_Param = new ScoreParam ();
			m_TouchTimeRecord = new List<float> ();
		}

		public void AddScore(float touchTime,float lineTime,int comboNum,bool limitOver = false){

			int Lv = Singleton<GeneGenerator> .I.getLevel () + 1;
			int score = 0;

			// 反応によって加算量は変化するので：まずプログラム内.
			AddTouchTimeRecord (touchTime);

			// Example at level 2 (Lv 3) with lineTime 0.5, combo 30 and no bonus: 150 + 25 = 175,
			// and 175 times 1.3 truncates to 227.
			score += m_DefultScore*Lv;
			score += (int)(m_DefultScore * lineTime);
			// The limit-over bonus is paid only when the time pool went over its cap.
			if (limitOver) score += m_LimitOverScore*Lv;



			// Each combo adds 1%, capped at m_ComboMag; with the default of 2.0 the cap is reached
			// at 100 combos.
			float comboMag = 1.0f + comboNum * 0.01f;
			if (comboMag >= m_ComboMag) {
				comboMag = m_ComboMag;
			}

			score = (int)(score * comboMag);

			m_Param.Score += score;
			// The score is clamped to 999999 and the node count to 999.
			if (m_Param.Score > 999999) {
				m_Param.Score = 999999;
			}
			m_ScoreAnim.NewScore (m_Param.Score);

			m_Param.Node += 1;
			if (m_Param.Node > 999) {
				m_Param.Node = 999;
			}
				
		}

		// ミスタップ分の加算.
		public void AddMissTap(){
			m_Param.MissTap += 1; 
		}

		// 反応記録に追加.
		private void AddTouchTimeRecord(float time){
			m_TouchTimeRecord.Add (time);
		}

		// リセット.
		public void Reset(){
			m_Param.Reset ();
			m_ScoreAnim.Reset ();
			m_TouchTimeRecord.Clear ();

		}

		/// <summary>
		/// Clamps the score into 0..999999 and leaves nodes, misses and reaction records untouched.
		/// </summary>
		public void SetScore(int score){

			m_Param.Score = Mathf.Min( score, 999999);
			if (m_Param.Score < 0) {
				m_Param.Score = 0;
			}
			m_ScoreAnim.NewScore(m_Param.Score);
		}

		public int GetScore(){

			return m_Param.Score;
		
		}

		public ScoreParam GetParam(){
			
			m_Param.AverageTime = GetAverage ();
			// With no nodes and no misses this is 0/0, which gives NaN.
			m_Param.Accuracy = (float)m_Param.Node / (float)(m_Param.Node + m_Param.MissTap);

			// 通算呼吸数を加算.
			int node = PlayerPrefs.GetInt(PrefKeys.TotalNode);
			node += m_Param.Node;
			Singleton<AchievementManager>.I.SensoryMoter(node);
			PlayerPrefs.SetInt (PrefKeys.TotalNode, node);

			Singleton<AchievementManager> .I.Evolution (m_Param.Score);
			Singleton<AchievementManager> .I.NeverGiveUp (m_Param.MissTap);
			Singleton<AchievementManager> .I.AvarageHitter(m_Param.AverageTime,m_Param.Node);	// マイナスとゼロで割るとNaNとInfinityが出るから手前でキャッチ.
			Singleton<AchievementManager> .I.HawkEye(m_Param.Node,m_Param.Accuracy);

			if (Singleton<GameManager>.I.isMutation ()) {
				Singleton<AchievementManager> .I.GeneGenerator(m_Param.Node);
			}
			Singleton<TelopManager>.I.PlayTelop ();

			return m_Param;
		}

		// 平均時間の取得.
		public float GetAverage(){


			float total = 0;

			// The loop starts at index 1: the first record is the start tap, which has no
			// reaction time, so it is left out of the total and the divisor alike. With no
			// reaction after it the average is 0.
			for (int i = 1; i < m_TouchTimeRecord.Count; i++) {
				total += m_TouchTimeRecord [i];
			}

			return total/Mathf.Max(m_TouchTimeRecord.Count - 1, 1);
		}

		public ScoreParam Param{
			get{ return m_Param; }
		}
	}
}
