/*
 * Stand-in of the AdMob plugin's Android clients: what the game asks of an ad is printed; no ad is
 * fetched, so none is ever loaded.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
	internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		string id;
		public AndroidBannerClient( IAdListener listener ) { }
		public void CreateBannerView( string adUnitId, AdSize adSize, AdPosition position ) { id = adUnitId; Host.Print( "[ad] AdMob " + adSize + " " + id + " created at " + position ); }
		public void LoadAd( AdRequest request ) { Host.Print( "[ad] AdMob " + id + " load asked" ); }
		public void ShowBannerView() { Host.Print( "[ad] AdMob " + id + " shown" ); }
		public void HideBannerView() { Host.Print( "[ad] AdMob " + id + " hidden" ); }
		public void DestroyBannerView() { Host.Print( "[ad] AdMob " + id + " destroyed" ); }
	}

	internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		string id;
		public AndroidInterstitialClient( IAdListener listener ) { }
		public void CreateInterstitialAd( string adUnitId ) { id = adUnitId; Host.Print( "[ad] AdMob interstitial " + id + " created" ); }
		public void LoadAd( AdRequest request ) { Host.Print( "[ad] AdMob interstitial " + id + " load asked" ); }
		/// <summary>
		/// This is always false in this stub because nothing is fetched; with the real SDK it turns
		/// true once an ad has loaded.
		/// </summary>
		public bool IsLoaded() { return false; }
		public void ShowInterstitial() { Host.Print( "[ad] AdMob interstitial " + id + " not loaded" ); }
		public void DestroyInterstitial() { Host.Print( "[ad] AdMob interstitial " + id + " destroyed" ); }
	}
}
