/*
 * Lets the player watch a rewarded ad for a life. On enable, the button label and interactivity
 * follow whether an ad is ready; CallAds records whether the player is mid-game and shows the ad,
 * and LifeAdsCallback grants a life, restarts a running game, and closes the panel two levels up.
 */
using UnityEngine;
using UnityEngine.UI;
using BraraVo;

public class EnergyVideo : MonoBehaviour
{
    [SerializeField]
    private UnityAdsController adsController;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Text buttonText;

    [SerializeField]
    private Localization localization;

    private bool inGame = false;

    private void OnEnable()
    {
        if (!adsController.HasRewardedAd())
        {
            buttonText.text = localization.LanguageDictionary["Rewarded-NoVideo"];
            button.interactable = false;
        } else
        {
            buttonText.text = localization.LanguageDictionary["Rewarded-WatchVideo"];
            button.interactable = true;
        }
    }

    public void CallAds(bool ig = false)
    {
        inGame = ig;
        // If no ad is ready the controller only logs, so LifeAdsCallback never runs and the panel
        // stays open.
        adsController.ShowRewardedAd(LifeAdsCallback);
    }

    public void LifeAdsCallback(bool finished)
    {
        if (!finished)
        {
            transform.parent.parent.gameObject.SetActive(false);
            return;
        }

		GameObject.Find("GameController").GetComponent<LivesController>().RegainLife();

        if (inGame)
        {
            GameObject.Find("GameController").GetComponent<GameController>().Restart(false);
        }

        transform.parent.parent.gameObject.SetActive(false);
    }
}
