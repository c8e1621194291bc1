/*
 * Waits half a second after start, then adds the AudioController's click effect as a listener on
 * this object's Button and removes itself, so only the listener remains.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AddClickSoundToButtons : MonoBehaviour {
	AudioController audioController;
	void Start () {
		StartCoroutine("WaitAndAdd");
	}

	IEnumerator WaitAndAdd() {
		yield return new WaitForSeconds (0.5f);
		var btn = this.GetComponent<Button> ();
		this.audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
		btn.onClick.AddListener(() => {
			audioController.PlayEffect("click");
		});
		Destroy (this);
	}
}
