// Stand-in for the Unity engine (UnityEngine.Analytics): Analytics.CustomEvent, recorded in Engine.analytics and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Unity's CustomEvent returns an AnalyticsResult; this stub returns nothing and only
		/// records and logs the event.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			Engine.analytics.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
			Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
		}
	}
}
