/*
 * Runs the transition from the main menu to gameplay. On Hide, if DataController reports lives
 * left, the plane animation plays and the menu canvas and side panels are hidden. A tablet image
 * then grows from its starting rect to the rect of target, after which GameController is sent
 * Play. With no lives, the no-energy panel is shown instead. Reset restores the tablet's starting
 * size, position and panels so that Hide can run again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuAnimator : MonoBehaviour {
	public Canvas mainMenuCanvas;

	public Image tabletImage;
	RectTransform tabletRect;

	public GameObject BackgroundPanel;
	public GameObject LeftPanel;

	public Vector2 tabletFinalSize;
	Vector2 tabletInitialSize;

	Vector3 tabletInitialPosition;
	Vector3 tabletFinalPosition;

    public RectTransform target;

	public GameObject noEnergyPanel;
	public AeroplaneAnimation aeroplaneAnimator;
	
	/// <summary>
	/// Set when a transition starts and cleared only by Reset, so further Hide calls are ignored
	/// until then.
	/// </summary>
	bool animating;

	
	void Start() {
		tabletRect = tabletImage.GetComponent<RectTransform>();
		tabletInitialSize = tabletRect.sizeDelta;
		tabletInitialPosition = tabletRect.anchoredPosition;
		// The Inspector value of tabletFinalSize is overwritten here with target's size.
		tabletFinalSize = target.sizeDelta;
		tabletFinalPosition = target.anchoredPosition;
	}

	public void Hide() {
		if(!animating)
			StartCoroutine("YieldAndHideMainMenu");
	}

	IEnumerator YieldAndHideMainMenu() {
		if (DataController.Instance.Lives > 0) {
			this.animating = true;
			aeroplaneAnimator.Animate ();
			yield return new WaitForSeconds (0.95f);
			this.mainMenuCanvas.gameObject.SetActive (false);
			this.tabletImage.gameObject.SetActive (true);
			LeftPanel.SetActive (false);
			BackgroundPanel.SetActive (false);
			StartCoroutine (AnimateTablet ());
		} else {
			noEnergyPanel.SetActive (true);
		}
	}
	
	IEnumerator AnimateTablet()
	{
		// Both buttons are made non-interactable before the zoom starts.
		GameObject.Find("ExitButton").GetComponent<Button>().interactable = false;
		GameObject.Find("NextTipBtn").GetComponent<Button>().interactable = false;
		while (true) {
			// Each step moves size and position 8% of the remaining way, so a 100-unit gap is
			// about 43 after 10 steps. It takes about 75 steps to get within 0.2, which ends the
			// loop.
			if (Vector2.Distance (tabletRect.sizeDelta, tabletFinalSize) < 0.2) {
				GameObject.Find ("GameController").SendMessage ("Play");
				tabletRect.gameObject.SetActive (false);
				break;
			}
			yield return new WaitForSeconds (0.002f);

			Vector2 temp = tabletRect.sizeDelta;
			temp = Vector2.Lerp (temp, tabletFinalSize, 0.08f);

			tabletRect.sizeDelta = temp;
			tabletRect.anchoredPosition = Vector2.Lerp (tabletRect.anchoredPosition, tabletFinalPosition, 0.08f);
		}
	}
	
	public void Reset()
	{
		animating = false;
		tabletRect.sizeDelta = tabletInitialSize;
		tabletRect.anchoredPosition = tabletInitialPosition;
		LeftPanel.SetActive (true);
		BackgroundPanel.SetActive (true);
	}
}
