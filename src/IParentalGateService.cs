using System;
using UnityEngine;

// Parental gate: shows a question to an adult; success or reject is called with the gate's view.
public interface IParentalGateService {
	void CreateUIView(Action<MonoBehaviour> success, Action<MonoBehaviour> reject = null);
}
