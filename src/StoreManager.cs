/*
 * Wraps the IAP plugin. Init fetches prices for four products into GameConstants, and MakePurchase
 * starts a purchase while keeping the product id and the caller's callback in static fields. When
 * the plugin reports success, ProcessPurchase grants the item, updates save data, ad state,
 * achievements and the level screen, and then calls the caller back with true. Only one purchase
 * can be tracked at a time, because a second MakePurchase overwrites both fields.
 */
using UnityEngine;

public class StoreManager
{
    static System.Action<bool> purchaseCallback;
    static string productID = "";

    public static void Init()
{
		string[] ids = { GameConstants.ALL_LEVELS, GameConstants.REMOVE_ADS, GameConstants.HINT_PACK_10, GameConstants.HINT_PACK_40 };
		// Both argument lists get the same ids; the callback matches each returned product to its
		// price field and ignores products with any other id.
		IAP.requestProductData(ids, ids, products => {
			foreach (IAPProduct p in products)
			{
				if (p.productId == GameConstants.ALL_LEVELS) GameConstants.costOfAllLevels = p.price;
				else if (p.productId == GameConstants.REMOVE_ADS) GameConstants.costOfNoAds = p.price;
				else if (p.productId == GameConstants.HINT_PACK_10) GameConstants.costOf10Hints = p.price;
				else if (p.productId == GameConstants.HINT_PACK_40) GameConstants.costOf40Hints = p.price;
			}
		});
	}

    public static void MakePurchase(string itemId, System.Action<bool> callback)
    {
        purchaseCallback = callback;
        productID = itemId;
        // The ad removal and the level pack are bought once and kept; hint packs are consumable,
        // so they can be bought again.
        if (itemId == GameConstants.REMOVE_ADS || itemId == GameConstants.ALL_LEVELS)
        {
            IAP.purchaseNonconsumableProduct(itemId, OnPurchaseDone);
        }
        else
        {
            IAP.purchaseConsumableProduct(itemId, OnPurchaseDone);
        }
    }
    

    static void OnPurchaseDone(bool done,string receipt)
    {
        Debug.Log("OnPurchaseDone");
        // Only a successful result goes on to ProcessPurchase, and purchaseCallback is reached
        // only from there.
        if (done)
        {
            ProcessPurchase(productID);
        }
    }

    static void CheckRestorePurchases()
    {

    }

    static void ProcessPurchase(string id)
    {
        if (AdManager.hasBanner)
        {
            MoPubAndroid.hideBanner(true);
            AdManager.HideBanner();
            AdManager._instance.HideThinBanner();
            PlayerPrefs.SetInt("AdFree", 1);
            PlayerPrefs.Save();

            GameConstants.isAdFree = true;

            AdManager.hasBanner = false;
        }
        if (id == GameConstants.HINT_PACK_10)
        {
            FlurryHelper.LogEvent("Buy 10 Hints");
            // Hints are added to SaveData.HintCount, so packs stack: buying 10 and then 40 gives
            // 50 more.
            SaveData.HintCount += 10;
            GameServicesHelper.UnlockAchievement(GameConstants.Trend_Picker);
        }
        else if (id == GameConstants.HINT_PACK_40)
        {
            FlurryHelper.LogEvent("Buy 40 Hints");
            SaveData.HintCount += 40;
            GameServicesHelper.UnlockAchievement(GameConstants.Inspiration_Seeker);
        }
        else if (id == GameConstants.ALL_LEVELS)
        {
            SaveData.AllLevelsPack = true;
            // The level screen is refreshed only when LevelSelectNew.level exists, but
            // SaveData.AllLevelsPack is set either way, so the star gates in StartLevel open on
            // their next check.
            if (LevelSelectNew.level != null)
            {
                LevelSelectNew.level.ShowNotEnoughStars(false);
                LevelSelectNew.level.OpenLevelSelect();
                Debug.Log("from store manager");
            }
            FlurryHelper.LogEvent("Buy Unlock All Levels");
        }
        else if (id == GameConstants.REMOVE_ADS)
        {
            FlurryHelper.LogEvent("Buy No Ads");
            AdManager.HideBanner();
            AdManager._instance.HideThinBanner();
            MoPubAndroid.hideBanner(true);
            PlayerPrefs.SetInt("AdFree", 1);
            PlayerPrefs.Save();
            if (LevelSelectNew.level != null)
            {
                LevelSelectNew.level.adFreeButton.gameObject.SetActive(false);
            }
            GameConstants.isAdFree = true;
            AdManager.HideBanner();
            AdManager._instance.HideThinBanner();
        }
        



        purchaseCallback(true);
    }
}
