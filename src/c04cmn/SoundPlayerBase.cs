using UnityEngine;

namespace c04cmn
{
	/// <summary>
	/// One named sound on this object's AudioSource; a leaf of the volume tree.
	/// </summary>
	public class SoundPlayerBase : SoundObject {

		/// <summary>
		/// ループ位置（サンプル数）
		/// </summary>
		[System.Serializable]
		public class LoopPoint
		{
			public int IntroSamples;	// イントロの長さ
			public int LoopSamples;		// ループ1周の長さ
		}

		[Header("ループ位置")]
		public LoopPoint Loop = new LoopPoint();

		/// <summary>
		/// 再生してからの時間（秒）
		/// </summary>
		[HideInInspector]
		public float playTimer;

		private AudioSource mAudio;
		private float mVolume = 1.0f;	// AudioSourceに設定されていた音量
		private bool mIsPause;

		public AudioSource Audio {
			get {
				if (mAudio == null)
				{
					mAudio = GetComponent<AudioSource>();
					mVolume = mAudio.volume;
				}
				return mAudio;
			}
		}

		/// <summary>
		/// 再生位置（サンプル）
		/// </summary>
		public int AudioPlaySample {
			get { return Audio.timeSamples; }
		}

		/// <summary>
		/// 再生 一時停止中ならその位置から再開
		/// </summary>
		public void Play()
		{
			int sample = mIsPause ? Audio.timeSamples : 0;
			if (!mIsPause)
			{
				playTimer = 0.0f;
			}
			Audio.Play();
			Audio.timeSamples = sample;
			mIsPause = false;
		}

		public void Pause()
		{
			if (Audio.isPlaying)
			{
				Audio.Pause();
				mIsPause = true;
			}
		}

		public bool IsPlaying()
		{
			return Audio.isPlaying;
		}

		public bool IsPause()
		{
			return mIsPause;
		}

		/// <summary>
		/// 停止（呼び出し元は0しか渡さない）
		/// </summary>
		public void StopByOrder(int order)
		{
			Audio.Stop();
			mIsPause = false;
			playTimer = 0.0f;
		}

		/// <summary>
		/// 再生時間を進め、ツリーの音量・ミュートをAudioSourceに反映
		/// </summary>
		protected virtual void Update()
		{
			if (Audio.isPlaying)
			{
				playTimer += Time.deltaTime;
			}
			float volume = MasterVolume;
			Audio.volume = mVolume * volume;
			Audio.mute = volume <= 0.0f;
		}
	}
}
