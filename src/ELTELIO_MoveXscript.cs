/*
 * Moves go along x only, from its x at Begin to Position over Abs(Position - startX) / Speed
 * seconds, then snaps to Position, sends FinishEvent to EventTarget when both are set and removes
 * this component; Update does nothing until Begin has run.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class ELTELIO_MoveXscript : MonoBehaviour {

	public GameObject go;
	public PlayMakerFSM EventTarget;
	public float Speed;
	public float Position;
	public bool StopOnExit;
	public FsmEvent FinishEvent;

	Vector3 _position;
	Transform _transform;
	bool _move;
	float _AllTime;
	float _nowTime;
	Vector3 _newPosition;
	// Use this for initialization
	public void Begin () {
		_transform = go.transform;
		_position = _transform.position;

		// Example: x from 2 to 8 at Speed 3 gives 6 / 3 = 2 seconds.
		_AllTime = Mathf.Abs(Position - _position.x) / Speed;


		_move = true;

	}
	void Update()
	{
		if (!_move) return;

		_newPosition = _transform.position;

		_nowTime += Time.deltaTime;

		if (_nowTime >= _AllTime)
		{
			_newPosition.x = Position;
			_transform.position = _newPosition;

			if (FinishEvent != null && EventTarget != null)
				EventTarget.SendEvent(FinishEvent.Name);

			Done();

			return;
		}

		// Only x is interpolated; y and z are reread from the transform each frame.
		_newPosition.x = Mathf.Lerp(_position.x, Position, _nowTime / _AllTime);

		_transform.position = _newPosition;
	}

	public void Done()
	{
		DestroyObject(gameObject.GetComponent<ELTELIO_MoveXscript>());
	}
}
