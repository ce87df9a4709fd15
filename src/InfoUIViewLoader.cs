/*
 * Decides whether info UI views are shown. Run first restores the last saved flag from
 * PlayerPrefs. It then asks DLCLoader to fetch a JSON config for this platform and bundle. On a
 * successful download, the "show" field under the item key replaces the flag, which is then saved
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class InfoUIViewLoader : DLCLoader
{
	private const string _PLAYER_PREFS_INFO_VIEW = "InfoUIView";

	private const bool _DEFAULT_INFO_VIEW = false;

	private static bool _show;

	public static bool Show 
	{
		get
		{
			if(_show) return true;
			return false;
		}
	}

	public static void DisableUIViews()
	{
	}

	public static void SaveModeToPlayerPrefs()
	{
		PlayerPrefsAddon.SetBool(_PLAYER_PREFS_INFO_VIEW, _show);
	}
	
	private static void LoadPlayerPrefs()
	{
		_show = PlayerPrefsAddon.GetBool(_PLAYER_PREFS_INFO_VIEW, _DEFAULT_INFO_VIEW);
	}

	/// <summary>
	/// Any exception while decoding is caught by the outer handler and leaves _show unchanged.
	/// Warnings appear only in debug builds.
	/// </summary>
	private static void ParseFile(string key, byte[] jsonBytes)
	{
		try
		{
			JSONObject json = new JSONObject(Encoding.UTF8.GetString(jsonBytes));
			
			if (json != null)
			{
				if (json.type != JSONObject.Type.NULL)
				{
					JSONObject showField;
					AppSettings appSettings = AppSettings.instance;


					// If the "show" field is missing or not a bool, the default false is stored
					// and saved, overwriting any earlier true.
					var show = _DEFAULT_INFO_VIEW;

					showField = json[key]["show"];
					if(showField != null && showField.IsBool)
					{
						try
						{
							show = showField.b;
						}
						catch(Exception e)
						{
							if (Debug.isDebugBuild) Debug.LogWarning("Something went wrong here! " + e);
							show = _DEFAULT_INFO_VIEW;
						}
					}
					_show = show;

					InfoUIViewLoader.SaveModeToPlayerPrefs();
				}
				else
				{
					if (Debug.isDebugBuild) Debug.LogWarning("AppConfig:error: bad json. ". AddTime());
				}
			}
		}
		catch
		{
			if (Debug.isDebugBuild) Debug.LogWarning("AppConfig:Error decode".AddTime());
		}
	}

	internal static void Run()
	{
		LoadPlayerPrefs();
		
		var jsonUrls = new Dictionary<string, string>();
		AppSettings appSettings = AppSettings.instance;
		string bundleId = appSettings.appInfo.shortBundleId;

		string url = "http://content.example/App/" + Application.platform + "/" + bundleId + "/Info.json";
		// The dictionary key becomes the key argument of ParseFile, so the JSON is read at
		// json["AppConfig"]["show"].
		jsonUrls.Add("AppConfig", url);
		DLCLoader.RunLoader<InfoUIViewLoader>(jsonUrls, 0.2f, 5, 5f, 0f, 0f);
	}
	
	protected override void DoAfterLoadingItem(string key, WWW www)
	{
		// A failed download changes nothing, so the value loaded from PlayerPrefs stays in force.
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			ParseFile(key, www.bytes);
			Debug.Log("SHOW:" + _show);
		}
	}
	
	protected override void DoAfterLoadingPackage()
	{
	}
}
