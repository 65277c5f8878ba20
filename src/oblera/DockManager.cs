/*
 * Switches the dock between its title, in-game and pause button groups and drives its in/out
 * animation. Start shows the group for the current scene. Change fires the Animator's "Out"
 * trigger and sets which group's buttons are interactable. Update then polls the anchored y
 * position every frame; while y is at or above 200, it fires "In" and shows the group for the
 * current scene, or hides all three after game over. AllLock and AllUnLock toggle the buttons of
 * every group at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera 
{
	/// <summary>
	/// お知らせ機能を持ったドックを制御が入ったクラスです
	/// </summary>
	public class DockManager : Singleton<DockManager>
	{
		public enum eDockState
		{
			Title,
			InGame,
			Pause,
		}
		
		/// <summary>
		/// ドックのロック状態の定義
		/// </summary>
		public enum eDockMask
		{
			/// <summary>
			/// The values are the bits 1, 2 and 4, so masks can be combined with |.
			/// </summary>
			Title = 1 << 0,
			InGame = 1 << 1,
			Puase = 1 << 2,
		};
		
		/// <summary>
		/// アニメーションに使われる構造体
		/// </summary>
		[System.Serializable]
		public struct AnimationParam
		{
			public Vector2 Position; // アニメーションで変化させる座標
			[Range(0.0f, 1.0f)]
			public float TimeRate; // アニメーションにかける時間
		}
		
		/// <summary>
		/// ドックの現在の状態
		/// </summary>
		public eDockState m_State;

		/// <summary>
		/// Start, ChangeLine and Lock dereference all three groups, so each must be assigned.
		/// </summary>
		public GameObject m_TitleButtons;
		public GameObject m_InGameButtons;
		public GameObject m_PauseButtons;

		private RectTransform m_RectTrans;
		private Animator m_Animator;
		
		// ===============================================================================
		// private function
		// ===============================================================================	
		// ------------------------------------------------------------------
		void Start () 
		{
			// キャッシュしてるだけです
			m_RectTrans = GetComponent<RectTransform>();
			m_Animator = GetComponent<Animator>();

			// Any scene other than InGame and Pause falls to the default branch and shows the
			// title buttons.
			switch( SceneManager.NowScene ) 
			{
			case SceneManager.eSceneName.InGame:
				m_TitleButtons.SetActive( false );
				m_InGameButtons.SetActive( true );
				m_PauseButtons.SetActive( false );
				break;
			case SceneManager.eSceneName.Pause:
				m_TitleButtons.SetActive( false );
				m_InGameButtons.SetActive( false );
				m_PauseButtons.SetActive( true );
				break;
			default:
				m_TitleButtons.SetActive( true );
				m_InGameButtons.SetActive( false );
				m_PauseButtons.SetActive( false );
				break;
			}
		}
		
		// ------------------------------------------------------------------
		void Update ()
		{
			ChangeLine();
		}
		
		// ------------------------------------------------------------------
		/// <summary>
		/// Y座標のチェックを行って、移動が完了していたら
		/// 画面に合わせてボタンを切り替えます
		/// </summary>
		void ChangeLine() 
		{
			// 移動が終わったら
			if ( m_RectTrans.anchoredPosition.y >= 200f )
			{
				// 画面に合わせてUIの変更
				m_Animator.SetTrigger( "In" );

				// The In trigger is set on every frame the dock stays at or above 200, not just
				// once. After game over all groups are hidden, whatever the scene.
				if ( Singleton<GameManager>.I.IsGameOver() ) 
				{
					m_TitleButtons.SetActive( false );
					m_InGameButtons.SetActive( false );
					m_PauseButtons.SetActive( false );
					return;
				}

				// Uses the same scene-to-group mapping as Start.
				switch( SceneManager.NowScene ) 
				{
				case SceneManager.eSceneName.InGame:
					m_TitleButtons.SetActive( false );
					m_InGameButtons.SetActive( true );
					m_PauseButtons.SetActive( false );
					break;
				case SceneManager.eSceneName.Pause:
					m_TitleButtons.SetActive( false );
					m_InGameButtons.SetActive( false );
					m_PauseButtons.SetActive( true );
					break;
				default:
					m_TitleButtons.SetActive( true );
					m_InGameButtons.SetActive( false );
					m_PauseButtons.SetActive( false );
					break;
				}
			}
		}
		
		// ------------------------------------------------------------------
		/// <summary>
		/// ボタンのロック状態の切り替え
		/// </summary>
		private void Lock() 
		{
			// Only interactability changes here; ChangeLine sets visibility once the dock reaches
			// 200. Each group's buttons are enabled only in its own scene, and the title group is
			// enabled in any scene outside InGame and Pause.
			switch( SceneManager.NowScene ) 
			{
			case SceneManager.eSceneName.InGame:
				// Only children returned by GetChildren(false) that carry a Button are touched;
				// the rest are skipped.
				foreach( var obj in m_TitleButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}
				foreach( var obj in m_InGameButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = true;
					}
				}
				foreach( var obj in m_PauseButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}
				break;
			case SceneManager.eSceneName.Pause:
				foreach( var obj in m_TitleButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}
				foreach( var obj in m_InGameButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}	
				foreach( var obj in m_PauseButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = true;
					}
				}
				break;
			default:
				foreach( var obj in m_TitleButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = true;
					}
				}
				foreach( var obj in m_InGameButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}
				foreach( var obj in m_PauseButtons.GetChildren( false ) ) {
					if( obj.GetComponent<Button>() ) {
						obj.GetComponent<Button>().interactable = false;
					}
				}
				break;
			}
		}

		/// <summary>
		/// マスクした状態でロックをする
		/// </summary>
		/// <param name="mask"> Lockにするボタンのマスク </param>
		public void Lock( eDockMask mask )
		{
		}

		/// <summary>
		/// すべてのUIの操作を行わなくする
		/// Dockは表示されているが操作ができなくなる
		/// </summary>
		public void AllLock() 
		{
			// Covers all three groups regardless of scene, so input stays off until Change or
			// AllUnLock restores it.
			foreach( var obj in m_TitleButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = false;
				}
			}
			foreach( var obj in m_InGameButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = false;
				}
			}	
			foreach( var obj in m_PauseButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = false;
				}
			}
		}

		/// <summary>
		/// すべてのUIの操作が行えるようにする
		/// </summary>
		public void AllUnLock() 
		{
			// Also enables groups meant for other scenes; Change restores the per-scene split.
			foreach( var obj in m_TitleButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = true;
				}
			}
			foreach( var obj in m_InGameButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = true;
				}
			}	
			foreach( var obj in m_PauseButtons.GetChildren( false ) ) {
				if( obj.GetComponent<Button>() ) {
					obj.GetComponent<Button>().interactable = true;
				}
			}
		}

		/// <summary>
		/// 外部からドック移動させたいときにレッツゴー！
		/// </summary>
		public void Change() 
		{
			// The Out animation starts first, then the buttons are locked to the current scene.
			// ChangeLine swaps the visible group later, once y reaches 200.
			m_Animator.SetTrigger( "Out" );
			Lock();
		}
	}
}
