// Stands in for AdFailedToLoadEventArgs of the Google Mobile Ads plugin: the reason an ad did not load.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}
}
