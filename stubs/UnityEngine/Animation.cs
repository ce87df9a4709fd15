// Stand-in for the Unity engine (UnityEngine): legacy Animation, AnimationState and AnimationClip (time bookkeeping, no curves applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object {
		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }
		// The clip lasts until the last key of its curves (no values are applied).
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) {
			if (curve != null && curve.length > 0) length = Mathf.Max(length, curve[curve.length - 1].time);
		}
	}

	[Serializable]
	public class AnimationState {
		[SerializeField] AnimationClip m_Clip;
		[SerializeField] string m_Name;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		AnimationState() { }
		internal AnimationState(AnimationClip clip, string name, WrapMode mode) { m_Clip = clip; m_Name = name; wrapMode = mode; }

		public AnimationClip clip { get { return m_Clip; } }
		public string name { get => m_Name; set => m_Name = value; }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal void Stop() { enabled = false; time = 0f; }

		internal void Advance(float dt) {
			time += dt * speed;
			var mode = wrapMode != WrapMode.Default ? wrapMode : m_Clip != null ? m_Clip.wrapMode : WrapMode.Once;
			if ((mode == WrapMode.Once || mode == WrapMode.Default) && (speed >= 0f ? time >= length : time <= 0f)) Stop();
		}
	}

	public class Animation : Behaviour, IEnumerable {
		[SerializeField] AnimationClip m_Animation;
		[SerializeField] bool m_PlayAutomatically = true;
		[SerializeField] WrapMode m_WrapMode;
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		bool autoDone;

		public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
		public bool playAutomatically { get => m_PlayAutomatically; set => m_PlayAutomatically = value; }

		public WrapMode wrapMode {
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (var s in m_States) s.wrapMode = value; }
		}

		// playAutomatically: the default clip starts the first time the enabled component is looked at or advanced.
		void Auto() {
			if (autoDone || !enabled || !gameObject.activeInHierarchy) return;
			autoDone = true;
			if (m_PlayAutomatically && m_Animation != null) Play();
		}

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName) {
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName, m_WrapMode != WrapMode.Default ? m_WrapMode : clip.wrapMode));
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }

		public bool isPlaying { get { Auto(); return m_States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { Auto(); var s = this[name]; return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) {
			autoDone = true;
			if (m_Animation == null) return false;
			var s = m_States.Find(x => x.clip == m_Animation) ?? this[m_Animation.name];
			if (s == null) { AddClip(m_Animation, m_Animation.name); s = this[m_Animation.name]; }
			return Play(s.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// The PlayMode argument is ignored: every other state is stopped, where Unity with
		/// StopSameLayer stops only the states on the same layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode) {
			autoDone = true;
			var state = this[animation];
			if (state == null) return false;
			foreach (var s in m_States) if (s != state) s.Stop();
			state.enabled = true;
			state.weight = 1f;
			return true;
		}


		public void Stop() { autoDone = true; foreach (var s in m_States) s.Stop(); }
		/// <summary>
		/// Unity's Sample applies the current animation state to the object at once; this stub does
		/// nothing.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		internal override void EngineAdvance(float dt) {
			Auto();
			foreach (var s in m_States) if (s.enabled) s.Advance(dt);
		}
	}
}
