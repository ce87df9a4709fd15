using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// Local key-value preferences of the app, kept as JSON in Application.persistentDataPath.
public class MgLocalPrefs
{
	const string fileName = "mg_localprefs.json";

	static MgLocalPrefs _instance;

	readonly string _dir;
	readonly Dictionary<string, string> _values;
	bool _changed;

	public static MgLocalPrefs instance {
		get {
			// A new data folder (another device or a reset world) means another prefs file.
			if (_instance == null || _instance._dir != Application.persistentDataPath) {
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
			if (File.Exists(path)) _values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
		} catch (JsonException e) {
			Debug.LogWarning(("MgLocalPrefs: bad file " + e.Message).AddTime());
		}
		if (_values == null) _values = new Dictionary<string, string>();
	}

	public string this[string key] {
		get {
			string value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
		set {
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
		File.WriteAllText(Path.Combine(_dir, fileName), JsonConvert.SerializeObject(_values));
		_changed = false;
	}
}
