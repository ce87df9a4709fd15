/*
 * Loads the named scene through Application.LoadLevel.
 */
using UnityEngine;

public class T_LoadScene : MonoBehaviour {
	public void Load(string Scene_name){
		Application.LoadLevel(Scene_name);
	}
}
