/*
 * Drives the level select screen. The first time, it seeds the shared "Audio" preference to 5
 * (on), and it plays its own AudioSource when audio is on. It returns to StartScreen on Escape and
 * offers a reward video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour 
{   
    public Text StatusText;
	// Use this for initialization
	void Start () 
    {
        StatusText.enabled = false; 

        if (!PlayerPrefs.HasKey("Audio"))
        {
            PlayerPrefs.SetInt("Audio", 5);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("Audio") == 5)
        {
            GetComponent<AudioSource>().Play();
        }
	}
	

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MadLevelManager.MadLevel.LoadLevelByName("StartScreen"); 
        }
    }

    public void BackToStart()
    {
        MadLevelManager.MadLevel.LoadLevelByName("StartScreen"); 
    }

    public void PlayRewardVideo()
    {
        if (AdsManager.Instance.IsRewardVideoReady)
        {
            AdsManager.Instance.ShowRewardBasedAd(true);
        }
        else
        {
            // When no reward video is ready, StatusText is shown for 2 seconds instead.
            StartCoroutine(WaitForText()); 
        }
    }

    IEnumerator WaitForText()
    {
        StatusText.enabled = true;
        yield return new WaitForSeconds(2f);
        StatusText.enabled = false; 
    }
}
