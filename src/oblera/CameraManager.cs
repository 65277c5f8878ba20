/*
 * Drives the main camera each frame from the focus points, offset, rotation and level that the
 * GeneGenerator singleton supplies. Awake scales the field of view and the node-distance range to
 * the screen, and Start copies the per-level colour tables. Update then calls updatePosition
 * unless the scene is Pause, where MoveDistance is set to zero instead. updatePosition eases the
 * position, z rotation, background, sky and wave/noise shader colours toward their targets and
 * records the frame's movement. After setMove, it calls CameraMoveEnd once that movement drops
 * under the threshold.
 */
using UnityEngine;

namespace oblera
{
	/// <summary>
	/// カメラの管理
	/// </summary>
	public class CameraManager : Singleton<CameraManager> 
	{
		// ===============================================================================
		// public value
		// ===============================================================================	
		/// <summary>
		/// 焦点距離
		/// </summary>
		[Header ("普段の焦点距離")]
		[SerializeField]
		private float mFocusDistance = 100f;
		/// <summary>
		/// フォーカスのスピード。
		/// 0から Length - 1まで。
		/// </summary>
		[SerializeField]
		[Header ("レベルごとのフォーカススピード")]
		private float[] mFocusSpeed;
		/// <summary>
		/// タイトル画面でのオフセット。
		/// </summary>
		[SerializeField]
		[Header ("タイトル画面でのオフセット")]
		private Vector3 mTitleOffset = Vector3.zero;
		/// <summary>
		/// フォーカス以外の背景やライン、波のスピード。
		/// </summary>
		[SerializeField]
		[Header ("フォーカス以外のスピード")]
		private float mChangeSpeed = 5f;
		/// <summary>
		/// カメラが移動しているか判別する際の距離。
		/// これ以下の移動量になるとカメラが移動していないと判断される。
		/// </summary>
		[SerializeField]
		[Header ("カメラが移動していると判断する移動量")]
		private float mMoveThreshold = 2f;
		/// <summary>
		/// 移動方向が横の時、焦点距離にプラスされる距離。
		/// </summary>
		[Header ("移動方向が横の時の加算焦点距離")]
		[SerializeField]
		private float mAddSideView;
		/// <summary>
		/// 移動方向が縦の時、焦点距離にプラスされる距離。
		/// </summary>
		[Header ("移動方向が縦の時の加算焦点距離")]
		[SerializeField]
		private float mAddVerticalView = -100f;
		/// <summary>
		/// 最小焦点距離。
		/// </summary>
		[Header ("最小焦点距離")]
		[SerializeField]
		private float mMinView = 50f;
		/// <summary>
		/// 最小焦点距離になるノード間の距離。
		/// </summary>
		[Header ("最小焦点距離になるノード距離")]
		[SerializeField]
		private float mMinDistance = 200f;
		/// <summary>
		/// 最大焦点距離。
		/// </summary>
		[Header ("最大焦点距離")]
		[SerializeField]
		private float mMaxView = 120f;
		/// <summary>
		/// 最大焦点距離になるノード間の距離。
		/// </summary>
		[SerializeField]
		[Header ("最大焦点距離になるノード距離")]
		private float mMaxDistance = 800f;
		/// <summary>
		/// 1フレームのカメラ移動量。
		/// ゲームオーバー時以外の移動量。
		/// </summary>
		[HideInInspector]
		public float MoveDistance;
		/// <summary>
		/// 一番奥の壁。
		/// </summary>
		[HideInInspector]
		public float MaxZRange;
		/// <summary>
		/// カメラによる物体加速レート計算における、カメラの瞬間最高速度。
		/// </summary>
		[SerializeField]
		[Header ("カメラによる物体加速レート計算における、カメラの瞬間最高速度")]
		private float mAssumptionMaxMoveDistance = 10f;
		/// <summary>
		/// 対応するデフォルト解像度。
		/// </summary>
		[SerializeField]
		[Header ("デフォルト解像度")]
		public Vector2 DefaultResolution = new Vector2 (640f, 960f);
		/// <summary>
		/// 現在の解像度。
		/// </summary>
		[HideInInspector]
		public Vector2 ScreenResolution;
		/// <summary>
		/// デフォルト解像度と現在の解像度の比。
		/// </summary>
		[HideInInspector]
		public float ScreenRate;
		/// <summary>
		/// デフォルト解像度と現在の解像度 短い側の長さの比。
		/// </summary>
		[HideInInspector]
		public float ScreenShortSideRate;
		/// <summary>
		/// カメラのFarクリップ。
		/// </summary>
		[Header ("カメラのFarクリップ")]
		[SerializeField]
		private float mFarClip = 1000f;
		// ===============================================================================
		// private value
		// ===============================================================================	
		/// <summary>
		/// 背景の色たち。
		/// レベルで変えるタイプだと。
		/// </summary>
		private Color[] mBackgroundColor;
		/// <summary>
		/// 背景の色たち、pinch中みたいな。
		/// </summary>
		private Color[] mBackgroundPinchColor;
		/// <summary>
		/// 背景下部の色たち。
		/// レベルで変えるタイプだと。
		/// </summary>
		private Color[] mBackgroundBottomColor;
		/// <summary>
		/// 背景の波の色たち。
		/// レベルで変えるタイプだと。
		/// </summary>
		private Color[] mBackWaveColor;
		/// <summary>
		/// 背景ラインの色たち。
		/// レベルで変えるタイプだと。
		/// </summary>
		private Color[] mBackLineColor;
		/// <summary>
		/// 空の管理クラス。
		/// </summary>
		private SkyManager mSky;
		/// <summary>
		/// 波のマテリアル。
		/// </summary>
		public Material mWaveMat;
		/// <summary>
		/// ノイズのマテリアル。
		/// </summary>
		public Material mNoiseMat;
		/// <summary>
		/// 警告調の光を実現してる、タイマー。
		/// </summary>
		float mAlertFlashTimer = 0f;
		/// <summary>
		/// Length in seconds of each half of the alert flash. With 0.8 the colour eases toward the
		/// pinch colour for 0.8 s, then back toward the level colour until 1.6 s, and then the
		/// timer restarts.
		/// </summary>
		[SerializeField]
		/// <summary>
		/// 警告調の光を実現してる、タイマー、定数。
		/// </summary>
		float mAlertFlashTimeRate = 0.8f;
		/// <summary>
		/// When true, Update re-copies the colour tables from GeneGenerator after every position
		/// update.
		/// </summary>
		bool ColorSettingFlg;
		/// <summary>
		/// カメラが移動しているかの判定値。
		/// </summary>
		bool mIsMoving;
		// ===============================================================================
		// public function
		// ===============================================================================
		// ===============================================================================
		// private function
		// ===============================================================================	
		// ------------------------------------------------------------------
		void Awake () 
		{	
			// 他に存在していないかチェック
			if ( this != Singleton<CameraManager>.I ) 
			{
				Debug.Log( "CameraManager.cs Awake() : CameraManager is already instantiated." );
				// Only the registered Singleton instance survives, so the screen scaling below
				// runs once.
				Destroy( this.gameObject );
			}
			else 
			{
				ScreenResolution.x = Screen.width;
				ScreenResolution.y = Screen.height;
				
				// Aspects are width over height. For example, 750x1334 gives 0.562 against 0.667
				// for 640x960, so ScreenRate is about 1.19 and the field of view widens by that
				// factor.
				float screenAspect = ScreenResolution.x / ScreenResolution.y;
				float defaultAspect = DefaultResolution.x / DefaultResolution.y;
				ScreenRate = defaultAspect / screenAspect;
				
				float radDefault = ( DefaultResolution.x < DefaultResolution.y ) ? DefaultResolution.x : DefaultResolution.y;
				float radScreen = ( ScreenResolution.x < ScreenResolution.y ) ? ScreenResolution.x : ScreenResolution.y;
				// A short side of 750 against 640 gives about 1.17, which scales the node-distance
				// range from 200..800 to about 234..938.
				ScreenShortSideRate = radScreen / radDefault;
				
				camera.fieldOfView *= ScreenRate;
				mMinDistance *= ScreenShortSideRate;
				mMaxDistance *= ScreenShortSideRate;
				
				// This is the starting far limit only; updatePosition replaces it every frame.
				MaxZRange = transform.position.z - mMaxView - mAddSideView;
			}
		}
		// ------------------------------------------------------------------
		void Start () 
		{
			// 空スクリプトを取得
			mSky = transform.Find("Sky").gameObject.GetComponent<SkyManager>();

			// 背景の色のコピーを作る
			mBackgroundColor = new Color[Singleton<GeneGenerator>.I.BackgroundColor.Length];
			mBackgroundPinchColor = new Color[Singleton<GeneGenerator>.I.BackgroundPinchColor.Length];
			mBackgroundBottomColor = new Color[Singleton<GeneGenerator>.I.BackgroundBottomColor.Length];
			mBackWaveColor = new Color[Singleton<GeneGenerator>.I.BackWaveColor.Length];
			mBackLineColor = new Color[Singleton<GeneGenerator>.I.BackLineColor.Length];
			// ColorLoad copies element by element using these local lengths, so each GeneGenerator
			// table must stay at least this long whenever ColorLoad runs again.
			ColorLoad();

			// Seeds the wave colour with the first entry; updatePosition then eases _ColorX toward
			// the current level's colour.
			mWaveMat.SetColor("_ColorX", mBackWaveColor[0]);
		}
		// ------------------------------------------------------------------
		void Update () 
		{
			if ( SceneManager.NowScene == SceneManager.eSceneName.Pause ) 
			{
				// While paused the camera stays put and reports no movement, so
				// getMoveDistanceRate returns 0.
				MoveDistance = 0f;
				return;
			}
			// 毎フレーム、カメラの位置を更新する
			updatePosition ();

			if( ColorSettingFlg ) 
			{
				ColorLoad();
			}
		}
		// ------------------------------------------------------------------
		/// <summary>
		/// 毎フレーム、カメラ位置を更新する。
		/// </summary>
		void updatePosition () 
		{
			Vector3 startPos = this.transform.position;
			Vector3 nextFocusPos = Singleton<GeneGenerator>.I.NextFocus;
			Vector3 nowFocusPos = Singleton<GeneGenerator>.I.NowFocus;
			Vector3 outPlane = Singleton<GeneGenerator>.I.CameraOffset;
			// UIから飛んできたかの判定
			bool isTitleMove = true;
			// CameraOffset acts as a mode switch. A zero offset selects the full-spread zoom, and
			// a non-zero one selects the half-spread zoom with side or vertical additions.
			if ( outPlane != Vector3.zero )
			{
				isTitleMove = false;
			}
			// タイトルでのオフセットを加算
			outPlane += ( SceneManager.NowScene == SceneManager.eSceneName.InGame ) ? Vector3.zero : mTitleOffset;

			Vector3 xyNowFocusPos = nowFocusPos;
			xyNowFocusPos.z =  0f;
			Vector3 xyNextFocusPos = nextFocusPos;
			xyNextFocusPos.z = 0f;

			float nodeDistance = 0f;
			if ( isTitleMove )
			{
				nodeDistance = Vector3.Magnitude( xyNowFocusPos - xyNextFocusPos );
			}
			else 
			{
				// Distance from the midpoint to the next point, which is half the spread. Points
				// 600 apart give 300 here and 600 in the zero-offset branch.
				nodeDistance = Vector3.Magnitude( ( xyNowFocusPos + xyNextFocusPos ) * 0.5f - xyNextFocusPos );
			}
			
			// 距離の値を切り詰める
			Mathf.Clamp( nodeDistance, mMinDistance, mMaxDistance );
			// 距離を 0 から 1で表現できるように、正規化する。
			nodeDistance = ( nodeDistance - mMinDistance ) / ( mMaxDistance - mMinDistance );
			// 焦点距離を設定する
			float focusDistance = 0f;
			if ( SceneManager.NowScene == SceneManager.eSceneName.InGame || SceneManager.NowScene == SceneManager.eSceneName.Pause ) 
			{	
				if ( isTitleMove ) 
				{
					
					// Mathf.Lerp clamps its factor to 0..1, so the result stays within
					// mMinView..mMaxView. With the unscaled range, a spread of 600 gives
					// (600-200)/600 = 0.667 and a focus distance of about 96.7.
					focusDistance = Mathf.Lerp( mMinView, mMaxView, nodeDistance );
				}
				else 
				{
					// The dominant axis of the offset chooses the addition. When |x| exceeds |y|,
					// both ends get mAddSideView; otherwise the near end uses mAddVerticalView. A
					// half-spread of 300 gives a factor of 0.167.
					focusDistance = ( Mathf.Abs(outPlane.x) > Mathf.Abs(outPlane.y) ) ? Mathf.Lerp( mMinView + mAddSideView, mMaxView + mAddSideView, nodeDistance ) : Mathf.Lerp( mMinView + mAddVerticalView, mMaxView + mAddSideView, nodeDistance );
				}
			}
			else 
			{
				// Outside InGame and Pause, the zoom is fixed at mFocusDistance whatever the node
				// spread.
				focusDistance = mFocusDistance;
			}

			// Focus guideface
			float focusSpeed = mFocusSpeed[Singleton<GeneGenerator>.I.getLevel()];
			// The target takes its depth from the next focus point but keeps the current point's x
			// and y.
			nowFocusPos.z = nextFocusPos.z;
			// The camera backs off along world -z by focusDistance and shifts by the offset in its
			// own rotated frame. Lerping by focusSpeed*deltaTime eases in each frame, and it snaps
			// to the target once that product reaches 1. mFocusSpeed needs an entry for every
			// level that getLevel returns.
			Vector3 focusPos = Vector3.Lerp(startPos, nowFocusPos - Vector3.forward * focusDistance + transform.rotation * outPlane, focusSpeed * Time.deltaTime );
			transform.position = focusPos; 
			// Only the z angle is eased toward RotationAngle; x and y are reset to 0 every frame.
			transform.eulerAngles = Mathf.LerpAngle(transform.eulerAngles.z, Singleton<GeneGenerator>.I.RotationAngle, focusSpeed * Time.deltaTime) * Vector3.forward;

			// BackGround
			if( !Singleton<GeneGenerator>.I.isAlert() )
			{
				// Clearing the timer outside alert makes the next alert begin with the pinch
				// phase.
				mAlertFlashTimer = 0f;
				camera.backgroundColor = Color.Lerp(camera.backgroundColor, mBackgroundColor[Singleton<GeneGenerator>.I.getLevel()], mChangeSpeed * Time.deltaTime);
				mSky.SetTopColor(camera.backgroundColor);
			}
			else
			{
				mAlertFlashTimer += Time.deltaTime;
				if( mAlertFlashTimer < mAlertFlashTimeRate ) 
				{
					camera.backgroundColor = Color.Lerp(camera.backgroundColor, mBackgroundPinchColor[Singleton<GeneGenerator>.I.getLevel()], mChangeSpeed * Time.deltaTime);
					mSky.SetTopColor(camera.backgroundColor);
				} 
				else if( mAlertFlashTimer < mAlertFlashTimeRate * 2.0f )
				{
					camera.backgroundColor = Color.Lerp(camera.backgroundColor, mBackgroundColor[Singleton<GeneGenerator>.I.getLevel()], mChangeSpeed * Time.deltaTime);
					mSky.SetTopColor(camera.backgroundColor);
				}
				else
				{
					// On the reset frame neither colour is approached; the next frame begins a new
					// pinch phase.
					mAlertFlashTimer = 0f;
				}
			}
			
			// Reapplied after the branch so that the sky top matches the background even on the
			// reset frame.
			mSky.SetTopColor(camera.backgroundColor);
			// Every colour table needs an entry for each level, because all of them are indexed by
			// getLevel.
			mSky.SetBottomColor(Color.Lerp(mSky.GetBottomColor(), mBackgroundBottomColor[Singleton<GeneGenerator>.I.getLevel()], mChangeSpeed * Time.deltaTime));

			// Shader Param
			switch( Singleton<GeneGenerator>.I.Direction )
			{
			// Vertical movement fades the wave lines out and the noise lines in; any other
			// direction does the reverse.
			case GeneGenerator.DIRECTION.UP:
			case GeneGenerator.DIRECTION.DOWN:
				mWaveMat.SetColor("_LineColor", Color.Lerp(mWaveMat.GetColor("_LineColor"), Color.clear,mChangeSpeed * Time.deltaTime));
				mNoiseMat.SetColor("_LineColor", Color.Lerp(mNoiseMat.GetColor("_LineColor"), Color.white,mChangeSpeed * Time.deltaTime));
				break;
				
			default:
				mWaveMat.SetColor("_LineColor", Color.Lerp(mWaveMat.GetColor("_LineColor"), Color.white,mChangeSpeed * Time.deltaTime));
				mNoiseMat.SetColor("_LineColor", Color.Lerp(mNoiseMat.GetColor("_LineColor"), Color.clear,mChangeSpeed * Time.deltaTime));
			
				break;
			}
			
			mWaveMat.SetColor("_ColorX", Color.Lerp(mWaveMat.GetColor("_ColorX"), mBackWaveColor[Singleton<GeneGenerator>.I.getLevel()],mChangeSpeed * Time.deltaTime));
			mNoiseMat.SetColor("_ColorX", Color.Lerp(mNoiseMat.GetColor("_ColorX"), mBackWaveColor[Singleton<GeneGenerator>.I.getLevel()],mChangeSpeed * Time.deltaTime));
			
			// 移動量記録
			MoveDistance = (focusPos - startPos).magnitude;
			// MoveDistance is this frame's actual displacement after the lerp. Once setMove has
			// armed mIsMoving, the first frame that moves less than mMoveThreshold calls
			// CameraMoveEnd and disarms it, so each setMove leads to one call.
			if( mIsMoving && MoveDistance < mMoveThreshold ) 
			{
				Singleton<GeneGenerator>.I.CameraMoveEnd();
				mIsMoving = false;
			}
			
			MaxZRange = transform.position.z + mFarClip;
		}
		/// <summary>
		/// 色を取得。
		/// </summary>
		void ColorLoad()
		{
			for( int i = 0; i < mBackgroundColor.Length; ++i ) 
			{
				mBackgroundColor[i] = Singleton<GeneGenerator>.I.BackgroundColor[i];
			}
			for( int i = 0; i < mBackgroundPinchColor.Length; ++i ) 
			{
				mBackgroundPinchColor[i] = Singleton<GeneGenerator>.I.BackgroundPinchColor[i];
			}
			for( int i = 0; i < mBackgroundBottomColor.Length; ++i ) 
			{
				mBackgroundBottomColor[i] = Singleton<GeneGenerator>.I.BackgroundBottomColor[i];
			}
			for( int i = 0; i < mBackWaveColor.Length; ++i ) 
			{
				mBackWaveColor[i] = Singleton<GeneGenerator>.I.BackWaveColor[i];
			}
			for( int i = 0; i < mBackLineColor.Length; ++i ) 
			{
				mBackLineColor[i] = Singleton<GeneGenerator>.I.BackLineColor[i];
			}
		}
		/// <summary>
		/// 色を変える
		/// </summary>
		public void setColor( Color col )
		{
			// Takes effect immediately, but updatePosition keeps easing the background toward the
			// level colour on later frames.
			camera.backgroundColor = col;
		}
		/// <summary>
		/// カメラの移動距離を元に、レートを計算して返す。
		/// </summary>
		public float getMoveDistanceRate( ) 
		{
			float dist = MoveDistance;
			if (dist > mAssumptionMaxMoveDistance)
			{
				dist = mAssumptionMaxMoveDistance;
			}
			// Returns the ratio, in 0..1, of this frame's movement to the assumed maximum. With
			// the default of 10, a movement of 4 gives 0.4, and 10 or more gives 1.
			return dist / mAssumptionMaxMoveDistance;
		}
		/// <summary>
		/// カメラが移動し始める際に呼ばれる。
		/// そのフレームで終点に到達しない場合は、すぐに移動量が閾値を超えないと、止まったと判断されてしまっていた。
		/// </summary>
		public void setMove() 
		{
			mIsMoving = true;
		}
		/// <summary>
		/// カメラを完全に止めたいときに呼ばれる。
		/// </summary>
		public void rejectMove() 
		{
			// Disarms the end check without calling CameraMoveEnd.
			mIsMoving = false;
		}
		/// <summary>
		/// カメラが現在移動しているか
		/// </summary>
		public bool isMoving() 
		{
			return mIsMoving;
		}
	}
}
