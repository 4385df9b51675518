using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handler for progress bar and score HUD
/// </summary>
public class ProgressBar : MonoBehaviour
{
	SpriteRenderer sRenderer;
	
	GameObject star1Disabled;
	GameObject star2Disabled;
	GameObject star3Disabled;

	GameObject star1Enabled;
	GameObject star2Enabled;
	GameObject star3Enabled;
	
	public Sprite starEnabled;
	public Sprite starDisabled;
	
	public Image star1;
	public Image star2;
	public Image star3;
	
	public Slider progressBarStar1;
	public Slider progressBarStar2;
	
	public Slider mainSlider;
	Transform guideChar;
	
	int s1Score = 30;
	int s2Score = 60;
  
	float minX = -0.9f;
	float maxX = 1f;
	 
	 int lastHigh = 0;
	 int currentStar;
	 
	 public AudioClip starSound;
	
	private void Awake(){
		progressBarStar1 = progressBarStar1.GetComponent<Slider>();
	}
	
	/// <summary>
	/// Chooses the guide character
	/// </summary>
	/// <param name="id">number representing guide character</param>
	public void SetCharacter(int id) {
		guideChar = transform.GetChild(id);
		guideChar.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Sets the position of the next level threshold start stars
	/// </summary>
	/// <param name="percent1">Star 1 Percent threshold.</param>
	/// <param name="percent2">Star 2 Percent threshold.</param>
	public void PositionStars(int percent1, int percent2){
		s1Score = percent1;
		s2Score = percent2;
		progressBarStar1.value = percent1;
		progressBarStar2.value = percent2;
	}
	
	/// <summary>
	/// Updates the HUD Progress bar
	/// </summary>
	/// <param name="score">Score to display on HUD</param>
	public void RefreshProgress(int score) {
		float percent = score/100f;
		
		if( star1 == null )
		{
			return;
		}
		
		mainSlider.value = score;
		
		if(score < s1Score) {
			star1.sprite = starDisabled;
			star2.sprite = starDisabled;
			star3.sprite = starDisabled;
			SetCharacterMood(0);
		} else if(score < s2Score) {
			star1.sprite = starEnabled;
			star2.sprite = starDisabled;
			star3.sprite = starDisabled;
			SetCharacterMood(1);
		} else if(score < 100){
			star1.sprite = starEnabled;
			star2.sprite = starEnabled;
			star3.sprite = starDisabled;
			SetCharacterMood(2);
		} else {
			star1.sprite = starEnabled;
			star2.sprite = starEnabled;
			star3.sprite = starEnabled;
			SetCharacterMood(3);
		}
	}
	
	void SetCharacterMood(int state) {
		currentStar = state;
		
		if(lastHigh < currentStar)
		{
			lastHigh = currentStar;
			AudioManager.PlayAudio(starSound);
		}
	}

}
