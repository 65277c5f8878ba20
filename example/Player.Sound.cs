using System;
using System.Linq;
using UnityEngine;
using oblera;
using Species = c04cmn.SoundFilterBase.FilterSpecies;

// The device's sound events and the filter command, as the example drives them.
public partial class Player
{
	public const float FilterGainDb = 6f;	// the shelves' and peaking's gain in the filter command

	// The Android side sends its headphone and volume events by message to the object it was told to wait on.
	public string Headphones( string state )
	{
		if( state != "out" && state != "in" ) return "headphones out|in";
		return DeviceEvent( state == "out" ? "OnHeadPhonePluggedOut" : "OnHeadPhonePluggedIn" );
	}
	public string Volume() { return DeviceEvent( "OnVolumeButtonPressed" ); }

	static string DeviceEvent( string message )
	{
		if( Application.platform != RuntimePlatform.Android ) return "no Android device side (start with --android)";
		var receiver = Device.Audio.Receiver == null ? null : GameObject.Find( Device.Audio.Receiver );
		if( receiver == null ) return "nobody waits for the device's sound events";
		receiver.SendMessage( message );
		EngineHost.Step();
		return "";
	}

	// A tone at half FREQ, then one at twice FREQ, through a SoundFilter of the kind on a player in the sound tree.
	public string Filter( string kind, float freq )
	{
		var name = Enum.GetNames( typeof( Species ) ).FirstOrDefault( n => string.Equals( n, kind, StringComparison.OrdinalIgnoreCase ) );
		if( name == null || !( freq > 0 && freq * 2 < 44100 / 2 ) )
			return "filter " + string.Join( "|", Enum.GetNames( typeof( Species ) ) ) + " FREQ (0 < FREQ < 11025)";
		if( Application.loadedLevelName != Scenes.Game ) return "no sound tree to filter in before the game scene";
		var se = Sound.Controller.GetSoundGroup( "SEManager" ).transform;
		var go = Build.Obj( "FilterTone", se, typeof( AudioSource ) );
		var source = go.GetComponent<AudioSource>();
		source.clip = Tone( freq / 2 );	// the filter takes its channels from the clip when it wakes
		var player = go.AddComponent<SoundPlayer>();
		var filter = go.AddComponent<SoundFilter>();
		filter.Filter = (Species)Enum.Parse( typeof( Species ), name );
		filter.freq = freq;
		filter.gain = FilterGainDb;
		var s = $"{name} {freq} Hz (q {filter.q}, bandwidth {filter.bw} octave, gain {filter.gain} dB):";
		foreach( var f in new[] { freq / 2, freq * 2 } )
		{
			source.clip = Tone( f );
			player.Play();
			Wait( 0.5f );
			double inSum = 0, outSum = 0;
			for( int k = 0; k < 30; k++ )
			{
				int from = source.timeSamples;
				EngineHost.Step();
				var input = new float[source.m_LastOutput.Length];
				source.clip.GetData( input, from );
				inSum += input.Sum( x => (double)x * x );
				outSum += source.m_LastOutput.Sum( y => (double)y * y );
			}
			s += $" {f} Hz gain {Math.Sqrt( outSum / inSum ):0.000}";
		}
		UnityEngine.Object.Destroy( go );
		EngineHost.Step();
		return s;
	}

	static AudioClip Tone( float f )
	{
		const int rate = 44100;
		var data = new float[rate * 3 / 2];
		for( int i = 0; i < data.Length; i++ ) data[i] = (float)( 0.5 * Math.Sin( 2 * Math.PI * f * i / rate ) );
		var clip = AudioClip.Create( "tone " + f + " Hz", data.Length, 1, rate, false );
		clip.SetData( data, 0 );
		return clip;
	}
}
