/*
 * Tints the active SpriteRenderers on this object and its children toward one of two colors chosen
 * by the GeneGenerator level. A level below 1 selects the default color; any other level selects
 * the mutation color. Start applies the target color at once, and Update eases toward it each
 * frame.
 */
using UnityEngine;
namespace oblera
{
    /// <summary>
    /// 変異してレベルが上がるとき、背景の白黒を入れ替えるクラス  
    /// </summary>
    public class BlackOrWhiteChanger : MonoBehaviour
    {
        /// <summary> Lv1のときの色</summary>
        [SerializeField]
        [Header("Lv1のときの色")]
        private Color mDefaultColor = Color.white;

        /// <summary> Lv2以上のときの色 </summary>
        [SerializeField]
        [Header("それ以外のときの色")]
        private Color mMutationColor = Color.white;

        /// <summary> 色変更速度</summary>
        [SerializeField]
        [Header("色変更速度")]
        private float mVelocity = 5.0f;

        private Color mNowColor;
        private SpriteRenderer[] mSprite;

        void Start()
        {
            if (Singleton<GeneGenerator>.I.getLevel() < 1)
            {
                mNowColor = mDefaultColor;
            }
            else
            {
                mNowColor = mMutationColor;
            }

            // Renderers are collected only once, here, so renderers added later are never tinted.
            mSprite = gameObject.GetComponentsInChildren<SpriteRenderer>();

            foreach (var s in mSprite)
            {
                s.color = mNowColor;
            }
        }

        void Update()
        {
            Color goalColor;
            if (Singleton<GeneGenerator>.I.getLevel() < 1)
            {
                goalColor = mDefaultColor;
            }
            else
            {
                goalColor = mMutationColor;
            }
            // 色をレベルによって変更する
            goalColor = Color.Lerp(mNowColor, goalColor, mVelocity * Time.deltaTime);
            
            mNowColor = goalColor;

            foreach (var s in mSprite)
            {
                s.color = mNowColor;
            }
        }
    }
}
