/*
 * Sets the target frame rate to FPS in Awake and Start. Each frame, TM shows the quality level and
 * vSync count.
 */
using UnityEngine;

public class TargetFPS : MonoBehaviour {
	public TextMesh TM;
	public int FPS = 60;
	void Awake () {
		Application.targetFrameRate = FPS;
	}
	void Start () {
		Application.targetFrameRate = FPS;
	}
	
	void Update () {
		TM.text = "qual:";
		TM.text += QualitySettings.GetQualityLevel().ToString()+"\n";
		TM.text += "VS:"+QualitySettings.vSyncCount;
	}

}
