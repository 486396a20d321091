// Stand-in for Unity's audio classes: AudioSource, AudioClip, AudioListener. No sound is made; AudioSource keeps what
// the code sets, and Play makes it playing until Stop (or, for a clip of known length that does not loop, until the
// clip has run in game time).
using System;

namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public class AudioClip : Object
	{
		float[] m_Data;

		public AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public bool preloadAudioData { get { return true; } }
		public bool loadInBackground { get { return false; } }
		public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;
		public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
		public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var c = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
			c.name = name;
			return c;
		}
		/// <summary>
		/// Both _3D and stream are ignored here; in Unity, stream set to true makes a streamed clip
		/// that reads its data through a callback.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}
		public bool GetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) { Array.Clear(data, 0, data.Length); return true; }
			for (int i = 0; i < data.Length; i++) { int j = offsetSamples * channels + i; data[i] = j < m_Data.Length ? m_Data[j] : 0f; }
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) m_Data = new float[samples * channels];
			for (int i = 0; i < data.Length; i++) { int j = offsetSamples * channels + i; if (j < m_Data.Length) m_Data[j] = data[i]; }
			return true;
		}
	}

	public class AudioBehaviour : Behaviour { }

	public class AudioSource : AudioBehaviour
	{
		bool m_Playing, m_Paused;
		float m_Start, m_PausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float reverbZoneMix { get; set; } = 1f;
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

		float Elapsed { get { return ((m_Paused ? m_PausedAt : Time.time) - m_Start) * Math.Abs(pitch); } }

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused) return false;
				if (!loop && clip != null && clip.length > 0f && Elapsed >= clip.length) m_Playing = false;
				return m_Playing;
			}
		}
		public float time
		{
			get
			{
				if (!m_Playing) return 0f;
				float e = Elapsed, len = clip != null ? clip.length : 0f;
				return len > 0f ? (loop ? e % len : Math.Min(e, len)) : e;
			}
			set { m_Start = (m_Paused ? m_PausedAt : Time.time) - (pitch != 0f ? value / Math.Abs(pitch) : 0f); }
		}
		public int timeSamples
		{
			get { return clip != null ? (int)(time * clip.frequency) : 0; }
			set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
		}

		public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.time; }
		/// <summary>
		/// The delay argument is ignored and the source starts at once; in Unity this overload
		/// waits that many samples, counted at 44.1 kHz, before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_Start += delay; }
		/// <summary>
		/// The scheduled time is ignored and playback starts at once; Unity starts the clip at the
		/// given AudioSettings.dspTime.
		/// </summary>
		public void PlayScheduled(double time) { Play(); }
		public void SetScheduledStartTime(double time) { }
		public void SetScheduledEndTime(double time) { }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Time.time - m_PausedAt; } }
		/// A one-shot sound mixes over the source and does not change what it plays.
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		/// <summary>
		/// Output and spectrum buffers are only zeroed; Unity fills them with the source's current
		/// output samples or their spectrum.
		/// </summary>
		public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioListener : AudioBehaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
