/*
 * Mirrors GeneGenerator's remaining time onto a text readout and a pair of complementary fill
 * gauges each frame. After game over, all of them show empty. In InGame or Pause they show the
 * left time and the life rate, and the gauge takes the danger color while isAlert holds. In other
 * scenes the gauge shows full in the normal color. OnApplicationPause repeats the in-game refresh
 * when the app is paused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    /// <summary>
    /// ゲーム中の制限時間の表示を行う  
    /// </summary>
    public class Life : MonoBehaviour
    {
        /// <summary>時間(文字)表示用オブジェクト</summary>
        [SerializeField]
        [Header("時間(文字)表示用オブジェクト")]
        private TimeToString m_TimeTextDraw;

        /// <summary>時間(ゲージ)表示用オブジェクト</summary>
        [SerializeField]
        [Header("時間(ゲージ)表示用オブジェクト")]
        private Image m_TimeGaugeDraw;

        /// <summary>時間(ゲージ)表示外用オブジェクト</summary>
        [SerializeField]
        [Header("時間(ゲージ)表示外用オブジェクト")]
        private Image m_TimeGaugeFilterDraw;

        /// <summary> ゲージカラー（標準）  </summary>
        [SerializeField]
        private Color m_GaugeNormalColor = new Color();

        /// <summary> ゲージカラー（危険）  </summary>
        [SerializeField]
        private Color m_GaugeDangerColor = new Color();

        void Start()
        {
        }

        void Update()
        {
            // ゲームオーバーになったらゲージを空にする
            if (Singleton<GameManager>.I.IsGameOver())
            {
                m_TimeTextDraw.Time = 0.0f;
                m_TimeGaugeDraw.fillAmount = 0.0f;
                m_TimeGaugeFilterDraw.fillAmount = 1.0f;
            }
            else if (SceneManager.NowScene == SceneManager.eSceneName.InGame || SceneManager.NowScene == SceneManager.eSceneName.Pause)
            {
                m_TimeTextDraw.Time = Singleton<GeneGenerator>.I.getLeftTime();
                m_TimeGaugeDraw.fillAmount = Singleton<GeneGenerator>.I.getLifeTimeRate();
                // The two fills sum to 1: a rate of 0.3 draws 0.3 of the gauge and 0.7 of the
                // filter.
                m_TimeGaugeFilterDraw.fillAmount = 1.0f - Singleton<GeneGenerator>.I.getLifeTimeRate();

                // 時間が規定時間を切ると色が変わる
                if (Singleton<GeneGenerator>.I.isAlert())
                {
                    m_TimeGaugeDraw.color = m_GaugeDangerColor;
                }
                else
                {
                    m_TimeGaugeDraw.color = m_GaugeNormalColor;
                }
            }
            else
            {
                // Outside play, the display resets to a full gauge without reading GeneGenerator.
                m_TimeTextDraw.Time = 0.0f;
                m_TimeGaugeDraw.fillAmount = 1.0f;
                m_TimeGaugeFilterDraw.fillAmount = 0.0f;
                m_TimeGaugeDraw.color = m_GaugeNormalColor;

            }

        }

        /// <summary>
        ///  アプリケーションを閉じたりポーズしたりしたときなどに一度呼ばれるメソッド
        /// </summary>
        /// <param name="pause">閉じた値</param>
        void OnApplicationPause(bool pause)
        {
            // Runs regardless of the scene or game-over state, using the same reads as the InGame
            // branch; the next Update applies its own branch again.
            if (pause)// ポーズ中
            {
                m_TimeTextDraw.Time = Singleton<GeneGenerator>.I.getLeftTime();
                m_TimeGaugeDraw.fillAmount = Singleton<GeneGenerator>.I.getLifeTimeRate();
                m_TimeGaugeFilterDraw.fillAmount = 1.0f - Singleton<GeneGenerator>.I.getLifeTimeRate();

                // 時間が規定時間を切ると色が変わる
                if (Singleton<GeneGenerator>.I.isAlert())
                {
                    m_TimeGaugeDraw.color = m_GaugeDangerColor;
                }
                else
                {
                    m_TimeGaugeDraw.color = m_GaugeNormalColor;
                }
            }
        }
    }
}
