// Stand-in for the Unity engine (UnityEngine): Coroutine and the yield instructions (WaitForSeconds, WaitForEndOfFrame).
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
