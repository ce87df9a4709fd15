// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (a JSON file under persistentDataPath, read at first use).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> s_Data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Data {
			get {
				if (s_Data != null) return s_Data;
				s_Data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
						s_Data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>() : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : p.Value.Value<string>();
				return s_Data;
			}
		}

		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); }
		/// <summary>
		/// Only this call writes the file. Unity also writes preferences when the application
		/// quits, but here unsaved changes are lost when the process ends.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }
		internal static void ResetState() { s_Data = null; }
	}
}
