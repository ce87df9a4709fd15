/*
 * Sets the main camera's orthographic size from its aspect ratio. Awake keeps each curve that has
 * at least two keys and a real time span, and records its lowest and highest key time as a range.
 * Then, either at once or after _FrameDelay end-of-frame waits, the first kept curve whose range
 * holds the aspect is evaluated at the aspect. If no range matches, the size is left as it was.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidCameraChanger : MonoBehaviour
{
	public AnimationCurve[] _SetValueWithCuve;
	public Vector2 _Offset;
	public int _FrameDelay = 0;
	List<K_R> _RangePoints;
	
	
	void Awake ()
	{
		init();
	}
	
	
	void init ()
	{
		if(_SetValueWithCuve != null)
		{
			_RangePoints = new List<K_R>(5);

			foreach(AnimationCurve _AC in _SetValueWithCuve)
			{		
				if(_AC != null)
				{
					if(_AC.keys.Length >= 2)
					{
						Keyframe[] _KFs = _AC.keys;
						
						float minTime = 999999f;
						float maxTime = -999999f;
						
						foreach(Keyframe k in _KFs)
						{
							if(k.time <= minTime)
								minTime = k.time;
							
							if(k.time >= maxTime)
								maxTime = k.time;
						}
						
						// A curve whose keys all share one time is dropped, since its range would
						// be a single point.
						if(minTime < maxTime)
						{
							K_R _Range;
							_Range.min = minTime;
							_Range.max = maxTime;
							_Range.curve = _AC;
							
							_RangePoints.Add(_Range);
						}
					}
				}
			}
			
			if(_FrameDelay == 0)
				SetCameraSizeNow();
			else
				StartCoroutine(SetCameraSize());
		}
	}

	IEnumerator SetCameraSize ()
	{
		for(int f = 0; f < _FrameDelay; f++)
			yield return new WaitForEndOfFrame();

		float aspect = Camera.main.aspect;
		
		// Where ranges overlap, the first one in array order wins: aspect 1.5 with ranges
		// [1.3,1.6] and then [1.5,2] uses the first curve.
		for(int a = 0; a < _RangePoints.Count; a++)
		{
			if(aspect >= _RangePoints[a].min && aspect <= _RangePoints[a].max)
			{
				Camera.main.orthographicSize = _RangePoints[a].curve.Evaluate(aspect);
				break;
			}
		}
	}
	
	
	void SetCameraSizeNow ()
	{
		float aspect = Camera.main.aspect;
		
		for(int a = 0; a < _RangePoints.Count; a++)
		{
			if(aspect >= _RangePoints[a].min && aspect <= _RangePoints[a].max)
			{
				Camera.main.orthographicSize = _RangePoints[a].curve.Evaluate(aspect);
				break;
			}
		}
	}
}
