// Stand-in for the Messenger event bus: string-keyed listeners; a broadcast reaches only listeners of its own signature.
using System;
using System.Collections.Generic;

public static class Messenger {
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }

	/// <summary>
	/// A broadcast whose signature differs from its listeners' is skipped silently here, while the
	/// library's Messenger throws.
	/// </summary>
	public static void Broadcast(string eventType) {
		if (eventTable.TryGetValue(eventType, out Delegate d) && d is Callback callback) callback();
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		if (eventTable.TryGetValue(eventType, out Delegate d) && d is Callback<T> callback) callback(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) {
		if (eventTable.TryGetValue(eventType, out Delegate d) && d is Callback<T, U> callback) callback(arg1, arg2);
	}

	static void Add(string eventType, Delegate handler) {
		eventTable.TryGetValue(eventType, out Delegate d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	/// <summary>
	/// An unknown event or a different signature is ignored here, while the library throws.
	/// </summary>
	static void Remove(string eventType, Delegate handler) {
		if (!eventTable.TryGetValue(eventType, out Delegate d) || d.GetType() != handler.GetType()) return;
		d = Delegate.Remove(d, handler);
		if (d == null) eventTable.Remove(eventType);
		else eventTable[eventType] = d;
	}
}
