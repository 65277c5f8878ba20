/*
 * Draws a line through a MeshLineRenderer that grows from a start point toward an end point while
 * its texture scrolls. The line is shown only in the InGame scene, and only while the game is not
 * over and the camera is still; otherwise the renderer is hidden.
 */
using UnityEngine;

namespace oblera
{
	public class DottedLine : MonoBehaviour
	{
		//点線の流れる速度
		[SerializeField, Header( "点線の流れる速度" )]
		private Vector2 mLineScrollSpeed = Vector2.zero;

		//点線が伸びる速さ
		[SerializeField, Header( "点線が伸びる速度" )]
		private float mLineExpandVelocity = 5f;

		//点線の最終的な位置
		private Vector3 mNextPosition = Vector3.zero;

		private MeshLineRenderer mlRenderer;
		private MeshRenderer mRenderer;

		[SerializeField, Header( "点線がカメラに対して並行な場合のディテール" )]
		private float mMaxDetail = 0.25f;

		[SerializeField, Header( "点線がカメラに対して垂直な場合のディテール" )]
		private float mMinDetail = 0.02f;



		void Start()
		{
			mlRenderer = this.GetComponent<MeshLineRenderer>();
			mRenderer = this.GetComponent<MeshRenderer>();

			//初期点線消去
			mlRenderer.Clear();
		}

		void Update()
		{
			if ( SceneManager.NowScene != SceneManager.eSceneName.InGame || Singleton<GameManager>.I.IsGameOver() || Singleton<CameraManager>.I.isMoving() )
			{
				mRenderer.enabled = false;
				return;
			}
			mRenderer.enabled = true;
			updateLine(); //点線の伸びる更新
		}

		//点線を伸ばす処理
		private void updateLine()
		{
			// setLine adds two checkpoints, so fewer than two means no line has been set yet.
			if ( mlRenderer.Checkpoint.Length < 2 )
			{
				return;
			}

			//最終配置まで線を伸ばす
			mlRenderer.setCheckpointPosition( Vector3.Lerp( mlRenderer.getCheckpointPosition(), mNextPosition, mLineExpandVelocity * Time.deltaTime ) );
			//マテリアルのオフセットを送る
			mRenderer.material.SetTextureOffset( "_MainTex", mRenderer.material.GetTextureOffset( "_MainTex" ) + mLineScrollSpeed );
		}

		//歪んだ線(点線)を
		public void setLine( Vector3 start, Vector3 end )
		{
			mlRenderer.Clear();

			//始点
			mlRenderer.AddCheckpoint( start );
			mlRenderer.AddCheckpoint( start );

			//終点
			mNextPosition = end;

			// Assigning to a Vector2 drops z, so xyLen is the length in the xy plane. zAngle then
			// runs from 0 for a flat line to π/2 for one along z, and Detail moves from mMaxDetail
			// to mMinDetail over that range.
			Vector2 dir = end - start;
			float xyLen = Vector3.Magnitude( dir );
			float zAngle = Mathf.Atan2( Mathf.Abs( end.z - start.z ), xyLen );

			//詳細観測
			mlRenderer.Detail = Mathf.Lerp( mMaxDetail, mMinDetail, zAngle / ( Mathf.PI / 2 ) );
		}
	}
}
