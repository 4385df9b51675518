/*
 * One level as the level data file gives it; its stars and its lock are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelData
{
    public static List<LevelData> levels = new List<LevelData>();

    public string levelName;
    public string hint;
    public string description;
    public int levelIndex;
    public int star1Score;
    public int star2Score;
    public int guideChar;
    public int posNum;
    public string[] itemIds;
    public string[] hairIds;

    /// <summary>-1 until the level is played.</summary>
    public int Stars
    {
        get { return PlayerPrefs.GetInt("stars" + levelIndex, -1); }
        set { PlayerPrefs.SetInt("stars" + levelIndex, value); PlayerPrefs.Save(); }
    }

    /// <summary>The first level is always open.</summary>
    public bool Unlocked
    {
        get { return levelIndex == 0 || PlayerPrefs.GetInt("unlocked" + levelIndex, 0) == 1; }
        set { PlayerPrefs.SetInt("unlocked" + levelIndex, value ? 1 : 0); PlayerPrefs.Save(); }
    }
}
