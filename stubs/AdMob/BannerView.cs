// Stands in for BannerView of the Google Mobile Ads plugin: a requested banner loads on the next frame
// (OnAdLoaded fires); Show and Hide are logged. Nothing is paid or fetched.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		string adUnitId;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			AdRunner.Later (() => {
				Debug.Log ("AdMob: banner " + adUnitId + " loaded");
				if (OnAdLoaded != null)
					OnAdLoaded (this, EventArgs.Empty);
			});
		}

		public void Show ()
		{
			Debug.Log ("AdMob: banner " + adUnitId + " shown");
		}

		public void Hide ()
		{
			Debug.Log ("AdMob: banner " + adUnitId + " hidden");
		}
	}
}
