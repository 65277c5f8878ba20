using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using oblera;
using B = global::Build;

// The logo scene, the fade prefab and the game world of the game scene (no UI), built from the game's own
// components as the scene files would hold them; values from the code's defaults, headers and comments.
static class PlayScene
{
	public static GameManager Game;
	public static GeneGenerator Generator;
	public static CameraManager CameraMan;
	public static Camera MainCamera, GUICamera;
	public static SoundManager SoundMan;
	public static SoundEnvInterface SoundEnv;

	// Prefabs the generator instantiates.
	static GameObject sJunction, sRelay, sDotted, sDonut, sTapToStart, sTimeUp;

	const int Levels = 6;	// "最大Lv+1用意すること": mMaxLevel 5 plus level 0

	public static void Register()
	{
		GameObject fade = null;
		EngineHost.BuildPrefabs( () =>
		{
			fade = B.UI( "SUB_Fade", null );
			var f = B.UI( "Fade", fade.transform, typeof( Image ), typeof( submit.Fade ) ).GetComponent<submit.Fade>();
			f.GetComponent<Image>().color = new Color( 0, 0, 0, 0 );
			f.loadingObj = B.UI( "Loading", fade.transform, typeof( Image ), typeof( submit.Rot ) );
			f.loadingObj.GetComponent<Image>().sprite = B.Sprite( "Loading" );
			MakePrefabs();
		} );
		EngineHost.RegisterResource( "submit/Prefabs/SUB_Fade", fade );
	}

	public static void BuildLogo()
	{
		var logo = B.Obj( "Logo", null, typeof( SpriteRenderer ), typeof( submit.LogoManager ) ).GetComponent<submit.LogoManager>();
		logo.fennefenSprite = B.Sprite( "fennefen" );
		logo.tukurenSprite = B.Sprite( "tukuren" );
	}

	static Color Gray( float v ) { return new Color( v / 255f, v / 255f, v / 255f, 1f ); }
	static Color Rgb( float r, float g, float b ) { return new Color( r / 255f, g / 255f, b / 255f, 1f ); }

	static GameObject SpriteObj( string name, Transform parent, string sprite )
	{
		var go = B.Obj( name, parent, typeof( SpriteRenderer ) );
		go.GetComponent<SpriteRenderer>().sprite = sprite == null ? null : B.Sprite( sprite );
		return go;
	}

	// A TransformAnimator driving the scale only (the position and rotation curves stay flat at 0).
	static void Anim( GameObject go, float time, bool loop, TransformAnimator.OnEndType end, bool playOnAwake, AnimationCurve scale )
	{
		var a = go.AddComponent<TransformAnimator>();
		foreach( var f in new[] { "mXPositionCurve", "mYPositionCurve", "mZPositionCurve", "mXRotationCurve", "mYRotationCurve", "mZRotationCurve" } )
			B.Set( a, f, new AnimationCurve() );
		B.Set( a, "mAnimationTime", time );
		B.Set( a, "mIsLoop", loop );
		B.Set( a, "mEndType", end );
		B.Set( a, "mIsPlayOnAwake", playOnAwake );
		B.Set( a, "mIsInitializeOnEnd", !loop );
		B.Set( a, "mXScaleCurve", scale );
		B.Set( a, "mYScaleCurve", scale );
	}

	static SpriteNumberDisplay Number( string name, Transform parent, Vector3 pos, SpriteNumberDisplay.SpriteSet[] digits )
	{
		var go = B.Obj( name, parent, typeof( SpriteNumberDisplay ) );
		go.transform.localPosition = pos;
		var n = go.GetComponent<SpriteNumberDisplay>();
		B.Set( n, "mMargin", 1f );
		B.Set( n, "mScale", 3f );
		B.Set( n, "mPivot", SpriteNumberDisplay.Pivot.Left );
		B.Set( n, "mSprite", digits );
		return n;
	}

	static void MakePrefabs()
	{
		var digits = new SpriteNumberDisplay.SpriteSet[10];
		for( int i = 0; i < 10; i++ ) digits[i] = new SpriteNumberDisplay.SpriteSet { Key = i.ToString(), Value = B.Sprite( "Number" + i ) };

		// The junction: node (body and line area), next object (tap guide, numbers, parts that fly off on delete), combo.
		sJunction = B.Obj( "GeneJunction", null, typeof( GeneJunction ) );
		var j = sJunction.GetComponent<GeneJunction>();
		var node = B.Obj( "Node", sJunction.transform );
		node.transform.localScale = Vector3.one * 10f;
		Anim( node, 0.3f, false, TransformAnimator.OnEndType.DoNothing, false, AnimationCurve.EaseInOut( 0f, 1.3f, 1f, 1f ) );
		var body = SpriteObj( "Body", node.transform, null );
		// Not played on awake: GeneJunction.Awake calls Play before the animator's Start.
		Anim( body, 0.3f, false, TransformAnimator.OnEndType.DoNothing, false, AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f ) );
		var area = SpriteObj( "LineArea", node.transform, null );
		var next = B.Obj( "Next", sJunction.transform, typeof( BWSpriteRenderer ) );
		var guide = SpriteObj( "TapGuide", next.transform, "TapGuide" );
		guide.transform.localScale = Vector3.one * 10f;
		Anim( guide, 1f, true, TransformAnimator.OnEndType.DoNothing, true, AnimationCurve.Linear( 0f, 1f, 1f, 1.5f ) );
		for( int i = 0; i < 4; i++ )
		{
			var part = SpriteObj( "Fragment" + i, next.transform, "Fragment" );
			part.transform.localPosition = Quaternion.Euler( 0f, 0f, 90f * i ) * Vector3.up * 6f;
			part.transform.localScale = Vector3.one * 3f;
			var acc = part.AddComponent<TransformAccelerator>();
			B.Set( acc, "mIsLoop", false );
			B.Set( acc, "mIsPlayOnAwake", false );
			B.Set( acc, "mAccelerateScale", Vector3.one * -3f );
		}
		B.Set( j, "mNodeObject", node );
		B.Set( j, "mNodeBody", body.GetComponent<SpriteRenderer>() );
		B.Set( j, "mNodeLineArea", area.GetComponent<SpriteRenderer>() );
		B.Set( j, "mNextObject", next );
		B.Set( j, "mTapGuideObject", guide );
		B.Set( j, "mNodeNum", Number( "NodeNumber", next.transform, new Vector3( 8f, 3f, 0f ), digits ) );
		B.Set( j, "mLineNum", Number( "LineNumber", next.transform, new Vector3( 8f, -3f, 0f ), digits ) );
		var combo = B.Obj( "Combo", sJunction.transform, typeof( ComboFX ) );
		var ring = SpriteObj( "ComboRing", combo.transform, "ComboRing" );
		var text = B.Obj( "ComboText", combo.transform, typeof( MeshRenderer ), typeof( TextMesh ) );
		var fx = combo.GetComponent<ComboFX>();
		var fxColors = new Gradient[Levels];
		for( int i = 0; i < Levels; i++ ) fxColors[i] = B.FadeOut( i < 1 ? Gray( 50 ) : Gray( 240 ) );
		B.Set( fx, "mIsDestruct", true );
		B.Set( fx, "mFXGradient", fxColors );
		B.Set( fx, "mFXTimer", new GameTimer( 1f ) );
		B.Set( fx, "mXScale", AnimationCurve.EaseInOut( 0f, 30f, 1f, 45f ) );
		B.Set( fx, "mYScale", AnimationCurve.EaseInOut( 0f, 30f, 1f, 45f ) );
		B.Set( fx, "mSprite", ring.GetComponent<SpriteRenderer>() );
		B.Set( fx, "mText", text.GetComponent<TextMesh>() );
		combo.SetActive( false );
		next.SetActive( false );
		B.Set( j, "mComboObject", combo );
		B.Set( j, "mDeleteHorizontalScale", AnimationCurve.Linear( 0f, 1f, 1f, 1.5f ) );
		B.Set( j, "mDeleteVerticalScale", AnimationCurve.Linear( 0f, 1f, 1f, 0f ) );
		B.Set( j, "mDeleteTimer", new GameTimer( 0.5f ) );

		sRelay = B.Obj( "GeneRelay", null, typeof( LineRenderer ), typeof( GeneRelay ), typeof( BWMaterialChanger ) );
		sRelay.GetComponent<LineRenderer>().sharedMaterial = new Material( Shader.Find( "GeneRelay" ) );
		B.Set( sRelay.GetComponent<GeneRelay>(), "mExpandCurve", AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f ) );

		sDotted = B.Obj( "DottedGeneRelay", null, typeof( MeshFilter ), typeof( MeshRenderer ), typeof( MeshLineRenderer ), typeof( DottedLine ), typeof( BWMaterialChanger ) );
		sDotted.GetComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "DottedLine" ) );
		sDotted.GetComponent<MeshLineRenderer>().Checkpoint = new Vector3[0];

		// The indicator before the timer: the timer's Update needs the indicator's mesh from its Start.
		sDonut = B.Obj( "DonutsIndicator", null, typeof( MeshFilter ), typeof( MeshRenderer ), typeof( DonutsIndicator ), typeof( DonutsTimer ) );
		sDonut.GetComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "DonutsIndicator" ) );
		B.Set( sDonut.GetComponent<DonutsIndicator>(), "mColor", new Gradient() );
		B.Set( sDonut.GetComponent<DonutsIndicator>(), "mRadius", 8f );
		var donut = sDonut.GetComponent<DonutsTimer>();
		B.Set( donut, "mIndicatorAnimation", AnimationCurve.Linear( 0f, 1f, 1f, 0f ) );
		B.Set( donut, "mIsLoop", false );
		// Not played on awake: Reset would draw through the indicator before its Start made the mesh.
		B.Set( donut, "mIsPlayOnAwake", false );

		sTapToStart = SpriteObj( "TapToStart", null, "TapToStart" );
		Anim( sTapToStart, 0.5f, false, TransformAnimator.OnEndType.Destroy, false, AnimationCurve.EaseInOut( 0f, 1f, 1f, 0f ) );
		var bw = sTapToStart.AddComponent<BlackOrWhiteChanger>();
		B.Set( bw, "mDefaultColor", Gray( 50 ) );
		B.Set( bw, "mMutationColor", Gray( 240 ) );

		sTimeUp = SpriteObj( "TimeUp", null, "TimeUp" );
		sTimeUp.transform.localScale = Vector3.one * 20f;
		Anim( sTimeUp, 3f, false, TransformAnimator.OnEndType.Destroy, true, AnimationCurve.EaseInOut( 0f, 0f, 0.1f, 1f ) );
	}

	public static void Build()
	{
		// GameManager: "レベルごとのグレー" one per level; the game-over wait before Result.
		Game = B.Obj( "GameManager", null, typeof( GameManager ) ).GetComponent<GameManager>();
		var grays = new Color[Levels];
		for( int i = 0; i < Levels; i++ ) grays[i] = Gray( 160 - 24 * i );
		Game.mGray = grays;
		B.Set( Game, "mGameOverTime", new GameTimer( 3f ) );

		var bg = B.Obj( "BGManager", null, typeof( BGManager ) );
		var garbage = B.Obj( "Garbage", null );
		Generator = B.Obj( "GeneGenerator", null, typeof( GeneGenerator ) ).GetComponent<GeneGenerator>();
		var g = Generator;
		B.Set( g, "geneJunction", sJunction );
		B.Set( g, "geneRelay", sRelay );
		B.Set( g, "dottedGeneRelay", sDotted );
		B.Set( g, "donutsIndicator", sDonut );
		B.Set( g, "tapToStart", sTapToStart );
		B.Set( g, "timeUp", sTimeUp );
		B.Set( g, "BG", bg.GetComponent<BGManager>() );
		B.Set( g, "mGarbage", garbage );
		// Line time per level, up to mMaxLevel.
		B.Set( g, "mLeftTimeTable", new[] { 2f, 2f, 1.8f, 1.6f, 1.4f, 1.2f } );
		// The line time below which the pending node is missed, over the level progress 0..1.
		B.Set( g, "mDeleteTimeCurve", AnimationCurve.Linear( 0f, -3f, 1f, -1f ) );
		// Level-up needs, one per level below mMaxLevel; level 0 steps up at the start.
		B.Set( g, "mNeedsTimes", new[] { 0f, 8f, 12f, 16f, 20f } );
		var window = new GeneGenerator.ForceLevelTable[5];
		for( int i = 0; i < window.Length; i++ ) window[i] = new GeneGenerator.ForceLevelTable { min = 5f, max = 30f };
		B.Set( g, "mLevelTable", window );
		B.Set( g, "mMaxRandomNum", new[] { 1, 2, 2, 3, 3, 4 } );
		// Level 0 is the light title; the levels darken to black at the top ("黒に到達する").
		g.BackgroundColor = new[] { Gray( 240 ), Gray( 120 ), Gray( 90 ), Gray( 60 ), Gray( 30 ), Gray( 0 ) };
		g.BackgroundPinchColor = new[] { Rgb( 240, 160, 160 ), Rgb( 150, 40, 40 ), Rgb( 130, 30, 30 ), Rgb( 110, 20, 20 ), Rgb( 90, 10, 10 ), Rgb( 70, 0, 0 ) };
		g.BackgroundBottomColor = new[] { Gray( 220 ), Gray( 100 ), Gray( 70 ), Gray( 40 ), Gray( 20 ), Gray( 0 ) };
		g.BackWaveColor = new[] { Gray( 200 ), Gray( 150 ), Gray( 120 ), Gray( 90 ), Gray( 60 ), Gray( 40 ) };
		g.BackLineColor = new[] { Gray( 180 ), Gray( 160 ), Gray( 140 ), Gray( 120 ), Gray( 100 ), Gray( 80 ) };

		// Main camera 100 ("普段の焦点距離") behind the start junction at mNextForwardDepth 50.
		var cam = B.Obj( "Main Camera", null, typeof( Camera ), typeof( CameraManager ), typeof( MaterialIDEdge ) );
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3( 0f, 0f, -50f );
		MainCamera = cam.GetComponent<Camera>();
		MainCamera.backgroundColor = g.BackgroundColor[0];
		CameraMan = cam.GetComponent<CameraManager>();
		B.Set( CameraMan, "mFocusSpeed", new[] { 3f, 3f, 3.5f, 4f, 4.5f, 5f } );
		// The code's 50..120 keeps no cell of the 5x5 grid (mGridExtent 30) in a 60° portrait view; this fits it.
		B.Set( CameraMan, "mMinView", 240f );
		B.Set( CameraMan, "mMaxView", 400f );
		var idCam = B.Obj( "MaterialIDCamera", cam.transform, typeof( Camera ), typeof( MaterialIDRender ) );
		B.Set( idCam.GetComponent<MaterialIDRender>(), "replaceShader", Shader.Find( "MaterialID" ) );
		var edge = cam.GetComponent<MaterialIDEdge>();
		B.Set( edge, "materialEdgeShader", Shader.Find( "MaterialIDEdge" ) );
		B.Set( edge, "materialIDCamera", idCam.transform );
		B.Set( edge, "isShowEdge", true );
		var sky = B.Obj( "Sky", cam.transform, typeof( MeshRenderer ), typeof( SkyManager ) );
		sky.transform.localPosition = Vector3.forward * 900f;
		sky.GetComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "Sky" ) );
		var waveMat = new Material( Shader.Find( "Wave" ) );
		var noiseMat = new Material( Shader.Find( "Noise" ) );
		CameraMan.mWaveMat = waveMat;
		CameraMan.mNoiseMat = noiseMat;
		var back = B.Obj( "BackGround", cam.transform, typeof( WaveManager ) );
		back.transform.localPosition = Vector3.forward * 500f;
		var wm = back.GetComponent<WaveManager>();
		// "a move size of 2 over a time of 0.5"
		B.Set( wm, "m_MoveSize", 2f );
		B.Set( wm, "m_MoveTime", 0.5f );
		B.Set( wm, "m_TopLimitPos", 6f );
		B.Set( wm, "m_BottomLimitPos", -6f );
		var wave = B.Obj( "Wave", back.transform, typeof( MeshFilter ), typeof( MeshRenderer ), typeof( WaveControl ) );
		wave.GetComponent<MeshRenderer>().sharedMaterial = waveMat;
		wave.GetComponent<WaveControl>().mWaveMat = waveMat;
		var noise = B.Obj( "Noise", back.transform, typeof( MeshFilter ), typeof( MeshRenderer ), typeof( NoiseControl ) );
		noise.GetComponent<MeshRenderer>().sharedMaterial = noiseMat;
		B.Set( bg.GetComponent<BGManager>(), "m_Wave", wave );
		B.Set( bg.GetComponent<BGManager>(), "m_NoiseLine", noise );

		// The GUI camera, away from the play field (combo and time-up are placed in front of it).
		var gui = B.Obj( "GUICamera", null, typeof( Camera ), typeof( GUICameraManager ) );
		gui.transform.position = new Vector3( 0f, 0f, -1000f );
		GUICamera = gui.GetComponent<Camera>();
		// Orthographic, as submit.GUI_Button's use of it needs (ScreenToWorldPoint of the mouse at depth 0); its size keeps
		// the parts placed at depth 100 on screen.
		GUICamera.orthographic = true;
		GUICamera.orthographicSize = 60f;

		B.Obj( "InputManager", null, typeof( InputManager ) );
		B.Obj( "DelayTimeField", null, typeof( SpriteRenderer ), typeof( DelayTimeField ) ).GetComponent<SpriteRenderer>().sprite = B.Sprite( "DelayTimeField" );
		var layers = B.Obj( "LayerManager", null, typeof( LayerManager ) ).GetComponent<LayerManager>();
		layers.layerCollision = Collisions( layers.LayerNames.Length );
		layers.layerCollision2D = Collisions( layers.LayerNames.Length );

		BuildSound();
		SoundEnv = B.Obj( "SoundEnvInterface", null, typeof( SoundEnvInterface ), typeof( SoundEnvInterfaceAndroid ), typeof( SoundEnvInterfaceIOS ), typeof( AndroidInterface ) ).GetComponent<SoundEnvInterface>();
	}

	static LayerManager.LayerCollision[] Collisions( int n )
	{
		var a = new LayerManager.LayerCollision[n];
		for( int i = 0; i < n; i++ ) a[i] = new LayerManager.LayerCollision { targetLayer = new bool[n] };
		return a;
	}

	// SoundManager + SoundController, groups BGMManager and SEManager, one player per name in SE and BGM.
	static void BuildSound()
	{
		var root = B.Obj( "SoundManager", null, typeof( SoundController ), typeof( SoundManager ) );
		SoundMan = root.GetComponent<SoundManager>();
		var bgm = B.Obj( "BGMManager", root.transform, typeof( SoundGroup ) ).transform;
		var se = B.Obj( "SEManager", root.transform, typeof( SoundGroup ) ).transform;
		foreach( var f in typeof( SE ).GetFields( BindingFlags.Public | BindingFlags.Static ) )
			Player( (string)f.GetValue( null ), se, false, false );
		foreach( var f in typeof( BGM ).GetFields( BindingFlags.Public | BindingFlags.Static ) )
		{
			var names = f.GetValue( null ) as string[] ?? new[] { (string)f.GetValue( null ) };
			foreach( var n in names ) Player( n, bgm, true, f.Name.StartsWith( "Mutation" ) || f.Name == "Bridge" );
		}
		// Tracks per level (names after mBGMHeader), up to the top level.
		var levels = new[] { "a", "a", "b", "b", "c", "c" };
		var two = new[] { "a", "a", "a", "b", "b", "b" };
		SoundMan.mLevelBGM = new SoundManager.LevelBGM[Levels];
		for( int i = 0; i < Levels; i++ )
			SoundMan.mLevelBGM[i] = new SoundManager.LevelBGM { Forward = "01" + levels[i], Side = "02" + two[i], Down = "03" + two[i], Up = "04" + levels[i] };
	}

	// A silent clip named after the sound (SE 1 s); every BGM chains on (isConnectOther), its loop is 8 s after a 1 s intro, with a 1 s tail.
	static void Player( string name, Transform group, bool bgm, bool mutation )
	{
		var go = B.Obj( name, group, typeof( AudioSource ), typeof( SoundPlayer ) );
		go.GetComponent<AudioSource>().clip = AudioClip.Create( name, 44100 * ( bgm ? 10 : 1 ), 1, 44100, false );
		var p = go.GetComponent<SoundPlayer>();
		if( !bgm ) return;
		p.isConnectOther = true;
		p.isMutation = mutation;
		p.Loop.IntroSamples = 44100;
		p.Loop.LoopSamples = 44100 * 8;
	}
}
