using UnityEngine;

// One component per type: Instance finds the live one or creates it on a new object.
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
