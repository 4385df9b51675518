/*
 * Keeps one persistent ad object across scenes and drives two top banners: a MoPub banner switched
 * by the static ShowBanner and HideBanner, and an AdMob smart banner switched by the instance
 * methods ShowThinBanner and HideThinBanner. Awake creates both banners hidden unless the AdFree
 * preference or GameConstants.isAdFree is set. Later scene loads and MoPub load events hide the
 * MoPub banner again on the first two scenes. The static methods reach the object through
 * _instance, so an AdManager must have run Awake before they are called.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    public static AdManager _instance = null;
    private BannerView bannerView;
    public bool isShowingBanner;
    public static bool hasBanner=false;

	void Awake()
	{
		// A second copy that arrives with a new scene is destroyed before it can create more
		// banners, so the first instance's banners stay the only ones.
		if (!_instance)
		{

			DontDestroyOnLoad(gameObject);
			_instance = this;
		}
		else
		{
			DestroyImmediate(this.gameObject);
			return;
		}

        // The stored flag can only switch ad-free on; a 0 here never resets an isAdFree that is
        // already true.
        if (PlayerPrefs.GetInt("AdFree") == 1)
            GameConstants.isAdFree = true;

        if (!GameConstants.isAdFree)
        {
            #region MOPUB
            MoPubAndroid.createBanner (GameConstants.ADMOB_BANNER, MoPubAdPlacement.TopCenter);
            MoPubAndroid.hideBanner (true);

            //Subscribe to Ad events
            MoPubAndroidManager.onAdLoadedEvent += OnAdLoaded;
            hasBanner=true;
            #endregion
            #region AdMob
            bannerView = new BannerView(GameConstants.ADMOB_THIN_BANNER.ToString(), AdSize.SmartBanner, AdPosition.Top);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);

            bannerView.Hide();
            #endregion
        }
    }

    public static void ShowBanner()
    {
        EDebug.Log("Loading AdMob Banner");
        _instance.isShowingBanner = true;
        if (!GameConstants.isAdFree)
        {
            #region MoPub
            MoPubAndroid.hideBanner (false);
            #endregion
        }
    }

    public static void HideBanner()
    {
        EDebug.Log("Hiding AdMob Banner");
        _instance.isShowingBanner = false;
        if (!GameConstants.isAdFree)
        {
        #region MOPUB
            MoPubAndroid.hideBanner(true);
        #endregion
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == 0 || level == 1)
        {
            if(!GameConstants.isAdFree)
            {
                HideBanner();
            }
        }
    }

    public void ShowThinBanner()
    {
        if (!GameConstants.isAdFree)
        {
            bannerView.Show();
        }
    }

    public void HideThinBanner()
    {
        if (!GameConstants.isAdFree)
        {
            bannerView.Hide();
        }
    }

    void OnAdLoaded()
    {
        if (Application.loadedLevelName == "Intro" || Application.loadedLevelName == "Preloader")
        {
            if(!GameConstants.isAdFree)
            {
                HideBanner();
            }
        }
    }
}
