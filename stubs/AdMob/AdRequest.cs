// Stands in for AdRequest of the Google Mobile Ads plugin: the request an ad is loaded with.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest () { }

		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}
}
