/*
 * Applies the same white/black scheme as the material changer to the colour of every
 * SpriteRenderer on this object and its children. The colours default to GameManager's at Start.
 */
using UnityEngine;

namespace oblera{
	public class BWSpriteRenderer : MonoBehaviour {
		
		[SerializeField]
		[Header("白黒を反転させる")]
		private bool mIsInverse = false;		// 白黒を反転させるか.
		[Header("白")]
		[SerializeField]
		private Color mWhite;					// 白の色
		[SerializeField][Header("黒")]
		private Color mBlack;					// 黒の色
		private SpriteRenderer[] mRenderer;
		
		[Header("ゆるやかに変化させるかどうか")]
		[SerializeField]
		private bool mIsLerp = true;				// ゆるやかに変化させるかどうか
		[Header("色を変える速度")]
		[SerializeField]
		private float mColorChangeVelocity = 5.0f;	// 色を変える速度
		
		[SerializeField][Header("GameManagerで宣言した色を使う")]
		private bool mIsUseGameManagerColor = true;                       // GameManagerで宣言した色を使用するかどうか
		
		void Start () {
			
			if (mIsUseGameManagerColor) {
				mWhite = Singleton<GameManager>.I.mWhite;     // 白の色
				mBlack = Singleton<GameManager>.I.mBlack;     // 黒の色
			}
			
			mRenderer = GetComponentsInChildren<SpriteRenderer> ();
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
				// If the level is below 1 and inversion is on, the two flips cancel and the
				// sprites show white.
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
				// The renderer list is fetched again every frame, so sprites added under this
				// object after Start are included, and each sprite eases from its own current
				// colour.
				mRenderer = GetComponentsInChildren<SpriteRenderer> ();
				foreach (SpriteRenderer renderer in mRenderer) {
					renderer.color = Color.Lerp (renderer.color, col, mColorChangeVelocity * Time.deltaTime);
				}
			} else {
				mRenderer = GetComponentsInChildren<SpriteRenderer> ();
				foreach (SpriteRenderer renderer in mRenderer) {
					renderer.color = col;
				}
			}
		}
	}
}
