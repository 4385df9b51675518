#if UNITY_ANDROID || UNITY_IOS

using UnityEngine;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour
{
	public static Admob instance;

	BannerView bannerView;
	InterstitialAd interstitial;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad( gameObject );
	}


	public void requestBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_BANNER_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}

	public void destroyBanner()
	{
		if(bannerView != null)
			bannerView.Destroy();
	}


	public void requestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		this.interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		this.interstitial.LoadAd(request);
	}

	public void destroyInterstitial()
	{
		if( interstitial != null)
			interstitial.Destroy();
	}


}

#endif
