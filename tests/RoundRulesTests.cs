using System.Linq;
using oblera;
using UnityEngine;
using Xunit;

// The rules a round rests on: the score formula, the level and the time pool, the ranking merge.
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
}
