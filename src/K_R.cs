using UnityEngine;

// Key range of a curve: the curve applies for values from min to max.
public struct K_R
{
	public float min;
	public float max;
	public AnimationCurve curve;
}
