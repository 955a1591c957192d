/*
 * Shows the end-of-level result panel. Stars, the next button and the failed text are hidden at
 * Start, then ComputeProgress reveals them once the run has ended. It reads
 * PlayerManager.completed to choose the outcome and ScoreManager's coin count for the star
 * thresholds. It records completion and earned stars in the level profile and scores in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour 
{

    public GameObject levelFailedTxt; 
    public GameObject[] stars;
    public int[] levelScoreArray = new int[50];

    private int requiredCoins;

    public GameObject nextBtn;
    public GameObject replyBtn;

    private static LevelManager instance;

    public static LevelManager Instance
    {
        get
        {
            return instance;
        }
    }

	// Use this for initialization
	void Start () 
    {
        //Lets get the Instance...
        instance = this;

        EnableScoreStars(false);
	}
	

    /// <summary>
    /// Toggles every star object together with the failed text and the next button; the replay
    /// button is left as it is.
    /// </summary>
    public void EnableScoreStars(bool state)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(state);
        }

        levelFailedTxt.SetActive(state);
        nextBtn.SetActive(state); 
    }

    //when level is completed, lets check the coins collected..... and then change the next button interectable and....
    public void ComputeProgress()
    {
        if (PlayerManager.completed)
        {
            replyBtn.SetActive(false);
            MarkLevelCompleted();
            nextBtn.SetActive(true); 
            EarnStar("star_1");
            stars[0].SetActive(true);
            stars[0].GetComponent<Animator>().Play(Animator.StringToHash("Star1"));

            // Stars are nested: one for finishing, a second at 25 coins or more and a third at 35
            // or more. So 30 coins gives two stars and 24 gives one.
            if (ScoreManager.Instance.coins >= 25)
            {
                //we have to get the stars....
                EarnStar("star_2");
                stars[1].SetActive(true);
                stars[1].GetComponent<Animator>().Play(Animator.StringToHash("Star2"));

                if (ScoreManager.Instance.coins >= 35)
                {
                    //we have to get the stars....
                    EarnStar("star_3");
                    stars[2].SetActive(true);
                    stars[2].GetComponent<Animator>().Play(Animator.StringToHash("Star3"));
                }
            }

            // The key carries the level number, so level 3 is saved as "LevelScore3".
            PlayerPrefs.SetInt("LevelScore" + ScoreManager.Instance.level, ScoreManager.Instance.levelScore);
            PlayerPrefs.SetInt("GrandTotalScore", ScoreManager.Instance.grandTotalScore);
            PlayerPrefs.Save();
        }

        else        //if player failed.....
        {
            // PlayerManager calls this 0.5 seconds after a failure, so the failed text appears
            // about 1.7 seconds after the hit.
            StartCoroutine(WaitForFailed(1.2f));
        }
    }

    IEnumerator WaitForFailed(float delay)
    {
        yield return new WaitForSeconds(delay);

        
        levelFailedTxt.SetActive(true); 
    }

    private void MarkLevelCompleted()
    {
        MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
    }

    void EarnStar(string star)
    {
        MadLevelManager.MadLevelProfile.SetLevelBoolean( MadLevelManager.MadLevel.currentLevelName, star, true);
    }
}
