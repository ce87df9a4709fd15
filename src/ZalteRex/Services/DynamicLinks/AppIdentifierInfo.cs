/*
 * Holds one app's identifiers, read from JSON into private serialized fields. Non-empty
 * Android-specific values win over the generic ones. For example, an empty _androidPackageName
 * makes bundleId return _bundleId. appId is always the same value as bundleId.
 */
using System;
using UnityEngine;

namespace ZalteRex.Services.DynamicLinks
{
	/// <summary>
	/// Apps info.
	/// </summary>
	[Serializable]
	public class AppIdentifierInfo : MgBaseJSONData<AppIdentifierInfo>
	{
		[SerializeField]
		private string _tagName = null;

		[SerializeField]
		private string _shortBundleId = null;

		[SerializeField]
		private string _androidShortBundleId = null;

		[SerializeField]
		private string _iosShortBundleId = null;

		[SerializeField]
		private string _bundleId = null;

		[SerializeField]
		private string _androidPackageName = null;

		[SerializeField]
		private string _iosBundleId = null;

		[SerializeField]
		private string _appleId = null;

		public string shortBundleId {
			get {
				return string.IsNullOrEmpty(_androidShortBundleId) ? _shortBundleId : _androidShortBundleId;
			}
		}

		public string bundleId {
			get {
				return string.IsNullOrEmpty(_androidPackageName) ? _bundleId : _androidPackageName;
			}
		}

		public string appleId {
			get {
				return _appleId;
			}
		}

		public string appId {
			get {
				return bundleId;
			}
		}

		public string tagName {
			get {
				return _tagName;
			}
		}
	}
}
