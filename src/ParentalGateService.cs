/*
 * Opens at most one parental gate at a time. If AppState already shows one, the call returns
 * without calling either callback. Otherwise it instantiates the prefab, hands both callbacks to
 * its view, adds the view-mode flag and notifies listeners.
 */
using System;
using UnityEngine;

// Shows the parental gate view (parentalGateUIView_P(Clone)), sets ParentalGateView and broadcasts mg_pgShowUIView.
public class ParentalGateService : IParentalGateService {

	public const string uriPrefab = "UI/Prefabs/parentalGateUIView_P";

	public void CreateUIView(Action<MonoBehaviour> success, Action<MonoBehaviour> reject = null) {
		var state = AppState.instance;
		if (state.isShowParentalGate) {
			return;
		}
		var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(uriPrefab));
		view.GetComponent<ParentalGateUIView>().Show(success, reject);
		// The flag is OR-ed in, so any other view-mode bits stay set.
		state.uiViewMode |= MageAppUIViewMode.ParentalGateView;
		if (Messenger.eventTable.ContainsKey("mg_pgShowUIView")) {
			Messenger.Broadcast<bool>("mg_pgShowUIView", true);
		}
	}
}
