/*
 * Each time the object is enabled, sets the button label from the localization table and makes the
 * button clickable only when the ads controller reports a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using BraraVo;

public class AdsChecker : MonoBehaviour {
	public UnityAdsController adsController;
	public Localization localization;

	public Button button;
	public Text buttonText;

	void OnEnable () {
		if (!adsController.HasRewardedAd()) {
			buttonText.text = localization.LanguageDictionary["Rewarded-NoVideo"];
			button.interactable = false;
		} else {
			buttonText.text = localization.LanguageDictionary["Rewarded-WatchVideo"];
			button.interactable = true;
		}
	}
	

}
