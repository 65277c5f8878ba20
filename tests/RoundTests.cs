/*
 * Drives the game through the Player harness with text commands such as show, tap and click, plus
 * frame steps and waits, then checks the show dump and the GeneGenerator, ScoreManager and
 * PlayerPrefs state. Every test but the first starts from Game.Start(); the first builds a Player
 * itself so it can follow the logo scene into the game scene. The helpers read values out of the
 * dump: Line finds a line by its prefix, At pulls a screen position out of that line, and Hit
 * retries a tap. The tests treat an empty reply from Do as a command that succeeded.
 */
using System.Linq;
using oblera;
using UnityEngine;
using Xunit;

// The logos, the title, a round, pause and the play screen's parts through the example's scenes.
public class RoundTests
{
	// Taps the next node as soon as the camera shows one.
	static void Hit( Player p ) { for( int i = 0; i < 300 && p.Do( "tap" ) != ""; i++ ) p.Frames( 1 ); }

	/// <summary>
	/// Keeps the text after the first '(' and joins its first two comma-separated fields, so
	/// "(120.0, 300.0, 5.0)" gives "120.0  300.0", because the second field keeps its leading
	/// space; a line with fewer than two fields throws.
	/// </summary>
	static string At( string line )
	{
		var v = line.Substring( line.IndexOf( '(' ) + 1 ).Split( ',' );
		return v[0] + " " + v[1];
	}

	/// <summary>
	/// Only lines whose own start matches are found, so indented lines need their indent in start;
	/// First throws when nothing matches, which fails the test.
	/// </summary>
	static string Line( string show, string start ) { return show.Split( '\n' ).First( l => l.StartsWith( start ) ).Trim(); }

	[Fact]
	public void LogosThenFadeIntoTheGameScene()
	{
		var p = new Player( null );
		p.Wait( 0.5f );
		Assert.Contains( "sprite Logo: fennefen", p.Do( "show" ) );
		p.Wait( 1.5f );
		Assert.Contains( "sprite Logo: tukuren", p.Do( "show" ) );
		p.Wait( 1.4f );
		// The Fade image is fetched before the scene change, so the same object is checked on both
		// sides of the load.
		var fade = Player.Find<submit.Fade>( "Fade" ).GetComponent<UnityEngine.UI.Image>();
		Assert.Equal( Scenes.Logo, Application.loadedLevelName );
		Assert.InRange( fade.color.a, 0.6f, 0.9f );
		p.Wait( 0.25f );
		Assert.Equal( Scenes.Game, Application.loadedLevelName );
		Assert.Null( GameObject.Find( "Logo" ) );
		Assert.InRange( fade.color.a, 0.6f, 0.9f );
		p.Wait( 0.6f );
		// Unity's bool conversion of a destroyed object is false, so this checks the fade has
		// removed itself by about 4.25 s in.
		Assert.False( fade );
		Assert.Contains( "/ Title", p.Do( "show" ) );
	}

	[Fact]
	public void TitleThenTapStartsARound()
	{
		var p = Game.Start();
		var s = p.Do( "show" );
		Assert.Contains( "scene: submit_Launchar_tate / Title", s );
		Assert.Contains( "node next at screen (320.0, 480.0", s );
		Assert.Contains( "playing " + BGM.Title, s );
		Assert.Contains( "Telop0/TelopName: Encounter", s );
		Assert.Equal( "", p.Do( "tap" ) );
		s = p.Do( "show" );
		Assert.Contains( "/ InGame", s );
		Assert.Contains( "playing " + SE.Start, s );
		Assert.Contains( "image Canvas/Dock/InGameButtons/PauseButton", s );
	}

	[Fact]
	public void ARoundScoresMissesTimesUpAndIsRanked()
	{
		var p = Game.Start();
		var gen = GeneGenerator.I;
		p.Do( "tap" );
		// Steps one frame at a time, up to 120 frames, until a next node exists to read positions
		// from.
		for( int i = 0; i < 120 && Player.NextGene() == null; i++ ) p.Frames( 1 );
		var s = p.Do( "show" );
		// The start tap is the first hit: 50 x level 2 x combo 1.01 (no line bonus yet, the time pool under its cap).
		Assert.Contains( "score: 101  nodes: 1  misses: 0  level: 1  combo: 1", s );
		Assert.Contains( "relay line: 2 points", s );
		Assert.Contains( "time left: 10.00", s );

		// Tapping the active node rather than the next one is a miss: misses rises to 1, the combo
		// drops to 0 and the pool falls from 10.00 to 7.00, which shows as <03:00.
		Assert.Equal( "", p.Do( "tap " + At( Line( s, "node active" ) ) ) );
		s = p.Do( "show" );
		Assert.Contains( "score: 101  nodes: 1  misses: 1  level: 1  combo: 0", s );
		Assert.Contains( "time left: 7.00", s );
		Assert.Contains( "TimeEffectText: <03:00\n", s );

		Hit( p );
		// Read right after the hit, so the reaction time belongs to that hit and is compared with
		// the stored ranking average at the end.
		float react = gen.getLastReactTime();
		s = p.Do( "show" );
		Assert.Contains( "nodes: 2  misses: 1  level: 1  combo: 1", s );
		Assert.Contains( "relay line: 3 points", s );
		int score = ScoreManager.I.Param.Score;
		Assert.True( score > 101 );

		// The line runs out: past the delete curve (-3 at the start) the pending node is missed and a new line starts.
		var next = Line( s, "node next" );
		// Up to 600 frames with no taps, waiting for the expiring line to reset the combo.
		for( int i = 0; i < 600 && gen.getCombo() > 0; i++ ) p.Frames( 1 );
		s = p.Do( "show" );
		Assert.Contains( "nodes: 2  misses: 1  level: 1  combo: 0", s );
		Assert.DoesNotContain( next, s );
		Assert.Equal( 2f, gen.getCurrentLeftTime(), 1 );
		Assert.InRange( gen.getLeftTime(), 5.9f, 6.1f );

		// Runs out the clock with no more taps, for up to 1200 frames.
		for( int i = 0; i < 1200 && !GameManager.I.IsGameOver(); i++ ) p.Frames( 1 );
		s = p.Do( "show" );
		Assert.Contains( "sprite TimeUp(Clone)", s );
		p.Wait( 3.1f );
		s = p.Do( "show" );
		Assert.Contains( "/ Result", s );
		Assert.Contains( "ResultNode: 002", s );
		// The score is padded to six digits with the current culture's group separator.
		Assert.Contains( $"ResultScore: {score:000,000}", s );
		Assert.Contains( $"ResultAverage: {PlayerPrefs.GetFloat( PrefKeys.RankingAverage + 0 ):00.00}", s );
		// There were 2 nodes and 1 miss, and 2 / 3 shows as 67%.
		Assert.Contains( "ResultAccuracy: 67%", s );
		Assert.Contains( "Evaluation: DUDE", s );
		Assert.Contains( "NewRecordScore", s );
		Assert.Equal( score, PlayerPrefs.GetInt( PrefKeys.RankingScore + 0 ) );
		Assert.Equal( 2, PlayerPrefs.GetInt( PrefKeys.RankingNode + 0 ) );
		// The average is over the reactions after the start tap, here the one hit.
		Assert.Equal( react, PlayerPrefs.GetFloat( PrefKeys.RankingAverage + 0 ), 3 );
	}

	[Fact]
	public void PauseResumeSuspendAndBackToTitle()
	{
		var p = Game.Start();
		p.Do( "tap" );
		Hit( p );
		// The line clock is taken before pausing, and a full second later it must be unchanged, so
		// the line timer stops while paused.
		float line = GeneGenerator.I.getCurrentLeftTime();
		Assert.Equal( "", p.Do( "click PauseButton" ) );
		p.Wait( 1f );
		var s = p.Do( "show" );
		Assert.Contains( "/ Pause", s );
		Assert.Contains( "image Canvas/Filter", s );
		Assert.Contains( "PauseButtons/ResumeButton", s );
		Assert.DoesNotContain( "playing m01_", s );
		Assert.Equal( line, GeneGenerator.I.getCurrentLeftTime() );

		Assert.Equal( "", p.Do( "click ResumeButton" ) );
		s = p.Do( "show" );
		Assert.Contains( "/ InGame", s );
		Assert.Contains( "playing m01_", s );
		Assert.DoesNotContain( "image Canvas/Filter", s );

		// A suspend and resume while in play lands on the pause screen, not back in the round.
		p.Do( "suspend" );
		p.Do( "resume" );
		p.Wait( 0.5f );
		s = p.Do( "show" );
		Assert.Contains( "/ Pause", s );
		Assert.Contains( "image Canvas/Filter", s );
		Assert.DoesNotContain( "playing m01_", s );

		Assert.Equal( "", p.Do( "click TitleButton" ) );
		p.Wait( 1f );
		s = p.Do( "show" );
		Assert.Contains( "/ Title", s );
		// Going back to the title resets the score and node count.
		Assert.Contains( "score: 0  nodes: 0", s );
		Assert.Contains( "node next at screen (320.0, 480.0", s );
		Assert.Contains( "TitleButtons/RankingButton", s );
		Assert.Contains( "playing m01_", s );
	}

	[Fact]
	public void PlayScreenPartsShowDuringARound()
	{
		var p = Game.Start();
		var title = Line( p.Do( "show" ), "camera:" );
		Assert.Equal( "camera: (0.0, 0.0, -50.0) background RGBA(0.941, 0.941, 0.941, 1.000)", title );
		p.Do( "tap" );
		// Hit runs up to 60 times and stops as soon as the level reaches 2.
		for( int i = 0; i < 60 && GeneGenerator.I.getLevel() < 2; i++ ) Hit( p );
		var s = p.Do( "show" );
		Assert.Contains( "level: 2", s );
		Assert.Contains( "LevelGuide0/Number: LevelNumber2", s );
		Assert.Contains( "TimeEffectText: ;0", s );
		Assert.Contains( "text Combo/ComboText: " + GeneGenerator.I.getCombo(), s );
		Assert.Contains( $"relay line: {ScoreManager.I.Param.Node + 1} points", s );
		Assert.Contains( "text Canvas/Header/Life/LifeTime: 15.00", s );

		p.Wait( 0.5f );
		s = p.Do( "show" );
		Assert.Contains( "dotted line: screen", s );
		Assert.Contains( "text GUICamera/CurrentLeftTime: *1.", s );
		Assert.Contains( "LevelGuide0/Lv/Level_L: Level_L", s );
		// After three seconds in all, the camera has moved from its title pose and the background
		// has darkened.
		p.Wait( 2.5f );
		s = p.Do( "show" );
		Assert.NotEqual( title, Line( s, "camera:" ) );
		Assert.Contains( "background RGBA(0.353, 0.353, 0.353", s );
		Assert.Contains( "donut timer: 0.", s );
		Assert.DoesNotContain( "CurrentLeftTime", s );
		Assert.Contains( "LifeGauge: LifeGauge fill 0.9", s );
		// The next node must still project inside the 640 by 960 screen.
		var next = Camera.main.WorldToScreenPoint( Player.NextGene().transform.position );
		Assert.InRange( next.x, 0f, 640f );
		Assert.InRange( next.y, 0f, 960f );
	}
}
