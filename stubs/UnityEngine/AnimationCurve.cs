// Stand-in for the Unity engine (UnityEngine): AnimationCurve (Hermite keys), Keyframe and WrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode {
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	[Serializable]
	public struct Keyframe {
		public float time;
		public float value;
		[SerializeField] float inSlope;
		[SerializeField] float outSlope;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			inSlope = inTangent;
			outSlope = outTangent;
		}

		public float inTangent { get { return inSlope; } set { inSlope = value; } }
		public float outTangent { get { return outSlope; } set { outSlope = value; } }
	}

	[Serializable]
	public class AnimationCurve {
		[SerializeField] Keyframe[] m_Curve;
		[SerializeField] WrapMode m_PreInfinity = WrapMode.ClampForever;
		[SerializeField] WrapMode m_PostInfinity = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		public Keyframe[] keys {
			get { return (Keyframe[])m_Curve.Clone(); }
			set {
				List<Keyframe> l = new List<Keyframe>(value ?? new Keyframe[0]);
				l.Sort((a, b) => a.time.CompareTo(b.time));
				m_Curve = l.ToArray();
			}
		}
		public int length { get { return m_Curve.Length; } }
		public Keyframe this[int index] { get { return m_Curve[index]; } }

		public float Evaluate(float time) {
			int n = m_Curve.Length;
			if (n == 0) return 0f;
			if (n == 1) return m_Curve[0].value;
			float start = m_Curve[0].time, end = m_Curve[n - 1].time, len = end - start;
			if (time < start) time = Wrap(time, start, len, m_PreInfinity);
			else if (time > end) time = Wrap(time, start, len, m_PostInfinity);
			if (time <= start) return m_Curve[0].value;
			if (time >= end) return m_Curve[n - 1].value;
			int i = 1;
			while (m_Curve[i].time < time) i++;
			Keyframe k0 = m_Curve[i - 1], k1 = m_Curve[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
				+ (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
		}

		static float Wrap(float time, float start, float len, WrapMode mode) {
			if (len <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, len);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, len);
			return time;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			// When timeStart equals timeEnd, this stub makes two keys at the same time with zero
			// slopes, where Unity's Linear returns a curve with the single start key.
			float s = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
	}
}
