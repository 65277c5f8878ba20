namespace oblera
{
	/// <summary>
	/// 1ラウンドの成績
	/// </summary>
	public class ScoreParam
	{
		public int Score;			//スコア
		public int Node;			//つないだノード数
		public int MissTap;			//ミスタップ数
		public float AverageTime;	//平均反応時間
		public float Accuracy;		//正確さ 0～1

		public ScoreParam()
		{
		}

		// リセット.
		public void Reset()
		{
			// Zeroes every field, so one object can serve each new round.
			Score = 0;
			Node = 0;
			MissTap = 0;
			AverageTime = 0f;
			Accuracy = 0f;
		}
	}
}
