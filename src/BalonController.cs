/*
 * Treats every child as a balloon. The "SpawnBalons" message activates them all. FixedUpdate then
 * polls until none is active and sends "BalonsEnd" to the FSM object's PlayMakerFSM if that object
 * is active, or through Messenger if it is not.
 */
using UnityEngine;

public class BalonController : MonoBehaviour
{
	GameObject[] balons;
	public GameObject FSM;
	public bool allOff = true;
	GameObject Arcanoid;
	
	void Awake ()
	{
		balons = new GameObject[transform.childCount];
		
		for(int i = 0; i < transform.childCount; i++)
			balons[i] = transform.GetChild(i).gameObject;
		
		Messenger.AddListener("SpawnBalons", SpawnBalons);
	}


	public void SpawnBalons ()
	{
			foreach(GameObject l_go in balons)
				l_go.SetActive(true);
			

		allOff = false;
	}


	public void HideBalons ()
	{
		gameObject.BroadcastMessage("BoomAllBalons");
	}


	void FixedUpdate ()
	{
		if(allOff)
			return;
		
		// Leaving allOff true after the last balloon goes makes the end event fire only once per
		// spawn.
		allOff = true;
		
		foreach(GameObject l_go in balons)
		{
			if(l_go.activeSelf)
				allOff = false;
		}
		
		if(allOff)
		{ 

				if(FSM.activeSelf)
					FSM.GetComponent<PlayMakerFSM>().SendEvent("BalonsEnd");
				else
					Messenger.Broadcast("BalonsEnd");
			
		}
	}
}
