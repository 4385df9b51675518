/*
 * Shows one of two child objects depending on whether the one-time rating reward was claimed; when
 * online, it grants three hints, records the claim and swaps the children.
 */
using UnityEngine;

public class RateForHintBtn : MonoBehaviour {

    public GameObject target;

    void Awake()
    {
        // This only activates a child and never hides the other, so the other child keeps whatever
        // state the scene gave it.
        if (!SaveData.RateForHint)
            transform.GetChild(0).gameObject.SetActive(true);
        else
            transform.GetChild(1).gameObject.SetActive(true);
    }

    void RateUs()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FlurryHelper.LogEvent("Rate Us Free Hint");
            SaveData.HintCount += 3;
            SaveData.RateForHint = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);

            if (target)
                target.SendMessage("OnPurchaseDone", true);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }
}
