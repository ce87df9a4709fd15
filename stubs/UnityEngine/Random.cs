// Stand-in for the Unity engine (UnityEngine): Random (Range int exclusive / float inclusive, value).
namespace UnityEngine {
	public static class Random {
		static System.Random s_Rng = new System.Random();
		public static float value { get { return s_Rng.Next(0, 16777217) / 16777216f; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return min < max ? s_Rng.Next(min, max) : min == max ? min : s_Rng.Next(max + 1, min + 1); }
		internal static void ResetState() { s_Rng = new System.Random(); }
	}
}
