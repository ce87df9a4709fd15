// Stand-in for iTween: MoveTo along a straight or polyline path with easing, start/complete messages, and recorded path gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	// Host side: every path handed to DrawPathGizmos, for tests to read.
	public static readonly List<Vector3[]> drawnPaths = new List<Vector3[]>();

	Hashtable args;
	Vector3[] path;
	bool moveToPath, isLocal, ignoreTimeScale, running;
	float time, speed, delay, elapsed;
	EaseType easeType;

	/// <summary>
	/// Reads only the path, position, movetopath, islocal, ignoretimescale, time, speed, delay and
	/// easetype keys, plus the callback keys in Send; looptype, orienttopath and the other options
	/// are ignored, unlike iTween, which honours them.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		object p = args["path"];
		if (p is Transform[]) p = Array.ConvertAll((Transform[])p, t => t.position);
		tween.path = p != null ? (Vector3[])p : new[] { (Vector3)args["position"] };
		tween.moveToPath = args["path"] == null || !args.ContainsKey("movetopath") || (bool)args["movetopath"];
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.speed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : 0f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		object ease = args["easetype"];
		tween.easeType = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : ease != null ? (EaseType)ease : EaseType.easeOutExpo;
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>
	/// Stores a copy of the points and ignores color, drawing nothing, unlike iTween, which draws
	/// the path with Gizmos.
	/// </summary>
	public static void DrawPathGizmos(Vector3[] path, Color color) {
		drawnPaths.Add((Vector3[])path.Clone());
	}

	void Update() {
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running) {
			if (elapsed < delay) return;
			running = true;
			elapsed -= delay;
			if (moveToPath) {
				List<Vector3> points = new List<Vector3>(path);
				points.Insert(0, isLocal ? transform.localPosition : transform.position);
				path = points.ToArray();
			}
			if (speed > 0f) time = Length(path.Length - 1) / speed;
			Send("onstart");
		}
		float t = time > 0f ? elapsed / time : 1f;
		if (t >= 1f) {
			Place(path[path.Length - 1]);
			enabled = false;
			Destroy(this);
			Send("oncomplete");
			return;
		}
		// Moves along straight segments between the points, unlike iTween, which moves along a
		// curve through the path points.
		Place(PointAt(Ease(easeType, t) * Length(path.Length - 1)));
	}

	void Send(string callback) {
		string method = args[callback] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		object parameter = args[callback + "params"];
		if (parameter == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
	}

	void Place(Vector3 position) {
		if (isLocal) transform.localPosition = position;
		else transform.position = position;
	}

	float Length(int segments) {
		float length = 0f;
		for (int i = 0; i < segments; i++) length += (path[i + 1] - path[i]).magnitude;
		return length;
	}

	// The point at a distance along the polyline; eases that overshoot run on past either end.
	Vector3 PointAt(float distance) {
		if (path.Length == 1) return path[0];
		int i = 0;
		while (i < path.Length - 2 && distance > Length(i + 1)) i++;
		float segment = (path[i + 1] - path[i]).magnitude;
		float f = segment > 0f ? (distance - Length(i)) / segment : 1f;
		return path[i] + (path[i + 1] - path[i]) * f;
	}

	static float Ease(EaseType type, float t) {
		const float back = 1.70158f, pi = MathF.PI;
		switch (type) {
			case EaseType.easeInQuad: return In(t, 2);
			case EaseType.easeOutQuad: return Out(t, 2);
			case EaseType.easeInOutQuad: return InOut(t, 2);
			case EaseType.easeInCubic: return In(t, 3);
			case EaseType.easeOutCubic: return Out(t, 3);
			case EaseType.easeInOutCubic: return InOut(t, 3);
			case EaseType.easeInQuart: return In(t, 4);
			case EaseType.easeOutQuart: return Out(t, 4);
			case EaseType.easeInOutQuart: return InOut(t, 4);
			case EaseType.easeInQuint: return In(t, 5);
			case EaseType.easeOutQuint: return Out(t, 5);
			case EaseType.easeInOutQuint: return InOut(t, 5);
			case EaseType.easeInSine: return 1f - MathF.Cos(t * pi / 2f);
			case EaseType.easeOutSine: return MathF.Sin(t * pi / 2f);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(t * pi)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo: return t <= 0f ? 0f : t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
			case EaseType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
			case EaseType.spring: return 1f - MathF.Cos(t * 4.5f * pi) * (1f - t) * (1f - t);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack: return 1f - Ease(EaseType.easeInBack, 1f - t);
			case EaseType.easeInOutBack: return t < 0.5f ? Ease(EaseType.easeInBack, 2f * t) / 2f : 1f - Ease(EaseType.easeInBack, 2f - 2f * t) / 2f;
			case EaseType.easeInElastic: return 1f - Ease(EaseType.easeOutElastic, 1f - t);
			case EaseType.easeOutElastic: return t <= 0f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * 2f * pi / 3f) + 1f;
			case EaseType.easeInOutElastic: return t < 0.5f ? Ease(EaseType.easeInElastic, 2f * t) / 2f : (1f + Ease(EaseType.easeOutElastic, 2f * t - 1f)) / 2f;
			case EaseType.punch: return t + MathF.Sin(t * 6f * pi) * (1f - t);
			default: return t;
		}
	}

	static float In(float t, int power) { return MathF.Pow(t, power); }
	static float Out(float t, int power) { return 1f - MathF.Pow(1f - t, power); }
	static float InOut(float t, int power) { return t < 0.5f ? In(2f * t, power) / 2f : 1f - In(2f - 2f * t, power) / 2f; }

	static float Bounce(float t) {
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
