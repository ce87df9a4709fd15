using System.IO;
using UnityEngine;

// Unity helpers of the framework: the app platform and assets loaded from Resources.
public static class MgUnityHelper
{
	public static MageAppPlatform platform {
		get {
			return Application.platform == RuntimePlatform.IPhonePlayer ? MageAppPlatform.ios : MageAppPlatform.android;
		}
	}

	public static T CreateFromResources<T>(string subPath, string name, string ext) where T : Object
	{
		var asset = Resources.Load<T>(subPath + name);
		if (asset == null) {
			throw new FileNotFoundException("Resources/" + subPath + name + ext + " not found");
		}
		return asset;
	}
}
