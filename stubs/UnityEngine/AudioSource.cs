// Stand-in for the Unity engine (UnityEngine): AudioSource (playback position kept, no sound; each play recorded in Engine.playedSounds).
using System.Collections.Generic;

namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour {
		[SerializeField] AudioClip m_audioClip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] AudioRolloffMode m_RolloffMode;
		[SerializeField] float m_MaxDistance = 500f;
		bool playing, paused, started;
		float delay;
		List<float> oneShots = new List<float>();

		public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
		public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
		public float pitch { get => m_Pitch; set => m_Pitch = value; }
		public bool loop { get => m_Loop; set => m_Loop = value; }
		public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
		public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }
		public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
		public float time { get; set; }
		public bool isPlaying { get { return !paused && (playing || oneShots.Count > 0); } }

		float Duration(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(m_Pitch), 0.0001f); }

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) {
			started = true;
			if (m_audioClip == null) return;
			if (playing) time = 0f;
			playing = true;
			paused = false;
			this.delay = delay;
			Engine.playedSounds.Add(m_audioClip.name);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (clip == null) return;
			oneShots.Add(Duration(clip));
			Engine.playedSounds.Add(clip.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		/// <summary>
		/// Unity creates a temporary GameObject with an AudioSource at the position to play the
		/// clip; this stub only records the clip name and ignores the position and volume.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Engine.playedSounds.Add(clip.name); }

		public void Stop() { started = true; playing = paused = false; time = 0f; delay = 0f; oneShots.Clear(); }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		// playOnAwake: a source with a clip starts the first time it is advanced, unless Play or Stop came first.
		internal override void EngineAdvance(float dt) {
			if (!started) { started = true; if (m_PlayOnAwake && m_audioClip != null) Play(); }
			if (paused) return;
			float step = dt * Mathf.Abs(m_Pitch);
			for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= dt) <= 0f) oneShots.RemoveAt(i);
			if (!playing) return;
			if (delay > 0f) { delay -= dt; return; }
			if (m_audioClip == null) { playing = false; return; }
			time += step;
			if (time >= m_audioClip.length) {
				if (m_Loop && m_audioClip.length > 0f) time %= m_audioClip.length;
				else { playing = false; time = 0f; }
			}
		}
	}
}
