using System;

// Service locator: the class registered for service T is created once, on first use.
public static class MgSvcFactory<T> where T : class
{
	static Func<T> _create;
	static T _instance;

	public static void RegisterClass<TImpl>() where TImpl : T, new()
	{
		_create = () => new TImpl();
		_instance = null;
	}

	public static T instance {
		get {
			if (_instance == null && _create != null) {
				_instance = _create();
			}
			return _instance;
		}
	}
}
