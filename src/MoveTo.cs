/*
 * Moves target in a straight line from from to to over time seconds, after an optional delay. It
 * then snaps to to, deactivates target if disableAtEnd is set, and destroys this component.
 * Nothing moves until one of the Init overloads is called; they store the parameters, precompute
 * diff as to minus from, and set ex.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour
{
	public GameObject target;
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float time;
	public bool ex;
	public float currTime;
	public float delay;
	public Vector3 diff = Vector3.zero;
	public bool disableAtEnd;
	
	
	void _init (GameObject _target, Vector3 _from, Vector3 _to, float _time)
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
	
	
	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time)
	{
		_init (_target, _from, _to, _time);
	}
	
	
	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time, bool _disableAtEnd)
	{
		// Each overload sets only the extra fields it is given; delay and disableAtEnd otherwise
		// keep their earlier values.
		disableAtEnd = _disableAtEnd;
		_init (_target, _from, _to, _time);
	}	
	
	
	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay)
	{
		delay = _delay;
		_init (_target, _from, _to, _time);
	}


	public void Init (GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay, bool _disableAtEnd)
	{
		delay = _delay;
		disableAtEnd = _disableAtEnd;
		_init (_target, _from, _to, _time);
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
			
			// Example: from (0,0,0) to (10,0,0) over 2 s gives (2.5,0,0) after 0.5 s. With time 0,
			// the first frame after the delay jumps straight to to.
			if(currTime < time)
			{
				if(target != null)
				target.transform.position = from + diff * (currTime / time);
			}
			else if(target != null)
			{
				target.transform.position = to;
				ex = false;
				
				if(disableAtEnd)
					target.SetActive(false);

				DestroyObject(this);
			}
		}
	}
}
