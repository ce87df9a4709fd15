/*
 * Copies alpha into the assigned Image's color, in edit mode too, but only on frames where alpha
 * has changed.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AlphaInImage : MonoBehaviour 
{
	[Range(0f, 1f)]
	public float alpha;
	public Image go;
	Color _color;
	float _lastAlpha = -1f;
	
	
	void LateUpdate () 
	{
		if(alpha != _lastAlpha)
		{
			_color = go.color;
			_color.a = alpha;
			go.color = _color;
			_lastAlpha = alpha;
		}
	}
}
