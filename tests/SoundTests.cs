/*
 * Plays rounds through the Player harness to check three things: background music chaining by
 * level and direction, the filter command's reported gains, and Android audio focus and headphone
 * muting. PlayUntil is shared with SoundRulesTests for driving a round until a music change.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using oblera;
using UnityEngine;
using Xunit;

// Music and effects, the sound filter, the device's sound events.
public class SoundTests
{
	// Frames (a tap on the next node every 0.4 s) until done.
	internal static void PlayUntil( Player player, Func<bool> done )
	{
		// Each pass either taps, on every 24th pass, or steps one frame. An unmet condition stops
		// after 3000 passes and is left for the caller's next assertion to catch.
		for( int i = 0; i < 3000 && !done(); i++ ) if( i % 24 == 0 ) player.Do( "tap" ); else player.Frames( 1 );
	}

	[Fact]
	public void MusicChainsTracksAndDirectionAndPausesWithTheGame()
	{
		var player = Game.Start();
		var bgm = SoundManager.I.bgm;
		player.Do( "tap" );
		Assert.Contains( "playing " + SE.Start, player.Do( "show" ) );
		PlayUntil( player, () => bgm.CurrentBGM != BGM.BGMList.Title );
		Assert.Equal( BGM.BGMList.Forward, bgm.CurrentBGM );
		Assert.False( Sound.Controller.GetSoundPlayer( BGM.Title ).IsPlaying() );
		PlayUntil( player, () => bgm.CurrentBGM != BGM.BGMList.Forward );
		var level = SoundManager.I.mLevelBGM[GeneGenerator.I.getLevel()];
		var dir = GeneGenerator.I.Direction;
		// Any list other than Up or Down is treated as Side, and the next assertion requires Side
		// to go with LEFT or RIGHT.
		var track = bgm.CurrentBGM == BGM.BGMList.Up ? level.Up : bgm.CurrentBGM == BGM.BGMList.Down ? level.Down : level.Side;
		Assert.True( bgm.CurrentBGM == BGM.BGMList.Up ? dir == GeneGenerator.DIRECTION.UP : bgm.CurrentBGM == BGM.BGMList.Down ? dir == GeneGenerator.DIRECTION.DOWN
			: bgm.CurrentBGM == BGM.BGMList.Side && ( dir == GeneGenerator.DIRECTION.LEFT || dir == GeneGenerator.DIRECTION.RIGHT ) );
		var next = Sound.Controller.GetSoundPlayer( track );
		Assert.True( next.IsPlaying() );
		player.Click( "PauseButton" );
		int at = next.AudioPlaySample;
		player.Wait( 1 );
		Assert.True( next.IsPause() );
		Assert.DoesNotContain( "playing " + track, player.Do( "show" ) );
		player.Click( "ResumeButton" );
		Assert.True( next.IsPlaying() );
		// After resuming, the playhead may have moved at most 44100 / 30 = 1470 samples past where
		// it was paused.
		Assert.InRange( next.AudioPlaySample, at, at + 44100 / 30 );
	}

	[Fact]
	public void FilterCommandPassesTheLowToneAndCutsTheHighOne()
	{
		var player = Game.Start();
		// The gains are parsed with the invariant culture so the decimal point reads the same in
		// any locale. The first gain is the low tone and the second is the high one.
		var gains = Regex.Matches( player.Do( "filter lowpass 1000" ), @"gain (\d+\.\d+)" ).Select( m => float.Parse( m.Groups[1].Value, CultureInfo.InvariantCulture ) ).ToArray();
		Assert.Equal( 2, gains.Length );
		Assert.InRange( gains[0], 1.08f, 1.14f );
		Assert.InRange( gains[1], 0.25f, 0.30f );
	}

	[Fact]
	public void AndroidFocusFollowsSuspendAndHeadphonesMuteEverything()
	{
		var player = Game.Start( RuntimePlatform.Android );
		Assert.True( Device.Audio.Focus );
		player.Do( "suspend" );
		Assert.False( Device.Audio.Focus );
		player.Do( "resume" );
		Assert.Contains( "audio focus: the game", player.Do( "show" ) );
		var groups = new[] { "BGMManager", "SEManager" }.Select( Sound.Controller.GetSoundGroup ).ToArray();
		// Unplugging headphones zeroes both groups' master volume. The volume command then
		// restores it to 1, and plugging back in leaves it at 1.
		Assert.Equal( "", player.Do( "headphones out" ) );
		Assert.All( groups, g => Assert.Equal( 0f, g.MasterVolume ) );
		Assert.Contains( "(muted) volume 0.00", player.Do( "show" ) );
		player.Do( "volume" );
		Assert.All( groups, g => Assert.Equal( 1f, g.MasterVolume ) );
		player.Do( "headphones out" );
		player.Do( "headphones in" );
		Assert.All( groups, g => Assert.Equal( 1f, g.MasterVolume ) );
		Assert.DoesNotContain( "(muted)", player.Do( "show" ) );
	}
}
