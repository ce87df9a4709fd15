using System;
using System.IO;
using UnityEngine;

// Data object kept as JSON (JsonUtility rules) in a file or a string.
[Serializable]
public class MgBaseJSONData<T> where T : MgBaseJSONData<T>
{
	public static T CreateFromString(string json)
	{
		try {
			return JsonUtility.FromJson<T>(json);
		} catch (Exception) {
			return null;
		}
	}

	public static T CreateFromFile(string path)
	{
		try {
			return CreateFromString(File.ReadAllText(path));
		} catch (IOException) {
			return null;
		}
	}

	public bool SaveToFile(string path)
	{
		try {
			File.WriteAllText(path, JsonUtility.ToJson(this));
			return true;
		} catch (IOException) {
			return false;
		}
	}
}
