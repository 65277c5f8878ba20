/*
 * Measures SoundFilter's gain per channel by playing generated sine clips in a fresh engine and
 * comparing the output-to-input RMS ratio with the analogue prototypes of the standard biquad
 * formulas. It then checks sound behaviour in the running game: the title track's loop rewind and
 * hand-back, the bridge into the mutation tracks, mute overriding volume through a group, and
 * platform pause focus. Gains calls Engine.Fresh() before each measurement, so one kind's filter
 * state cannot carry into the next.
 */
using System;
using System.Linq;
using System.Numerics;
using oblera;
using UnityEngine;
using Xunit;
using Species = c04cmn.SoundFilterBase.FilterSpecies;

// The rules the sound parts rest on: the biquads, their per-channel history, the title's loop, mute over volume.
public class SoundRulesTests
{
	/// <summary>
	/// This rate is used both as the audio output rate in Gains and as the sampling rate in
	/// Textbook's bilinear mapping.
	/// </summary>
	const int Rate = 44100;

	// A clip at clipRate playing one tone per channel (0: silence) through a low-pass SoundFilter turned to the kind while it
	// plays, on an output at Rate with outputChannels (0: the clip's); returns each output channel's gain after 0.5 s.
	static double[] Gains( Species kind, float f0, int clipRate, int outputChannels, params float[] tones )
	{
		Engine.Fresh();
		EngineHost.SetAudioOutput( Rate, outputChannels );
		// n is two seconds of clip samples. When outputChannels is 0, the output has as many
		// channels as the clip.
		int ch = tones.Length, n = clipRate * 2, och = outputChannels > 0 ? outputChannels : ch;
		var data = new float[n * ch];
		// The samples are interleaved by clip channel at amplitude 0.5. A tone of 0 Hz gives an
		// all-zero channel.
		for( int i = 0; i < n; i++ ) for( int c = 0; c < ch; c++ ) data[i * ch + c] = (float)( 0.5 * Math.Sin( 2 * Math.PI * tones[c] * i / clipRate ) );
		AudioSource source = null;
		SoundFilter filter = null;
		// The source and filter are built inside a registered scene so the engine creates them,
		// and the closure hands them back out.
		EngineHost.RegisterScene( "tone", () =>
		{
			source = new GameObject( "Tone" ).AddComponent<AudioSource>();
			source.clip = AudioClip.Create( "tone", n, ch, clipRate, false );
			source.clip.SetData( data, 0 );
			filter = source.gameObject.AddComponent<SoundFilter>();
			filter.freq = f0;
			filter.gain = 6;
			source.Play();
		} );
		EngineHost.LoadScene( "tone" );
		EngineHost.Step();
		// The kind is changed after the first step, while the clip is already playing, instead of
		// being set before Play.
		filter.Filter = kind;
		// These 30 steps are discarded so the filter's start-up transient does not enter the sums.
		for( int k = 0; k < 30; k++ ) EngineHost.Step();
		double[] inSum = new double[och], outSum = new double[och];
		for( int k = 0; k < 30; k++ )
		{
			EngineHost.Step();
			var output = source.m_LastOutput;
			for( int i = 0; i < output.Length; i++ )
			{
				// The output is interleaved by och. The index i % och % ch maps each output
				// channel onto a clip channel, so a mono clip feeds every output channel.
				inSum[i % och] += tones[i % och % ch] == 0 ? 0 : 0.125;	// a tone of amplitude 0.5 has mean square 0.125
				outSum[i % och] += Math.Pow( output[i], 2 );
			}
		}
		// The gain is the square root of output power over input power; for example, output mean
		// square 0.03125 against 0.125 gives 0.5. A silent channel returns its raw output energy,
		// so exactly 0 means nothing leaked into it.
		return Enumerable.Range( 0, och ).Select( c => inSum[c] == 0 ? outSum[c] : Math.Sqrt( outSum[c] / inSum[c] ) ).ToArray();
	}

	// The cookbook's analogue prototypes at the frequency the bilinear transform maps f to (q 1, bandwidth 1 octave).
	static double Textbook( Species kind, double f, double f0, double gainDb )
	{
		// a is 10^(dB/40), the amplitude the peaking and shelf forms use. r is computed with q
		// still 1, and only the shelves read it.
		double w0 = 2 * Math.PI * f0 / Rate, a = Math.Pow( 10, gainDb / 40 ), q = 1, r = Math.Sqrt( a ) / q;
		// This sets q from a one-octave bandwidth for the three band kinds; the other kinds keep q
		// at 1.
		if( kind == Species.BandPass || kind == Species.Notch || kind == Species.Peaking ) q = 1 / ( 2 * Math.Sinh( Math.Log( 2 ) / 2 * w0 / Math.Sin( w0 ) ) );
		// The pre-warped frequency is normalised so that f equal to f0 gives s = j. Then d = j/q,
		// and the low-pass magnitude at f0 is 1 when q is 1.
		var s = new Complex( 0, Math.Tan( Math.PI * f / Rate ) / Math.Tan( w0 / 2 ) );
		var d = s * s + s / q + 1;
		switch( kind )
		{
		case Species.LowPass: return ( 1 / d ).Magnitude;
		case Species.HighPass: return ( s * s / d ).Magnitude;
		case Species.BandPass: return ( s / q / d ).Magnitude;
		case Species.Notch: return ( ( s * s + 1 ) / d ).Magnitude;
		case Species.Peaking: return ( ( s * s + s * a / q + 1 ) / ( s * s + s / ( a * q ) + 1 ) ).Magnitude;
		case Species.LowShelf: return ( a * ( s * s + r * s + a ) / ( a * s * s + r * s + 1 ) ).Magnitude;
		// Any kind not matched above gets the high-shelf form.
		default: return ( a * ( a * s * s + r * s + 1 ) / ( s * s + r * s + a ) ).Magnitude;
		}
	}

	[Fact]
	public void EachKindGivesItsTextbookGain()
	{
		var tones = new[] { 250f, 700f, 1000f, 1500f, 4000f };
		foreach( Species kind in Enum.GetValues( typeof( Species ) ) )
		{
			// Five tones play at once, one per clip channel, so each kind is checked at five
			// frequencies within 0.01.
			var gains = Gains( kind, 1000f, Rate, 0, tones );
			for( int c = 0; c < tones.Length; c++ ) Assert.True( Math.Abs( gains[c] - Textbook( kind, tones[c], 1000, 6 ) ) < 0.01, $"{kind} at {tones[c]} Hz: {gains[c]}" );
		}
	}

	[Fact]
	public void EachChannelKeepsItsOwnHistory()
	{
		// The silent middle channel must stay exactly 0, which shows the outer channels' filter
		// histories do not bleed into it. Gains sets 6 dB, but low-pass ignores a, so the expected
		// values use 0 dB.
		var gains = Gains( Species.LowPass, 1000f, Rate, 0, 500f, 0f, 2000f );
		Assert.Equal( 0, gains[1] );
		Assert.Equal( Textbook( Species.LowPass, 500, 1000, 0 ), gains[0], 2 );
		Assert.Equal( Textbook( Species.LowPass, 2000, 1000, 0 ), gains[2], 2 );
	}

	[Fact]
	public void MonoClipAtHalfRateIsFilteredOnEachOutputChannelAtTheOutputRate()
	{
		// A mono 22050 Hz clip is played on two output channels. Both channels must match 2000 Hz
		// filtered at 44100 Hz, and no engine errors may be logged.
		var gains = Gains( Species.LowPass, 1000f, Rate / 2, 2, 2000f );
		Assert.Empty( EngineHost.Errors );
		Assert.Equal( 2, gains.Length );
		foreach( var gain in gains ) Assert.True( Math.Abs( gain - Textbook( Species.LowPass, 2000, 1000, 0 ) ) < 0.01, $"gain {gain}" );
	}

	[Fact]
	public void TitleRewindsByOneLoopAndOtherTracksHandBackToIt()
	{
		var player = Game.Start();
		var title = Sound.Controller.GetSoundPlayer( BGM.Title );
		// end is the sample just past the first pass through the loop.
		int end = title.Loop.IntroSamples + title.Loop.LoopSamples;
		while( title.AudioPlaySample <= end ) player.Frames( 1 );
		player.Frames( 1 );
		Assert.True( title.IsPlaying() );
		// The playhead must be back by exactly one loop length, with a margin of 2 × 735 samples.
		Assert.InRange( title.AudioPlaySample, end - title.Loop.LoopSamples, end - title.Loop.LoopSamples + 2 * 735 );
		Assert.Equal( title.Audio.time, title.playTimer, 1 );
		Assert.Equal( BGM.BGMList.Title, SoundManager.I.bgm.CurrentBGM );
		var track = Sound.Controller.GetSoundPlayer( BGM.Forward[0] );
		Sound.Play( track.name );
		// The code starts a forward track and calls getForward, then waits for the connection.
		// After that, the title playhead must have restarted near 0 and ForwardStep must be back
		// at 0.
		SoundManager.I.mutationController.getForward();
		while( !track.isConnected ) player.Frames( 1 );
		Assert.InRange( title.Audio.time, 0f, 0.05f );
		Assert.Equal( 0, SoundManager.I.mutationController.ForwardStep );
	}

	[Fact]
	public void TopLevelGoesThroughTheBridgeIntoTheMutationTracks()
	{
		var player = Game.Start();
		// Mutation is unlocked through PlayerPrefs before ChangeMutation, so the round can reach
		// the mutation tracks.
		PlayerPrefs.SetInt( PrefKeys.MutationUnlocked, PrefKeys.IntTrue );
		GameManager.I.ChangeMutation();
		var bgm = SoundManager.I.bgm;
		// Taps continue until the title music gives way. The level must then be at its maximum,
		// and the bridge must play while heading UP.
		SoundTests.PlayUntil( player, () => bgm.CurrentBGM != BGM.BGMList.Title );
		Assert.Equal( GeneGenerator.I.getMaxLevel(), GeneGenerator.I.getLevel() );
		Assert.Equal( BGM.BGMList.Bridge, bgm.CurrentBGM );
		Assert.Equal( GeneGenerator.DIRECTION.UP, GeneGenerator.I.Direction );
		SoundTests.PlayUntil( player, () => bgm.CurrentBGM != BGM.BGMList.Bridge );
		Assert.Equal( BGM.BGMList.MutationForward, bgm.CurrentBGM );
		Assert.True( Sound.Controller.GetSoundPlayer( BGM.MutationForward[0] ).IsPlaying() );
		Assert.Equal( GeneGenerator.DIRECTION.FORWARD, GeneGenerator.I.Direction );
	}

	[Fact]
	public void MuteWinsOverVolumeDownTheTree()
	{
		var player = Game.Start();
		var se = Sound.Controller.GetSoundGroup( "SEManager" );
		var enter = Sound.Controller.GetSoundPlayer( SE.GUIEnter ).Audio;
		var title = Sound.Controller.GetSoundPlayer( BGM.Title ).Audio;
		Sound.Play( SE.GUIEnter );
		// The group volume reaches the child source directly when nothing is muted.
		se.SetVolume( 0.5f );
		player.Frames( 1 );
		Assert.Equal( 0.5f, enter.volume );
		Assert.False( enter.mute );
		se.Mute = true;
		// A volume set while muted is stored, shown as 0.80 below, but the source is silenced at
		// volume 0.
		se.SetVolume( 0.8f );
		player.Frames( 1 );
		Assert.True( enter.mute );
		Assert.Equal( 0f, enter.volume );
		se.Mute = false;
		// Admin mute is a separate flag and still silences the source after the group's own Mute
		// is cleared.
		se._SetAdminMute( true );
		player.Frames( 1 );
		Assert.True( enter.mute );
		Assert.Contains( "sound group SEManager: mute off, system mute on, volume 0.80, heard at 0.00", player.Do( "show" ) );
		se._SetAdminMute( false );
		player.Frames( 1 );
		// Clearing both flags restores the stored 0.8. The title source, outside this group, stays
		// unmuted at 1.
		Assert.Equal( 0.8f, enter.volume );
		Assert.False( title.mute );
		Assert.Equal( 1f, title.volume );
	}

	[Fact]
	public void PauseCallReachesOnlyThePlatformsOwnSide()
	{
		// On iPhone, suspend drops the audio focus and resume takes it back.
		var player = Game.Start( RuntimePlatform.IPhonePlayer );
		player.Do( "suspend" );
		Assert.False( Device.Audio.Focus );
		player.Do( "resume" );
		Assert.True( Device.Audio.Focus );
		// On the default platform, suspend leaves a focus value of true untouched.
		player = Game.Start();
		Device.Audio.Focus = true;
		player.Do( "suspend" );
		Assert.True( Device.Audio.Focus );
	}
}
