// A stand-in for the engine: audio clips and sources with a real clock and sample data; no sound is played.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float[] m_Data;
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public int samples { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

		public static AudioClip Create( string name, int lengthSamples, int channels, int frequency, bool stream )
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
		}
		public bool SetData( float[] data, int offsetSamples ) { Array.Copy( data, 0, m_Data, offsetSamples * channels, Math.Min( data.Length, m_Data.Length - offsetSamples * channels ) ); return true; }
		public bool GetData( float[] data, int offsetSamples ) { Array.Copy( m_Data, offsetSamples * channels, data, 0, Math.Min( data.Length, m_Data.Length - offsetSamples * channels ) ); return true; }
		internal float Sample( int frame, int channel ) { return samples == 0 ? 0 : m_Data[( frame % samples ) * channels + channel]; }
	}

	// The mixer's output: its rate, and its channels (0: each source keeps its clip's own), both set by the host.
	public static class AudioSettings
	{
		public static int outputSampleRate { get; private set; } = 44100;
		internal static int s_Channels;
		internal static void Set( int rate, int channels ) { outputSampleRate = rate; s_Channels = channels; }
	}

	// Each frame a playing source moves its clock on and hands that stretch, at the mixer's rate and channels, to OnAudioFilterRead on its object.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake;
		bool m_Playing, m_Paused;
		int m_TimeSamples;
		public float[] m_LastOutput = new float[0];

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public int timeSamples { get { return m_TimeSamples; } set { m_TimeSamples = value; } }
		public float time
		{
			get { return clip == null || clip.frequency == 0 ? 0 : (float)m_TimeSamples / clip.frequency; }
			set { if( clip != null ) m_TimeSamples = (int)( value * clip.frequency ); }
		}
		public void Play() { m_Playing = true; m_Paused = false; if( clip != null && m_TimeSamples >= clip.samples ) m_TimeSamples = 0; }
		public void Pause() { if( m_Playing ) m_Paused = true; }
		public void Stop() { m_Playing = false; m_Paused = false; m_TimeSamples = 0; }

		internal void Advance( float dt )
		{
			if( !isPlaying || clip == null || !gameObject.activeInHierarchy ) return;
			int rate = AudioSettings.outputSampleRate, count = (int)Math.Round( dt * rate );
			int ch = AudioSettings.s_Channels > 0 ? AudioSettings.s_Channels : clip.channels;
			var data = new float[count * ch];
			for( int i = 0; i < count; i++ )
			{
				int frame = m_TimeSamples + (int)( (long)i * clip.frequency / rate );
				if( frame >= clip.samples && !loop ) break;
				for( int c = 0; c < ch; c++ ) data[i * ch + c] = clip.Sample( frame, c % clip.channels );
			}
			m_TimeSamples += (int)Math.Round( dt * clip.frequency );
			if( m_TimeSamples >= clip.samples )
			{
				if( loop ) m_TimeSamples %= Math.Max( 1, clip.samples );
				else { m_Playing = false; m_TimeSamples = 0; }
			}
			// OnAudioFilterRead is called here on the main thread, once per step, with that step's
			// whole stretch, whereas Unity calls it on the audio thread in small buffers.
			foreach( var b in GetComponents<MonoBehaviour>() ) if( b.m_Live ) Messages.Send( b, "OnAudioFilterRead", data, ch );
			m_LastOutput = data;
		}
	}
}
