using UnityEngine;

/// <summary>
/// Moves this object linearly from "from" to "to" over time_to seconds after delay. It then reports
/// to the owning ELTELIO_MoveTo action and removes itself.
/// </summary>
public class ELTELIO_MoveToScript : MonoBehaviour {
	GameObject go;
	Vector3 now = Vector3.zero;
	Vector3 from = Vector3.zero;
	Vector3 to = Vector3.zero;
	float time_now;
	float time_to;
	float progress;
	float delay;
	bool sendEvent = true;
	bool canSendMessage;
	bool ignoreZ;
	HutongGames.PlayMaker.Actions.ELTELIO_MoveTo ELTELIO_MT;
	bool canEx = false;

	bool noDestryReaction = false;

	/// <summary>
	/// Nothing moves until init is called.
	/// </summary>
	public void init(Vector3 _from, Vector3 _to, float _time_to, float _delay, bool _ignoreZ, HutongGames.PlayMaker.Actions.ELTELIO_MoveTo _ELTELIO_MT){
		go = this.gameObject;
		from = _from;
		to = _to;
		time_to = _time_to;
		delay = _delay;
		ignoreZ = _ignoreZ;
		ELTELIO_MT = _ELTELIO_MT;
		now = go.transform.position;
		canEx = true;
	}
	public void DonSendEvent(){
		sendEvent = false;
	}

	void Update () {
		if(!canEx) return;
		if(delay>0f){delay-= Time.deltaTime; return;}
		// time_now starts at 0, so the first moving frame places the object at "from".
		progress = time_now / time_to;
		if( progress >= 1f ) {
			// The flag set below stops OnDestroy from reporting an early destruction.
			go.transform.position = to;

			// служебные действия
			noDestryReaction = true;

			// посылаем сообщение/событие
			if(sendEvent && ELTELIO_MT != null){
				ELTELIO_MT.FinishMove();
			}else if( ELTELIO_MT!= null){
				ELTELIO_MT.NativeFinish();
			}

			DestroyObject(this);
		} else {  
			now.x = Mathf.Lerp(from.x,to.x,progress);
			now.y = Mathf.Lerp(from.y,to.y,progress);
			if(!ignoreZ)now.z = Mathf.Lerp(from.z,to.z,progress);
			time_now+= Time.deltaTime;
			go.transform.position = now;
		}
	}
	void OnDestroy(){
		// Removing the object or this component before the move ends calls DestroyBeforeFinish on
		// the action, unless the action's state has been left (DonSendEvent).
		if(noDestryReaction || !sendEvent){ return; }
		if(ELTELIO_MT != null){
			ELTELIO_MT.DestroyBeforeFinish();
		}
	}
}
