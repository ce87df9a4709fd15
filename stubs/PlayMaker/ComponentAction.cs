// Stand-in for PlayMaker (HutongGames.PlayMaker): ComponentAction<T>, an action that caches a component of its target.
using UnityEngine;

namespace HutongGames.PlayMaker {
	public abstract class ComponentAction<T> : FsmStateAction where T : Component {
		protected GameObject cachedGameObject;
		protected T cachedComponent;

		protected Animation animation { get { return cachedComponent as Animation; } }

		protected bool UpdateCache(GameObject go) {
			if (go == null) return false;
			if (cachedComponent == null || cachedGameObject != go) {
				cachedComponent = go.GetComponent<T>();
				cachedGameObject = go;
			}
			return cachedComponent != null;
		}
	}
}
