/*
 * Wraps three PlayerPrefs keys as static properties, and each setter saves immediately. Hints
 * default to 5 when unset, and the two flags are stored as 1 for true and 0 for false.
 */
using UnityEngine;


public class SaveData {
	
	public static int HintCount{
		get{	return PlayerPrefs.GetInt("hints", 5);
}
	set{PlayerPrefs.SetInt("hints", value);
PlayerPrefs.Save();}
}
	public static bool AllLevelsPack{
		get{ return PlayerPrefs.GetInt("all-levels", 0) == 1;}
	set{PlayerPrefs.SetInt("all-levels", value ? 1 : 0);
PlayerPrefs.Save();}
	}
	public static bool RateForHint{
		get{ return PlayerPrefs.GetInt("rate-for-hint", 0) == 1;}
		set{PlayerPrefs.SetInt("rate-for-hint", value ? 1 : 0);
			PlayerPrefs.Save();}
	}
}
