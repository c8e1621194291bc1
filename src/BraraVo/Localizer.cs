/*
 * Pairs a Text on the same object, fetched in Awake, with the key Localization uses to fill it.
 */
using UnityEngine;
using BraraVo;
using UnityEngine.UI;

namespace BraraVo {
	public class Localizer : MonoBehaviour {
		public Text text;
		public string localizer;

		void Awake() {
			this.text = this.GetComponent<Text> ();
		}
	}
}
