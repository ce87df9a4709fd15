/*
 * On awake, publishes the locally available app-id state to the dynamic-links settings. Start then
 * downloads the remote state once and swaps it in only if its data version differs and it was
 * saved to disk. A frame later the controller destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ZalteRex.Services.DynamicLinks
{
	/// <summary>
	/// Apps identifier controller.
	/// </summary>
	public class AppsIdContoller : GlobalSingletonBehaviour<AppsIdContoller>
	{
		AppsIdState _state = null;
		AppSettings.DynamicLinksSettings _dls = null;

		protected override void DoAwake()
		{
			base.DoAwake();
			_state = AppsIdState.CreateDefaultInstance();
			_dls = AppSettings.instance.dynamicLinks;
			_dls.appsId = _state;
		}
		
		IEnumerator Start()
		{
			var www = new WWW(AppsIdState.defaultRemoteUri);
			yield return www;
			// A failed or unparsable download leaves the local state in use.
			if (www.isDone && string.IsNullOrEmpty(www.error)) {
                var remoteState = AppsIdState.CreateFromString(Encoding.UTF8.GetString(www.bytes));
				if (remoteState != null && !_state.isEqualVersion(remoteState)) {
					if (remoteState.SaveToFile()) {
						_state = remoteState;
						_dls.appsId = _state;
					}
				}
			}
			www.Dispose();
			
			yield return null;
			
			Destroy(gameObject);
		}
	}
}
