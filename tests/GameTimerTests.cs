/*
 * Checks the frame-driven countdown timer with fixed frame lengths. A one-shot timer stays up once
 * its limit is reached, while a looping timer wraps back to the start.
 */
using oblera;
using UnityEngine;
using Xunit;

public class GameTimerTests
{
	[Fact]
	public void TimeUpStaysUpAndLoopStartsOver()
	{
		Engine.Fresh( 0.25f );
		var once = new GameTimer( 1f );
		var loop = new GameTimer( 1f );
		bool onceUp = false, loopUp = false;
		// At 0.25 s a frame, three steps reach 0.75 of the 1 s limit, so neither timer is up yet.
		// The fourth frame reaches exactly 1.
		for( int i = 0; i < 3; i++ ) { EngineHost.Step(); onceUp = once.update(); loopUp = loop.update( true ); }
		Assert.False( onceUp );
		Assert.False( loopUp );
		Assert.Equal( 0.75f, once.getTimeRate(), 3 );
		EngineHost.Step();
		Assert.True( once.update() );
		Assert.True( loop.update( true ) );
		// The looping timer wraps to 0 when it hits its limit, so one more frame puts it back at
		// 0.25.
		Assert.Equal( 0f, loop.mTimeRate, 3 );
		EngineHost.Step();
		Assert.True( once.update() );
		Assert.Equal( 1f, once.mTimeRate );
		Assert.False( loop.update( true ) );
		Assert.Equal( 0.25f, loop.mTimeRate, 3 );
	}

	[Fact]
	public void ZeroLimitIsUpAtOnceAndResetStartsOver()
	{
		Engine.Fresh( 0.5f );
		var zero = new GameTimer();
		EngineHost.Step();
		// A timer with no limit is up after the first step and reports a full rate of 1.
		Assert.True( zero.update() );
		Assert.Equal( 1f, zero.getTimeRate() );

		var timer = new GameTimer( 1f );
		EngineHost.Step();
		timer.update();
		timer.reset();
		Assert.Equal( 0f, timer.getTimeRate() );
		EngineHost.Step();
		Assert.False( timer.update() );
		Assert.Equal( 0.5f, timer.getTimeRate(), 3 );
	}
}
