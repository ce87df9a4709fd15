/*
 * Gives each subclass T a single instance that survives scene loads. The instance getter finds an
 * existing T or creates an object for it. Awake keeps the first instance and removes later
 * duplicates. OnDestroy clears the slot, so the next access builds a new instance.
 */
using UnityEngine;

// One instance per type that lives across scenes; created on first use as "_autoGlobal_<Type>".
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T>
{
	static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null) {
					var go = new GameObject(AppConfig.prefixAutoGlobalSingleton + typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	public static void Run()
	{
		// Reading instance is enough to create the singleton.
		var self = instance;
	}

	protected void Awake()
	{
		if (_instance == null) {
			_instance = (T)this;
		} else if (_instance != this) {
			// Only the duplicate component is destroyed, not its GameObject, and DoAwake never
			// runs for it.
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
		DoAwake();
	}

	protected void OnDestroy()
	{
		if (_instance == this) {
			DoDestroy();
			_instance = null;
		}
	}

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoDestroy()
	{
	}
}
