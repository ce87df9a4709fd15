/*
 * Downloads a package of named URLs on a new GameObject that survives scene loads. RunLoader
 * creates that object with a T component and starts Load. Load fetches each URL in order, with
 * retries and a timeout, and passes each result to DoAfterLoadingItem. It then calls
 * DoAfterLoadingPackage and destroys the object. Subclasses supply the two hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Base of the downloadable-content loaders: fetches a package of URLs with WWW, then removes itself.
public class DLCLoader : MonoBehaviour
{
	public enum LoadingState
	{
		None,
		Loading,
		Ready,
		Stop
	}

	public static void RunLoader<T>(Dictionary<string, string> urls, float delay, int attempts, float waitAttempt, float timeOut, float waitBeforeComplete) where T : DLCLoader
	{
		var go = new GameObject(AppConfig.prefixAutoObject + typeof(T).Name);
		DontDestroyOnLoad(go);
		var loader = go.AddComponent<T>();
		// The dictionary is copied, so a caller changing its own dictionary later cannot break the
		// foreach in Load.
		loader.StartCoroutine(loader.Load(new Dictionary<string, string>(urls), delay, attempts, waitAttempt, timeOut, waitBeforeComplete));
	}

	IEnumerator Load(Dictionary<string, string> urls, float delay, int attempts, float waitAttempt, float timeOut, float waitBeforeComplete)
	{
		if (delay > 0) yield return new WaitForSeconds(delay);
		foreach (var item in urls) {
			WWW www = null;
			// An attempts value of 0 or less still gives one try.
			for (var i = 0; i < Mathf.Max(attempts, 1); ++i) {
				if (i > 0) yield return new WaitForSeconds(waitAttempt);
				// The wait below counts unscaled time, so a time scale of 0 does not stall the
				// timeout.
				www = new WWW(item.Value);
				// timeOut 0 waits as long as the request takes.
				for (var t = 0f; !www.isDone && (timeOut <= 0 || t < timeOut); t += Time.unscaledDeltaTime) yield return null;
				if (www.isDone && string.IsNullOrEmpty(www.error)) break;
			}
			// After the last try a timed-out request gives null. A request that finished with an
			// error is still passed on. For example, with attempts 3 and every request timing out,
			// the hook gets null after three requests.
			DoAfterLoadingItem(item.Key, www.isDone ? www : null);
		}
		if (waitBeforeComplete > 0) yield return new WaitForSeconds(waitBeforeComplete);
		DoAfterLoadingPackage();
		Destroy(gameObject);
	}

	protected virtual void DoAfterLoadingItem(string key, WWW www)
	{
	}

	protected virtual void DoAfterLoadingPackage()
	{
	}
}
