/*
 * Plays a short plane animation on request. The image is reset to its starting position, faded in
 * from transparent, slid left until its x passes -180, and then snapped back to the start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AeroplaneAnimation : MonoBehaviour {
	public bool animate;
	public Image plane;
	public float speed;

	Vector3 anchoredPosition;
	void Start () {
		anchoredPosition = plane.rectTransform.anchoredPosition;
	}

	public void Animate () {
		StartCoroutine (PlaneAnimation ());
	}

	IEnumerator PlaneAnimation() {
		plane.rectTransform.anchoredPosition = anchoredPosition;
		Vector3 tempPosition = plane.rectTransform.anchoredPosition;
		Image img = plane.GetComponent<Image> ();
		Color c = img.color;
		c.a = 0;
		img.color = c;
		// Each step adds Time.deltaTime × 10 to alpha; at 60 fps that is about 0.17 per step, so
		// the fade takes about six 0.05 s steps.
		while (img.color.a < 1) {
			c.a += Time.deltaTime * 10f;
			img.color = c;
			yield return new WaitForSeconds (0.05f);
		}
		// Movement per step also scales with deltaTime, so speed is in canvas units per second.
		while (tempPosition.x > -180) {
			tempPosition.x -= Time.deltaTime * speed;
			plane.rectTransform.anchoredPosition = tempPosition;
			yield return new WaitForSeconds (0.01f);
		}
		plane.rectTransform.anchoredPosition = anchoredPosition;
	}
}
