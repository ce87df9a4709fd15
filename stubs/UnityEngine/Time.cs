// Stand-in for the Unity engine (UnityEngine): Time (advanced by Engine.Tick).
namespace UnityEngine {
	public static class Time {
		internal static float s_Time, s_DeltaTime, s_Unscaled, s_UnscaledDelta, s_LevelLoad;
		internal static int s_FrameCount;
		internal static bool s_InFixed;

		/// <summary>
		/// Inside a fixed step this still returns the frame time, unlike Unity, which returns
		/// fixedTime there.
		/// </summary>
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		public static float timeSinceLevelLoad { get { return s_LevelLoad; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float dt) {
			s_FrameCount++;
			s_UnscaledDelta = dt;
			s_Unscaled += dt;
			s_DeltaTime = dt * timeScale;
			s_Time += s_DeltaTime;
			s_LevelLoad += s_DeltaTime;
		}

		internal static void ResetState() {
			s_Time = s_DeltaTime = s_Unscaled = s_UnscaledDelta = s_LevelLoad = 0f;
			s_FrameCount = 0; s_InFixed = false;
			timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
