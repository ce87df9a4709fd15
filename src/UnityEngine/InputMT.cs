// Mouse input for the multitouch builds: its state, and each frame the OnMouse*MT messages to the object under the pointer.
namespace UnityEngine {

	/// <summary>
	/// The OnMouse*MT messages are sent only while an instance exists, and Instance creates one on
	/// an object that survives scene loads. The static mouse reads go straight to Input and need no
	/// instance.
	/// </summary>
	public class InputMT : MonoBehaviour {

		static InputMT _instance;

		GameObject _over;
		GameObject _down;

		public static InputMT Instance {
			get {
				if (_instance == null) {
					var go = new GameObject(typeof(InputMT).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<InputMT>();
				}
				return _instance;
			}
		}

		public static Vector3 mousePosition {
			get { return Input.mousePosition; }
		}

		/// <summary>
		/// True when any of the left, right or middle buttons is held.
		/// </summary>
		public static bool GetMouseButton() {
			return Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2);
		}

		public static bool GetMouseButton(int button) {
			return Input.GetMouseButton(button);
		}

		public static bool GetMouseButtonDown() {
			return Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
		}

		public static bool GetMouseButtonDown(int button) {
			return Input.GetMouseButtonDown(button);
		}

		/// <summary>
		/// A 3D raycast is tried first, so a 3D collider wins over a 2D one at the same point.
		/// Without a main camera nothing is hit.
		/// </summary>
		static GameObject HitObject(Vector3 screenPos) {
			var cam = Camera.main;
			if (cam == null) {
				return null;
			}
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit)) {
				return hit.collider.gameObject;
			}
			var hit2D = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(screenPos));
			return hit2D != null ? hit2D.gameObject : null;
		}

		static void Send(GameObject target, string message) {
			if (target != null) {
				target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}

		void Update() {
			var hit = HitObject(Input.mousePosition);
			// OnMouseExitMT goes to the previous object whenever the hit changes, including when
			// the pointer moves to empty space. No enter message is sent.
			if (_over != hit) {
				Send(_over, "OnMouseExitMT");
				_over = hit;
			}
			// Only the left button starts a press, and the object pressed is remembered until
			// release.
			if (Input.GetMouseButtonDown(0) && hit != null) {
				_down = hit;
				Send(hit, "OnMouseDownMT");
			}
			if (Input.GetMouseButtonUp(0) && _down != null) {
				// For example, pressing on A and releasing on B gives A OnMouseUpMT only.
				// Releasing back on A also gives it OnMouseUpAsButtonMT first.
				if (_down == hit) {
					Send(_down, "OnMouseUpAsButtonMT");
				}
				Send(_down, "OnMouseUpMT");
				_down = null;
			}
			// OnMouseOverMT is sent every frame to whatever is under the pointer, including the
			// frames of the press and the release.
			Send(hit, "OnMouseOverMT");
		}
	}
}
