// Buttons (click NAME): title dock RankingButton OptionButton AchievementButton MutationButton BackButton; in game PauseButton;
// pause ResumeButton TitleButton; Ranking ScoreSortButton NodeSortButton; Result TweetButton RankingBackButton, sprite buttons SpriteTweetButton MouseTweetButton;
// Option BGM SE (named after their PlayerPrefs keys) CreditButton; CreditTelop (closes the credits); name field NameInput.
// Made by the game at run time (click NAME N picks the Nth): Ranking rows RankingNode(Clone) x5, achievement carousel AchiveNode(Clone) x12.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using oblera;
using B = global::Build;

// The UI of the game scene (canvases, screens under ScreenChange, dock, menus, telops, level guides), built from the game's
// own components as the scene file would hold it; Wire sets the game manager's UI fields and the buttons' onClick.
static class MenuScene
{
	static Dictionary<string, GameObject> sButtons;
	static GameObject sManagers, sMutationLogo, sMutationNew;
	static MenuManager sMenu;
	static DockManager sDock;
	static FilterControl sFilter;
	static submit.sub_DockFilter sDockFilter;
	static CreditTelopManager sCredits;

	static GameObject UI( string name, GameObject parent, params Type[] types )
	{
		return B.UI( name, parent == null ? null : parent.transform, types );
	}

	static Image Img( string name, GameObject parent )
	{
		var i = UI( name, parent, typeof( Image ) ).GetComponent<Image>();
		i.sprite = B.Sprite( name );
		return i;
	}

	static GameObject Btn( string name, GameObject parent, params Type[] more )
	{
		var go = Img( name, parent ).gameObject;
		go.AddComponent<Button>();
		foreach( var t in more ) go.AddComponent( t );
		sButtons[name] = go;
		return go;
	}

	static T Label<T>( string name, GameObject parent ) where T : Component
	{
		return UI( name, parent, typeof( Text ), typeof( T ) ).GetComponent<T>();
	}

	static NumberToString Nodes( string name, GameObject parent )
	{
		var n = Label<NumberToString>( name, parent );
		B.Set( n, "m_Digit", 3 );	// the node count stops at 999
		B.Set( n, "m_IsComma", false );
		return n;
	}

	static TelopControl Telop( string name, GameObject pool, string sprite )
	{
		var t = UI( name, pool, typeof( TelopControl ) ).GetComponent<TelopControl>();
		B.Set( t, "m_FadeAnimation", AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f ) );
		Img( sprite, t.gameObject );
		t.gameObject.SetActive( false );
		return t;
	}

	static SoundSwitch Switch( string name, GameObject parent )
	{
		var s = Btn( name, parent, typeof( SoundSwitch ) ).GetComponent<SoundSwitch>();
		Img( "Volume", s.gameObject );
		Img( "Speaker", s.gameObject );
		B.Set( s, "m_On", B.Sprite( "VolumeOn" ) );
		B.Set( s, "m_Off", B.Sprite( "VolumeOff" ) );
		return s;
	}

	public static void Build()
	{
		sButtons = new Dictionary<string, GameObject>();
		var pop = new AnimationCurve( new Keyframe( 0f, 0f ), new Keyframe( 0.5f, 1.3f ), new Keyframe( 1f, 1f ) );
		GameObject row = null, achive = null;
		EngineHost.BuildPrefabs( () =>
		{
			row = UI( "RankingNode", null, typeof( Image ), typeof( Button ), typeof( RankingNode ) );
			var rn = row.GetComponent<RankingNode>();
			rn.m_UserName = UI( "RowName", row, typeof( Text ) ).GetComponent<Text>();
			B.Set( rn, "m_RankNumber", Img( "RowRank", row ) );
			rn.m_Score = Label<NumberToString>( "RowScore", row );
			rn.m_Node = Nodes( "RowNode", row );

			// The carousel node: children Node, Mask, Lock and New, as AchiveNode.Awake finds them.
			achive = UI( "AchiveNode", null, typeof( Image ), typeof( Button ), typeof( EventTrigger ), typeof( AchiveNode ) );
			foreach( var part in new[] { "Node", "Mask", "Lock", "New" } ) Img( part, achive );
			B.Set( achive.GetComponent<AchiveNode>(), "m_NodeScaleCurve", pop );
			B.Set( achive.GetComponent<AchiveNode>(), "m_NewScaleCurve", pop );
		} );

		// SceneManager before the screens: its Start hides them all, then ScreenChange's Start shows the current one.
		sManagers = B.Obj( "UIManagers", null, typeof( oblera.SceneManager ), typeof( GUIColorManager ), typeof( OptionManager ), typeof( RankingManager ), typeof( ResultManager ), typeof( AchievementManager ), typeof( ScoreManager ) );
		var scene = sManagers.GetComponent<oblera.SceneManager>();
		var am = sManagers.GetComponent<AchievementManager>();
		B.Set( am, "m_AchiveList", new List<float>( new float[Enum.GetValues( typeof( AchievementManager.eAchiveList ) ).Length] ) );
		B.Obj( "PopupWindow", null, typeof( submit.PopupWindow ) );

		var canvas = UI( "Canvas", null, typeof( Canvas ), typeof( GraphicRaycaster ) );
		( canvas.transform as RectTransform ).sizeDelta = new Vector2( 640f, 960f );

		// Score and life gauge stay on screen; Life itself shows them empty outside a round.
		var header = UI( "Header", canvas );
		var score = UI( "Score", header, typeof( Text ), typeof( NumberToString ), typeof( ScoreAnimation ) );
		var anim = score.GetComponent<ScoreAnimation>();
		B.Set( anim, "m_AnimationCurve", AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f ) );
		B.Set( anim, "m_ScoreDraw", score.GetComponent<NumberToString>() );
		B.Set( sManagers.GetComponent<ScoreManager>(), "m_ScoreAnim", anim );
		var life = UI( "Life", header, typeof( Life ) ).GetComponent<Life>();
		B.Set( life, "m_TimeTextDraw", Label<TimeToString>( "LifeTime", life.gameObject ) );
		B.Set( life, "m_TimeGaugeDraw", Img( "LifeGauge", life.gameObject ) );
		B.Set( life, "m_TimeGaugeFilterDraw", Img( "LifeGaugeFilter", life.gameObject ) );
		B.Set( life, "m_GaugeNormalColor", Color.white );
		B.Set( life, "m_GaugeDangerColor", Color.red );
		sMutationLogo = Img( "MutationLogo", header ).gameObject;

		// The menu panel and the screens, one per SceneManager.eSceneName, hidden until SceneManager.Awake.
		// PauseManager swaps nothing here: no clips lift the panel to its swap line (y 200).
		var menu = UI( "Menu", canvas, typeof( Animator ), typeof( MenuManager ), typeof( PauseManager ) );
		sMenu = menu.GetComponent<MenuManager>();
		var change = UI( "ScreenChange", menu, typeof( Animator ), typeof( ScreenChange ) );
		B.Set( sMenu, "m_Screen", change.GetComponent<ScreenChange>() );
		var names = Enum.GetNames( typeof( oblera.SceneManager.eSceneName ) );
		var screens = new GameObject[names.Length];
		for( int i = 0; i < names.Length; i++ )
		{
			screens[i] = UI( names[i], change );
			screens[i].SetActive( false );
		}
		B.Set( scene, "m_Scenes", screens );
		B.Set( scene, "m_Screen", change.GetComponent<ScreenChange>() );
		var dockFilter = UI( "TitleDockFilter", change, typeof( Image ), typeof( submit.sub_DockFilter ) );
		sDockFilter = dockFilter.GetComponent<submit.sub_DockFilter>();
		B.Set( sDockFilter, "m_MainColor", new Color( 1f, 1f, 1f, 0.5f ) );
		B.Set( sDockFilter, "m_SubColor", new Color( 0f, 0f, 0f, 0.5f ) );

		var title = screens[(int)oblera.SceneManager.eSceneName.Title];
		title.AddComponent<GUITitle>();
		Img( "TitleLogo", title );
		Img( "PauseLogo", screens[(int)oblera.SceneManager.eSceneName.Pause] );
		Img( "HelpImage", screens[(int)oblera.SceneManager.eSceneName.Help] );

		var result = screens[(int)oblera.SceneManager.eSceneName.Result];
		var rm = sManagers.GetComponent<ResultManager>();
		B.Set( rm, "m_Node", Nodes( "ResultNode", result ) );
		B.Set( rm, "m_Score", Label<NumberToString>( "ResultScore", result ) );
		B.Set( rm, "m_Average", Label<TimeToString>( "ResultAverage", result ) );
		B.Set( rm, "m_Best", Label<RateToString>( "ResultAccuracy", result ) );
		B.Set( rm, "m_NewRecordNode", Img( "NewRecordNode", result ).gameObject );
		B.Set( rm, "m_NewRecordScore", Img( "NewRecordScore", result ).gameObject );
		B.Set( rm, "m_Evaluation", Img( "Evaluation", result ) );
		B.Set( rm, "sub_AvaEvaluation", Img( "AverageEvaluation", result ) );
		// The grades sub_GetResultEvaluation names, by the score each starts at.
		var grades = new[] { "DUDE", "COMMON", "BETTER", "AMAZING", "STYLISH" };
		var from = new[] { 0, 10000, 30000, 60000, 100000 };
		var eval = new ResultManager.EvaluationParam[grades.Length];
		for( int i = 0; i < grades.Length; i++ ) eval[i] = new ResultManager.EvaluationParam { sprite = B.Sprite( grades[i] ), score = from[i] };
		B.Set( rm, "m_EvaluationList", eval );
		// Average grades from the end: the last whose time is at or above the average (lower is better).
		var times = new[] { 99f, 1f, 0.5f, 0.3f };
		var ava = new ResultManager.AvaEvalutionParam[times.Length];
		for( int i = 0; i < times.Length; i++ ) ava[i] = new ResultManager.AvaEvalutionParam { sprite = B.Sprite( "Average" + i ), time = times[i] };
		B.Set( rm, "sub_AvaEvaluationList", ava );
		Btn( "TweetButton", result, typeof( submit.TwitterButton ), typeof( submit.sub_disableButton ), typeof( EventTrigger ) );
		// The tweet as the game's sprite buttons too (their OnTap is TwitterButton's): by touch, in the world where the main
		// camera rests on the result (GUIButton, sprite swap), and by mouse, in front of the GUI camera (submit.GUI_Button);
		// apart on screen and in 2D.
		var touch = SpriteButton( "SpriteTweetButton", result, new Vector3( -10f, -20f, 0f ), new Vector2( 10f, 4f ), typeof( GUIButton ) );
		B.Set( touch.GetComponent<GUIButton>(), "type", GUIButton.TYPE.SPRITE );
		B.Set( touch.GetComponent<GUIButton>(), "pushOnSprite", B.Sprite( "TweetPushed" ) );
		var mouse = SpriteButton( "MouseTweetButton", result, new Vector3( 20f, -45f, -900f ), new Vector2( 20f, 8f ), typeof( submit.GUI_Button ) ).GetComponent<submit.GUI_Button>();
		mouse.GUICamera = PlayScene.GUICamera;
		mouse.PushScale = 0.9f;
		var back = Img( "RankingBackButton", result ).gameObject;
		back.AddComponent<ButtonOverride>();
		sButtons["RankingBackButton"] = back;

		var ranking = screens[(int)oblera.SceneManager.eSceneName.Ranking];
		var view = UI( "RankingView", ranking, typeof( ScrollRect ) ).GetComponent<ScrollRect>();
		var creater = UI( "RankingContent", view.gameObject, typeof( RankingCreater ) ).GetComponent<RankingCreater>();
		view.content = creater.transform as RectTransform;
		B.Set( creater, "m_RankingNodePrefab", row );
		// Five rows ("5 sprites at 70 gives 350").
		var ranks = new Sprite[5];
		for( int i = 0; i < ranks.Length; i++ ) ranks[i] = B.Sprite( "Rank" + ( i + 1 ) );
		B.Set( creater, "m_RankingSprite", ranks );
		var rk = sManagers.GetComponent<RankingManager>();
		B.Set( rk, "m_Content", creater );
		B.Set( rk, "m_ScrollRect", view );
		Btn( "ScoreSortButton", ranking );
		Btn( "NodeSortButton", ranking );

		var option = screens[(int)oblera.SceneManager.eSceneName.Option];
		var om = sManagers.GetComponent<OptionManager>();
		B.Set( om, "m_BGM", Switch( "BGM", option ) );
		B.Set( om, "m_SE", Switch( "SE", option ) );
		B.Set( om, "m_NameInput", UI( "NameInput", option, typeof( Text ), typeof( InputField ), typeof( NameInput ) ).GetComponent<NameInput>() );
		Btn( "CreditButton", option );

		// The carousel holds one node per achievement (AchievementManager indexes its nodes by eAchiveList).
		var achievement = screens[(int)oblera.SceneManager.eSceneName.Achievement];
		var carousel = UI( "AchievementCarousel", achievement, typeof( ScrollController ) ).GetComponent<ScrollController>();
		( carousel.transform as RectTransform ).sizeDelta = new Vector2( 640f, 200f );
		B.Set( carousel, "m_SelectMax", Enum.GetValues( typeof( AchievementManager.eAchiveList ) ).Length );
		B.Set( carousel, "m_SelectObjectPrefab", achive );
		B.Set( carousel, "m_ScaleCurve", new AnimationCurve( new Keyframe( -2f, 0.5f ), new Keyframe( 0f, 0.5f ), new Keyframe( 1f, 1f ) ) );
		B.Set( carousel, "m_ForceCurve", AnimationCurve.Linear( 0f, 0.4f, 1f, 0f ) );
		var summary = achievement.AddComponent<SummaryChanger>();
		B.Set( summary, "m_Label", Img( "AchievementName", achievement ) );
		B.Set( summary, "m_Summary", Img( "AchievementSummary", achievement ) );
		B.Set( am, "m_Summarys", summary );
		B.Set( am, "m_Nodes", carousel );

		var filter = Img( "Filter", canvas );
		filter.color = new Color( 0f, 0f, 0f, 0.5f );
		sFilter = filter.gameObject.AddComponent<FilterControl>();
		sFilter.gameObject.SetActive( false );
		B.Set( scene, "m_Filter", sFilter );

		// No clips move the dock here: it rests at the line (y 200) where ChangeLine swaps the button groups.
		var dock = UI( "Dock", canvas, typeof( Animator ), typeof( DockManager ) );
		( dock.transform as RectTransform ).anchoredPosition = new Vector2( 0f, 200f );
		sDock = dock.GetComponent<DockManager>();
		sDock.m_TitleButtons = UI( "TitleButtons", dock );
		sDock.m_InGameButtons = UI( "InGameButtons", dock );
		sDock.m_PauseButtons = UI( "PauseButtons", dock );
		foreach( var n in new[] { "RankingButton", "OptionButton", "AchievementButton", "MutationButton" } ) Btn( n, sDock.m_TitleButtons, typeof( submit.sub_disableForReview ), typeof( EventTrigger ) );
		// The mutation button's own sprite flips with each press (SpriteSwitch: first press shows m_On).
		var flip = sButtons["MutationButton"].AddComponent<SpriteSwitch>();
		B.Set( flip, "m_On", B.Sprite( "MutationOn" ) );
		B.Set( flip, "m_Off", sButtons["MutationButton"].GetComponent<Image>().sprite );
		Btn( "BackButton", sDock.m_TitleButtons );
		sMutationNew = Img( "MutationNew", sButtons["MutationButton"] ).gameObject;
		sMutationNew.SetActive( false );
		B.Set( am, "m_NewIcon", Img( "AchievementNew", sButtons["AchievementButton"] ).gameObject );
		Btn( "PauseButton", sDock.m_InGameButtons, typeof( sub_PauseBtn ) );
		Btn( "ResumeButton", sDock.m_PauseButtons );
		Btn( "TitleButton", sDock.m_PauseButtons );

		var effects = UI( "TimeEffects", canvas, typeof( TimeEffectManager ) );
		for( int i = 0; i < 3; i++ )
		{
			var slot = UI( "TimeEffect" + i, effects );
			var te = UI( "TimeEffectText", slot, typeof( Text ), typeof( TimeEffect ) ).GetComponent<TimeEffect>();
			te.m_MoveAnime = AnimationCurve.Linear( 0f, 1f, 1f, 0f );
			B.Set( te, "m_ColorPlus", B.FadeOut( new Color( 50f / 255f, 50f / 255f, 50f / 255f ) ) );
			B.Set( te, "m_ColorMinus", B.FadeOut( Color.red ) );
			slot.SetActive( false );
		}

		// Dark GUI on the light title (main), light on the darker levels and in mutation (sub): GameManager's black and white.
		var colors = sManagers.GetComponent<GUIColorManager>();
		B.Set( colors, "m_MainColor", new Color( 50f / 255f, 50f / 255f, 50f / 255f ) );
		B.Set( colors, "m_SubColor", new Color( 240f / 255f, 240f / 255f, 240f / 255f ) );
		B.Set( colors, "m_Objects", new List<GUIObject> {
			new GUIObject { IsChangeChildren = true, Object = header },
			new GUIObject { IsChangeChildren = true, Object = change },
			new GUIObject { IsChangeChildren = true, Object = dock } } );

		// Telops on their own canvas: the credits switch the menu canvas's raycaster off while they show.
		var telopCanvas = UI( "TelopCanvas", null, typeof( Canvas ), typeof( GraphicRaycaster ) );
		( telopCanvas.transform as RectTransform ).sizeDelta = new Vector2( 640f, 960f );
		var telops = UI( "Telops", telopCanvas, typeof( TelopManager ) ).GetComponent<TelopManager>();
		var achives = Enum.GetNames( typeof( AchievementManager.eAchiveList ) );
		telops.m_NameSprites = new Sprite[achives.Length];
		for( int i = 0; i < achives.Length; i++ ) telops.m_NameSprites[i] = B.Sprite( achives[i] );
		for( int i = 0; i < 3; i++ ) Telop( "Telop" + i, telops.gameObject, "TelopName" );
		sCredits = UI( "CreditTelops", telopCanvas, typeof( CreditTelopManager ) ).GetComponent<CreditTelopManager>();
		sCredits.menuRaycaster = canvas.GetComponent<GraphicRaycaster>();
		var credit = Telop( "CreditTelop", sCredits.gameObject, "Credits" );
		credit.gameObject.AddComponent<Image>();
		credit.gameObject.AddComponent<Button>();
		sButtons["CreditTelop"] = credit.gameObject;
		B.Set( credit, "m_BaseCanvas", telopCanvas.transform as RectTransform );
		Telop( "RankingTelop", UI( "RankingTelops", telopCanvas, typeof( RankingTelopManager ) ), "RankIn" );

		// World parts in front of the GUI camera: level-up banners (number and the five letters of "Level") and the line time.
		var gui = PlayScene.GUICamera.gameObject;
		var guides = B.Obj( "LevelGuides", gui.transform, typeof( LevelGuideManager ) );
		guides.transform.localPosition = new Vector3( 0f, 10f, 100f );
		// Level minus m_LevelOffset (1) picks the sprite, up to the max level 5.
		var digits = new Sprite[5];
		for( int i = 0; i < digits.Length; i++ ) digits[i] = B.Sprite( "LevelNumber" + ( i + 1 ) );
		B.Set( guides.GetComponent<LevelGuideManager>(), "m_NumSprites", digits );
		for( int i = 0; i < 3; i++ )
		{
			var slot = B.Obj( "LevelGuide" + i, guides.transform, typeof( LevelGuide_Color ) );
			B.Set( slot.GetComponent<LevelGuide_Color>(), "AlphaAnimation", AnimationCurve.Linear( 0f, 1f, 1f, 0f ) );
			Guide( "Number", slot, null );
			var lv = B.Obj( "Lv", slot.transform, typeof( LevelGuide_DispTimer ) );
			foreach( var c in "Level" ) Guide( "Level_" + c, lv, "Level_" + c ).SetActive( false );
			slot.SetActive( false );
		}
		var left = B.Obj( "CurrentLeftTime", gui.transform, typeof( MeshRenderer ), typeof( TextMesh ), typeof( CurrentLeftTimeDisplay ) );
		left.transform.localPosition = new Vector3( 0f, 40f, 100f );
		B.Set( left.GetComponent<CurrentLeftTimeDisplay>(), "mPlusFont", new Font { name = "PlusFont" } );
	}

	static GameObject Guide( string name, GameObject parent, string sprite )
	{
		var go = B.Obj( name, parent.transform, typeof( SpriteRenderer ), typeof( LevelGuide ) );
		go.GetComponent<SpriteRenderer>().sprite = sprite == null ? null : B.Sprite( sprite );
		B.Set( go.GetComponent<LevelGuide>(), "Animation", AnimationCurve.Linear( 0f, 1f, 1f, 0f ) );
		return go;
	}

	static GameObject SpriteButton( string name, GameObject parent, Vector3 pos, Vector2 size, Type button )
	{
		var go = UI( name, parent, typeof( SpriteRenderer ), typeof( BoxCollider2D ), button, typeof( submit.TwitterButton ) );
		go.transform.localPosition = pos;
		go.GetComponent<SpriteRenderer>().sprite = B.Sprite( name );
		go.GetComponent<BoxCollider2D>().size = size;
		return go;
	}

	// A pointer event of the button's EventTrigger.
	static void Trigger( string button, EventTriggerType id, UnityAction call )
	{
		var e = new EventTrigger.Entry { eventID = id };
		e.callback.AddListener( data => call() );
		sButtons[button].GetComponent<EventTrigger>().delegates.Add( e );
	}

	static void On( string button, params UnityAction[] calls )
	{
		foreach( var c in calls ) sButtons[button].GetComponent<Button>().onClick.AddListener( c );
	}

	// A dock menu button: the review guard on press (it can re-enable the button it disabled), then on click the screen
	// change as ResultManager.RankingBack does it.
	static void Menu( string button, string screen, params UnityAction[] more )
	{
		var scene = sManagers.GetComponent<oblera.SceneManager>();
		var review = sButtons[button].GetComponent<submit.sub_disableForReview>();
		if( review != null ) Trigger( button, EventTriggerType.PointerDown, review.sub_DisableThisButton );
		On( button, () => scene.NextScene( screen ), () => sMenu.Change( screen ) );
		On( button, more );
	}

	public static void Wire()
	{
		var game = PlayScene.Game;
		var sound = PlayScene.SoundMan.GetComponent<SoundController>();
		var scene = sManagers.GetComponent<oblera.SceneManager>();
		var ranking = sManagers.GetComponent<RankingManager>();
		var am = sManagers.GetComponent<AchievementManager>();
		var tweet = sButtons["TweetButton"].GetComponent<submit.TwitterButton>();

		B.Set( game, "m_Dock", sDock );
		game.m_Filter = sFilter.gameObject;
		game.m_MutationLogo = new[] { sMutationLogo };
		game.m_MutationButton = sButtons["MutationButton"];
		game.m_MutationNew = sMutationNew;
		game.m_DockFilter = sDockFilter;
		game.m_twitterButton = scene.m_twitterButton = sMenu.m_twitterButton = ranking.m_twitterButton = am.m_twitterButton = tweet;
		sManagers.GetComponent<GUIColorManager>().m_twitterButton = tweet;

		var pause = sButtons["PauseButton"].GetComponent<sub_PauseBtn>();
		pause.sceneManager = scene;
		pause.docManager = sDock;
		pause.menuManager = sMenu;
		pause.soundController = sound;
		On( "PauseButton", pause.OnPauseButtonTap );
		On( "ResumeButton", () => scene.NextScene( "InGame" ), sDock.Change, sMenu.ButtonSound, sound.ResumeAllConnectionSound, sFilter.Hide );
		On( "TitleButton", sMenu.ButtonCancelSound, game.SetReset, sound.ResumeAllConnectionSound, sFilter.Hide );

		Menu( "RankingButton", "Ranking", ranking.DrawScoreRanking );
		Menu( "OptionButton", "Option" );
		Menu( "AchievementButton", "Achievement", am.Change );
		Menu( "BackButton", "Title" );
		var mutation = sButtons["MutationButton"].GetComponent<submit.sub_disableForReview>();
		Trigger( "MutationButton", EventTriggerType.PointerDown, mutation.sub_DisableThisButton );
		On( "MutationButton", game.ChangeMutation, sMenu.ButtonSound, sButtons["MutationButton"].GetComponent<SpriteSwitch>().Switch );
		On( "ScoreSortButton", ranking.DrawScoreRanking, sMenu.ButtonSound );
		On( "NodeSortButton", ranking.DrawNodeRanking, sMenu.ButtonSound );
		Trigger( "TweetButton", EventTriggerType.PointerDown, tweet.PushDown );
		Trigger( "TweetButton", EventTriggerType.PointerUp, tweet.PushUp );
		On( "TweetButton", tweet.Tweet );
		On( "RankingBackButton", sManagers.GetComponent<ResultManager>().RankingBack );

		var option = sManagers.GetComponent<OptionManager>();
		On( "BGM", ( (SoundSwitch)B.Get( option, "m_BGM" ) ).Switch );
		On( "SE", ( (SoundSwitch)B.Get( option, "m_SE" ) ).Switch );
		var name = (NameInput)B.Get( option, "m_NameInput" );
		name.GetComponent<InputField>().onEndEdit.AddListener( text => name.EndEdit() );
		On( "CreditButton", () => sCredits.AddTelop( 0 ), sCredits.PlayTelop, sMenu.ButtonSound );
		On( "CreditTelop", sButtons["CreditTelop"].GetComponent<TelopControl>().TelopOut );
	}
}
