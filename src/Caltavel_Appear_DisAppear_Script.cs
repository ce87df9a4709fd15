/*
 * Fades this object's material alpha linearly between amin and amax over time seconds, then sets
 * the end value and removes this component.
 */
using UnityEngine;

public class Caltavel_Appear_DisAppear_Script : MonoBehaviour {

	Color c;
	Material m;
	public bool appear = true;
	public float time = 1;
	public float t;
	public float amin;
	public float amax = 1;

	// Use this for initialization
	void Start () {
		Debug.Log("______");
		m  = GetComponent<Renderer>().material;
		c = m.color;
		if (appear)
			c.a = amin;
		else
			c.a = amax;
		
		m.color = c;
		
		t = time;
 	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log("______");
		t-=Time.deltaTime;
		// t counts down from time; e.g. time 2, t 0.5, amin 0, amax 1, appearing gives alpha 0.75.
		if (t>0&&t!=0)
			{
			 if (appear)
				c.a = amin+(amax-amin)*(1-t/time);
			 else
				c.a = amax-(amax-amin)*(1-t/time);
				
			 m.color = c;
				
			}
		else
			{
			 if (appear)
				c.a = amax;
			 else
				c.a = amin;
				
			 m.color = c;
			 Destroy(GetComponent<Caltavel_Appear_DisAppear_Script>());
			
			}
		
		
	}
}
