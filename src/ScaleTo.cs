/*
 * Runs the same timed interpolation as MoveTo, but on localScale. After Init and any delay, it
 * scales target linearly from from to to over time seconds, then snaps to to and destroys this
 * component.
 */
using UnityEngine;

public class ScaleTo : MonoBehaviour
{
	public GameObject target;
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float time;
	public bool ex;
	public float currTime;
	public float delay;
	public Vector3 diff = Vector3.zero;
	
	
	
	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time)
	{
		time = _time;
		from = _from;
		to = _to;
		target = _target;
		diff.x = to.x - _from.x;
		diff.y = to.y - _from.y;
		diff.z = to.z - _from.z;
		ex = true;
	}


	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay)
	{
		time = _time;
		from = _from;
		to = _to;
		target = _target;
		diff.x = to.x - _from.x;
		diff.y = to.y - _from.y;
		diff.z = to.z - _from.z;
		delay = _delay;
		ex = true;
	}

	
	void Update ()
	{
		if(ex)
		{
			if(delay > 0)
			{
				delay -= Time.deltaTime;
				return;
			}
			
			currTime += Time.deltaTime;
			
			// Example: from (1,1,1) to (2,2,2) over 0.5 s gives a scale of (1.5,1.5,1.5) at 0.25
			// s. With time 0 the scale jumps straight to to.
			if(currTime < time)
			{
				if(target != null)
				target.transform.localScale = from + diff * (currTime / time);
			}
			else if(target != null)
			{
				target.transform.localScale = to;
				ex = false;
				DestroyObject(this);
			}
		}
	}
}
