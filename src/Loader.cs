/*
 * Records the level index in Game.levelNum before loading the Game scene.
 */
using UnityEngine;
public class Loader
{
    public SpriteRenderer testBG;

    public static void LoadLevel(int lNum)
    {
        Game.levelNum = lNum;
        Application.LoadLevel("Game");
    }
}
