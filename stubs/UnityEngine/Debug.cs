// Stand-in for the Unity engine (UnityEngine): Debug (lines go to the console and to Engine.log).
using System;

namespace UnityEngine {
	public static class Debug {
		/// <summary>
		/// Always true in this stub, whereas Unity reports false in non-development player builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		internal static void Write(string kind, object message) {
			var line = kind + ": " + (message == null ? "Null" : message.ToString());
			lock (Engine.log) Engine.log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) {
			lock (Engine.log) Engine.log.Add("Error: " + exception.GetType().Name + ": " + exception.Message);
			Console.WriteLine("Error: " + exception);
		}
	}
}
