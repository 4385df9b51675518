/*
 * Posts a registration form with the player id, name, device email addresses and fixed game and
 * platform fields. When the request finishes without error, it marks the email as submitted.
 */
using UnityEngine;
using System.Collections;


public class SendEmailData : MonoBehaviour {
	string myEmail;
    // Use this for initialization
    void Start () {
	   
    }
	
	 public void SendMyData ()
	 {
	 WWWForm form = new WWWForm();
	 form.AddField("contestMode", "register");
	 form.AddField( "game_id", "mhsfb_android");
 	 form.AddField( "googleId", GameConstants.MyPlayerID );
 	 form.AddField( "googleName", GameConstants.myName);
     form.AddField( "emailAddress", OSHookBridge.getEmails() );
	 form.AddField( "osv", "android");
	 form.AddField( "v", "1.0");
     WWW download = new WWW("https://contest.example/submit", form);
     StartCoroutine(StartUpdating(download));
  }
	
	IEnumerator StartUpdating(WWW www) {
     yield return www;
		// Only a null error counts as success. On failure the submitted flag is left as it was and
		// the error is logged.
		if(www.error == null)	{
		    GameConstants.isEmailSubmitted = true;
    		Debug.Log("WWW OK! " + www.text);
			
		}else {
		    Debug.Log("WWW Error! "+ www.error);
   }
}

    // Update is called once per frame
    void Update () {
	
    }
}
