// Stand-in for the Unity engine (UnityEngine): QualitySettings (the default level list, current level, vSyncCount).
namespace UnityEngine {
	public static class QualitySettings {
		static int s_Level = 2;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int vSyncCount { get; set; }
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored; only the clamped index is recorded.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = System.Math.Max(0, System.Math.Min(index, names.Length - 1)); }
		public static void IncreaseLevel() { SetQualityLevel(s_Level + 1); }
		public static void DecreaseLevel() { SetQualityLevel(s_Level - 1); }
		internal static void ResetState() { s_Level = 2; vSyncCount = 0; }
	}
}
