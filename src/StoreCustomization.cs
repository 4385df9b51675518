/*
 * Sets store buttons from shared game flags: it shows either the rate or the rated button
 * depending on whether the game was rated, and each frame it hides the ad-free button once the
 * ad-free flag is on. RateUs gives a one-time reward of three hints, records the rating both in
 * memory and in PlayerPrefs, and then opens the rating page.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCustomization : MonoBehaviour {
   public GameObject rateUsButton;
   public GameObject ratedUsButton;
   public GameObject adsFreeButton;
   
   public GameObject useHintButton;
   public GameObject viewHintButton;
   
    // Use this for initialization
    void Start () {
	   if(!GameConstants.gameRated){
		rateUsButton.SetActive(true);
		ratedUsButton.SetActive(false);
		}else{
		rateUsButton.SetActive(false);
		ratedUsButton.SetActive(true);
		}
    }
    // Update is called once per frame
    void Update () {
		    if(GameConstants.isAdFree && adsFreeButton != null){
				adsFreeButton.SetActive(false);
			}
    }
	
	/***
	* function to rate the application
	* ***/
	public void RateUs(){
		// Without a connection, only an alert appears. With a connection but a game already rated,
		// nothing happens, so the reward cannot be claimed twice.
		if(Application.internetReachability != NetworkReachability.NotReachable){
		FlurryHelper.LogEvent("Rate us - Free 3 Hint");
      if(!GameConstants.gameRated){
		    if(useHintButton != null){
			    useHintButton.SetActive(true);
		    }
		    if(viewHintButton != null){
			    viewHintButton.SetActive(true);
		    }
		    rateUsButton.SetActive(false);
		    ratedUsButton.SetActive(true);
		    GameConstants.gameRated = true;
		    // The "rated" pref keeps the flag across sessions, alongside the in-memory value.
		    PlayerPrefs.SetInt("rated",1);
		    PlayerPrefs.Save();
          SaveData.HintCount = SaveData.HintCount + 3;
          if(useHintButton != null){
              // The hint button's first child label is updated to show the new total.
              useHintButton.transform.GetChild(0).GetComponent<Text>().text = SaveData.HintCount.ToString();
          }
		  print ("here");
		  Application.OpenURL(GameConstants.RATE_US);
		}
		}else {
			EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");
		}
    }
}
