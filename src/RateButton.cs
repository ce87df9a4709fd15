/*
 * A rate button that opens the store link, optionally behind a parental gate, and plays a particle
 * burst from time to time. Opening the link disables rate views for good through
 * RateUIViewModeLoader. Messenger events from the gate pause the particles while the gate is shown
 * and restart the timer after it closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using FullInspector;

public class RateButton : ReviewButton
{
	[InspectorCategory("Action")]
	[InspectorOrder(1.1)]
	[InspectorTooltip("Позволяет скрипту периодически включать эффект из частиц.")]
	public bool controlParticles;

	[InspectorCategory("Action")]
	[InspectorOrder(1.2)]
	public ParticleSystem particlesComp;

	private bool _noEffect;
	private float _effectDelay;
	private float _timer;

	[InspectorCategory("Action")]
	[InspectorOrder(1.3)]
	public float startDelay = 2.5f;

	[InspectorCategory("Action")]
	[InspectorOrder(1.4)]
	public float minDelay = 4;

	[InspectorCategory("Action")]
	[InspectorOrder(1.5)]
	public float maxDelay = 7;

	private void OpenLink(string link)
	{
		RateUIViewModeLoader.DisableUIViews();

		Application.OpenURL(link);
	}

	protected override void DoTouch()
	{
		string link=GetUri();
		// An empty link means no action at all, not even the gate.
		if(String.IsNullOrEmpty(link))return;
		if (widgetSettings.parentalGate)
		{
			AppState.instance.parentalGateSvc.CreateUIView(delegate(MonoBehaviour gateView)
			{
				OpenLink(link);
			}, delegate(MonoBehaviour gateView)
			{
				// A rejection at the gate is only reported to analytics, and rate views stay
				// enabled.
				Analytics.CustomEvent("RateSystem", new Dictionary<string, System.Object>() { 
					{ "RateButRejectPG", RateUIViewModeLoader.mode.ToString()}	});
			});
		}
		else
		{
			OpenLink(link);
		}
	}

	private void OnPgShowUIView(bool result)
	{
		if (result) _noEffect = true;
	}

	private void OnPgSuccessOrReject()
	{
		_noEffect = false;
		_timer = 0;
	}

	protected override void DoAwake()
	{
		// Without particles the effect stays off and no listeners are registered.
		if (!controlParticles || particlesComp == null)
		{
			_noEffect = true;
			return;
		}

		_effectDelay = startDelay;
		_timer = 0;
		_noEffect = false;

		Messenger.AddListener<bool>("mg_pgShowUIView", OnPgShowUIView);
		Messenger.AddListener("mg_pgSuccess", OnPgSuccessOrReject);
		Messenger.AddListener("mg_pgReject", OnPgSuccessOrReject);
	}

	void Update()
	{
		if (_noEffect) return;

		if (_timer >= _effectDelay)
		{
			particlesComp.Play(true);
			// The first burst comes at startDelay (2.5 s by default). With the default values,
			// each later burst comes a random 4 to 7 s after the one before.
			_effectDelay = UnityEngine.Random.Range(minDelay, maxDelay);
			_timer = 0;
		}
		_timer += Time.deltaTime;
	}

	protected override void DoDestroy()
	{
		// Each removal is guarded by the key check, so destruction does not fail when no entry for
		// that event exists.
		if (Messenger.eventTable.ContainsKey("mg_pgShowUIView"))
			Messenger.RemoveListener<bool>("mg_pgShowUIView", OnPgShowUIView);

		if (Messenger.eventTable.ContainsKey("mg_pgSuccess"))
			Messenger.RemoveListener("mg_pgSuccess", OnPgSuccessOrReject);

		if (Messenger.eventTable.ContainsKey("mg_pgReject"))
			Messenger.RemoveListener("mg_pgReject", OnPgSuccessOrReject);
	}
}
