/*
 * On click, logs the current campaign to analytics and opens the cached promo link.
 */
using UnityEngine;

public class Inters_Yoyo : MonoBehaviour {
  
  void PromoClicked(){
      
		print(Inters_YoyoImageCache.campaign);
 		FlurryHelper.LogEvent("Promo Clicked",new string[] { "Properties", Inters_YoyoImageCache.campaign });
		
     Application.OpenURL(Inters_YoyoImageCache.promoUrl);
  }
}
