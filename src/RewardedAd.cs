/*
 * Shows a rewarded video ad and, only when the viewer watches it to the end, sends the pending
 * reward to the server API, refreshes the player stats display and saves game data. The reward is
 * kept in a field between Show and the ad callback, so only the most recent Show call's reward is
 * granted. The component is found in the scene or created on first access.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class RewardedAd : MonoBehaviour {
    static RewardedAd instance = null;

    APIReward.Reward _reward;

    public static RewardedAd Instance { 
        get 
        { 
            if (instance == null) { 
                instance = FindObjectOfType(typeof(RewardedAd)) as RewardedAd; 
            } 
	
            if (instance == null) { 
                GameObject go = new GameObject("RewardedAd"); 
                instance = go.AddComponent<RewardedAd>(); 
            } 
	
            return instance; 
        } 
    } 

    public void Show(APIReward.Reward reward)
    {
        // The reward is stored before the readiness check, so it is replaced even when no ad can
        // be shown.
        _reward = reward;

        if (!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            // Returns without showing anything; no result callback runs in this case.
            return;
        }

        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
        case ShowResult.Finished:
            Debug.Log("The ad was successfully shown.");
            // Only a finished ad leads to a reward; skipped and failed results are just logged.
            StartCoroutine(AdRewardPlayer());
            break;
        case ShowResult.Skipped:
            Debug.Log("The ad was skipped before reaching the end.");
            break;
        case ShowResult.Failed:
            Debug.LogError("The ad failed to be shown.");
            break;
        }
    }

    IEnumerator AdRewardPlayer()
    {
        // The reward is set on the API object first, because Request sends whatever reward it
        // holds.
        APIController.Instance.GetAPI<APIReward>().reward = _reward;
        yield return APIController.Instance.GetAPI<APIReward>().Request();

        // Waits for the server request to complete, then refreshes the player stats display before
        // saving.
        yield return UIGamePlayerStats.UIPlayerStats.Instance.InvalidateAfterPurchase(false);

        SimpleFramework.GameDataController.Instance.Save(true);
        yield return null;
    }
}
