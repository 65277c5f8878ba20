/*
 * Makes a sprite act as a button driven by mouse button 0. On press, the screen point is converted
 * through GUICamera and every overlapping 2D collider with this object's name is checked. If the
 * last match is this object's own collider, it is scaled by PushScale and marked pushed. On
 * release while pushed, scale and colour are restored, and OnTap is sent only if the collider at
 * the release point is the same one, so dragging off cancels the tap.
 */
using UnityEngine;

namespace submit{
	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(SpriteRenderer))]
	
	//ボタンUIを作成するクラス
	public class GUI_Button : MonoBehaviour{
		
		public Camera GUICamera;
		
		//デフォルトの色
		[HideInInspector]
		public Color defaultColor;
	    	
		//Sound Effectの管理テーブル
		public enum UISound{
			UI_ENTER,
			UI_CANCEL
		}
		
		//前回のフレームでタップされたオブジェクトのコライダーを保持
		private Collider2D	mGotButton;
		
		//押された状態か判別する
		private bool	mIsPush;
		private Vector3	mPushScale;
		public float 	PushScale;
		
		

		void Awake(){
			//描画されているRendererの色を保持する
			defaultColor = GetComponent<SpriteRenderer>().color;
			
			//プッシュ時の大きさを決めておく
			mPushScale = transform.localScale * PushScale;
		}
		
		void Update(){
			//タッチした時の処理
			if(Input.GetMouseButtonDown(0)){
				Vector3 pos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
				
				Collider2D[] col = Physics2D.OverlapPointAll(pos);
				foreach(Collider2D c in col){
					if(c.name == gameObject.name){
						mGotButton = c;
					}
				}
				//タッチされたコライダーが自身のコライダーと一致しているかチェック
				if(object.Equals(mGotButton, gameObject.GetComponent<Collider2D>())){
					//タッチ時の挙動をここに記述
					//スケール変更
					mGotButton.transform.localScale = mPushScale;
					//Renderer色変更
					Color cl = mGotButton.gameObject.GetComponent<SpriteRenderer>().color;
					mGotButton.gameObject.GetComponent<SpriteRenderer>().color = cl;
					mIsPush = true;
				}
			}
			//タッチ終了時
			if(Input.GetMouseButtonUp(0) && mIsPush){
				//戻す
				//サイズを戻す
				mGotButton.transform.localScale = mPushScale / PushScale;
				
				//カラーを戻す
				mGotButton.gameObject.GetComponent<SpriteRenderer>().color = defaultColor;
				
				//取った座標から呼ぶ
				Vector3 pos = GUICamera.ScreenToWorldPoint(Input.mousePosition);
				Collider2D c =	Physics2D.OverlapPoint(pos);
				
				mIsPush = false;
				if(mGotButton.Equals(c)){
					// SendMessage calls OnTap on every component of this GameObject that defines
					// it.
					SendMessage("OnTap");
						
				}
				mGotButton = null;
			}
		}
	}

}
