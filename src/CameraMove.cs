using UnityEngine;

/// <summary>
/// Moves Go by device tilt, within ±max of its start position, at most Move_s units per frame.
/// </summary>
public class CameraMove : MonoBehaviour
{
	public GameObject Go;
	public Vector3 startPOS;
	public Vector3 newPOS;
	public float x;
	public float y;
	[Range(0f, 100f)]
	public float max = 100f;
	[Range(0f, 1)]
	public float max_a = 0.5f;
	public float Move_s = 1;
	
	void Start ()
	{
		startPOS = Go.transform.position;
	}
	
	void Update ()
	{
		Vector3 iacc = Input.acceleration;
		
		// Tilt is clamped to ±max_a and normalised to -1..1. With max_a 0.5, a tilt of 0.25 gives
		// 0.5, which maps to +50 when max is 100.
		x = Mathf.Clamp(iacc.x, -max_a, max_a) / max_a;
		y = Mathf.Clamp(iacc.y, -max_a, max_a) / max_a;
		
		newPOS.x = Mathf.Lerp(-max, max, (x + 1) / 2);
		newPOS.y = Mathf.Lerp(-max, max, (y + 1) / 2);		
		newPOS.z = 0;
		
		Go.transform.position = Vector3.MoveTowards(Go.transform.position, startPOS + newPOS, Move_s);
	}
}
