/*
 * Shows GeneGenerator's current left time on a TextMesh. In InGame before game over, it prints the
 * time with two decimals and hides the renderer while the time is negative or the camera is
 * moving. In any other state it collapses to zero scale.
 */
using UnityEngine;
namespace oblera{
/// <summary>
/// ゲーム中のゲージ上に残り時間を表示する 
/// </summary>
public class CurrentLeftTimeDisplay : MonoBehaviour
{
    /// <summary> テキストメッシュ用の変数</summary>
    private TextMesh mDisplay;

    /// <summary> レンダラー用の変数</summary>
    private MeshRenderer mRenderer;

    [SerializeField]
    [Header("プラスのフォント")]
    private Font mPlusFont = null;

    [Header("プラスのマテリアル")]
    [SerializeField]
    private Material mPlusMaterial = null;


    void Start()
    {
        mDisplay = GetComponent<TextMesh>();
        mRenderer = GetComponent<MeshRenderer>();
        mDisplay.font = mPlusFont;

    }
	void Update () 
    {
        if (SceneManager.NowScene == SceneManager.eSceneName.InGame && !Singleton<GameManager>.I.IsGameOver())
        {
            float time = Singleton<GeneGenerator>.I.getCurrentLeftTime();
            if (time < 0 || Singleton<CameraManager>.I.isMoving())
            {
                mRenderer.enabled = false;
            }
            else
            {
                mRenderer.enabled = true;
                // The format "0.00" rounds to two places, so a time of 3.456 prints as "*3.46".
                mDisplay.text = "*" + time.ToString("0.00");
            }
            

            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
	}
}
}
