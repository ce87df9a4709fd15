// Stand-in for the Unity engine (UnityEngine): ParticleSystem (play state only, no particles).
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool playing, paused;

		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing && !paused; } }

		ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

		/// <summary>
		/// isPlaying stays true until Pause or Stop; Unity ends a non-looping system by itself.
		/// </summary>
		public void Play(bool withChildren) { foreach (var p in Targets(withChildren)) { p.playing = true; p.paused = false; } }
		public void Pause(bool withChildren) { foreach (var p in Targets(withChildren)) { p.playing = false; p.paused = true; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Targets(withChildren)) p.playing = p.paused = false; }
		public void Clear(bool withChildren) { }
	}
}
