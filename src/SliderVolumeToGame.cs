/*
 * Takes a slider value and forwards it both plain and inverted. It then applies the invert flag,
 * stores the result in Value and fires zero, notZero or one to match.
 */
using UnityEngine;
using UnityEngine.Events;

public class SliderVolumeToGame : MonoBehaviour {
	[Header("Events ( before apply invert flag)")]
	public floatEvent notInvertedFloat;
	public floatEvent inverted_float;

	[Header("Invert value for next events")]
	public bool invert = false;
	public float Value;

	[Header("Events ( after apply invert flag)")]
	public UnityEvent zero; 
	public UnityEvent notZero; 
	public UnityEvent one; 

	public void change(float v) {
		// Clamping comes first: an input of 1.3 is treated as 1, so inverted_float gets 0. With
		// invert on, zero fires rather than one.
		v = Mathf.Clamp01(v);
		if(inverted_float != null) inverted_float.Invoke(1f - v);
		if(notInvertedFloat != null) notInvertedFloat.Invoke(v);	// метод к которому присоедена 
		if(invert) v = 1f - v;
		Value = v;
		if(zero != null && v == 0f) zero.Invoke();					// метод когда значение 0
		if(notZero != null && v > 0f) notZero.Invoke();				// метод когда значение не 0
		if(one != null && v == 1f) one.Invoke();					// метод когда значение 1
	}
}

[System.Serializable]
public class floatEvent : UnityEvent<float> {}
