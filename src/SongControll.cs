/*
 * Plays a song and shows its lyrics line by line, fading each line in and out on a UI Text
 * according to the Times array, then invokes FinishEvent. Awake splits Text into lines. Begin
 * starts the clip and the letter animations, and Update drives the fades from current_time. Pause,
 * UnPause, Stop and Reset control playback from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SongControll : MonoBehaviour {
	[Header("T E X T ________________________________")]
	[TextArea(0,10)]
	public string Text;
	[Header("T I M E ________________________________")]
	public float[] Times;
	[Header("S O N G ________________________________")]
	public AudioClip AC;
	[Header("O T H E R ______________________________")]
	public bool isPause;
	public UnityEvent FinishEvent;
	public AudioSource AS;
	
	/// <summary>
	/// Holds the first assigned AudioSource, shared across all instances.
	/// </summary>
	public static AudioSource _AS_;

	[Header("Debug info:")]
	public bool canExecute;
	public float current_time;
	public bool show_in;
	public bool show_out;
	public float show_in_end_time;
	public float show_out_end_time;
	public int current_text;
	public Font textFont;
	public Material fontMaterial;
	public TextMesh Text_go_text_mesh;
	public Text Text_go_text;
	public float in_time = 0.5f;
	public float out_time = 0.5f;
	public string[] texts;
	Color fadeColor;
	int Length;
	Animation[] LettersAnimation;

	bool isDanse;

	void Awake () {
        if (_AS_ == null & AS != null)
            _AS_ = AS;
        Text_go_text = transform.GetChild(0).GetChild(0).GetComponent<Text>();

		texts = Text.Split(new string[]{"\n"},System.StringSplitOptions.None);
		for (int i = 0; i < texts.Length; i++)
		    texts[i] = texts[i].Replace("#","\n");
		HideAll();
        SetText(0, Color.black);

		if(LettersAnimation == null)
		  LettersAnimation = GetComponentsInChildren<Animation>();
	}

	void Begin(){
		HideAll();
        SetText(0,Color.black);
		// Only as many lines play as there are both times and texts; for example, five times and
		// three texts give three lines.
		Length = Times.Length;
		if(Length > texts.Length)
		   Length = texts.Length;
		
		canExecute = true;
		
		show_in = false;
		show_out = false;
		current_time = 0;
		current_text = 0;
		AS.Stop ();
		AS.clip = AC;
		AS.Play();
		isPause = false;
		isDanse = false;
		if(LettersAnimation!=null)
		   for (int i = 0; i < LettersAnimation.Length; i++)
		         LettersAnimation[i].Play();
	}

	public void Stop(){
		AS.Stop ();
		canExecute = false;
		isPause = false;
		if(LettersAnimation!=null)
		   for (int i = 0; i < LettersAnimation.Length; i++)
		         LettersAnimation[i].Play("IDLE");
	}

	public void Pause(){
		if(!canExecute)
			return;
		AS.Pause();
		isPause = true;
		if(LettersAnimation!=null)
		   for (int i = 0; i < LettersAnimation.Length; i++)
		         LettersAnimation[i].Stop();
	}
	public void UnPause(){
		if(!canExecute)
			return;
		if(!isPause)
		    return;
		AS.UnPause();
		isPause = false;
		if(LettersAnimation!=null)
		   for (int i = 0; i < LettersAnimation.Length; i++)
		         LettersAnimation[i].Play ();
	}
	public void Reset(){
		isPause = false;
		canExecute = false;
		HideAll();
		SetText(0,Color.black);
		foreach (var anim in LettersAnimation)
			foreach (AnimationState state in anim)
				state.normalizedTime = 0f;
	}

	void Update () {
		if(!canExecute)
			return;
		if(isPause)
			return;
		current_time += Time.deltaTime;
		if(show_in){
			// The fade-in starts at the previous line's end time. With in_time 0.5 and Times[0] at
			// 2, alpha is 0.5 at 2.25 s and full at 2.5 s.
			if(current_time >= Times[current_text-1] + in_time){
				show_in = false;
				fadeColor = Color.black;
               
            }
			else fadeColor.a = (current_time - Times[current_text-1])/in_time;
            Text_go_text.color = fadeColor;

        }
		// The last line never fades out; each earlier line starts fading out_time seconds before
		// its end time.
		if(!show_out && !show_in && current_text < Length-1 && current_time >= Times[current_text] - out_time)
		   show_out = true;
		if(show_out){
			// For a line ending at 5 s with out_time 0.5, the fade runs from 4.5 s to 5 s, and
			// alpha is 0.5 at 4.75 s.
			fadeColor.a = 1 - (current_time - (Times[current_text]-out_time))/out_time;
            Text_go_text.color = fadeColor;
        }
		// The 0.01 s margin switches lines just before the end time. After the last line, audio
		// and animations stop and FinishEvent fires once, because canExecute is cleared.
		if(current_time >= Times[current_text]-0.01f)
		    if(current_text + 1 >= Length){
		       show_out = false;
		       canExecute = false;
				AS.Stop();
				if(LettersAnimation!=null)
				   for (int i = 0; i < LettersAnimation.Length; i++)
				         LettersAnimation[i].Stop ();
                FinishEvent.Invoke();
		    }else{
		    	show_in = true;
		    	show_out = false;
		    	HideAll();
				// The next line starts transparent so that the fade-in can raise its alpha.
				SetText(current_text+1,Color.clear);
		    }

	}

	public void SetText(int _text_num, Color _color){
        Text_go_text.text = texts[_text_num];
        current_text = _text_num;
		Text_go_text.color = _color;
	}
	public void HideAll(){
        Text_go_text.color = Color.clear;
    }
}
