/*
 * Stand-in of the MoPub ads plugin: no ad is fetched; the banner's creation, showing and hiding
 * and the interstitial calls are printed.
 */
using System;
using UnityEngine;

public enum MoPubAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public class MoPubAndroid
{
	public static bool bannerShown { get; private set; }

	public static void createBanner( string adUnitId, MoPubAdPlacement position )
	{
		bannerShown = true;
		Host.Print( "[ad] banner " + adUnitId + " created at " + position );
	}

	public static void hideBanner( bool shouldHide )
	{
		bannerShown = !shouldHide;
		Host.Print( "[ad] banner " + ( shouldHide ? "hidden" : "shown" ) );
	}

	public static void requestInterstitalAd( string adUnitId )
	{
		Host.Print( "[ad] interstitial " + adUnitId + " requested" );
	}

	public static void showInterstitalAd()
	{
		Host.Print( "[ad] interstitial shown" );
	}
}

public class MoPubAndroidManager
{
	public static event Action onAdLoadedEvent;

	/// <summary>What the native side calls when an ad has loaded.</summary>
	public static void onAdLoaded( string json )
	{
		if( onAdLoadedEvent != null )
			onAdLoadedEvent();
	}
}
