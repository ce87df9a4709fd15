// Stand-in for the Unity engine (UnityEngine): Application (plays the Android player; OpenURL and Quit recorded), RuntimePlatform, SystemLanguage.
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Application {
		/// <summary>
		/// Always Android here, whatever runs the code, where Unity reports the player that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		public static string persistentDataPath { get { return Engine.persistentDataPath; } }
		public static string loadedLevelName { get { return SceneManager.s_Name; } }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void OpenURL(string url) { Engine.openedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Engine.quitCount++; Debug.Log("Application.Quit"); }
		internal static void ResetState() { targetFrameRate = -1; systemLanguage = SystemLanguage.English; }
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, tvOS = 31
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
}
