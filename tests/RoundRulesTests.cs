using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using oblera;
using UnityEngine;
using Xunit;

// The rules a round rests on: the score formula, the level and the time pool, the ranking merge, the side batches;
// and the play screen's parts: how its animations stop and end, the dotted line's ribbon, the time effect's digits.
public class RoundRulesTests
{
	static void Hit( Player p ) { for( int i = 0; i < 300 && p.Do( "tap" ) != ""; i++ ) p.Frames( 1 ); }

	[Fact]
	public void ScoreFormulaAndItsCaps()
	{
		Game.Start();
		var score = ScoreManager.I;
		// On the title the level is 0, counted as 1: base 50 plus 50 x line share (truncated), times 1% a combo.
		score.AddScore( 0.2f, 0.33f, 1 );
		Assert.Equal( 66, score.GetScore() );
		// The limit-over bonus (20 x level) only when the time pool went over its cap.
		score.AddScore( 0.2f, 0f, 0, true );
		Assert.Equal( 136, score.GetScore() );
		// The combo multiplier stops at 2.
		score.AddScore( 0.2f, 0f, 250 );
		Assert.Equal( 236, score.GetScore() );
		// Mutation plays at the top level 5.
		GameManager.I.mIsMutation = true;
		score.AddScore( 0.2f, 0f, 0 );
		Assert.Equal( 536, score.GetScore() );
		Assert.Equal( 4, score.Param.Node );
		score.SetScore( 999990 );
		score.Param.Node = 999;
		score.AddScore( 0.2f, 1f, 0 );
		Assert.Equal( 999999, score.GetScore() );
		Assert.Equal( 999, score.Param.Node );
	}

	[Fact]
	public void LevelUpNeedsLeftoverTimeAndFiveSecondsAtTheLevel()
	{
		var p = Game.Start();
		var gen = GeneGenerator.I;
		p.Do( "tap" );
		Assert.Equal( 1, gen.getLevel() );
		// Quick hits leave about 2 s each, past the 8 s needed after five, but level 1 holds for its first 5 s.
		float start = Time.time;
		while( Time.time - start < 4.5f ) Hit( p );
		Assert.Equal( 1, gen.getLevel() );
		Assert.True( ScoreManager.I.Param.Node > 6 );
		while( gen.getLevel() == 1 && Time.time - start < 8f ) Hit( p );
		Assert.Equal( 2, gen.getLevel() );
		Assert.InRange( Time.time - start, 5f, 5.8f );
	}

	[Fact]
	public void TimePoolCapOverflowBonusAndCountdown()
	{
		var p = Game.Start();
		var gen = GeneGenerator.I;
		p.Do( "tap" );
		Hit( p );
		// The line's leftover goes into the pool up to 15 s; going over pays the limit-over bonus (level 1: 40).
		gen.setTime( 14.5f );
		int before = ScoreManager.I.GetScore();
		Hit( p );
		Assert.Equal( 15f, gen.getLeftTime() );
		float share = ( 2f - gen.getLastReactTime() ) / 2f;
		Assert.Equal( before + (int)( ( 100 + (int)( 50 * share ) + 40 ) * ( 1f + gen.getCombo() * 0.01f ) ), ScoreManager.I.GetScore() );

		// The pool runs down only once the line time is spent; from 3 s left a beep a second and the alert.
		gen.setTime( 3.5f );
		p.Wait( 1.5f );
		Assert.Equal( 3.5f, gen.getLeftTime() );
		for( int i = 0; i < 120 && !gen.isAlert(); i++ ) p.Frames( 1 );
		Assert.Equal( 3f, gen.getLeftTime(), 1 );
		Assert.Contains( "playing " + SE.Countdown, p.Do( "show" ) );
		Assert.Equal( Color.red, Player.Find<UnityEngine.UI.Image>( "LifeGauge" ).color );
		// An overdue hit brings no time back; a hit in time puts its leftover into the pool and re-arms the countdown.
		Hit( p );
		float left = gen.getLeftTime();
		Assert.True( left < 3f && gen.isAlert() );
		Hit( p );
		Assert.Equal( left + 2f - gen.getLastReactTime(), gen.getLeftTime(), 3 );
		Assert.False( gen.isAlert() );
	}

	static ScoreParam Result( int score, int node ) { return new ScoreParam { Score = score, Node = node, AverageTime = 0.5f, Accuracy = 1f }; }
	static int[] Board() { return Enumerable.Range( 0, 5 ).Select( i => PlayerPrefs.GetInt( PrefKeys.RankingScore + i ) ).ToArray(); }

	[Fact]
	public void RankingMergeKeepsTheTopFiveAndFlagsNewRecords()
	{
		Game.Start();
		var ranking = RankingManager.I;
		// On an empty board the first result is a record on both counts; empty rows keep the placeholder name.
		Assert.Equal( 3, ranking.UpdateParam( Result( 100, 2 ) ) );
		Assert.Equal( new[] { 100, 0, 0, 0, 0 }, Board() );
		Assert.Equal( "GeneGene", PlayerPrefs.GetString( PrefKeys.RankingName + 4 ) );
		foreach( var s in new[] { 200, 500, 300, 400 } ) ranking.UpdateParam( Result( s, s / 100 ) );
		Assert.Equal( new[] { 500, 400, 300, 200, 100 }, Board() );
		// A tie goes above the saved equal score; the last row drops out.
		Assert.Equal( 3, ranking.UpdateParam( Result( 300, 9 ) ) );
		Assert.Equal( new[] { 500, 400, 300, 300, 200 }, Board() );
		Assert.Equal( 9, PlayerPrefs.GetInt( PrefKeys.RankingNode + 2 ) );
		// The node bit compares with the last row's nodes (300 with 3).
		Assert.Equal( 1, ranking.UpdateParam( Result( 450, 1 ) ) );
		Assert.Equal( new[] { 500, 450, 400, 300, 300 }, Board() );
		// Below the last row: not saved, no record; no result only redraws.
		Assert.Equal( 0, ranking.UpdateParam( Result( 50, 1 ) ) );
		Assert.Equal( 0, ranking.UpdateParam() );
		Assert.Equal( new[] { 500, 450, 400, 300, 300 }, Board() );
		Assert.Equal( 0.5f, PlayerPrefs.GetFloat( PrefKeys.RankingAverage + 1 ) );
	}

	[Fact]
	public void SideBatchesLeaveTheWholeAnchorColumnFree()
	{
		var p = Game.Start();
		p.Do( "tap" );
		var gen = GeneGenerator.I;
		var generate = typeof( GeneGenerator ).GetMethod( "GeneGenerate", BindingFlags.Instance | BindingFlags.NonPublic );
		var active = (List<GameObject>)Build.Get( gen, "mActiveGenes" );
		foreach( var side in new[] { GeneGenerator.DIRECTION.LEFT, GeneGenerator.DIRECTION.RIGHT } )
		{
			gen.changeDirection( side );
			for( int k = 0; k < 10; k++ )
			{
				int before = active.Count;
				generate.Invoke( gen, new object[] { Vector3.zero } );
				// Back in the grid's frame a cell sits 30 apart in x; the anchor column is at 0, give or take the 5 of jitter.
				var back = Quaternion.Inverse( Quaternion.Euler( 0f, 0f, gen.RotationAngle ) );
				foreach( var g in active.Skip( before ) ) Assert.True( Mathf.Abs( ( back * g.transform.position ).x ) > 15f, $"{side}: {g.transform.position}" );
			}
		}
	}

	[Fact]
	public void AnimatedPartsStopAndEndAsTheirSettingsSay()
	{
		var p = Game.Start();
		// The donut timer shows once the line time is spent; the hit stops it with a reset, and it stays stopped even
		// set to play on awake.
		var donut = (DonutsTimer)Build.Get( GeneGenerator.I, "mDonutsTimer" );
		p.Do( "tap" );
		for( int i = 0; i < 300 && !donut.isPlaying(); i++ ) p.Frames( 1 );
		Build.Set( donut, "mIsPlayOnAwake", true );
		Hit( p );
		Assert.False( donut.isPlaying() );

		// A missed node's fragments fly off for a second, then go inactive back in their start pose.
		for( int i = 0; i < 120 && Player.NextGene() == null; i++ ) p.Frames( 1 );
		var fragments = Player.NextGene().GetComponentsInChildren<TransformAccelerator>().Select( a => a.transform ).ToArray();
		var scale = fragments[0].localScale;
		Player.NextGene().GetComponent<GeneJunction>().setDelete();
		p.Wait( 1.2f );
		Assert.All( fragments, f => Assert.False( f.gameObject.activeSelf ) );
		Assert.All( fragments, f => Assert.Equal( scale, f.localScale ) );

		// A one-shot that does nothing at its end keeps its last pose.
		var rise = new GameObject( "Rise" );
		rise.transform.position = new Vector3( 5f, 0f, 0f );
		var anim = rise.AddComponent<TransformAnimator>();
		foreach( var f in new[] { "mYPositionCurve", "mZPositionCurve", "mXRotationCurve", "mYRotationCurve", "mZRotationCurve" } ) Build.Set( anim, f, new AnimationCurve() );
		Build.Set( anim, "mXPositionCurve", AnimationCurve.Linear( 0f, 0f, 1f, 10f ) );
		Build.Set( anim, "mIsLoop", false );
		Build.Set( anim, "mEndType", TransformAnimator.OnEndType.DoNothing );
		p.Wait( 1.5f );
		Assert.Equal( 15f, rise.transform.position.x, 3 );
	}

	[Fact]
	public void DottedLineIsARibbonFromItsFirstFrameAndLetsGoOfTheMeshesItDrops()
	{
		var p = Game.Start();
		var filter = Object.FindObjectOfType<DottedLine>().GetComponent<MeshFilter>();
		var line = filter.GetComponent<MeshLineRenderer>();
		// On the title the line is empty and cleared each frame: the mesh it drops is destroyed.
		var dropped = filter.sharedMesh;
		p.Frames( 2 );
		Assert.False( dropped );
		// A new line starts with both ends together and grows: shorter than its sample step it is still one segment.
		p.Do( "tap" );
		for( int i = 0; i < 300 && !( filter.GetComponent<MeshRenderer>().enabled && line.Checkpoint.Length == 2 ); i++ ) p.Frames( 1 );
		var vertices = filter.sharedMesh.vertices;
		Assert.Equal( 4, vertices.Length );
		Assert.DoesNotContain( vertices, v => float.IsNaN( v.x ) );
	}

	[Fact]
	public void TimeEffectShowsTwoDecimalsWhateverTheWholeDigits()
	{
		var p = Game.Start();
		TimeEffectManager.I.PlayEffect( 12.34f );
		Assert.Contains( "TimeEffectText: ;12:34", p.Do( "show" ) );
	}
}
