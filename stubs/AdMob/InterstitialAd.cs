// Stands in for InterstitialAd of the Google Mobile Ads plugin: a requested ad loads on the next frame
// (OnAdLoaded fires); a shown loaded ad opens on the next frame and closes on the one after (OnAdOpening,
// OnAdClosed), and must be loaded again before it can be shown again. Nothing is paid or fetched.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void LoadAd (AdRequest request)
		{
			AdRunner.Later (() => {
				loaded = true;
				Debug.Log ("AdMob: interstitial " + adUnitId + " loaded");
				if (OnAdLoaded != null)
					OnAdLoaded (this, EventArgs.Empty);
			});
		}

		public void Show ()
		{
			if (!loaded) {
				Debug.Log ("AdMob: interstitial " + adUnitId + " is not loaded yet");
				return;
			}
			loaded = false;
			AdRunner.Later (() => {
				Debug.Log ("AdMob: interstitial " + adUnitId + " opened");
				if (OnAdOpening != null)
					OnAdOpening (this, EventArgs.Empty);
			}, () => {
				Debug.Log ("AdMob: interstitial " + adUnitId + " closed");
				if (OnAdClosed != null)
					OnAdClosed (this, EventArgs.Empty);
			});
		}
	}
}
