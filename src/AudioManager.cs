/*
 * Plays the game's music and sound effects through two AudioSources and keeps one on/off switch
 * for both. The switch is stored in PlayerPrefs under "Audio" as 5 for on and -5 for off. Other
 * scripts reach it through the static Instance, which is only set once Start has run. Each Play
 * method assigns its clip even when audio is off, so musicPlayer always holds the last requested
 * clip. ToggleBtnSound flips the switch, saves it and updates the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour 
{
    public Image soundBtnImg;
    public Sprite enableSprite;
    public Sprite disableSprite;
    public AudioSource musicPlayer;
    public AudioSource effectPlayer;
    public AudioClip tabdeeli;
    public AudioClip goNawaz;
    public AudioClip Background; 
    public AudioClip completed; 

    /// <summary>
    /// Becomes true only if the stored value is exactly 5, so a missing or unexpected "Audio" value
    /// starts with sound off.
    /// </summary>
    private bool audioEnabled;

    private static AudioManager instance;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }


	// Use this for initialization
	void Start () 
    {
        //Just grab it...
        instance = this;

        // Access player Pref and accordingly play or not for this audio source.
        if (PlayerPrefs.GetInt("Audio") == 5)   //the player prefs are initialized in the game select maanger....
        {
            audioEnabled = true;
            if (musicPlayer)
            {
                musicPlayer.Play();
            }
        }
        else if (PlayerPrefs.GetInt("Audio") == -5)
        {
            audioEnabled = false;
        }
        
        // Runs after the preference is read so the button shows the loaded state rather than the
        // default.
        ChangeSprite();
		
	}

    private void ChangeSprite()
    {
        if (Instance.audioEnabled) // the background music is on...
        {
            soundBtnImg.sprite = enableSprite;
        }
        else
        {
            soundBtnImg.sprite = disableSprite;
        }
    }

    public void ToggleBtnSound()
    {
        ChangeAudioState();
        ChangeSprite();
    }

    /// <summary>
    /// Turning off stops only musicPlayer, not effectPlayer. Turning on replays whatever clip
    /// musicPlayer last received from PlayGoNS or PlayBackground. The new value is saved at once.
    /// </summary>
    private void ChangeAudioState()
    {
        if (audioEnabled)
        {
            audioEnabled = false;
            PlayerPrefs.SetInt("Audio", -5);
            if (musicPlayer)
            {
                musicPlayer.Stop();
            }
        }
        else
        {
            audioEnabled = true;
            PlayerPrefs.SetInt("Audio", 5);
            if (musicPlayer)
            {
                musicPlayer.Play();
            }
        }
        PlayerPrefs.Save();
    }

    public void PlayTabdeeli()
    {
        effectPlayer.clip = tabdeeli;
        if (audioEnabled)
        {
            effectPlayer.Play();
        }
    }


    public void StopTabdeeli()
    {
        if (audioEnabled)
        {
            effectPlayer.Stop();
        }
    }

    public void PlayGoNS()
    {
        musicPlayer.clip = goNawaz;
        if (audioEnabled)
        {
            musicPlayer.Play();
        }
    }


    public void StopGoNS()
    {
        if (audioEnabled)
        {
            musicPlayer.Stop();
        }
    }

    public void StopBack()
    {
        if (audioEnabled)
        {
            musicPlayer.Stop();
        }
    }
    public void PlayBackground()
    {
        musicPlayer.clip = Background;
        if (audioEnabled)
        {
            musicPlayer.Play();
        }
    }

    public void PlayCompleted()
    {
        effectPlayer.clip = completed;
        if (audioEnabled)
        {
            effectPlayer.Play();
        }
    }
}
