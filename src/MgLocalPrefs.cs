/*
 * Keeps string preferences in memory. They are loaded from a JSON file in the persistent data
 * folder the first time instance is read. Save writes the whole set back, but only when something
 * changed or force is true. The pairs go through a list of Entry records because JsonUtility does
 * not serialize dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Local key-value preferences of the app, kept as JSON in Application.persistentDataPath.
public class MgLocalPrefs
{
	const string fileName = "mg_localprefs.json";

	[Serializable]
	class Entry
	{
		public string key;
		public string value;
	}

	[Serializable]
	class PrefsFile
	{
		public List<Entry> entries = new List<Entry>();
	}

	static MgLocalPrefs _instance;

	readonly string _dir;
	readonly Dictionary<string, string> _values = new Dictionary<string, string>();
	bool _changed;

	public static MgLocalPrefs instance {
		get {
			if (_instance == null) {
				_instance = new MgLocalPrefs(Application.persistentDataPath);
			}
			return _instance;
		}
	}

	MgLocalPrefs(string dir)
	{
		_dir = dir;
		var path = Path.Combine(dir, fileName);
		try {
			// No file means the prefs start empty.
			var file = File.Exists(path) ? JsonUtility.FromJson<PrefsFile>(File.ReadAllText(path)) : null;
			// If the file repeats a key, the last entry wins.
			if (file != null) foreach (var e in file.entries) _values[e.key] = e.value;
		} catch (ArgumentException e) {
			Debug.LogWarning(("MgLocalPrefs: bad file " + e.Message).AddTime());
		}
	}

	public string this[string key] {
		get {
			string value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
		set {
			// Only a real change marks the prefs dirty, so Save(false) skips the write when
			// nothing changed. Setting a missing key to null does nothing, because the getter
			// already returns null for it.
			if (this[key] != value) {
				_values[key] = value;
				_changed = true;
			}
		}
	}

	public bool HasKey(string key)
	{
		return _values.ContainsKey(key);
	}

	public bool GetInt(string key, ref int value)
	{
		int result;
		// A missing or non-integer value leaves value untouched and returns false. Parsing uses
		// the invariant culture, to match SetInt.
		if (!int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return false;
		value = result;
		return true;
	}

	public void SetInt(string key, int value)
	{
		this[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public void Save(bool force)
	{
		if (!_changed && !force) return;
		Directory.CreateDirectory(_dir);
		var file = new PrefsFile();
		foreach (var pair in _values) file.entries.Add(new Entry { key = pair.Key, value = pair.Value });
		File.WriteAllText(Path.Combine(_dir, fileName), JsonUtility.ToJson(file));
		// The flag is cleared only after the write succeeds, so a failed write is retried by the
		// next Save(false).
		_changed = false;
	}
}
