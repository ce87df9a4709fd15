using UnityEngine;

/// <summary>
/// The banner is driven only through the "mg_cpStampAction" broadcast; the bool says whether to
/// show it.
/// </summary>
public class ShowCPAppBanner : MonoBehaviour {

	public bool show = false;
	private bool _lastShow = false;

	public void ShowBaner(bool _show) {
		Messenger.Broadcast<CPStampAction, bool>("mg_cpStampAction", CPStampAction.Show, _show);
		_lastShow = show;
	}
	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show() {
		Messenger.Broadcast<CPStampAction, bool>("mg_cpStampAction", CPStampAction.Show, true);
		_lastShow = true;
		_lastShow = show;
	}
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide() {
		Messenger.Broadcast<CPStampAction, bool>("mg_cpStampAction", CPStampAction.Show, false);
		_lastShow = false;
		_lastShow = show;
	}
	/// <summary>
	/// Hides the baner.
	/// </summary>
	public void HideBaner(){
		Messenger.Broadcast<CPStampAction, bool>("mg_cpStampAction", CPStampAction.Show, false);
		_lastShow = false;
		_lastShow = show;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		_lastShow = show;
	}

	/// <summary>
	/// Raises the fixed update event.
	/// </summary>
	void FixedUpdate () {
		// Polls the public show field, so changing it from the inspector or an animation
		// broadcasts the new state.
		if(_lastShow != show) {
			ShowBaner(show);
		}
	}
}
