/*
 * Starts InfoUIViewLoader from this component's Start.
 */
using UnityEngine;

public class InfoUIViewLoaderRun : MonoBehaviour
{
	void Start () 
	{
		InfoUIViewLoader.Run();
	}
}
