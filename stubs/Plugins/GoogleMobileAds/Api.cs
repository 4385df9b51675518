/*
 * Stand-in of the AdMob plugin's missing parts: the banner and interstitial views get their
 * clients from the game's GoogleMobileAdsClientFactory. No ad is fetched.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static AdSize SmartBanner = new AdSize { name = "smart banner" };
		internal string name;
		public override string ToString() { return name; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView : IAdListener
	{
		readonly IGoogleMobileAdsBannerClient client;

		public BannerView( string adUnitId, AdSize adSize, AdPosition position )
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient( this );
			client.CreateBannerView( adUnitId, adSize, position );
		}

		public void LoadAd( AdRequest request ) { client.LoadAd( request ); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
		public void Destroy() { client.DestroyBannerView(); }
	}

	public class InterstitialAd : IAdListener
	{
		readonly IGoogleMobileAdsInterstitialClient client;

		public InterstitialAd( string adUnitId )
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient( this );
			client.CreateInterstitialAd( adUnitId );
		}

		public void LoadAd( AdRequest request ) { client.LoadAd( request ); }
		public void Destroy() { client.DestroyInterstitial(); }
	}
}

namespace GoogleMobileAds.Common
{
	/// <summary>What an ad view hears from its client; no ad is ever fetched, so nothing is heard.</summary>
	public interface IAdListener { }
}
