/*
 * Turns press, release and exit messages into at most one Touch per press, keeping a static tally
 * of buttons held down. Subclasses hook in through DoAwake, DoDestroy, DoBreakTouch and DoTouch.
 */
using System;
using UnityEngine;

// Base of the UI buttons: a press (OnMouseDownMT) counts in countTouchInProcess, a release over the button (OnMouseUpAsButtonMT) calls Touch(); a disabled or destroyed button ends its touch.
public class ButtonWidget : MonoBehaviour {

	[Serializable]
	public class WidgetSettings {
		public bool canExecute = true;
		public bool parentalGate;
	}

	public WidgetSettings widgetSettings = new WidgetSettings();
	public bool usingPlayMaker;

	public static int countTouchInProcess { get; private set; }

	bool _touchInProcess;

	public static void ResetTouchInProcess() {
		countTouchInProcess = 0;
	}

	void Awake() {
		DoAwake();
	}

	void OnDisable() {
		EndTouch();
	}

	void OnDestroy() {
		EndTouch();
		DoDestroy();
	}

	protected virtual void DoAwake() {
	}

	protected virtual void DoDestroy() {
	}

	void OnMouseDownMT() {
		// Repeated down messages count once per button.
		if (!_touchInProcess) {
			_touchInProcess = true;
			countTouchInProcess++;
		}
	}

	void OnMouseUpAsButtonMT() {
		if (_touchInProcess) {
			// The touch ends before Touch runs, so DoTouch already sees the tally without this
			// button.
			EndTouch();
			Touch();
		}
	}

	void OnMouseUpMT() {
		EndTouch();
	}

	void OnMouseExitMT() {
		EndTouch();
	}

	void EndTouch() {
		if (_touchInProcess) {
			_touchInProcess = false;
			// Keeps the tally from going negative after ResetTouchInProcess zeroed it while
			// touches were open.
			if (countTouchInProcess > 0) {
				countTouchInProcess--;
			}
		}
	}

	public void Touch() {
		if (DoBreakTouch()) {
			return;
		}
		MgAudioHelper.Click();
		DoTouch();
	}

	protected virtual bool DoBreakTouch() {
		// A vetoed touch skips both the click sound and DoTouch.
		return !widgetSettings.canExecute || AppState.instance.lockWidgets;
	}

	protected virtual void DoTouch() {
	}
}
