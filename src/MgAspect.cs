using UnityEngine;

/// <summary>
/// Shows the aspect ratio on screen, in play mode or in the editor. It also sets the target frame rate to 60 when it
/// starts.
/// </summary>
[ExecuteInEditMode]
public class MgAspect : MonoBehaviour 
{
	public bool isShowAspectInGame;
	public bool isShowAspectInEditor;
	public float updateInterval = 1.0f;
	public bool isInverted;
	public int fontSize = 32;
	float _timeleft;
	GUIStyle _labelStyle;
	
	
	void Start ()
	{
		Application.targetFrameRate = 60;
		
		_timeleft = updateInterval;
		
		_labelStyle = new GUIStyle();
		_labelStyle.fontSize = fontSize;
		_labelStyle.normal.textColor = Color.red;
	}
	
	
	void OnGUI ()
	{
		if(Application.isPlaying)
		{
			if(isShowAspectInGame)
				show();
		}
		else if(isShowAspectInEditor)
			show();
	}


	void show ()
	{
		if(isInverted)
			GUILayout.Label("  " + ((float)Screen.height / Screen.width) + " ", _labelStyle);
		else
			GUILayout.Label("  " + Camera.main.aspect + " ", _labelStyle);
	}
}
