/*
 * Toggles the global AudioManager sound flag, mirrors it on two child icons and logs the new state
 * to Flurry.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    private GameObject soundOn, soundOff;

    void Start()
    {
        // Start must run before FlipSound, because both icon fields are set only here.
        soundOn = transform.FindChild("SoundOn").gameObject;
        soundOff = transform.FindChild("SoundOff").gameObject;
        SetButtonState();
    }

    void FlipSound()
    {
        AudioManager.SoundState = !AudioManager.SoundState;
        SetButtonState();

        //flurry log
        if (AudioManager.SoundState)
            FlurryHelper.LogEvent("Sound ON");
        else
            FlurryHelper.LogEvent("Sound OFF");
    }
    void SetButtonState()
    {
        soundOn.SetActive(AudioManager.SoundState);
        soundOff.SetActive(!AudioManager.SoundState);
    }
}
