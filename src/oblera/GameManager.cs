/*
 * GameManager runs one game's lifecycle and the mutation mode, as the scene's single instance.
 * Start builds the opening junction, starts the title BGM, loads achievements, plays the telop and
 * sets the mutation button from PlayerPrefs. GameStart enters InGame, and setGameOver stops
 * generation, records the score and raises mIsGameOver. Update then drives updateGameOver until
 * mGameOverTime fires, which moves to Result, rebuilds the start junction and may show a popup.
 * TapInfo holds one touch, starting from InputManager's default position and disabled ID.
 */
using UnityEngine;

namespace oblera
{
	public class GameManager : Singleton<GameManager> {
		#region Public Member
		public GeneTable GetGeneTable { get { return mGeneTable; } }
		#endregion

		private void Awake()
		{
			//シーン上にシングルトンインスタンスが存在するか(=「物體GameManager」がシーン上に配置されているかをチェック)
			if( this != Singleton<GameManager>.I )
			{
				Debug.Log( "GameManager.cs Awake() : GameManager is already sinstantiated." );
				return;
			}
			// The table is loaded and initialized in Awake, so it is ready before Start and before
			// any setNodeSet call.
			mGeneTable = Resources.Load<GeneTable>( "oblera/Scripts/GeneTable" );
			mGeneTable.Initialize();
		}

		// Use this for initialization
		void Start () {
			//Gene生成
			Singleton<GeneGenerator>.I.generateStartJunction();

			Sound.Controller.PlayByOrder( BGM.Title ); // テロップ再生前に音を掛けないとダメ

			Singleton<AchievementManager>.I.Load(); // 実績Load
			Singleton<AchievementManager>.I.Encounter(); // 初回起動実績

			// テロップ再生
			Singleton<TelopManager>.I.PlayTelop();

			// Mutation
			if( PlayerPrefs.GetInt( PrefKeys.MutationUnlocked , PrefKeys.IntFalse ) == PrefKeys.IntFalse )
			{
				// Until mutation is unlocked the button is hidden. Once unlocked, the NEW badge
				// shows until ChangeMutation first records MutationEntered.
				m_MutationButton.SetActive( false );
			}
			else if( PlayerPrefs.GetInt( PrefKeys.MutationEntered , PrefKeys.IntFalse ) == PrefKeys.IntFalse )
			{
				m_MutationNew.SetActive( true );
			}
			// Logos are hidden at start whatever mIsMutation holds in the inspector.
			foreach( GameObject var in m_MutationLogo ) var.SetActive( false );
		}
		
		// Update is called once per frame
		void Update () {
			// The game-over delay only advances here while the flag is set, and updateGameOver
			// clears the flag once the timer fires.
			if( mIsGameOver ) updateGameOver();

			if (Input.GetKeyDown (KeyCode.Space))
			{
			}

		}

		/// <summary>
		/// Pausing the app during InGame moves to the Pause scene, toggles the dock and shows the
		/// filter, unless the game is already over. Resuming while in Pause does not return to
		/// InGame; it only calls PauseAllConnectionSound.
		/// </summary>
		void OnApplicationPause( bool pause ) {
			SoundEnvInterface env = FindObjectOfType<SoundEnvInterface>();
			if( env )
			{
				env.OnApplicationPauseAdd( pause );
			}
			if( SceneManager.NowScene == SceneManager.eSceneName.InGame )
			{
				if( mIsGameOver ) return;
				if( pause )
				{
					Singleton<SceneManager>.I.NextScene( SceneManager.eSceneName.Pause );
					m_Dock.Change();
					m_Filter.SetActive( true );
				}
			}
			else if( SceneManager.NowScene == SceneManager.eSceneName.Pause )
			{
				if( pause == false )
				{
					Sound.Controller.PauseAllConnectionSound();
					
				}
			}
		}
		#region private menber
		[Header( "レベルごとのグレー" )]
		public Color[] mGray;

		//白
		[Header("白")]
		public Color mWhite = new Color(240.0f / 255.0f, 240.0f / 255.0f, 240.0f / 255.0f, 1.0f);

		//黒
		[Header("黒")]
		public Color mBlack = new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f, 1.0f);
		
		//変異
		public bool mIsMutation;

		//ゲームオーバー処理の時間
		[SerializeField]
		[Header("ゲームオーバー処理の時間")]
		private GameTimer mGameOverTime;

		//ゲームオーバーフラグ
		[SerializeField]
		private bool mIsGameOver;
		private void updateGameOver()
		{
			// setGameOver sets mTimeCnt to 0 first, so each game over waits the full configured
			// time before the Result scene.
			if( mGameOverTime.update() )
			{
				//画面変更
				Singleton<SceneManager>.I.NextScene( SceneManager.eSceneName.Result );
				//スコアのリセット
				Singleton<ScoreManager>.I.Reset();
				//ゲートの生成し直し
				Singleton<GeneGenerator>.I.generateStartJunction();
				//ゲームオーバー解除
				mIsGameOver = false;
				//前に進む
				Singleton<GeneGenerator>.I.changeDirection( GeneGenerator.DIRECTION.FORWARD );
				m_Dock.Change();
				sub_DisplayPopup();
			}
		}

		//行数を示すようのカウンター
		[HideInInspector]
		public int LineNumber = 0;
		
		//ドック
		[SerializeField]
		private DockManager m_Dock;
		
		//フィルター
		public GameObject m_Filter;

		#region mutation
		//変異切り替え用ロゴ
		public GameObject[] m_MutationLogo;
		
		//変異ボタン
		public GameObject m_MutationButton;
		
		//NEWボタン
		public GameObject m_MutationNew;
		#endregion
		private GeneTable mGeneTable;
		#endregion

#region popup
		public submit.sub_DockFilter m_DockFilter;  // ドックフィルター
		public submit.TwitterButton m_twitterButton;  // ツイッター拒否ボタン
#endregion

#region Public Member
		//ゲームスタート、初期化
		public bool GameStart()
		{
#region popup
			// An open popup blocks the start, and a popup that is not shown is stopped instead.
			if( sub_WithPopup() == true )
			{
				return false;
			}
#endregion popup

			if( m_twitterButton != null )
			{
				if( m_twitterButton.m_IsReleased == true )
				{
					return false;
				}
			}

			Singleton<SceneManager>.I.NextScene(SceneManager.eSceneName.InGame);
			// NextScene may refuse the change, so NowScene is checked before the menu, dock and
			// telops are touched.
			if( SceneManager.NowScene != SceneManager.eSceneName.InGame ) return false;
			Singleton<MenuManager>.I.Out();
			//ドック
			m_Dock.Change();
			//テロップ
			Singleton<TelopManager>.I.ClearTelop();
			Singleton<CreditTelopManager>.I.ClearTelop();
			return true;
		}
		//ゲームオーバー設定
		public bool setGameOver()
		{
			//ジャンクションの生成、進行の停止
			Singleton<GeneGenerator>.I.endGeneration();

			//カメラの移動禁止
			Singleton<CameraManager>.I.rejectMove();

			//ゲームオーバー
			mIsGameOver = true;
			// Restarts the delay that updateGameOver counts down.
			mGameOverTime.mTimeCnt = 0;

			//ランキング登録、リザルトにスコア登録
			ScoreParam param = Singleton<ScoreManager>.I.GetParam();
			// The rank returned by the ranking is passed on so the result screen shows the same
			// placement.
			int iRank = Singleton<RankingManager>.I.UpdateParam(param);
			Singleton<ResultManager>.I.UpdateParam(param, iRank);

			//ゲームの色を暗くする
			if( mIsMutation == false )
			{
				// In mutation mode the colors are left unchanged.
				Singleton<GUIColorManager>.I.ChangeColor( true );
			}

			//SE再生
			Sound.Play(SE.GameOver);
			return true;
		}
		//初期化
		public void SetReset()
		{
			//画面変更
			Singleton<SceneManager>.I.NextScene(SceneManager.eSceneName.Title);
			//スコアのリセット
			Singleton<ScoreManager>.I.Reset();
			//ジャンクションの生成、進行の停止
			Singleton<GeneGenerator>.I.endGeneration();
			//ゲートの生成
			Singleton<GeneGenerator>.I.generateStartJunction();
			//ゲームオーバー解除
			mIsGameOver = false;
			//ドック
			m_Dock.Change();

			//ゲームの色を明るくする
			if( mIsMutation == false )
			{
				Singleton<GUIColorManager>.I.ChangeColor( true );
			}
		}
		//ゲームオーバーどうか
		public bool IsGameOver()
		{
			return mIsGameOver;
		}

		//行数インクリメント
		public void addLine()
		{
			LineNumber++;
			// For example, 99 becomes 100 and is reset to 0, so 100 is never kept.
			if( LineNumber > 99 )
			{
				LineNumber = 0;
			}
		}

		//変異かどうか
		public bool isMutation()
		{
			return mIsMutation;
		}

		//変異
		public void ChangeMutation()
		{
			if( PlayerPrefs.GetInt( PrefKeys.MutationUnlocked , PrefKeys.IntFalse ) == PrefKeys.IntFalse )
			{
				return;
			}

			if( m_twitterButton != null )
			{
				if( m_twitterButton.m_IsReleased == true )
				{
					return;
				}
			}

			// Toggling only works outside InGame and Pause. GUI and dock-filter colors get the
			// negated flag, so normal mode passes true.
			if( SceneManager.NowScene != SceneManager.eSceneName.InGame && SceneManager.NowScene != SceneManager.eSceneName.Pause )
			{
				mIsMutation = !mIsMutation;
				Singleton<GUIColorManager>.I.ChangeColor( !mIsMutation );
				if( m_DockFilter != null ) m_DockFilter.ChangeColor( !mIsMutation );
				foreach( GameObject var in m_MutationLogo ) var.SetActive( mIsMutation );
				// The first toggle ever stores MutationEntered and hides the NEW badge for good.
				if( PlayerPrefs.GetInt( PrefKeys.MutationEntered , PrefKeys.IntFalse ) == PrefKeys.IntFalse )
				{
					PlayerPrefs.SetInt( PrefKeys.MutationEntered , PrefKeys.IntTrue );
					m_MutationNew.SetActive( false );
				}
			}
		}

		//変異解禁
		public void UnlockMutation()
		{
			// A second unlock returns early, so the NEW badge is not shown again.
			if( PlayerPrefs.GetInt( PrefKeys.MutationUnlocked , PrefKeys.IntFalse ) == PrefKeys.IntTrue )
			{
				return;
			}

			PlayerPrefs.SetInt( PrefKeys.MutationUnlocked , PrefKeys.IntTrue );

			//ボタン表示
			m_MutationButton.SetActive( true );
			//NEW表示
			m_MutationNew.SetActive( true );
		}

		//ノードセットの変更
		public void setNodeSet(int setNumber)
		{
			mGeneTable.setNodeSet(setNumber);
			// The generator is refreshed after the table switches sets, so it reads the new set.
			Singleton<GeneGenerator>.I.updateNodeSet();
		}

		//ポップアップウィンドウ表示
		private void sub_DisplayPopup()
		{
			if( submit.PopupWindow.Instance != null )
			{
				// ハイスコアの時はウィンドウ表示のみ
				if( submit.PopupWindow.Instance.mState == (int)submit.PopupWindow.STATE.FIRST )
				{
					if( Singleton<ResultManager>.I.sub_IsNewRecord == true )
					{
						submit.PopupWindow.Instance.DisplayPopupWindowHighScore();
					}
				}
				else submit.PopupWindow.Instance.DisplayPopupWindow();
			}
		}
		private bool sub_WithPopup()
		{
			// Returns false when there is no popup instance.
			if( submit.PopupWindow.Instance != null )
			{
				if( submit.PopupWindow.Instance.IsPopupWindow() == true )
				{
					return true;
				}
				else submit.PopupWindow.Instance.StopPopupWindow();
			}
			return false;
		}
#endregion
	}

	//画面にタッチされたときに呼ばれる
	public class TapInfo {
		public Vector2 position;     //タッチ位置
		public int fingerID;	//フィンガーID
		//コンストラクタ
		public TapInfo()
		{
			// New taps start at InputManager's default position and disabled ID until real touch
			// data is stored.
			position = InputManager.DEFAULT_POSITION;
			fingerID = InputManager.DISABLE_ID;
        }
	}
}
