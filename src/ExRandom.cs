/*
 * Draws integers without repeats. Init fills min..max inclusive, and each Get removes and returns
 * a random remaining value. Get returns -666 before Init or once the values run out; Init(1,3)
 * allows three draws.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExRandom : MonoBehaviour
{
	public static ExRandom _this;
	List<int> items;

	
	void Awake ()
	{
		if(_this == null)
			_this = this;
	}
	
	
	public void Init (int min, int max)
	{
		items = new List<int>(max + 1 - min);
		
		for(int i = min; i <= max; i++)
			items.Add(i);
	}
	

	public int Get ()
	{
		if(items == null || items.Count == 0)
			return -666;
		
		int index = Random.Range(0, items.Count);
		int value = items[index];
		items.RemoveAt(index);
		
		return value;
	}
}
