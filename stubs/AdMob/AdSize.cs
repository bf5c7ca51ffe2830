// Stands in for AdSize and AdPosition of the Google Mobile Ads plugin: where and how large a banner is.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();

		AdSize () { }
	}

	public enum AdPosition { Top, Bottom }
}
