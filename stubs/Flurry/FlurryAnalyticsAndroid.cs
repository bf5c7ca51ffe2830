// Stands in for the Android part of the Flurry analytics SDK (namespace KHD): the session end is logged.
using UnityEngine;

namespace KHD
{
	public static class FlurryAnalyticsAndroid
	{
		public static void OnEndSession ()
		{
			Debug.Log ("Flurry: session end");
		}
	}
}
