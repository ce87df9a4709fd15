// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke, print).
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCo(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = Engine.Invoke(this, m, value) as IEnumerator;
			return e == null ? null : StartCo(e, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCo(routine, null); }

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

		public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.routine == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + System.Math.Max(0f, time), rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + System.Math.Max(0f, time), rate = repeatRate }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Exists(i => ReferenceEquals(i.owner, this)); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
