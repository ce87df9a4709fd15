// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager (loads at the start of the next frame; the host builds the objects) and Scene.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		internal int m_Index;
		internal string m_Name;
		public string name { get { return m_Name; } }
		public int buildIndex { get { return m_Index; } }
	}

	public static class SceneManager {
		internal static int s_Index;
		internal static string s_Name = "";
		public static Scene GetActiveScene() { return new Scene { m_Index = s_Index, m_Name = s_Name }; }
		public static void LoadScene(int sceneBuildIndex) { Engine.loadedScenes.Add(sceneBuildIndex.ToString()); Engine.RequestScene(sceneBuildIndex, null); }
		public static void LoadScene(string sceneName) { Engine.loadedScenes.Add(sceneName); Engine.RequestScene(-1, sceneName); }
		internal static void ResetState() { s_Index = 0; s_Name = ""; }
	}
}
