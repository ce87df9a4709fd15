// Stand-in for the Unity engine (UnityEngine): Screen (size and dpi set by the host) and SleepTimeout.
namespace UnityEngine {
	public static class Screen {
		internal static int s_Width = 1280, s_Height = 720;
		internal static float s_Dpi = 320f;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return s_Dpi; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		internal static void ResetState() { sleepTimeout = SleepTimeout.SystemSetting; fullScreen = true; }
	}

	public sealed class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
