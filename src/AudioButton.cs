/*
 * Toggles the shared AudioManager.SoundState flag when tapped, swaps the icon to match it, and
 * logs the new state to Flurry with the source "In Game". Start must run first, because
 * SetButtonState writes to myImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButton : MonoBehaviour
{
	public Sprite soundOn;

	public Sprite soundOff;

	private Image myImage;

	private void Start()
	{
		// The icon is the first child's Image, not an Image on the button itself.
		myImage = transform.GetChild(0).GetComponent<Image>();
		SetButtonState();
	}

	private void Update()
	{
	}

	public void FlipSound()
	{
		// The flag is flipped before SetButtonState, so the icon and the logged event both reflect
		// the new state.
		AudioManager.SoundState = !AudioManager.SoundState;
		SetButtonState();
		if (AudioManager.SoundState)
		{
			FlurryHelper.LogEvent("Sound On", "Source", "In Game");
		}
		else
		{
			FlurryHelper.LogEvent("Sound Off", "Source", "In Game");
		}
	}

	private void SetButtonState()
	{
		if (AudioManager.SoundState)
		{
			myImage.sprite = soundOn;
		}
		else
		{
			myImage.sprite = soundOff;
		}
	}
}
