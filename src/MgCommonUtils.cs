/*
 * Matches the screen's long-to-short side ratio against six common ratios and caches the nearest
 * one until ResetAspect is called. It also builds store URIs by platform and store, and opens URIs
 * with Application.OpenURL.
 */
using UnityEngine;

// Common app helpers: screen aspect ratio, store page URIs and opening URIs.
public static class MgCommonUtils
{
	static readonly float[] _ratios = { 4f / 3f, 3f / 2f, 16f / 10f, 5f / 3f, 16f / 9f, 2f };
	const float tolerance = 0.02f;

	static int _nearestIndex = -1;
	static float _ratio;

	static void UpdateAspect()
	{
		// The result is computed once. Later resolution changes are ignored until ResetAspect
		// clears the cache.
		if (_nearestIndex >= 0) return;
		// Dividing the longer side by the shorter makes portrait and landscape match. For example,
		// 1920x1080 gives 1.778, which is nearest 16/9 at index 4.
		_ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		_nearestIndex = 0;
		for (var i = 1; i < _ratios.Length; ++i) {
			if (Mathf.Abs(_ratio - _ratios[i]) < Mathf.Abs(_ratio - _ratios[_nearestIndex])) _nearestIndex = i;
		}
	}

	public static MageAppAspectRatio GetAspectRatio()
	{
		UpdateAspect();
		// A ratio more than 0.02 from the nearest entry counts as other. For example, 2436x1125
		// gives 2.165, which is 0.165 from 2, so the result is AspectOthers.
		return Mathf.Abs(_ratio - _ratios[_nearestIndex]) <= tolerance ? (MageAppAspectRatio)_nearestIndex : MageAppAspectRatio.AspectOthers;
	}

	// Index of the nearest common ratio, in MageAppAspectRatio order.
	public static int GetAspectRatioToIndex()
	{
		UpdateAspect();
		return _nearestIndex;
	}

	public static void ResetAspect()
	{
		_nearestIndex = -1;
	}

	public static string GetAppStoreUri(string appId)
	{
		if (MgUnityHelper.platform == MageAppPlatform.ios) {
			return "itms-apps://itunes.apple.com/app/" + appId;
		}
		// The iOS check comes first, so the Amazon store setting matters only on other platforms;
		// every other case gets the market scheme.
		if (PrjSettings.instance.activePlatformSettings.appStore == MageAppStore.amazon) {
			return "amzn://apps/android?p=" + appId;
		}
		return "market://details?id=" + appId;
	}

	public static void OpenUriWithAudit(Object owner, string uri)
	{
		Application.OpenURL(uri);
	}
}
