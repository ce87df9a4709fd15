/*
 * Shows an on-screen button; clicking it deletes all saved PlayerPrefs data.
 */
using UnityEngine;

public class DeleteAllPlayerPrefsBtn : MonoBehaviour {

	void OnGUI()
	{
		if(GUI.Button(new Rect(Screen.width/6.0f, Screen.height/5.0f, Screen.width/6.0f, Screen.height/5.0f), "DELETE ALL PREFS"))
		{
			PlayerPrefs.DeleteAll();		
		}
	}
}
