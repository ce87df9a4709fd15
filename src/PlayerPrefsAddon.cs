/*
 * Wraps PlayerPrefs. Bools are stored as 1 or 0, every setter saves immediately, and the getters
 * with a default return that default only when the key is missing.
 */
using UnityEngine;

public class PlayerPrefsAddon
{
	public static void SetBool(string name, bool booleanValue) 
	{
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetBool(string name) 
	{
		// Any stored value other than 1 reads as false, and so does a missing key, which reads as
		// 0.
		return (PlayerPrefs.GetInt(name) == 1 ? true : false);
	}
	
	public static bool GetBool(string name, bool defaultValue)
	{
		if (PlayerPrefs.HasKey(name)) 
			return GetBool(name);
		
		return defaultValue;
	}

	public static void SetInt(string name, int intValue)
	{
		PlayerPrefs.SetInt(name, intValue);
		PlayerPrefs.Save();
	}

	public static int GetInt(string name)
	{
		// A missing key returns 0.
		return PlayerPrefs.GetInt(name);
	}

	public static int GetInt(string name, int defaultValue)
	{
		if (PlayerPrefs.HasKey(name)) 
			return GetInt(name);
		
		return defaultValue;
	}	
}
