/*
 * Loads, compares and saves the app identifier list, using one file name across three sources: a
 * file under persistentDataPath, a bundled Resources text asset, and the remote service.
 * CreateInstance tries the file, then the asset, and then returns an empty instance, so callers
 * never receive null. Paths are built once and cached; for example, assetName is "appsidstate-v1",
 * stored in the dynamiclinks folder with a .json extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace ZalteRex.Services.DynamicLinks
{
	/// <summary>
	/// Apps identifier state.
	/// </summary>
	public class AppsIdState : MgBaseJSONData<AppsIdState>
	{
		public const string formatVersion = "-v1";

		public const string nestedFolder = "dynamiclinks";

		static string _assetName = null;

		static string _defaultLocalUri = null;

		static string _defaultRemoteUri = null;
		
		public string schemaVersion = "20170128";
		
		/// <summary>
		/// Versions are compared only for string equality, not order, so any remote value that
		/// differs replaces the local one, even a lower one.
		/// </summary>
		public string dataVersion = "-1";
		
		public List<AppIdentifierInfo> identifiers = new List<AppIdentifierInfo>();

		public static string assetName {
			get {
				if (_assetName == null) {
					_assetName = typeof(AppsIdState).Name.ToLower() + formatVersion;
				}
				
				return _assetName;
			}
		}

		public static string defaultLocalUri {
			get {
				if (_defaultLocalUri == null) {
					_defaultLocalUri = Application.persistentDataPath + "/" + nestedFolder + "/" + assetName + ".json";
				}
				
				return _defaultLocalUri;
			}
		}

		public static string defaultRemoteUri {
			get {
				if (_defaultRemoteUri == null) {
					_defaultRemoteUri = AppConfig.dlcPrefixServiceUri + "/" + nestedFolder + "/" + assetName + ".json";
				}
				
				return _defaultRemoteUri;
			}
		}

		public static AppsIdState CreateDefaultInstance()
		{
			return CreateInstance(defaultLocalUri);
		}
		
		public static AppsIdState CreateInstance(string uri)
		{
			AppsIdState state = null;
			if (!string.IsNullOrEmpty(uri) && File.Exists(uri)) {
				state = CreateFromFile(uri);
			}
			
			if (state == null) {
				// Resources paths take no file extension, so the bare asset name is used.
				var tasset = Resources.Load<TextAsset>(nestedFolder + "/" + assetName);
				if (tasset != null) {
					state = CreateFromString(Encoding.UTF8.GetString(tasset.bytes));
				}
			}
			
			if (state == null) {
				return new AppsIdState();
			}
			
			return state;
		}
		
		/// <summary>
		/// Determines whether this instance has the same data version as the specified state.
		/// </summary>
		/// <returns><c>true</c> if this instance is equal version the specified state; otherwise, <c>false</c>.</returns>
		/// <param name="otherState">Other state.</param>
		public bool isEqualVersion(AppsIdState otherState)
		{
			return dataVersion == otherState.dataVersion;
		}
		
		/// <summary>
		/// Save this instance to file.
		/// </summary>
		public bool SaveToFile()
		{
			// The folder is created first so that saving to defaultLocalUri has a directory to
			// write into.
			var stateDir = Application.persistentDataPath + "/" + nestedFolder;
			if (!Directory.Exists(stateDir)) {
				Directory.CreateDirectory(stateDir);
			}
			
			return SaveToFile(defaultLocalUri);
		}
	}
}
