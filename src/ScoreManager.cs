using UnityEngine;

/// <summary>
/// The run's counters. PlayerManager adds to them; LevelManager saves levelScore as
/// "LevelScore" + level and grandTotalScore as "GrandTotalScore".
/// </summary>
public class ScoreManager : MonoBehaviour 
{
    public int coins;
    public int levelScore;
    public int grandTotalScore;
    public int level;

    private static ScoreManager instance;

    public static ScoreManager Instance
    {
        get
        {
            return instance;
        }
    }

	void Start () 
    {
        instance = this;

        // The grand total goes on from the saved one, across levels and runs.
        grandTotalScore = PlayerPrefs.GetInt("GrandTotalScore");
	}
}
