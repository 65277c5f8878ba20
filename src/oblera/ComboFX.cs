/*
 * Plays a combo popup. Start writes the current combo count, capped at 999, into the text and
 * reads the level. Each frame then colors the sprite and the text from that level's gradient and
 * scales X and Y from curves along the timer. When the timer finishes, the object is either
 * destroyed or just deactivated.
 */
using UnityEngine;

namespace oblera{
/// <summary>
/// ゲーム中の泡に手で触った時に発生するエフェクトクラス  
/// </summary>
public class ComboFX : MonoBehaviour
{
    [SerializeField] [Header("アニメーション終了時にDestroyする")]
    private bool mIsDestruct = false;

    [SerializeField] [Header("エフェクトに使用する色")]
    private Gradient[] mFXGradient;

    [SerializeField] [Header("エフェクトを表示する時間")]
    private GameTimer mFXTimer = null;

    [SerializeField] [Header("Xスケール")]
    private AnimationCurve mXScale = null;
    [SerializeField] [Header("Yスケール")]
    private AnimationCurve mYScale = null;

    [Header("スプライトオブジェクト")]
    [SerializeField]
    private SpriteRenderer mSprite = null;
    [SerializeField] [Header("テキストメッシュオブジェクト")]
    private TextMesh mText = null;

    /// <summary>
    /// Used as an index into mFXGradient, so the array needs an entry for each level GeneGenerator
    /// can report.
    /// </summary>
    private int mLevel = 0;

	void Start()
	{
		//　コンボ数を最大999で表示
        int combo = Mathf.Min(Singleton<GeneGenerator>.I.getCombo(), 999);
		mText.text = combo.ToString();

        // 現在のレベルを取得
        mLevel = Singleton<GeneGenerator>.I.getLevel();
	}
	
	void Update()
	{
        if (mFXTimer.update())
        {
            if (mIsDestruct)
            {
                Destroy(this.gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            Color now_color = mFXGradient[mLevel].Evaluate(mFXTimer.mTimeRate);
            // 色変更
            {
                mSprite.color = now_color;
                mText.color = now_color;
            }

            // サイズ変更
            {
                // Only the right and up components are combined, so Z scale becomes 0; for
                // example, curve values 1.5 and 0.5 give a scale of (1.5, 0.5, 0).
                transform.localScale = Vector3.right * mXScale.Evaluate(mFXTimer.mTimeRate) +
                                       Vector3.up * mYScale.Evaluate(mFXTimer.mTimeRate);
            }
        }
	}
}
}
