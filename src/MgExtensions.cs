/*
 * Small framework extensions. They cover dictionary reads with fallbacks and defaults filled in
 * for enum keys, plus enum and string conversion. They also map SystemLanguage names to
 * MageAppUILang through one static table, parse a fixed timestamp format as UTC and cut strings
 * for analytics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Extensions of the framework: dictionaries, enums, languages, dates and analytics strings.
public static class MgExtensions
{
	public static V SafeGet<K, V>(this Dictionary<K, V> dict, K key, V defValue)
	{
		V value;
		// A null dictionary or a missing key both give defValue.
		return dict != null && dict.TryGetValue(key, out value) ? value : defValue;
	}

	public static void SafeSet<K, V>(this Dictionary<K, V> dict, K key, V value)
	{
		// Adds or overwrites, so unlike Add a key that is already present is not an error.
		dict[key] = value;
	}

	public static V SafeGetByDefKey<K, V>(this Dictionary<K, V> dict, K key, K defKey)
	{
		V value;
		if (dict == null) return default(V);
		if (dict.TryGetValue(key, out value)) return value;
		// Looks up key first, then defKey, then falls back to default(V). For example, with {en:
		// "Hi"}, key fr and defKey en, the result is "Hi".
		return dict.TryGetValue(defKey, out value) ? value : default(V);
	}

	public static Dictionary<K, V> DefValueForEnumKey<K, V>(this Dictionary<K, V> dict, V defValue, bool showErrorOnUndefined)
	{
		// Existing entries are kept and only missing enum members get defValue. The same
		// dictionary is changed in place and returned.
		foreach (K key in Enum.GetValues(typeof(K))) {
			if (!dict.ContainsKey(key)) dict.Add(key, defValue);
		}
		if (showErrorOnUndefined) {
			// Catches keys cast from numbers that no enum member has, such as (K)99. These are
			// logged but left in place.
			foreach (var key in dict.Keys) {
				if (!Enum.IsDefined(typeof(K), key)) Debug.LogError(("DefValueForEnumKey: undefined key " + key).AddTime());
			}
		}
		return dict;
	}

	public static string ConvertToString(this Enum value)
	{
		return value.ToString();
	}

	public static T ConverToEnum<T>(this string value)
	{
		// Enum.Parse matches names case-sensitively and throws on an unknown name.
		return (T)Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// Keys are SystemLanguage names. All three Chinese entries map to zh.
	/// </summary>
	static readonly Dictionary<string, MageAppUILang> _langs = new Dictionary<string, MageAppUILang> {
		{"English", MageAppUILang.en}, {"Russian", MageAppUILang.ru}, {"German", MageAppUILang.de},
		{"French", MageAppUILang.fr}, {"Spanish", MageAppUILang.es}, {"Italian", MageAppUILang.it},
		{"Portuguese", MageAppUILang.pt}, {"Dutch", MageAppUILang.nl}, {"Polish", MageAppUILang.pl},
		{"Turkish", MageAppUILang.tr}, {"Ukrainian", MageAppUILang.uk}, {"Czech", MageAppUILang.cs},
		{"Swedish", MageAppUILang.sv}, {"Japanese", MageAppUILang.ja}, {"Korean", MageAppUILang.ko},
		{"Chinese", MageAppUILang.zh}, {"ChineseSimplified", MageAppUILang.zh}, {"ChineseTraditional", MageAppUILang.zh},
		{"Arabic", MageAppUILang.ar},
	};

	public static MageAppUILang ToMageAppUILang(this SystemLanguage lang)
	{
		// Any language missing from the table gives unknown.
		return _langs.SafeGet(lang.ToString(), MageAppUILang.unknown);
	}

	public static DateTime ToUtcDateTime(this string value)
	{
		DateTime result;
		// The text must match this pattern exactly, including milliseconds, and is read as UTC.
		// Any other input, including null, gives DateTime.MinValue marked as UTC.
		if (!DateTime.TryParseExact(value, "yyyy.MM.dd HH:mm:ss.fff", CultureInfo.InvariantCulture,
			DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result)) {
			result = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
		}
		return result;
	}

	// Unity Analytics takes string values of up to 100 characters.
	public static string ToUnityAnalytics(this string value)
	{
		if (string.IsNullOrEmpty(value)) return string.Empty;
		// For example, a 150-character value keeps its first 100 characters.
		return value.Length > 100 ? value.Substring(0, 100) : value;
	}
}
