using System;
using UnityEngine;

// The parental gate view: Answer(value) with rightAnswer passes (success, mg_pgSuccess); a wrong answer or closing the view rejects (mg_pgReject); either way ParentalGateView is cleared.
public class ParentalGateUIView : MonoBehaviour {

	public string question;
	public int rightAnswer;

	Action<MonoBehaviour> _success;
	Action<MonoBehaviour> _reject;
	bool _done;

	public void Show(Action<MonoBehaviour> success, Action<MonoBehaviour> reject) {
		var a = UnityEngine.Random.Range(2, 10);
		var b = UnityEngine.Random.Range(2, 10);
		question = a + " + " + b + " = ?";
		rightAnswer = a + b;
		_success = success;
		_reject = reject;
	}

	public void Answer(int value) {
		if (_done) {
			return;
		}
		Destroy(gameObject);
		Finish(value == rightAnswer);
	}

	void OnDestroy() {
		if (!_done) {
			Finish(false);
		}
	}

	void Finish(bool success) {
		_done = true;
		AppState.instance.uiViewMode &= ~MageAppUIViewMode.ParentalGateView;
		var callback = success ? _success : _reject;
		if (callback != null) {
			callback(this);
		}
		var eventName = success ? "mg_pgSuccess" : "mg_pgReject";
		if (Messenger.eventTable.ContainsKey(eventName)) {
			Messenger.Broadcast(eventName);
		}
	}
}
