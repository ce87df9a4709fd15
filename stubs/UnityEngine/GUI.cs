// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI.Button answers the simulated click; nothing drawn), GUILayout, GUIStyle, GUIContent.
namespace UnityEngine {
	public class GUIContent { }

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public sealed class GUILayoutOption { }

	public static class GUI {
		// True when the left button went down this frame inside the rect (GUI space: y from the top).
		public static bool Button(Rect position, string text) { return Clicked(position); }

		static bool Clicked(Rect r) {
			var m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public static class GUILayout {
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Engine.guiLabels.Add(text); }
	}
}
