/*
 * Runs one round of a node-linking game. It spawns junction objects on a grid ahead of the current
 * one, runs two clocks (overall time left and a per-line budget), raises the level and scores each
 * link. generateStartJunction places the first junction, and startGeneration resets state and
 * starts the camera. Each link or miss then goes through generateNext, which settles time in
 * UpdateLeftTime, spawns a new batch with GeneGenerate when no candidates remain, and picks
 * mNextGene at random; that target is activated at once, or in CameraMoveEnd if the camera is
 * still moving. endGeneration deletes the junctions and resets everything for the next run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
	/// <summary>
	/// Holds mGenes (linked junctions kept on screen) and mActiveGenes (spawned candidates not yet
	/// linked); mCurrentGeneNum is raised and lowered alongside mActiveGenes.
	/// </summary>
	public class GeneGenerator : Singleton<GeneGenerator> {

		[SerializeField][Header("接続点オブジェクト")]
		private GameObject geneJunction;

		[SerializeField][Header("中継オブジェクト")]
		private GameObject geneRelay;

		[Header("点線オブジェクト")]
		[SerializeField]
		private GameObject dottedGeneRelay;

		[Header("ドーナツインジケータ")]
		[SerializeField]
		private GameObject donutsIndicator;

		[Header("ゲーム開始時のTapToStartオブジェクト")]
		[SerializeField]
		private GameObject tapToStart;

		[Header("背景マネージャ")]
		[SerializeField]
		private BGManager BG;

		[Header("TimeUpオブジェクト")]
		[SerializeField]
		private GameObject timeUp;

		/// <summary>
		/// True between startGeneration and endGeneration; it gates updateTimer and generateNext
		/// and makes repeated start calls return false.
		/// </summary>
		private bool mIsGeneration = false;
		/// <summary>
		/// Linked junctions still shown; index 0 is the oldest and is pruned first.
		/// </summary>
		private List<GameObject> mGenes;
		private GeneRelay mGeneRelay;
		/// <summary>
		/// Candidates waiting to be linked; mNextGene is drawn from here.
		/// </summary>
		private List<GameObject> mActiveGenes;


		private GameObject mCurrentGene;
		private GameObject mNextGene;
		
		private DottedLine mDottedGeneRelay;
		private DonutsTimer mDonutsTimer;

		[HideInInspector]
		public DIRECTION Direction = DIRECTION.FORWARD;
		private TransformAnimator mTapToStart;

		[HideInInspector]
		public float RotationAngle = 0;

		/// <summary>
		/// Overall time; reaching 0 ends the game, and it is capped at mMaxLeftTime when leftover
		/// line time is added.
		/// </summary>
		private float mLeftTime;
		/// <summary>
		/// Per-line budget taken from mLeftTimeTable[mLevel]; it counts down every frame, and once
		/// it is below zero the overall time drains instead.
		/// </summary>
		private float mCurrentLeftTime;
		private float mReactTime;
		/// <summary>
		/// Budget of the line just finished, used for the combo bonus; 0 means no previous line.
		/// </summary>
		private float mLastLineTime;
		private float mLastReactTime;

		[Header("制限時間")]
		[SerializeField]
		private float[] mLeftTimeTable;

		[Header("ノードが消滅するラインタイム閾値")]
		[SerializeField]
		private AnimationCurve mDeleteTimeCurve = null;
		[SerializeField][Header("レベルアップに必要な時間")]
		private float[] mNeedsTimes;
		/// <summary>
		/// Sum of mNeedsTimes, e.g. {10,20,30} gives 60; used to turn mAddedLevelTime into a 0..1
		/// progress fraction for mDeleteTimeCurve.
		/// </summary>
		private float mMaxLevelTime;
		private float mAddedLevelTime;

		/// <summary>
		/// Leftover line time still needed before a time-earned level-up can be flagged.
		/// </summary>
		private float mNextLevelTime;
		private int mLevel;

		private bool mIsLevelUp;

		[SerializeField][Header("レベルアップさせる時間帯")]
		private ForceLevelTable[] mLevelTable;
		[System.Serializable]
		public class ForceLevelTable
		{
			public float min, max;
		}
		/// <summary>
		/// Seconds spent in the current level; Update advances it even while the camera moves.
		/// </summary>
		private float mCurrentLevelTimer;

		[Header("レベルに応じた背景色(最大Lv+1用意すること)")]
		public Color[] BackgroundColor;

		[Header("レベルに応じたピンチ時背景色(最大Lv+1用意すること)")]
		public Color[] BackgroundPinchColor;

		[Header("レベルに応じた背景色(下)(最大Lv+1用意すること)")]
		public Color[] BackgroundBottomColor;

		[Header("レベルに応じた波色")]
		public Color[] BackWaveColor;

		[Header("レベルに応じたライン色")]
		public Color[] BackLineColor;

		[SerializeField][Header("レベルに応じた最大同時出現数(最大Lv+1用意すること)")]
		private int[] mMaxRandomNum;

		private int mCurrentGeneNum;

		private int mCombo;

		/// <summary>
		/// Next whole second at which the countdown sound plays; isAlert reports true once it drops
		/// below mCountDownStart.
		/// </summary>
		private int mCountDown;

		/// <summary>
		/// After a miss this keeps the overall clock draining even though the line budget was
		/// refilled, until the next successful link.
		/// </summary>
		private bool isMissed;

		[HideInInspector]
		public Vector3 NowFocus = Vector3.zero;

		[HideInInspector]
		public Vector3 NextFocus = Vector3.zero;

		[HideInInspector]
		public Vector3 CurrentGenePosition = Vector3.zero;

		[HideInInspector]
		public Vector3 ActiveGenePosition = Vector3.zero;

		[Header("判定範囲")]
		public float TapArea = 100;

		[Header("（奥スクロール時）どれだけ前に生成するか")]
		[SerializeField]
		private float mNextForwardDepth = 50.0f;

		[SerializeField][Header("（横・縦スクロール時）どれだけ前に生成するか")]
		private float mNextSideDepth = 10.0f;

		[SerializeField][Header("Geneを生成する盤面の横の大きさ")]
		private int mGridWidth = 5;
		[SerializeField][Header("Geneを生成する盤面の縦の大きさ")]
		private int mGridHeight = 5;

		[Header("Geneを生成する盤面のマスのサイズ")]
		[SerializeField]
		private float mGridExtent = 30;
		[SerializeField][Header("横生成時、縦生成時の範囲倍率")]
		private Vector2 mGridRate = Vector2.right * 1.5f + Vector2.up * 2.0f;

		[SerializeField][Header("Geneを生成する際の生成位置の揺らぎ")]
		private float mGridThreshold = 5.0f;

		[SerializeField][Header("初期持ち時間")]
		private float mDefaultLeftTime = 10.0f;

		[Header("持ち時間上限")]
		[SerializeField]
		private float mMaxLeftTime = 15.0f;

		[Header("残存Geneあたりの持ち時間")]
		[SerializeField]
		private float mLeftTimeByGene = 1.0f;
		
		[HideInInspector]
		public Vector3 CameraOffset = Vector3.zero;
		/// <summary>
		/// Set by changeDirection and copied into CameraOffset only on the next GeneGenerate, so a
		/// direction change shows with the next batch.
		/// </summary>
		private Vector3 mActivateCameraOffset = Vector3.zero;

		[SerializeField][Header("カメラの縦方向オフセット")]
		private float mCameraVerticalOffset = 80;

		[Header("カメラの横方向オフセット")]
		[SerializeField]
		private float mCameraHorizontalOffset = 50;

		[Header("TapToStartを生成するオフセット")]
		[SerializeField]
		private Vector3 mTapToStartOffset = Vector3.zero;

		[Header("TimeUpを生成するオフセット")]
		[SerializeField]
		private Vector3 mTimeUpOffset = Vector3.forward * 50.0f;

		[Header("線が通る位置のオフセット")]
		[SerializeField]
		private Vector3 mLineOffset = Vector3.zero;

		/// <summary>
		/// While true, Update skips updateTimer and generateNext defers ActivateNext until
		/// CameraMoveEnd.
		/// </summary>
		private bool mIsCameraMoving = true;

		[SerializeField][Header("Forwardのときに画面内に残すノード数")]
		private int mLeftNodeAtForward = 1;
		[Header("Forward以外のときに画面内に残すノード数")]
		[SerializeField]
		private int mLeftNodeAtOtherWay = 3;

		[SerializeField][Header("最大レベル")]
		private int mMaxLevel = 5;

		[Header("ミスタップ時のペナルティ量")]
		[SerializeField]
		private float mPenaltyTime = 3.0f;

		[Header("ミスタップ時の背景色")]
		[SerializeField]
		private Color mPenaltyColor = Color.red;

		[Header("何秒からカウントダウンをするか")]
		[SerializeField]
		private int mCountDownStart = 3;

		/// <summary>ゴミを生成して格納するオブジェクト</summary>
		[Header("ゴミ集積オブジェクト")]
		[SerializeField]
		private GameObject mGarbage;

		/// <summary> 通常、存在するか否かをfalseで管理するであろうゴミ(Genejunction)を格納する配列</summary>
		private List<GameObject> mGarbageList = new List<GameObject>();
		[SerializeField][Header("ゴミをいくつまで集積するか")]
		private int mGarbageCapacity = 300;
		/// <summary>
		/// Makes the donut indicator get set up only once per line; generateNext and init clear it.
		/// </summary>
		private bool mIsDonutsActivated = false;

		private void Awake () {
			
			// A second instance destroys its own GameObject, so only the singleton sets up lists.
			if(this != GeneGenerator.I)
			{
				Debug.Log("GeneGenerator.cs Awake() : GeneGenerator is already instantiated.");
				Destroy(this.gameObject);
				return;
			}

			mGenes = new List<GameObject>();
			mActiveGenes = new List<GameObject>();
			mCountDown = mCountDownStart;
		}

		private void Start () {

			mMaxLevelTime = 0.0f;
			foreach (float time in mNeedsTimes)
			{
				mMaxLevelTime += time;
			}

			// One dotted line and one donut indicator are created here and reused for every line.
			GameObject tmpDottedGene = Instantiate(dottedGeneRelay) as GameObject;
			mDottedGeneRelay = tmpDottedGene.GetComponent<DottedLine>();
			
			GameObject tmpDonutsIndicator = Instantiate(donutsIndicator) as GameObject;
			mDonutsTimer = tmpDonutsIndicator.GetComponent<DonutsTimer>();
			mIsDonutsActivated = false;
			mDonutsTimer.Stop(true);
			mDonutsTimer.gameObject.SetActive(false);

		TapArea *= Singleton<CameraManager>.I.ScreenShortSideRate;

		}

		private void Update () {

			if (SceneManager.NowScene == SceneManager.eSceneName.InGame)
			{
				// With both lists empty during a run there is nothing left to link, so the game
				// ends.
				if (mIsGeneration && getActiveNodes() == 0 && getInactiveNodes() == 0)
				{
					GameManager.I.setGameOver();
				}

				mCurrentLevelTimer += Time.deltaTime;

				// Clocks freeze while the camera travels; only mCurrentLevelTimer keeps running.
				if (mIsCameraMoving)
				{
					return;
				}

				updateTimer();
			}

		}

		private void updateTimer () {

			if (mIsGeneration)
			{
				// 時間を進める
				float t = Time.deltaTime;
				mReactTime += t;

				// The flag is applied only when addLevel(false) runs on the next successful link.
				if (mLevel < mMaxLevel && mCurrentLevelTimer > mLevelTable[mLevel].max)
				{
					mIsLevelUp = true;
				}

				// ライン消滅
				if (mCurrentLeftTime < 0f || isMissed)
				{
					// Example with mCountDown 3: when mLeftTime falls to 3.0 the sound plays and
					// mCountDown becomes 2, then again at 2.0 and 1.0.
					mLeftTime -= t;

					if (mLeftTime <= mCountDown && mCountDown > 0)
					{
						Sound.Play(SE.Countdown);
						mCountDown--;
					}


					// The curve is read at the progress fraction clamped to 1, e.g. 30 of 60
					// seconds gives Evaluate(0.5); dropping below that value counts as a miss
					// through generateNext(null, true).
					if (mCurrentLeftTime < mDeleteTimeCurve.Evaluate(mAddedLevelTime > mMaxLevelTime ? 1f : mAddedLevelTime / mMaxLevelTime))
					{
						generateNext(null, true);
					}
				}

				mCurrentLeftTime -= t;

				// On the first frame the budget runs out, the donut is placed on the target and
				// set to the absolute curve value, capped at the remaining overall time.
				if (mCurrentLeftTime <= 0 && !mIsDonutsActivated)
				{
					mIsDonutsActivated = true;
					mDonutsTimer.gameObject.SetActive(true);
					mDonutsTimer.transform.position = mNextGene.transform.position;
					mDonutsTimer.transform.eulerAngles = mNextGene.transform.eulerAngles;

					float timer = Mathf.Abs(mDeleteTimeCurve.Evaluate(mAddedLevelTime > mMaxLevelTime ? 1f : mAddedLevelTime / mMaxLevelTime));

					mDonutsTimer.SetTimer(timer < mLeftTime ? timer : mLeftTime);
					mDonutsTimer.Play();
				}

				// タイムアップ
				if (mLeftTime <= 0)
				{
					// Clamped so getLifeTimeRate never goes below 0; this runs on every frame
					// while generating and time is at or below zero.
					mLeftTime = 0;
					mIsCameraMoving = false;
					GameManager.I.setGameOver();
				}

				// Example with mLeftTimeByGene 1: four kept junctions and 4 s left drop the oldest
				// one. Only one is dropped per frame, and the last one is never dropped.
				if (mGenes.Count * mLeftTimeByGene >= mLeftTime && mGenes.Count > 1)
				{
					mGenes[0].GetComponent<GeneJunction>().setDelete();
					mGenes.RemoveAt(0);
				}
			}
		}

		public bool generateStartJunction ()
		{

			if (mIsGeneration)
			{
				return false;
			}

			// Placed mNextForwardDepth ahead of the origin; focus, gene positions and the relay's
			// first point all start here, and mCurrentGeneNum counts it as the single candidate.
			Vector3 forwardPos = Vector3.forward * mNextForwardDepth;
			
			GeneJunction initialJunction = generateJunction(forwardPos).GetComponent<GeneJunction>();
			initialJunction.setActivate();
			mCurrentGene = initialJunction.gameObject;
			
			GameObject tmpTapToStart = Instantiate(tapToStart) as GameObject;
			this.mTapToStart = tmpTapToStart.GetComponent<TransformAnimator>();
			this.mTapToStart.transform.position = forwardPos + mTapToStartOffset;

			GameObject tmpGeneRelay = Instantiate(geneRelay) as GameObject;
			mGeneRelay = tmpGeneRelay.GetComponent<GeneRelay>();
			mGeneRelay.addJunction(forwardPos);

			setFocus(forwardPos, forwardPos);
			setGenesPosition(forwardPos, forwardPos);

			mCurrentGeneNum++;

			return true;
		}

		/// <summary>
		/// mNeedsTimes must not be empty, since element 0 is read here.
		/// </summary>
		private void init ()
		{
			mLeftTime = mDefaultLeftTime;
			mReactTime = 0;
			mLastReactTime = 0;
			mLastLineTime = 0;
			mCurrentLeftTime = 0;
			mIsLevelUp = false;
			mCurrentLevelTimer = 0f;
			mCountDown = mCountDownStart;
			mNextLevelTime = mNeedsTimes[0];
			mLevel = 0;
			mAddedLevelTime = 0;
			isMissed = false;
			setComboCut();

			mIsDonutsActivated = false;
			mDonutsTimer.Stop(true);
			mDonutsTimer.gameObject.SetActive(false);
		}

		public bool startGeneration (GameObject startGene)
		{

			// This runs before the guard, so a rejected call still resumes connection sounds.
			Sound.Controller.ResumeAllConnectionSound();

			if (mIsGeneration)
			{
				return false;
			}

			mIsGeneration = true;
			init();
			ScoreManager.I.Reset();

			if (mTapToStart != null)
			{
				this.mTapToStart.Play();
			}

			mGenes.Clear();
			mActiveGenes.Clear();
			// The start junction becomes the only candidate, matching the count set in
			// generateStartJunction.
			mActiveGenes.Add(startGene);

			CameraManager.I.setMove();
			mIsCameraMoving = true;

			// A forced level-up moves the run from level 0 to 1 at once and adds mNeedsTimes[1];
			// with {10,20,…} the first earned level-up needs 30 s of leftover time.
			addLevel(true);

			// 変異
			if(GameManager.I.isMutation())
			{
				// Mutation mode starts at the top level with full progress (fraction 1) and full
				// overall time.
				mLevel = mMaxLevel;
				mAddedLevelTime = mMaxLevelTime;
				mLeftTime = mMaxLeftTime;
			}
			
		return true;

		}

		/// <summary>
		/// 次のGeneを生成する。
		/// </summary>
		public bool generateNext(GameObject nowGene, bool isMiss = false)
		{
			if (!mIsGeneration)
			{
				return false;
			}

			// A null argument comes from the updateTimer timeout; it counts as a miss anchored at
			// mCurrentGene.
			if (nowGene == null)
			{
				isMiss = true;
				nowGene = mCurrentGene;
			}
			else
			{
				mCurrentGene = nowGene;
			}
			Vector3 nowGenePosition = nowGene.transform.position;

			// Outside the in-game scene the run stops and false is returned.
			if (SceneManager.NowScene == SceneManager.eSceneName.InGame)
			{
				mIsDonutsActivated = false;
				mDonutsTimer.Stop(true);
				mDonutsTimer.gameObject.SetActive(false);
				if (!isMiss)
				{
					mCurrentGeneNum--;

					mActiveGenes.Remove(nowGene);

					// 使われなかったノードの削除処理
					int leftNode = Direction == DIRECTION.FORWARD ? mLeftNodeAtForward : mLeftNodeAtOtherWay;
					// Trims old links so that after nowGene is added at most leftNode remain, e.g.
					// leftNode 3 with 4 kept removes two; forward mode with 1 keeps only the new
					// link.
					while (mGenes.Count >= leftNode)
					{
						mGenes[0].GetComponent<GeneJunction>().setDelete();
						mGenes.RemoveAt(0);
					}

					// 最後に繋がったノードをリストに加える
					mGenes.Add(nowGene);

					// Raised before UpdateLeftTime so the score uses the new combo.
					mCombo++;

					// 残り時間計算
					UpdateLeftTime();

					mGeneRelay.addJunction(nowGenePosition + nowGene.transform.rotation * mLineOffset);

					isMissed = false;

					// Applies a level-up flagged by UpdateLeftTime or updateTimer.
					addLevel(false);
				}
				else
				{
					// A miss refills the line budget without adding leftover time or scoring;
					// setDamage(false) cuts the combo with no time penalty, and the missed target
					// is deleted.
					UpdateLeftTime(true);

					setDamage(false);
					this.mActiveGenes.Remove(mNextGene);
					mNextGene.GetComponent<GeneJunction>().setDelete();
					mCurrentGeneNum--;
					isMissed = true;
				}

				// When no candidates remain, a new batch is spawned around the last anchor.
				if (mCurrentGeneNum <= 0)
				{
					GeneGenerate(nowGenePosition);
				}
				
				// Random.Range with ints excludes the upper bound, so the pick covers indices
				// 0..mCurrentGeneNum-1.
				mNextGene = mActiveGenes[Random.Range(0, mCurrentGeneNum)];
				
				// If GeneGenerate just started a camera move, activation waits for CameraMoveEnd.
				if (!mIsCameraMoving)
				{
					ActivateNext();
				}

				return true;
			}

			mIsGeneration = false;

			return false;
		}

		private void UpdateLeftTime()
		{
			mLastReactTime = mReactTime;
			mReactTime = 0f;

			float exceededTime = 0;

			// レベルアップ時間を減算
			float nowCurrentLeftTime = Mathf.Max(mCurrentLeftTime, 0f);
			// Only positive leftover counts toward level progress, e.g. 1.5 s leftover with 2 s
			// still needed leaves 0.5.
			mNextLevelTime -= nowCurrentLeftTime;

			// 現在のレベルで経過した時間の加算
			mAddedLevelTime += nowCurrentLeftTime;

			// Time-earned level-ups also need the level timer past the table's min for this level.
			if (mNextLevelTime <= 0 && mLevel < mMaxLevel && mCurrentLevelTimer > mLevelTable[mLevel].min)
			{
				mIsLevelUp = true;
			}

			if (mCurrentLeftTime > 0.0f)
			{
				// Rounds down to hundredths, e.g. 1.237 becomes 1.23.
				AchievementManager.I.Pinpoint(Mathf.Floor(mCurrentLeftTime * 100.0f) / 100.0f);
				TimeEffectManager.I.PlayEffect(mCurrentLeftTime);

				// 残り時間加算
				mLeftTime += mCurrentLeftTime;
				
				// 残り時間が多い場合補正
				if (mLeftTime > mMaxLeftTime)
				{
					// Example: 14 + 2.5 = 16.5 against a cap of 15 clamps to 15 and gives
					// exceededTime 1.5, passed to AddScore as a flag.
					exceededTime = mLeftTime - mMaxLeftTime;
					mLeftTime = mMaxLeftTime;
				}

				// Resyncs the countdown, e.g. 2.7 s left gives 2, and 8 s with mCountDownStart 3
				// gives 3.
				mCountDown = Mathf.Min(Mathf.FloorToInt(mLeftTime), mCountDownStart);
			}

			mCurrentLeftTime = mLeftTimeTable[mLevel];

			float comboBonus = 0;
			// Bonus is the unused fraction of the line just finished, e.g. a 4 s budget linked in
			// 1 s gives 0.75; a late link gives 0.
			if (mLastLineTime != 0)
			{
				float leftLine = mLastLineTime - mLastReactTime;
				comboBonus = leftLine > 0 ? leftLine / mLastLineTime : 0;
			}
			ScoreManager.I.AddScore(mLastReactTime, comboBonus, mCombo, exceededTime > 0 ? true : false);

			mLastLineTime = mCurrentLeftTime;
		}

		/// <summary>
		/// The miss branch resets the budget without scoring; false delegates to the full update.
		/// </summary>
		private void UpdateLeftTime(bool isMiss)
		{
			if (isMiss)
			{
				mCurrentLeftTime = mLeftTimeTable[mLevel];
				mLastLineTime = mCurrentLeftTime;
			}
			else
			{
				UpdateLeftTime();
			}
		}

		/// <summary>
		/// Ends the camera-move wait and activates the target chosen in generateNext.
		/// </summary>
		public void CameraMoveEnd()
		{
			mIsCameraMoving = false;
			ActivateNext();
		}

		private void ActivateNext()
		{
			// Activates the target, records both positions and draws the dotted guide between the
			// two offset line points.
			mNextGene.GetComponent<GeneJunction>().setActivate();

			this.setGenesPosition(mCurrentGene.transform.position, mNextGene.transform.position);

			mDottedGeneRelay.setLine(
				mCurrentGene.transform.position + mCurrentGene.transform.rotation * mLineOffset,
				mNextGene.transform.position + mNextGene.transform.rotation * mLineOffset
			);
		}

		private void GeneGenerate (Vector3 pos)
		{

			// Batch size is 1..mMaxRandomNum[level] inclusive; getLevel returns mMaxLevel in
			// mutation mode, so the array needs mMaxLevel+1 entries.
			int generateNum = Random.Range(1, mMaxRandomNum[getLevel()] + 1);

			float maxRange = 0;
			Vector3 focus = Vector3.zero;

			if (Direction == DIRECTION.FORWARD)
			{
				// Forward batches get a random 0–30° roll on top of the camera's; sideways batches
				// keep the previous angle.
				RotationAngle = (Random.Range(0.0f, 30.0f) + Camera.main.transform.eulerAngles.z) % 360.0f;
			}

			// Applies the offset queued by changeDirection.
			CameraOffset = mActivateCameraOffset;

			int gridWidth = mGridWidth, gridHeight = mGridHeight;
			
			if (Direction != DIRECTION.FORWARD)
			{
				gridHeight = Mathf.FloorToInt(gridHeight * mGridRate.y);
			}
			
			List<Vector2> grid = new List<Vector2>();
			for (int i = 0; i < gridWidth; i++)
			{
				for (int j = 0; j < gridHeight; j++)
				{
					grid.Add(new Vector2(i, j));
				}
			}

			// Cells are removed so every candidate lies on the side of the anchor that matches the
			// direction in grid coordinates: the centre cell for forward, the anchor row or column
			// otherwise.
			Vector3 centorPosition = Vector3.zero;
			switch (Direction)
			{
				case DIRECTION.FORWARD:
					centorPosition = new Vector2(gridWidth / 2, gridHeight / 2);
					grid.Remove(centorPosition);
					break;
				case DIRECTION.DOWN:
					centorPosition = new Vector2(gridWidth / 2, gridHeight - 1);
					for (int i = 0; i < gridWidth; i++)
					{
						grid.Remove(new Vector2(i, gridHeight - 1));
					}
					break;
				case DIRECTION.UP:
					centorPosition = new Vector2(gridWidth / 2, 0);
					for (int i = 0; i < gridWidth; i++)
					{
						grid.Remove(new Vector2(i, 0));
					}
					break;
				case DIRECTION.LEFT:
					centorPosition = new Vector2(gridWidth - 1, gridHeight / 2);
					for (int i = 0; i < gridHeight; i++)
					{
						grid.Remove(new Vector2(gridWidth - 1, i));
					}
					break;
				case DIRECTION.RIGHT:
					centorPosition = new Vector2(0, gridHeight / 2);
					for (int i = 0; i < gridHeight; i++)
					{
						grid.Remove(new Vector2(0, i));
					}
					break;
				default:
					break;
			}

			for (int i = 0; i < generateNum; i++)
			{
				// Removing the chosen cell and its four neighbours keeps junctions in one batch
				// from being adjacent.
				Vector3 nextPos = grid[Random.Range(0, grid.Count)];

				grid.Remove(nextPos);
				grid.Remove(nextPos + Vector3.up);
				grid.Remove(nextPos + Vector3.down);
				grid.Remove(nextPos + Vector3.right);
				grid.Remove(nextPos + Vector3.left);

				// Example: cell (4,2), centre (2,2), extent 30 and depth 50 give (60,0,50) before
				// rotation.
				nextPos = (nextPos - centorPosition) * mGridExtent
						+ Vector3.forward * (Direction == DIRECTION.FORWARD ? mNextForwardDepth : mNextSideDepth);
				// Rotated about z, moved to the anchor and jittered by up to ±mGridThreshold on x
				// and y.
				nextPos = Quaternion.Euler(Vector3.forward * RotationAngle) * nextPos + pos
						+ new Vector3(Random.Range(-mGridThreshold, mGridThreshold), Random.Range(-mGridThreshold, mGridThreshold), 0f);
				// The farthest candidate becomes NextFocus for the camera.
				float tmp = Vector3.Magnitude(nextPos - pos);
				if (maxRange < tmp)
				{
					maxRange = tmp;
					focus = nextPos;
				}
				mActiveGenes.Add(generateJunction(nextPos));
				mCurrentGeneNum++;
			}

			setFocus(pos, focus);
			
			CameraManager.I.setMove();

			// Together with the camera move, this makes generateNext defer activation.
			mIsCameraMoving = true;

			BG.BGChange(Direction);
			WaveManager.I.SetMoveDir(Direction);
		}

		private GameObject generateJunction (Vector3 pos)
		{
			GameObject tmpGene = Instantiate(geneJunction) as GameObject;
			tmpGene.transform.position = pos;
			tmpGene.GetComponent<GeneJunction>().setInitializeValues();
			// Parented to the generator until addGarbage moves it.
			tmpGene.transform.SetParent(this.transform);

			return tmpGene;
		}

		private void setFocus (Vector3 now, Vector3 next)
		{
			NowFocus = now;
			NextFocus = next;
		}

		private void setGenesPosition (Vector3 now, Vector3 next)
		{
			CurrentGenePosition = now;
			ActiveGenePosition = next;
		}

		public void changeDirection (DIRECTION direction)
		{
			// SIDE and VERTICAL resolve at random to a concrete direction before it is stored.
			if (direction == DIRECTION.SIDE)
			{
				direction = (Random.Range(0, 2) == 0) ? DIRECTION.LEFT : DIRECTION.RIGHT; 
			}
			else if (direction == DIRECTION.VERTICAL)
			{
				direction = (Random.Range(0, 2) == 0) ? DIRECTION.UP : DIRECTION.DOWN;
			}

			Direction = direction;
			switch (direction)
			{
				case DIRECTION.FORWARD:
					mActivateCameraOffset = Vector3.zero;
					break;
				case DIRECTION.UP:
					mActivateCameraOffset = Vector3.up * mCameraVerticalOffset;
					break;
				case DIRECTION.LEFT:
					mActivateCameraOffset = Vector3.left * mCameraHorizontalOffset;
					break;
				case DIRECTION.DOWN:
					mActivateCameraOffset = Vector3.down * mCameraVerticalOffset;
					break;
				case DIRECTION.RIGHT:
					mActivateCameraOffset = Vector3.right * mCameraHorizontalOffset;
					break;
				default:
					// INVALID or an unhandled value logs here and leaves the queued offset
					// unchanged.
					Debug.LogError("GeneGenerator.cs changeDirection : Undefined direction detected!");
					break;
			}

		}

		public void setDamage (bool isTimePenalty = true)
		{
			CameraManager.I.setColor(mPenaltyColor);
			if (isTimePenalty)
			{
				// A penalty can push time to zero or below; updateTimer then ends the game on its
				// next run.
				this.mLeftTime -= mPenaltyTime;
				TimeEffectManager.I.PlayEffect(-mPenaltyTime);
			}
			this.setComboCut();
			Sound.Play(SE.Failure);
		}

	public void endGeneration ()
		{
			if (mGeneRelay != null)
			{
				Destroy(mGeneRelay.gameObject);
				mGeneRelay = null;
			}

			foreach (GameObject junc in mGenes)
			{
				junc.GetComponent<GeneJunction>().setDelete();
			}

			foreach (GameObject junc in mActiveGenes)
			{
				junc.GetComponent<GeneJunction>().setDelete();
			}
			// The time-up banner appears only when the run ended by running out of time.
			if (mLeftTime <= 0)
			{
				GameObject tmpTimeUp = Instantiate(this.timeUp) as GameObject;
				tmpTimeUp.transform.position = GUICameraManager.I.transform.position + mTimeUpOffset;
				if (GameManager.I.isMutation())
				{
					tmpTimeUp.GetComponent<SpriteRenderer>().color = GameManager.I.mWhite;
				}
			}

			if(mDonutsTimer.isPlaying())
			{
				mIsDonutsActivated = false;
				mDonutsTimer.Stop(true);
				mDonutsTimer.gameObject.SetActive(false);
			}

			// 各種変数初期化
			init();
			// Pushed 10000 units behind the camera, away from the view.
			ActiveGenePosition = Camera.main.transform.position + Vector3.back * 10000f;
			CurrentGenePosition = Camera.main.transform.position + Vector3.back * 10000f;
			mGenes.Clear();
			mActiveGenes.Clear();
			mGeneRelay = null;
			this.RotationAngle = 0;
			this.mCurrentGeneNum = 0;
			this.mIsGeneration = false;
			CameraOffset = Vector3.zero;
			// Resets the queued camera offset to zero for the next run.
			changeDirection(DIRECTION.FORWARD);

			LevelGuideManager.I.Reset();
			WaveManager.I.ResetPos ();
			GameManager.I.addLine();
		}

		public void setComboCut ()
		{
			this.mCombo = 0;
		}

		/// <summary>
		/// 現在の残り時間を取得
		/// </summary>
		/// <returns>残り時間</returns>
		public float getCurrentLeftTime()
		{
			return mCurrentLeftTime;
		}

		public float getLeftTime()
		{
			return mLeftTime;
		}

		public float getLifeTimeRate()
		{
			// Fraction of the cap, e.g. 7.5 / 15 = 0.5.
			return mLeftTime / mMaxLeftTime;
		}

		/// <summary>
		/// 前回の反応時間を取得
		/// </summary>
		/// <returns>前回の反応時間</returns>
		public float getLastReactTime()
		{
			return mLastReactTime;
		}

		/// <summary>
		/// 現在のレベルを取得
		/// </summary>
		/// <returns>現在のレベル</returns>
		public int getLevel()
		{
			if(GameManager.I.isMutation())
			{
				return mMaxLevel;
			}
			return mLevel;
		}

		public int getMaxLevel()
		{
			return mMaxLevel;
		}

		public void addLevel(bool isForced = false)
		{
			// No level-up happens once mLevel reaches the length of mNeedsTimes.
			if (mNeedsTimes.Length > mLevel)
			{
				if (mIsLevelUp || isForced)
				{
					mIsLevelUp = false;
					mCurrentLevelTimer = 0f;
					mLevel++;
					if (mLevel == mMaxLevel)
					{
						AchievementManager.I.BlackInBlack();
						GameManager.I.UnlockMutation();
					}
					// Guides play only for levels 2 up to mMaxLevel-1.
					if (mLevel > 1 && mLevel < mMaxLevel)
					{
						LevelGuideManager.I.PlayGuide();
					}
					if (mLevel > 0)
					{
						GUIColorManager.I.ChangeColor(false);
					}
					if (mNeedsTimes.Length > mLevel)
					{
						// Any overshoot carries over, e.g. -0.5 + 20 = 19.5.
						mNextLevelTime += mNeedsTimes[mLevel];
					}
				}
			}
		}

		public bool destroyGene (GameObject gene, bool destroy = true)
		{
			// Kept links are searched first; only removal from the candidates lowers
			// mCurrentGeneNum. Returns false for an untracked object.
			if (mGenes.Contains(gene))
			{
				mGenes.Remove(gene);
				if (destroy)
				{
					Destroy(gene);
				}
			
				return true;
			}
			else if (mActiveGenes.Contains(gene))
			{
				mActiveGenes.Remove(gene);
				mCurrentGeneNum--;
				if (destroy)
				{
					Destroy(gene);
				}

				return true;
			}

			return false;
		}

		public int getCombo()
		{
			return mCombo;
		}

		public void setTime (float time)
		{
			this.mLeftTime = time;
		}

		public int getInactiveNodes ()
		{
			return this.mGenes.Count;
		}

		public int getActiveNodes ()
		{
			return this.mActiveGenes.Count;
		}

		/// <summary>
		/// 残り時間が一定以下かを判定
		/// </summary>
		/// <returns>残り時間が一定以下ならtrue</returns>
		public bool isAlert()
		{
			return mCountDown < mCountDownStart ? true : false;
		}

		public void updateNodeSet ()
		{
			foreach (GameObject gene in mGenes)
			{
				gene.GetComponent<GeneJunction>().updateNodeSet();
			}
			foreach (GameObject gene in mActiveGenes)
			{
				gene.GetComponent<GeneJunction>().updateNodeSet();
			}
			if (mCurrentGene != null)
			{
				mCurrentGene.GetComponent<GeneJunction>().updateNodeSet();
			}
		}

		/// <summary>
		/// ノード破棄時にゴミリストに追加
		/// </summary>
		/// <param name="garbage"> ノード(geneJunction) </param>
		public void addGarbage(GameObject garbage)
		{
			garbage.transform.parent = mGarbage.transform;
			mGarbageList.Add(garbage);

			// ゴミ数がゴミ総集積数を超えていたら破棄
			if(mGarbageList.Count > mGarbageCapacity)
			{
				// The exclusive upper bound means the just-added last item is never the one
				// destroyed.
				var delIndex = Random.Range(0, mGarbageList.Count - 1);
				var delGarbage = mGarbageList[delIndex];
				mGarbageList.RemoveAt(delIndex);
				Destroy(delGarbage);
			}	
		}

		/// <summary>
		/// SIDE and VERTICAL are requests that changeDirection resolves; INVALID reaches its error
		/// branch.
		/// </summary>
		public enum DIRECTION
		{
			FORWARD = 0,
			UP,
			LEFT,
			DOWN,
			RIGHT,
			SIDE,
			VERTICAL,
			INVALID
		}
	}

}
