/*
 * Runs a Google Play Games sign-in/sign-out button and keeps its sprite in step with the sign-in
 * state. On the first successful sign-in, it stores the player's id and name and sends them once
 * through emailData. It also shows owned purchases as toasts. After a store product query, it
 * applies the ad-free or all-levels unlocks found in IAP.androidPurchasedItems.
 */
using Prime31;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AuthenticateButton : MonoBehaviour
{
	private Image myImage;

	public Sprite signInSprite;

	public Sprite signOutSprite;

	public SendEmailData emailData;

	private string[] androidSkus;

	public static List<GooglePurchase> purchasedItems;

	private void OnEnable()
	{
		// The handler is subscribed here and removed in OnDisable, so only an active button reacts
		// to sign-in events.
		GPGManager.authenticationSucceededEvent += _authenticationSucceededEvent;
	}

	private void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= _authenticationSucceededEvent;
	}

	private void Start()
	{
		myImage = GetComponent<Image>();
		if (GameServicesHelper.isAuthenticated())
		{
			myImage.sprite = signOutSprite;
		}
		else
		{
			myImage.sprite = signInSprite;
		}
	}

	private void Update()
	{
	}

	private void _authenticationSucceededEvent(string userId)
	{
		myImage.sprite = signOutSprite;
		// The flag is set before sending and is saved under "email submitted". Later sign-ins skip
		// this block, so the data goes out only once.
		if (!GameConstants.isEmailSubmitted)
		{
			GameConstants.isEmailSubmitted = true;
			GameConstants.MyPlayerID = PlayGameServices.getLocalPlayerInfo().playerId;
			GameConstants.myName = PlayGameServices.getLocalPlayerInfo().name;
			PlayerPrefs.SetInt("email submitted", 1);
			PlayerPrefs.Save();
			// emailData must be assigned in the Inspector, otherwise this call throws.
			emailData.SendMyData();
		}
	}

	public void RestorePurchase()
	{
		StringBuilder stringBuilder = new StringBuilder("Purchases : ");
		if (IAP.androidPurchasedItems != null)
		foreach (GooglePurchase androidPurchasedItem in IAP.androidPurchasedItems)
		{
			stringBuilder.Append(androidPurchasedItem.productId);
		}
		EtceteraAndroid.showToast(stringBuilder.ToString(), false);
	}

	public void Authenticate()
	{
		if (GameServicesHelper.isAuthenticated())
		{
			GameServicesHelper.SignOut();
			FlurryHelper.LogEvent("Google Sign Out");
			myImage.sprite = signInSprite;
		}
		else
		{
			// Scene index 1 is logged as "Start Screen"; every other scene is logged as "Options
			// Screen".
			if (Application.loadedLevel == 1)
			{
				FlurryHelper.LogEvent("Google sign in", "Source", "Start Screen");
			}
			else
			{
				FlurryHelper.LogEvent("Google sign in", "Source", "Options Screen");
			}
			// The sprite is not changed here. It becomes signOutSprite only when the success event
			// fires.
			GameServicesHelper.authenticate();
		}
	}

	/// <summary>
	/// Returns false when the list is null or no non-null entry has this productId. A missing
	/// purchase cache therefore counts as not owned.
	/// </summary>
	private static bool IsPurchased(string productId)
	{
		if (IAP.androidPurchasedItems == null)
		{
			return false;
		}
		foreach (GooglePurchase androidPurchasedItem in IAP.androidPurchasedItems)
		{
			if (androidPurchasedItem != null && androidPurchasedItem.productId == productId)
			{
				return true;
			}
		}
		return false;
	}

	public void QueryProducts()
	{
		if (IAP.androidPurchasedItems != null)
		foreach (GooglePurchase androidPurchasedItem in IAP.androidPurchasedItems)
		{
			EtceteraAndroid.showToast(androidPurchasedItem.ToString(), true);
		}
		string[] skus = new string[2]
		{
			GameConstants.ALL_LEVELS,
			GameConstants.REMOVE_ADS
		};
		// The callback runs after the store replies, so unlocks happen later, not during this
		// call.
		IAP.requestProductData(skus, skus, delegate(List<IAPProduct> productList)
		{
			Debug.Log("Product list received");
			productList.logObject();
			for (int i = 0; i < productList.Count; i++)
			{
				// An unlock needs both things: the store returned this product, and a matching
				// purchase is owned.
				if (productList[i].productId == GameConstants.REMOVE_ADS && IsPurchased(GameConstants.REMOVE_ADS))
				{
					GameConstants.isAdFree = true;
					AdManager.HideBanner();
					AdManager._instance.HideThinBanner();
					MoPubAndroid.hideBanner(true);
					// Saving AdFree as 1 keeps the ad-free state across restarts.
					PlayerPrefs.SetInt("AdFree", 1);
					PlayerPrefs.Save();
					// This null check lets the unlock run when no level-select screen exists.
					if (LevelSelectNew.level != null)
					{
						LevelSelectNew.level.adFreeButton.gameObject.SetActive(false);
					}
					AdManager.HideBanner();
					AdManager._instance.HideThinBanner();
				}
				// The all-levels purchase also makes the game ad-free, repeating the same hiding
				// and saving steps.
				if (productList[i].productId == GameConstants.ALL_LEVELS && IsPurchased(GameConstants.ALL_LEVELS))
				{
					SaveData.AllLevelsPack = true;
					GameConstants.isAdFree = true;
					AdManager.HideBanner();
					AdManager._instance.HideThinBanner();
					MoPubAndroid.hideBanner(true);
					PlayerPrefs.SetInt("AdFree", 1);
					PlayerPrefs.Save();
					if (LevelSelectNew.level != null)
					{
						LevelSelectNew.level.adFreeButton.gameObject.SetActive(false);
					}
					AdManager.HideBanner();
					AdManager._instance.HideThinBanner();
				}
			}
		});
	}
}
