// Part of the Google Mobile Ads stand-in (not a plugin type): a hidden object kept across scenes whose
// coroutines deliver the ads' events on later frames, as the plugin does.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	class AdRunner : MonoBehaviour
	{
		static AdRunner runner;

		/// <summary>Runs each step on its own frame, the first on the next frame.</summary>
		public static void Later (params Action[] steps)
		{
			if (runner == null) {
				GameObject go = new GameObject ("GoogleMobileAds");
				DontDestroyOnLoad (go);
				runner = go.AddComponent<AdRunner> ();
			}
			runner.StartCoroutine (Run (steps));
		}

		static IEnumerator Run (Action[] steps)
		{
			foreach (Action step in steps) {
				yield return null;
				step ();
			}
		}
	}
}
