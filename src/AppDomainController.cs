using System.Collections.Generic;
using UnityEngine;

// Tracks which apps of the AppSettings.appDomain links are installed; refreshed on resume when set.
public class AppDomainController : GlobalSingletonBehaviour<AppDomainController>
{
	readonly HashSet<string> _installed = new HashSet<string>();

	public HashSet<string> installedAppIds {
		get {
			return _installed;
		}
	}

	protected override void DoAwake()
	{
		Refresh();
	}

	void Refresh()
	{
		_installed.Clear();
		var domains = AppSettings.instance.appDomain;
		if (domains == null) return;
		foreach (var domain in domains.Values) {
			foreach (var link in domain.appLinks.Values) {
				if (link != null && !string.IsNullOrEmpty(link.appId) && SysUtilsProxy.AppIsInstalled(link.appId)) {
					_installed.Add(link.appId);
				}
			}
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused && AppSettings.instance.refreshAppLinksWhenOnPause) Refresh();
	}
}
