/*
 * Labels one level-select button from the shared LevelData.levels list. Start finds the entry
 * whose levelIndex equals myLevelNumber, shows its name, and either shows the lock icon with the
 * stars hidden or hides the lock. It then enables one star button per earned star. RefreshLanguage
 * repeats only the name lookup, so the label follows the list after it is rebuilt in another
 * language.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour
{

    public int myLevelNumber;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public Image lockIcon;

    public Text myLevelName;

    void Start()
    {
        // Replaces any Text assigned in the Inspector with the first Text on this object or its
        // children; RefreshLanguage writes through this same reference.
        myLevelName = gameObject.GetComponentInChildren<Text>();

        foreach (LevelData myLevel in LevelData.levels)
        {
            if (myLevel.levelIndex == myLevelNumber)
            {
                myLevelName.text = myLevel.levelName;

                if (!myLevel.Unlocked)
                {
                    star1.gameObject.SetActive(false);
                    star2.gameObject.SetActive(false);
                    star3.gameObject.SetActive(false);

                    lockIcon.gameObject.SetActive(true);
                }
                else
                    lockIcon.gameObject.SetActive(false);

                // A Stars value of -1 skips this step. Otherwise each threshold enables one more
                // button: Stars = 2 makes star1 and star2 interactable and leaves star3 as it was.
                if (myLevel.Stars != -1)
                {
                    if (myLevel.Stars > 0)
                        star1.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    if (myLevel.Stars > 1)
                        star2.GetComponent<UnityEngine.UI.Button>().interactable = true;
                    if (myLevel.Stars > 2)
                        star3.GetComponent<UnityEngine.UI.Button>().interactable = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshLanguage()
    {
        foreach (LevelData myLevel in LevelData.levels)
        {
            if (myLevel.levelIndex == myLevelNumber)
            {
                myLevelName.text = myLevel.levelName;
            }
        }
    }
}
