using UnityEngine;
using System.Collections.Generic;

public class Inters_Yoyo : MonoBehaviour {
  
  void PromoClicked(){
      
    Dictionary<string, string> properties = new Dictionary<string, string>();
		properties.Add("Properties",Inters_YoyoImageCache.campaign);
		print(Inters_YoyoImageCache.campaign);
 		FlurryHelper.LogEvent("Promo Clicked",new string[] { "Properties", Inters_YoyoImageCache.campaign });
		
     Application.OpenURL(Inters_YoyoImageCache.promoUrl);
  }
}
