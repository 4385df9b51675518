/*
 * Shows the store price for one purchase, chosen by myValue, in this object's Text. Update polls
 * GameConstants every frame and copies the matching price string once costOfAllLevels is no longer
 * string.Empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyCurrencyValue : MonoBehaviour
{
    public enum allPurchase
    {
        allLevels,
        adFree,
        hints10,
        hints40,
    };

    public allPurchase myValue;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // This check on costOfAllLevels alone gates all four prices, so the other strings are
        // shown even if they are still unset.
        if (GameConstants.costOfAllLevels != string.Empty)
        {
            if (myValue == allPurchase.allLevels)
                GetComponent<Text>().text = GameConstants.costOfAllLevels;
            else if (myValue == allPurchase.adFree)
                GetComponent<Text>().text = GameConstants.costOfNoAds;
            else if (myValue == allPurchase.hints10)
                GetComponent<Text>().text = GameConstants.costOf10Hints;
            else if (myValue == allPurchase.hints40)
                GetComponent<Text>().text = GameConstants.costOf40Hints;
        }
    }
}
