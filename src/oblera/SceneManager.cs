/*
 * Tracks the current logical scene as an enum while all scene GameObjects live in one Unity scene.
 * Awake switches them on, and Start switches them off again after applying the saved sound mute
 * settings. NextScene checks each request against screen transitions and in-game rules.
 * CheckSceneName then stores the old scene and sets the new one before the switch reacts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace oblera
{
	public class SceneManager : Singleton<SceneManager>
	{

		/// <summary>
		/// シーン名
		/// </summary>
		public enum eSceneName
		{
			Title,          //タイトル
			InGame,         //メインゲーム
			Pause,          //ポーズ
			Result,         //リザルト
			Ranking,        //ランキング
			Option,         //オプション
			Help,           //ヘルプ

			Achievement,    //実績

		}

		[SerializeField]
		private eSceneName m_NowScene;      //現在のシーン名
		[SerializeField]
		private eSceneName m_OldScene;      //直前のシーン名

		[SerializeField]
		private GameObject[] m_Scenes;      //シーンのゲームオブジェクト
		[SerializeField]
		private ScreenChange m_Screen;
		[SerializeField]
		private FilterControl m_Filter;

		public submit.TwitterButton m_twitterButton;
		
		/// <summary>
		/// 現在のシーンの名前を取得・設定する
		/// </summary>
		public static eSceneName NowScene
		{
			// These static accessors go through the singleton, so any code can read or set the
			// scene once a SceneManager exists.
			get { return Singleton<SceneManager>.I.m_NowScene; }
			set { Singleton<SceneManager>.I.m_NowScene = value; }
		}

		/// <summary>
		/// 一つ前のシーンの名前を取得する
		/// </summary>
		public static eSceneName OldScene
		{
			get { return Singleton<SceneManager>.I.m_OldScene; }
		}

		void Awake()
		{
			// A duplicate destroys its whole GameObject and stops, leaving the instance that
			// Singleton.I resolved.
			if (this != Singleton<SceneManager>.I)
			{
				Destroy(this.gameObject);
				return;
			}

			Application.targetFrameRate = 60;

			for (int index = 0, end = m_Scenes.Length; index < end; index++)
			{
				// All scene objects are activated here and deactivated in Start, so their
				// components get to run Awake before they are hidden.
				m_Scenes[index].SetActive(true);
			}
		}

		void Start()
		{
			// A stored value equal to PrefKeys.IntTrue mutes the group; any other value leaves it
			// audible.
			bool BGMMute = PlayerPrefs.GetInt(PrefKeys.BGMSwitch) == PrefKeys.IntTrue ? true : false;
			Sound.Controller.GetSoundGroup("BGMManager").Mute = BGMMute;

			bool SEMute = PlayerPrefs.GetInt(PrefKeys.SESwitch) == PrefKeys.IntTrue ? true : false;
			Sound.Controller.GetSoundGroup("SEManager").Mute = SEMute;


			for (int index = 0, end = m_Scenes.Length; index < end; index++)
			{
				m_Scenes[index].SetActive(false);
			}
		}

		/// <summary>
		/// 次のシーンに切り替える
		/// </summary>
		/// <param name="name">次のシーン名</param>
		public void NextScene(string name)
		{
			//画面切り替え中だったら処理を返す
			if (m_Screen.IsAnimation)
			{
				return;
			}

			if (Singleton<GameManager>.I.IsGameOver())
			{
				return;
			}

			if (m_twitterButton != null)
			if (m_twitterButton.m_IsReleased == true)
			{
				return;
			}

			// While in game, only Pause, Result or Title may be requested; any other name is
			// ignored.
			if (SceneManager.NowScene == SceneManager.eSceneName.InGame && !(name == SceneManager.eSceneName.Pause.ToString() || name == SceneManager.eSceneName.Result.ToString() || name == SceneManager.eSceneName.Title.ToString()))
			{
				return;
			}

			for (int index = 0, end = Enum.GetValues(typeof(eSceneName)).Length; index < end; index++)
			{
				if (NowScene == SceneManager.eSceneName.InGame && Singleton<GeneGenerator>.I.getLeftTime() <= 0.05f)
				{
					return;
				}
			}

			// CheckSceneName also shifts the old and current scene, so a name that passes here is
			// already NowScene when the switch runs.
			if (!CheckSceneName(name))
			{
				return;
			}

			switch (name)
			{
			case "Title":   return;

			case "InGame":  return;

			// Pause is the only name that does work here; it shows the filter with -1.
			case "Pause": m_Filter.Show(-1); return;

			case "Result": return;

			case "Ranking": return;

			case "Option": return;

			case "Help": return;
			}
		}

		/// <summary>
		/// 次のシーンに切り替える
		/// </summary>
		/// <param name="name">次のシーン名</param>
		public void NextScene(SceneManager.eSceneName name)
		{
			//画面切り替え中だったら処理を返す
			if (m_Screen.IsAnimation)
			{
				return;
			}

			//ゲーム中じゃなくて、次のシーンが初期表示ポーズじゃない時
			if (SceneManager.NowScene == SceneManager.eSceneName.InGame && name != SceneManager.eSceneName.Pause && name != SceneManager.eSceneName.Result && name != SceneManager.eSceneName.Title)
			{
				return;
			}

			if (!Singleton<SceneManager>.I.CheckSceneName(name.ToString()))
			{
				return;
			}

			switch (name)
			{
				
			case eSceneName.Title:
					Singleton<MenuManager>.I.In();
				break;

			case eSceneName.InGame:
				// CheckSceneName has already set NowScene to name, so this passes "InGame" to
				// MenuManager.
				Singleton<MenuManager>.I.Change(NowScene.ToString());
				break;

			case eSceneName.Pause:
				break;

			case eSceneName.Result:
				Singleton<MenuManager>.I.In();
				break;

			case eSceneName.Ranking:
				break;

			case eSceneName.Option:
				break;

			case eSceneName.Help:
				break;
			}

			NowScene = name;
		}
		
		/// <summary>
		/// シーン名の存在を調べる
		/// </summary>
		/// <param name="name">探索するシーン名</param>
		/// <returns>bool</returns>
		private bool CheckSceneName(string name)
		{
			// Compares the name against each enum member's exact, case-sensitive text. On a match
			// it moves the current scene into m_OldScene before replacing it; with no match it
			// changes nothing and returns false.
			foreach (eSceneName SceneName in Enum.GetValues(typeof(eSceneName)))
			{
				if (SceneName.ToString() == name)
				{
					m_OldScene = m_NowScene;
					m_NowScene = SceneName;

					return true;
				}
			}

			Debug.Log("シーン名が一致しません。シーン名をもう一度確認してください！！！(" + name + ")");
			return false;

		}
	}
}
