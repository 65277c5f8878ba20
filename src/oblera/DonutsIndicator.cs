/*
 * Builds a ring indicator as a fan of mDetail separate triangles around the local origin, and
 * fills part of the ring by swapping UVs. Start puts a new mesh on the MeshFilter and calls
 * CreateMesh, which lays out the vertices, the gradient colours and the ON UVs. SetRate clamps a
 * 0–1 value, and UpdateUV then switches each triangle between the OnUV and OffUV sets. The
 * SetColor overloads rewrite only the colours, and ticking mIsUpdated rebuilds the mesh on the
 * next Update.
 */
using UnityEngine;

using UnityEngine.UI;

namespace oblera
{
	//	ドーナツインジケータ
	[ExecuteInEditMode]
	public class DonutsIndicator : MonoBehaviour
	{
		//	メッシュ名
		[SerializeField, Header( "メッシュ名" )]
		private	string	mMeshName = "DonutsIndicator";

		//	描画対象
		private	MeshFilter	mFilter;

		//	描画データ
		private	Mesh	mMesh;

		[SerializeField, Header( "色" )]
		private	Gradient	mColor;

		//	半径
		[SerializeField, Header( "半径" )]
		private float mRadius = 1f;

		//	円の範囲
		[SerializeField, Header( "範囲" ), Range( 0f,1f )]
		private	float	mCircleRate = 1f;

		//	反転
		[SerializeField, Header( "反転" )]
		private	bool	mIsInverse = false;

		//	細かさ
		[SerializeField, Header( "細かさ" )]
		private int mDetail = 180;


		private	Vector3[]	mVertices;

		private	Vector2[]	mUV;

		private	float	mSectorAngle;

		//	アップデートフラグ
		[SerializeField, Header( "更新" )]
		private bool mIsUpdated = false;



		//	レート
		[SerializeField, Range(0f,1f), Header( "レート(0~1)" )]
		private	float	mRate = 1f;

		//	ON部分のUVデータ
		[Header( "ON部分のUVデータ" )]
		public	Vector2[]	OnUV = new Vector2[]{
			Vector2.zero,
			Vector2.right,
			Vector2.one - Vector2.right * 0.5f
		};

		//	Off部分のUVデータ
		[Header( "OFF部分のUVデータ" )]
		public	Vector2[]	OffUV = new Vector2[]{
			Vector2.zero,
			Vector2.right,
			Vector2.one - Vector2.right * 0.5f
		};

		//	回転のオフセット
		[SerializeField, Header( "回転オフセット" )]
		private Vector3 mRotationOffset = Vector3.zero;

		private int		mTriangleVertices = 3;

		protected void Start()
		{
			//	描画コンポーネントを取得
			mFilter = this.gameObject.GetComponent<MeshFilter>();

			//	描画データ
			mMesh = new Mesh();

			mVertices = new Vector3[ 1 ];

			mUV = new Vector2[ 1 ];

			mMesh.RecalculateNormals();
			mMesh.RecalculateBounds();

			//	描画対象にセット
			mFilter.sharedMesh = mMesh;
			mFilter.sharedMesh.name = mMeshName;


			//	一周あたりの角度
			mSectorAngle = 360f / mDetail;

			CreateMesh();
		}

		/// <summary>
		/// The sector angle splits the covered arc evenly: with mDetail 180 and mCircleRate 1 each
		/// triangle spans 2°, and with mCircleRate 0.5 each spans 1°, so the fan covers half a
		/// circle.
		/// </summary>
		private void CreateMesh()
		{
			//	一周あたりの角度
			mSectorAngle = 360f * mCircleRate / mDetail;


			//	回転の初期値
			var initRot = Quaternion.Euler( mRotationOffset );

			//	位置の初期値
			Vector3 initPos = Vector3.zero;

			//	メッシュ頂点配列
			mVertices = new Vector3[ mDetail * mTriangleVertices ];

			//	UV 配列
			mUV = new Vector2[ mDetail * mTriangleVertices ];

			//	円のローカルパラメータを作成
			var rotate = Quaternion.Euler( initRot * Vector3.forward * ( mIsInverse ? -mSectorAngle : mSectorAngle ) );
			// The first rim point is the offset-rotated up vector at mRadius. With a zero rotation
			// offset each step turns about local z, and mIsInverse negates the angle so the fan
			// runs the other way.
			var	vertex = initRot * Vector3.up * mRadius;

			//	メッシュ情報を作ってく
			for ( int i = 0; i < mDetail * mTriangleVertices; i += mTriangleVertices )
			{
				//	トライアングル
				{
					// Each triangle is the previous rim point, that point advanced by one sector,
					// and then the centre. The advanced point carries into the next iteration, so
					// consecutive triangles meet edge to edge.
					mVertices[ i + 0 ] = vertex + initPos;

					//	回す
					vertex = rotate * vertex;

					mVertices[ i + 1 ] = vertex + initPos;

					mVertices[ i + 2 ] = initPos;
				}

				//	UV
				mUV[ i + 0 ] = OnUV[ 0 ];
				mUV[ i + 1 ] = OnUV[ 1 ];
				mUV[ i + 2 ] = OnUV[ 2 ];
			}

			//	トライアングル情報(描画順)
			int[] tris = new int[ mDetail * mTriangleVertices ];

			Color[] colors = new Color[ mDetail * mTriangleVertices ];

			for ( int i = 0; i < mDetail * mTriangleVertices; ++i )
			{
				tris[ i ] = i;
				colors[ i ] = mColor.Evaluate( (float)i / (float)( mDetail * mTriangleVertices ) );
			}

			var mesh = mFilter.sharedMesh;

			// Clearing first drops the old triangle indices, so assigning a vertex array of
			// another size does not clash with them.
			mesh.Clear();
			mesh.vertices	= mVertices;
			mesh.uv			= mUV;
			mesh.colors		= colors;
			mesh.triangles	= tris;

			mesh.RecalculateBounds();
			mesh.RecalculateNormals();
		}

		protected void Update()
		{
			if ( mIsUpdated )
			{
				mIsUpdated = false;

				CreateMesh();
			}
		}

		public void UpdateUV()
		{
			int total = mDetail * mTriangleVertices;

			for ( int i = 0; i < total; i += mTriangleVertices )
			{
				// A triangle is ON when its first vertex index lies below mRate of the total: with
				// mDetail 180 and mRate 0.5 the total is 540, and the 90 triangles with i below
				// 270 are ON.
				if ( (float)i / (float)total < mRate )
				{
					//	On
					mUV[ i + 0 ] = OnUV[ 0 ];
					mUV[ i + 1 ] = OnUV[ 1 ];
					mUV[ i + 2 ] = OnUV[ 2 ];
				}
				else
				{
					//	Off
					mUV[ i + 0 ] = OffUV[ 0 ];
					mUV[ i + 1 ] = OffUV[ 1 ];
					mUV[ i + 2 ] = OffUV[ 2 ];
				}
			}

			var mesh = mFilter.sharedMesh;

			mesh.uv = mUV;
		}


		/// <summary>
		/// Overwrites the mesh colours only; mColor is kept, so the next CreateMesh restores the
		/// inspector gradient.
		/// </summary>
		public void SetColor( Gradient color )
		{
			Color[] colors = new Color[ mDetail * mTriangleVertices ];

			for ( int i = 0; i < mDetail * mTriangleVertices; ++i )
			{
				colors[ i ] = color.Evaluate( (float)i / (float)( mDetail * mTriangleVertices ) );
			}

			var mesh = mFilter.sharedMesh;

			mesh.colors = colors;
		}

		public void SetColor( Color color )
		{
			Color[] colors = new Color[ mDetail * mTriangleVertices ];

			for ( int i = 0; i < mDetail * mTriangleVertices; ++i )
			{
				colors[ i ] = color;
			}

			var mesh = mFilter.sharedMesh;

			mesh.colors = colors;
		}

		public void SetColor( Color startColor, Color endColor )
		{
			Color[] colors = new Color[ mDetail * mTriangleVertices ];

			for ( int i = 0; i < mDetail * mTriangleVertices; ++i )
			{
				colors[ i ] = Color.Lerp( startColor, endColor, (float)i / (float)( mDetail * mTriangleVertices ) );
			}

			var mesh = mFilter.sharedMesh;

			mesh.colors = colors;
		}

		public void SetRate( float rate )
		{
			mRate = Mathf.Clamp( rate, 0f, 1f );

			UpdateUV();
		}
	}
}
