/*
 * Loads the main scene after the logo Animation stops, first waiting a short while for
 * CPStateController.updateState to reach Ready or Stop. Update starts AsyncLoadLevel only once.
 * The static _isFirstRun makes later visits stop the animation in Awake and unload unused assets
 * before loading.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent (typeof (Animation))]
[DisallowMultipleComponent]
public class MageLogoController : MonoBehaviour
{
	private static bool _isFirstRun = true;

	private bool _isLoadingLevel;
	private Animation _thisAnim;
	private TextMesh _errorMessage;

	private IEnumerator AsyncLoadLevel()
	{
		if (_isLoadingLevel) yield break;	
		_isLoadingLevel = true;
		// Clearing the reference also keeps Update from starting the coroutine again.
		_thisAnim = null;

		if (_isFirstRun)
		{
			_isFirstRun = false;
		}
		else
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		yield return null;

		AppState appState = AppState.instance;

		yield return new WaitForSeconds(1f);

		// There are at most nine 0.5 s waits, so loading starts within about 5.5 s even if the
		// state never settles.
		for (float timeLeft = 4.5f; CPStateController.updateState != DLCLoader.LoadingState.Ready && CPStateController.updateState != DLCLoader.LoadingState.Stop && timeLeft > 0; timeLeft -= 0.5f)
			yield return new WaitForSeconds(0.5f);
		appState.LoadScene(AppSettings.instance.scene.mainIndex);
	}

	void Awake()
	{
		_thisAnim = null;
		_errorMessage = null;
		_isLoadingLevel = false;
		_thisAnim = GetComponent<Animation>();
		GameObject errMessObject = GameObject.Find("errorMessage");
		if (errMessObject != null)
			_errorMessage = errMessObject.GetComponent<TextMesh>();

		if(!_isFirstRun)
		if (_thisAnim != null)
		    _thisAnim.Stop();
	}

	void Update()
	{
		if (_isLoadingLevel) return;
		if (_thisAnim != null && !_thisAnim.isPlaying)
			StartCoroutine(AsyncLoadLevel());
	}
}
