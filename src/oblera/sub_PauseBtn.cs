/*
 * Handles the pause button. In the InGame scene the tap is ignored once the game is over or when
 * 0.05 or less time remains. Otherwise it switches to nextScene, calls the dock and menu managers,
 * and pauses the connection sounds.
 */
using UnityEngine;

using UnityEngine.UI;

namespace oblera
{
	public class sub_PauseBtn : MonoBehaviour
	{
		public SceneManager sceneManager;

		public DockManager docManager;
		public MenuManager menuManager;
		public SoundController soundController;

		public string nextScene = "Pause";

		public void OnPauseButtonTap()
		{
			if( SceneManager.NowScene == SceneManager.eSceneName.InGame && Singleton<GameManager>.I.IsGameOver() )
			{ return; }

			if( SceneManager.NowScene == SceneManager.eSceneName.InGame && Singleton<GeneGenerator>.I.getLeftTime() <= 0.05f )
			{
				return;
			}

			sceneManager.NextScene( nextScene );
			docManager.Change();
			menuManager.ButtonSound();
			soundController.PauseAllConnectionSound();
		}
	}
}
