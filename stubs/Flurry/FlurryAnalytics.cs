// Stands in for the Flurry analytics SDK (namespace KHD): the session start and each event with its
// parameters are logged; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics
	{
		static FlurryAnalytics instance;

		public static FlurryAnalytics Instance {
			get {
				if (instance == null)
					instance = new FlurryAnalytics ();
				return instance;
			}
		}

		public void StartSession (string iosKey, string androidKey, bool sendCrashReports)
		{
			Debug.Log ("Flurry: session start");
		}

		public void LogEventWithParameters (string eventName, Dictionary<string, string> parameters)
		{
			List<string> pairs = new List<string> ();
			if (parameters != null)
				foreach (KeyValuePair<string, string> pair in parameters)
					pairs.Add (pair.Key + "=" + pair.Value);
			Debug.Log ("Flurry: event " + eventName + " {" + string.Join (", ", pairs) + "}");
		}
	}
}
