/*
 * Plays the game's one-shot effects and looping background music, and toggles all sound on or off
 * with a saved preference. Looping tracks use the main camera's AudioSource by default, or a scene
 * object named SecondAudio. Effects play at the camera position. soundOn gates both PlayEffect and
 * PlayBackgroungLoopSound, while EnableSound flips it, mutes or restores both sources' volumes and
 * swaps the button sprite.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioController : MonoBehaviour {

	public bool soundOn;

	public AudioClip scribble;
	public AudioClip ticking;
	public AudioClip timeEnding;
	public AudioClip timeEnded;
	public AudioClip cameraSound;
	public AudioClip correct;
	public AudioClip wrong;
	public AudioClip background;
	public AudioClip blinds;
	public AudioClip roullette;
	public AudioClip click;
	public AudioClip cupomwin;
	
	public AudioListener audioListener;

	public Sprite SoundOffButton;
	public Sprite SoundOnButton;
	public Image SoundButton;

	/// <summary>
	/// Despite its name, this toggles: every call inverts soundOn and saves the new value as the
	/// string "True" or "False".
	/// </summary>
	public void EnableSound()
	{
		Debug.Log ("Disable Sound");
		soundOn = !soundOn;
		if (soundOn) {
			GameObject.Find ("SecondAudio").GetComponent<AudioSource> ().volume = 0.1f;
			Camera.main.GetComponent<AudioSource>().volume = 0.5f;
			SoundButton.sprite = SoundOnButton;
		} else {
			GameObject.Find ("SecondAudio").GetComponent<AudioSource> ().volume = 0f;
			Camera.main.GetComponent<AudioSource>().volume = 0f;
			SoundButton.sprite = SoundOffButton;
		}
		
		PlayerPrefs.SetString ("SoundState", soundOn.ToString ());
	}

	// Use this for initialization
	void Start () {
		// Starts the music using the Inspector value of soundOn, before any saved state is
		// applied.
		this.PlayBackgroungLoopSound ("background");
		if (PlayerPrefs.HasKey ("SoundState")) {
			// The stored value is inverted first because EnableSound flips it back: a stored
			// "False" sets soundOn true, then EnableSound makes it false and mutes both sources.
			this.soundOn = !bool.Parse(PlayerPrefs.GetString ("SoundState"));
			this.EnableSound ();
		}
	}
		
	public void PlayEffect(string effect)
	{
		if(!soundOn)
			return;
		
		AudioClip sound = null;

		// Names are matched by substring in this order, so a name containing two keywords gets the
		// first match; a name that matches nothing leaves sound null.
		if(effect.Contains("scribble"))
			sound = scribble;
		else if(effect.Contains("camera"))
			sound = cameraSound;
		else if(effect.Contains("timeUp"))
			sound = timeEnded;
		else if(effect.Contains("correct"))
			sound = this.correct;
		else if (effect.Contains ("wrong"))
			sound = this.wrong;
		else if (effect.Contains ("blinds"))
			sound = this.blinds;
		else if (effect.Contains ("roullette"))
			sound = this.roullette;
		else if (effect.Contains ("click"))
			sound = this.click;
		else if (effect.Contains ("cupomwin"))
			sound = this.cupomwin;
		
		// Plays at a fixed volume of 0.3 through a temporary source at the camera, so the volumes
		// set by EnableSound do not affect it.
		AudioSource.PlayClipAtPoint (sound, Camera.main.transform.position, 0.3f);
		
		
	}

	/// <summary>
	/// Any name not containing "ticking" or "timeEnding" gets the background clip. The source is
	/// stopped before the clip is swapped, so the new clip starts from its beginning.
	/// </summary>
	public void PlayBackgroungLoopSound(string sound, bool secondSource = false)
	{
		if(!soundOn) {
			return;
		}

		AudioSource audioSource;
		if (!secondSource) {
			audioSource = Camera.main.GetComponent<AudioSource> ();
		} else {
			audioSource = GameObject.Find("SecondAudio").GetComponent<AudioSource>();
		}
		audioSource.loop = true;
		AudioClip audioClip = null;
		if (sound.Contains ("ticking"))
			audioClip = ticking;
		else if (sound.Contains ("timeEnding"))
			audioClip = timeEnding;
		else
			audioClip = this.background;
		audioSource.Stop ();
		audioSource.clip = audioClip;
		audioSource.Play ();
	}

	/// <summary>
	/// Not gated by soundOn, so it stops a source even while sound is off. Clearing the clip leaves
	/// the source empty until the next PlayBackgroungLoopSound.
	/// </summary>
	public void StopBackgroundLoop (bool secondSource = false) {
		AudioSource audioSource;
		if (secondSource) {
			audioSource = GameObject.Find ("SecondAudio").GetComponent<AudioSource> ();
		} else {
			audioSource = Camera.main.GetComponent<AudioSource> ();
		}
		audioSource.loop = false;
		audioSource.Stop ();
		audioSource.clip = null;
	}
}
