/*
 * Keeps one persistent instance that downloads a JSON promo description and then its image. It
 * publishes the campaign, click link, image request and a loaded flag through static fields for
 * other components. The first Awake starts the fetch, and duplicates created by later scene loads
 * destroy themselves. When scene 4 loads after exactly three games played, it fetches again and
 * downloads a new image only if the campaign changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Inters_YoyoImageCache : MonoBehaviour {
      private static Inters_YoyoImageCache _instance;
      
      public static Inters_YoyoImageCache Instance {
          get { return _instance; }
      }

      public static string campaign;
      public static WWW wwwUrl;
      public static bool bUrlLoad = false;
      public static string promoUrl;
    
    string oldURL = string.Empty;
	// Use this for initialization
	 void Awake () {
      // StartCoroutine runs FetchData up to its first yield, so clearing bUrlLoad afterwards still
      // happens before any download completes.
      if (!_instance) {
          DontDestroyOnLoad(gameObject);
          RefreshImage();
          bUrlLoad = false;
          _instance = this;
      }else {
          Destroy(gameObject);
      }
	}
  
 void RefreshImage(){
  StartCoroutine(FetchData());
 }
 
IEnumerator FetchData() {
 WWW req = new WWW(GameConstants.YOYO_LINK);
   yield return req;
	if (string.IsNullOrEmpty(req.error)) {
		oldURL = campaign;
		EDebug.Log(req.text);
		var reqData = Json.Deserialize(req.text) as Dictionary<string, object>;
		var result = reqData["result"] as Dictionary<string, object>;
		// The response must contain a "result" object whose "success" string is not "error". The
		// promo is read from its "ingame_promo" object.
		if((string)result["success"] != "error"){
			var promo = result["ingame_promo"] as Dictionary<string, object>;
			if(result != null){
				int newFreq = GameConstants.INTERSTITIAL_FREQUENCY;
     			// When this value is present and parses as an integer, it replaces the global
     			// interstitial frequency; otherwise the current frequency stays.
     			if(result.ContainsKey("interstitial_freq ") && result["interstitial_freq "] != null){
     			  var isInt = int.TryParse(result["interstitial_freq "].ToString().Trim(), out newFreq);
				    if(isInt){
				   		EDebug.Log(newFreq.ToString());
 						GameConstants.INTERSTITIAL_FREQUENCY = newFreq;
					}
     			}
			}	
		  campaign = promo["campaign"].ToString();
		  promoUrl = promo["click_url"].ToString();
		  wwwUrl = new WWW(promo["image_url"].ToString());  
			EDebug.Log(promo["image_url"].ToString());
		  yield return wwwUrl;  
		  // bUrlLoad becomes true only after the image download succeeds, so readers see it set
		  // only when a usable texture exists.
		  if(string.IsNullOrEmpty(wwwUrl.error)) {
			bUrlLoad = true;
		  }
		}
	} else {
			Debug.Log(req.error);
	}
}

/// <summary>
/// Unity calls this after each scene load, and returning IEnumerator lets it run as a coroutine.
/// </summary>
IEnumerator OnLevelWasLoaded(int level){
	if(GameConstants.gamesPlayed == 3){
	 if(level == 4){
		 print("changing");
		  WWW req = new WWW(GameConstants.YOYO_LINK);
		    yield return req;
			if (string.IsNullOrEmpty(req.error)) {
				oldURL = campaign;
				EDebug.Log(req.text);
					var reqData = Json.Deserialize(req.text) as Dictionary<string, object>;
				var result = reqData["result"] as Dictionary<string, object>;
				if((string)result["success"] != "error"){
					var promo = result["ingame_promo"] as Dictionary<string, object>;
					if(result != null){
						int newFreq = GameConstants.INTERSTITIAL_FREQUENCY;
						if(result.ContainsKey("interstitial_freq ") && result["interstitial_freq "] != null){
							var isInt = int.TryParse(result["interstitial_freq "].ToString().Trim(), out newFreq);
							if(isInt){
								EDebug.Log(newFreq.ToString());
								GameConstants.INTERSTITIAL_FREQUENCY = newFreq;
							}
						}
					}	
					campaign = promo["campaign"].ToString();
					
					// A campaign matching the one held before this request keeps the current image
					// and flag.
					if(campaign == oldURL){
						
						yield break;
					}
					promoUrl = promo["click_url"].ToString();
					// The flag is cleared before wwwUrl is replaced, so readers do not use the new
					// request before it has finished.
					bUrlLoad = false;
					wwwUrl = new WWW(promo["image_url"].ToString());  
					EDebug.Log(promo["image_url"].ToString());
					yield return wwwUrl;  
					if(string.IsNullOrEmpty(wwwUrl.error)) {
						bUrlLoad = true;
					}
					oldURL = campaign;
				}
			} else {
					Debug.Log(req.error);
			}
		}
  }
}

}
