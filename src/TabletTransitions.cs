/*
 * Fades a tablet screen's texts, Images and RawImages out or in together, each group in its own
 * coroutine. Each group starts from the color of its first element and writes that one color to
 * every member and to the images' child Texts. Alpha changes by 0.03 about every 0.01 s. The text
 * coroutines also toggle the parent of the first text: fading out hides it at the end, and fading
 * in shows it at the start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TabletTransitions : MonoBehaviour {

	public Image[] screenImages;
	public Text[] texts;
	public RawImage[] screenRawImages;

	public void FadeOut() {
		try {
			StartCoroutine("FadeOuTextsAnimation");
			StartCoroutine ("FadeOutImagesAnimation");
			// RawImages fade only when the array has entries.
			if (screenRawImages.Length > 0) {
				StartCoroutine ("FadeOutRawImagesAnimation");
			}
		} catch(System.Exception) {
			this.FadeOut ();
		}
	}


	IEnumerator FadeOutRawImagesAnimation() {
		Color c = screenRawImages [0].color;
		// From alpha 1 it takes 34 steps to reach zero or below; a wait shorter than a frame
		// resumes on the next frame, so at 60 fps this takes about 0.57 s.
		while (c.a > 0) {
			c.a -= 0.03f;
			foreach (RawImage img in screenRawImages) {
				// Every image gets the same color, so images with different tints end up with the
				// first image's RGB.
				img.color = c;
				Text[] imageTexts = img.GetComponentsInChildren<Text>();
				foreach (Text t in imageTexts) {
					t.color = c;
				}
			}
			yield return new WaitForSeconds (0.01f);
		}
	}

	IEnumerator FadeOutImagesAnimation()
	{
		Color c = screenImages [0].color;
		while (c.a > 0) {
			c.a -= 0.03f;
			foreach (Image img in screenImages) {
				img.color = c;
				Text [] imageTexts = img.GetComponentsInChildren<Text> ();
				foreach (Text t in imageTexts) {
					t.color = c;
				}
			}
			yield return new WaitForSeconds (0.01f);
		}

	}

	IEnumerator FadeOuTextsAnimation () {
		texts [0].transform.parent.gameObject.SetActive (true);
		if (texts.Length > 0) {
			Color c = texts [0].color;
			while (c.a > 0) {
				c.a -= 0.03f;
				foreach (Text t in texts) {
					t.color = c;
				}
				yield return new WaitForSeconds (0.01f);
			}
		}
        else
        {
            yield return new WaitForSeconds(0.0001f);
        }
		texts[0].transform.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// textsOnly skips only the Image fade; RawImages still fade in when present.
	/// </summary>
	public void FadeIn(bool textsOnly = false) {
		try {
			if(textsOnly) {
				StartCoroutine("FadeInTextsAnimation");
			} else {
                StartCoroutine("FadeInTextsAnimation");
                StartCoroutine ("FadeInImagesAnimation");
			}
			if (screenRawImages.Length > 0) {
				StartCoroutine ("FadeInRawImagesAnimation");
			}
			
		} catch(System.Exception) {
			this.FadeIn (textsOnly);
		}
	}

	IEnumerator FadeInTextsAnimation () {
		texts [0].transform.parent.gameObject.SetActive (true);
		if (texts.Length > 0) {
			Color c = texts [0].color;
			// Stops on the first step that reaches alpha 1 or more; from 0 that takes 34 steps.
			while (c.a < 1) {
				c.a += 0.03f;
				foreach (Text t in texts) {
					t.color = c;
				}
				yield return new WaitForSeconds (0.01f);
			}
		}
        else
        {
            yield return new WaitForSeconds(0.0001f);
        }
		texts[0].transform.parent.gameObject.SetActive (true);
	}

	IEnumerator FadeInImagesAnimation()
	{
		Color c = screenImages [0].color;
		while (c.a < 1) {
			c.a += 0.03f;
			foreach (Image img in screenImages) {
				img.color = c;
				Text [] imageTexts = img.GetComponentsInChildren<Text> ();
				foreach (Text t in imageTexts) {
					t.color = c;
				}
			}
			yield return new WaitForSeconds (0.01f);
		}

	}

	IEnumerator FadeInRawImagesAnimation() {
		Color c = screenRawImages [0].color;
		while (c.a < 1) {
			c.a += 0.03f;
			foreach (RawImage img in screenRawImages) {
				img.color = c;
				Text[] imageTexts = img.GetComponentsInChildren<Text>();
				foreach (Text t in imageTexts) {
					t.color = c;
				}
			}
			yield return new WaitForSeconds (0.01f);
		}
	}
}
