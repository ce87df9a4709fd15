// Stand-in for the Unity engine (UnityEngine): Input (read side of the state the host sets through Engine), KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		internal static Vector3 s_MousePosition;
		internal static bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static int s_ResetFrame = -1;
		/// <summary>
		/// Every Get query here reads false for the rest of the frame in which ResetInputAxes ran,
		/// because it compares the stored frame with Time.frameCount. mousePosition is not
		/// affected.
		/// </summary>
		static bool Off { get { return s_ResetFrame == Time.frameCount; } }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return !Off && s_Mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return !Off && s_MouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return !Off && s_MouseUp[button]; }
		public static bool GetKeyUp(KeyCode key) { return !Off && s_KeysUp.Contains(key); }
		public static int touchCount { get { return Engine.touchCount; } }
		public static Vector3 acceleration { get { return Engine.acceleration; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static void ResetInputAxes() { s_ResetFrame = Time.frameCount; }

		internal static void EndFrame() {
			Array.Clear(s_MouseDown, 0, 3); Array.Clear(s_MouseUp, 0, 3);
			s_KeysDown.Clear(); s_KeysUp.Clear();
		}

		internal static void ResetState() {
			s_MousePosition = Vector3.zero;
			Array.Clear(s_Mouse, 0, 3); EndFrame(); s_Keys.Clear();
			s_ResetFrame = -1; multiTouchEnabled = true;
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
