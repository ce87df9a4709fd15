/*
 * Logs and then quits the application, either on a tap or when Quit is called.
 */
using UnityEngine;


public class Exit : MonoBehaviour
{


	void OnMouseDownMT ()
	{
		Debug.Log ("Quit");
		Application.Quit();
	}


	public void Quit ()
	{
		Debug.Log ("Quit");
		Application.Quit();
	}
}
