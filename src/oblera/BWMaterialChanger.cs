/*
 * Tints a renderer's shared material white or black each frame based on the GeneGenerator level,
 * with optional inversion and easing toward the target. The two colours come from the inspector
 * or, by default, from GameManager at Start.
 */
using UnityEngine;

namespace oblera{
	public class BWMaterialChanger : MonoBehaviour {
		
		[Header("白黒を反転させる")]
		[SerializeField]
		private bool mIsInverse = false;		// 白黒を反転させるか.
		[Header("白")]
		[SerializeField]
		private Color mWhite;					// 白の色
		[SerializeField][Header("黒")]
		private Color mBlack;					// 黒の色
		private Material mMaterial;

		[Header("ゆるやかに変化させるかどうか")]
		[SerializeField]
		private bool mIsLerp = true;				// ゆるやかに変化させるかどうか
		[Header("色を変える速度")]
		[SerializeField]
		private float mColorChangeVelocity = 5.0f;	// 色を変える速度
		
		[SerializeField][Header("GameManagerで宣言した色を使う")]
		private bool mIsUseGameManagerColor = true;         // GameManagerで宣言した色を使用するかどうか
		
		void Start () {
			
			if (mIsUseGameManagerColor) {
				mWhite = Singleton<GameManager>.I.mWhite;     // 白の色
				mBlack = Singleton<GameManager>.I.mBlack;     // 黒の色
			}
			
			// sharedMaterial is the material asset itself, so the tint reaches every renderer that
			// shares this material, not only this object.
			mMaterial = GetComponent<Renderer>().sharedMaterial;
		}
		
		void Update () {
			Color col;
			bool isWhite = true;		// 白だったらtrue.黒だったらfalse.
			
			// level1未満なら黒に.
			if ( Singleton<GeneGenerator>.I.getLevel () < 1) {
				isWhite = !isWhite;
			}
			
			// 反転させる場合は反転.
			if (mIsInverse) {
				isWhite = !isWhite;
			}
			
			// 色を決める.
			if (isWhite) {
				col = mWhite;
			} else {
				col = mBlack;
			}
			
			// 最終的に色を変える.
			if (mIsLerp) {
				// The Lerp factor velocity*deltaTime closes a fraction of the remaining gap each
				// frame: at 5.0 and 60 fps that is about 8%, and any factor of 1 or more snaps
				// straight to the target.
				mMaterial.color = Color.Lerp (mMaterial.color, col, mColorChangeVelocity * Time.deltaTime);
			} else {
				mMaterial.color = col;
			}
		}
	}
}
