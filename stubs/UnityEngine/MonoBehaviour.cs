// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCo(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = Engine.Invoke(this, m, value) as IEnumerator;
			return e == null ? null : StartCo(e, methodName);
		}

		Coroutine StartCo(IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine, method = method };
			Engine.coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}

		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + System.Math.Max(0f, time) }); }
	}
}
