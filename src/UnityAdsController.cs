/*
 * Shows the rewarded ad placement and turns its outcome into a yes or no for the caller.
 * ShowRewardedAd keeps one callback at a time and HandleShowResult answers it, with true only when
 * the ad finished. MainMenuShowAds uses the same path to grant 25 stamps for a finished ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsController : MonoBehaviour
{
    private const string Ad = "rewardedVideo";
    private RewardedAdCallback callback;

    public delegate void RewardedAdCallback(bool finished);

    public void ShowRewardedAd(RewardedAdCallback _callback)
    {
        if (Advertisement.IsReady(Ad))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(Ad, options);
            // The callback is stored after Show is called; when no ad is ready, the earlier
            // callback stays in place and nothing is called.
            callback = _callback;
        }
        else
        {
            Debug.Log("Ad is not ready");
        }
    }

    public bool HasRewardedAd()
    {
        return Advertisement.IsReady(Ad);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                callback(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                callback(false);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                callback(false);
                break;
        }
    }

    public void MainMenuShowAds()
    {
        // This checks the default placement, while ShowRewardedAd checks the rewarded one again
        // and only logs if it is not ready.
        if (Advertisement.IsReady())
            ShowRewardedAd(Callback);
    }

    public void Callback(bool finished)
    {
        if (finished)
			DataController.Instance.RewardStamps(25);
    }
}
