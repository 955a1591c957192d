// Stands in for the ad service; there is no ad network here. No reward video is ready unless a
// test's own call says so. It says which ad would show and counts the calls.
using UnityEngine;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    public bool IsRewardVideoReady;
    public int interstitialsShown;
    public int rewardAdsShown;

    public void ShowInterstitial()
    {
        interstitialsShown++;
        Debug.Log("Ad: interstitial");
    }

    public void ShowRewardBasedAd(bool rewarded)
    {
        rewardAdsShown++;
        Debug.Log("Ad: reward video");
    }
}
