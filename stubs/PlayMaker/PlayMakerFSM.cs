// Stand-in for PlayMaker (HutongGames.PlayMaker): PlayMakerFSM, the component that runs its Fsm each frame.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
	static readonly List<PlayMakerFSM> all = new List<PlayMakerFSM>();
	[SerializeField] Fsm fsm = new Fsm();
	[System.NonSerialized] bool started;

	public Fsm Fsm { get { return fsm; } }
	public FsmVariables FsmVariables { get { return fsm.Variables; } }
	public string ActiveStateName { get { return fsm.ActiveStateName; } }

	public static void BroadcastEvent(string fsmEventName) {
		all.RemoveAll(f => f == null);
		foreach (PlayMakerFSM f in all.ToArray())
			if (f != null && f.enabled && f.gameObject.activeInHierarchy) f.SendEvent(fsmEventName);
	}

	public void SendEvent(string eventName) {
		fsm.Event(eventName);
	}

	public void SetFsmTemplate(FsmTemplate template) {
		fsm = (Fsm)Fsm.Copy(template.fsm, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		fsm.FsmComponent = this;
		if (started) fsm.Start();
	}

	void Awake() {
		all.Add(this);
		fsm.FsmComponent = this;
	}

	void Start() {
		started = true;
		fsm.FsmComponent = this;
		fsm.Start();
	}

	void Update() {
		fsm.Update();
	}

	void LateUpdate() {
		fsm.LateUpdate();
	}

	void OnDestroy() {
		all.Remove(this);
	}
}
