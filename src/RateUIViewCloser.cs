/*
 * When the app resumes and rate views have been disabled, for example after RateButton opened the
 * store link, this plays a click and triggers the CloseUIView on this object to close the rate
 * view.
 */
using UnityEngine;
/**<summary>Close rate UI view on OnApplicationPause(false) if needed. Closer component
 * must be in same GameObject, as CloseUIView component</summary>*/
public class RateUIViewCloser : MonoBehaviour
{
	public bool log = false;
	void OnApplicationPause(bool pauseStatus)
	{
		// Logging happens only when the log flag is on and the build is a development build.
		if (log && Debug.isDebugBuild) Debug.Log("Call OnApplicationPause(pauseStatus = " + pauseStatus + ") at " + Time.time);
		if (log && Debug.isDebugBuild) Debug.Log("OnApplicationPause(): RateUIViewModeLoader.uiViewDisabled = " + RateUIViewModeLoader.uiViewDisabled + " at " + Time.time);
		if (RateUIViewModeLoader.uiViewDisabled)
		{
			if (!pauseStatus)
			{
				if (log && Debug.isDebugBuild) Debug.Log("OnApplicationPause(): Try to invoke touch  at " + Time.time);
				CloseUIView closeUIView = GetComponent<CloseUIView>();
				if (closeUIView != null)
				{
					if (log && Debug.isDebugBuild) Debug.Log("OnApplicationPause(): Invoke touch  at " + Time.time);
					MgAudioHelper.Click();
					closeUIView.Invoke("DoTouch", 0);
				}
			}
		}
	}
}
