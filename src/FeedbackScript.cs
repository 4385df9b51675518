/*
 * Collects the player's email from a panel and checks it loosely. It then posts the email to a
 * feedback server in a coroutine, records the submission in PlayerPrefs and a static flag, and
 * hides the panel. Update keeps the submit button enabled only while the email field has text.
 * Awake publishes the instance statically for other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System;

public class FeedbackScript : MonoBehaviour {

	public InputField feedbackText, emailText;
	public UnityEngine.UI.Button submitButton;
	public static FeedbackScript feedbackScript;
	
	void Awake () {
		feedbackScript = this;
	}
	
	void Start () {

		submitButton.interactable = false;
	}

	public void feedback()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			if(emailText.text.Contains("@") && emailText.text.Contains("."))
			{
				// The request runs in a coroutine, so the toast and saved flag below follow at
				// once, without waiting for the server reply.
				sendfeedback(emailText.text, "_", "mhsfb_android");
				FlurryHelper.LogEvent("Feedback - Submit");
				EtceteraAndroid.showToast("Submitted email successfully.",  true);
				// Saved to disk so the sent state survives restarts.
				PlayerPrefs.SetInt("emailSent", 1);
				PlayerPrefs.Save();
				GameConstants.emailIDSent = true;
				LevelSelectNew.level.HideFeedbackButtons();
				emailText.text = string.Empty;
				gameObject.SetActive(false);
			}else{
				EtceteraAndroid.showToast("Invalid email ID.", true);
				print("Invalid email ID.");
			}
		} 
		else 
		{
			EtceteraAndroid.showToast("Please connect to net to submit your email.",  false);
		}

	}

	void Update()
	{
		if(emailText.text != string.Empty)
		{
			submitButton.interactable = true;

		}
		else
		{
			submitButton.interactable = false;
		}
	}


	private string uploadurl = "http://s01.feedback.example/feedback/submit";

	/// <summary>
	/// Sends the three values as POST form fields. startupdating only logs the reply or error.
	/// </summary>
	public void sendfeedback(string emailid, string feedback, string gameid){

		WWWForm form = new WWWForm();

		form.AddField("game_id", gameid);
		form.AddField("feedback", feedback);
		form.AddField("email_id", emailid);
		
		WWW www = new WWW(uploadurl, form);
		LevelSelectNew.level.StartCoroutine(startupdating(www));

	}

	IEnumerator startupdating(WWW www){

		yield return www;

		if (www.error == null){
			
			Debug.Log("WWW Ok!: " + www.data);

		}else {
			
			Debug.Log("WWW Error: "+ www.error);
			
		}
	}


	public void HideFeedBackPanel()
	{
		emailText.text = string.Empty;
		gameObject.SetActive(false);
		FlurryHelper.LogEvent ("Feedback - Later");
	}
}
