// Stand-in for the device services: not a TV, a fixed API level, the apps the host lists in Engine.installedApps installed.
using UnityEngine;

public static class SysUtilsProxy
{
	public static bool isTV {
		get {
			return false;
		}
	}

	public static int apiLevel {
		get {
			return 26;
		}
	}

	// Screen diagonal in inches.
	public static float screenSize {
		get {
			return Screen.dpi > 0 ? Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi : 0f;
		}
	}

	public static bool AppIsInstalled(string appId)
	{
		return Engine.installedApps.Contains(appId);
	}
}
