/*
 * Sums every level's stars into a shared static total and shows it in a Text on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCount : MonoBehaviour {

    public static int totalCount = 0;

    public Text text;
			
	void Start () {
        CalculateTotal();
    }

    public void CalculateTotal()
    {
        RefreshCount();
        SetText(totalCount);
    }

    public static void RefreshCount()
    {
        // Resetting first makes repeated calls rebuild the sum rather than add to it; levels with
        // zero or fewer stars add nothing.
        totalCount = 0;
        for (int a = 0; a < LevelData.levels.Count; a++)
        {
            if (LevelData.levels[a].Stars > 0)
                totalCount += LevelData.levels[a].Stars;
        }
    }

    void SetText(int count)
    {
        text.text = count.ToString();
    }
}
