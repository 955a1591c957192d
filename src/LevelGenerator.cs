using UnityEngine;

/// <summary>
/// Shows the coin-pickup particle where PlayerManager takes a coin.
/// </summary>
public class LevelGenerator : MonoBehaviour 
{
    public GameObject coinParticle;

    private static LevelGenerator instance;

    public static LevelGenerator Instance
    {
        get
        {
            return instance;
        }
    }

	void Start () 
    {
        instance = this;
	}

    public void AddCoinParticle(Vector3 position)
    {
        coinParticle.transform.position = position;
        coinParticle.SetActive(true);
    }
}
