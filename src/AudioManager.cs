/*
 * Keeps one persistent audio object. Its own AudioSource plays one-shot effects and the
 * AudioSource on its first child plays background music. The on/off sound setting is stored in
 * PlayerPrefs under "Sound", and on is the default. Muting sets the volume of both sources to 0 or
 * 1, so the static members need Start to have run and assigned _instance first.
 */
using UnityEngine;
public class AudioManager : MonoBehaviour {
    static AudioManager _instance;
    AudioSource bgmSource;
    public static bool SoundState
    {
        get
        {
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
                    return true;
                else
                    return false;
        }
        set
        {
            PlayerPrefs.SetInt("Sound",value?1:0);
            SetVolume(value?1:0);
        }
    }

    public static AudioManager Instance
    {
        get
        {
            return _instance;
        }
    }

	void Start () {
        if (_instance)
        {
            Destroy(gameObject);
        }
        else
        {
        _instance = this;
            // GetChild(0) requires the object to have at least one child, and that child must
            // carry an AudioSource.
            bgmSource = transform.GetChild(0).audio;
        DontDestroyOnLoad(gameObject);
            if (!SoundState)
            {
                SetVolume(0);
            }
        }
	}

    public static void PlayAudio(AudioClip clip)
    {
        _instance.audio.PlayOneShot(clip);
    }

    public static void PlayBGM(AudioClip bgm)
    {
        if (_instance)
        {
        _instance.bgmSource.clip=bgm;
        _instance.bgmSource.Play();
    }
    }

    public static void StopBGM()
    {
        _instance.bgmSource.Stop();
    }

    public static void SetVolume(float vol)
    {
        _instance.audio.volume=vol;
        _instance.bgmSource.audio.volume=vol;
    }
}
