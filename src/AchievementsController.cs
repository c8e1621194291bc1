/*
 * Keeps four running progress totals (countries, stamps, flags, pictures) in one scene-wide
 * instance and saves them after every change as an encrypted, Base64-encoded JSON file under the
 * app's persistent data folder. Start first clears the totals with Flush and then restores them
 * with Load. Each Add method, and CompareGoogleServicesAchieves, changes the fields and then calls
 * Save at once. Save copies the fields into the achieves dictionary before serialising it. Encrypt
 * and Decrypt share one key, cipher mode and padding, so a file written by Save is read back
 * through Decrypt with those same settings.
 */
using System;
using UnityEngine;
using Facebook.MiniJSON;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

public class AchievementsController : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later duplicates remove themselves in Awake.
	/// </summary>
	static AchievementsController instance;

	/// <summary>
	/// Kept as floats so AddStamps can add a float amount; Load parses each one back with
	/// float.Parse.
	/// </summary>
	private float countriesCount;
	private float stampsWon;
	private float flagsCount;
	private float picturesCount;

	public float CountriesCount {
		get { return this.countriesCount; }
	}

	public float StampsWon {
		get { return this.stampsWon; }
	}

	public float FlagsCount {
		get { return this.flagsCount; }
	}

	public float PicturesCount {
		get { return this.picturesCount; }
	}

	/// <summary>
	/// Save writes the four keys into this dictionary, and Load replaces it with the dictionary
	/// read from disk, so any other keys in the file are carried into the next save.
	/// </summary>
	Dictionary<string, object> achieves;

	public static AchievementsController Instance { get { return instance; } }

	/// <summary>
	/// Merges outside counts by keeping the larger value of each pair, so totals never go down
	/// here: countriesCount 5 with countriesSteps 3 stays 5, and with 8 it becomes 8. The geo steps
	/// feed flagsCount. Save runs even when nothing changed.
	/// </summary>
	public void CompareGoogleServicesAchieves(int countriesSteps, int stampsSteps, int photoSteps, int geoSteps) {
		if (this.countriesCount < countriesSteps) {
			this.countriesCount = countriesSteps;
		}
		if (this.stampsWon < stampsSteps) {
			this.stampsWon = stampsSteps;
		}
		if (this.picturesCount < photoSteps) {
			this.picturesCount = photoSteps;
		}
		if (this.flagsCount < geoSteps) {
			this.flagsCount = geoSteps;
		}
		this.Save ();
	}

	void Awake() {
		// A second controller destroys only this component, not its GameObject.
		if (AchievementsController.Instance == null) {
			instance = this;
		} else {
			Destroy (this);
		}
	}

	void Start() {
		// Flush must run first so that achieves is a non-null dictionary; if no save folder
		// exists, Load leaves everything at zero and the first Save creates the file.
		Flush ();
		Load ();
	}

	public void AddCountryCount() {
		countriesCount++;
		this.Save ();
	}

	public void AddStamps(float stamps) {
		stampsWon += stamps;
		this.Save ();
	}

	public void AddFlagCount() {
		flagsCount++;
		this.Save ();
	}

	public void AddPictureCount() {
		picturesCount++;
		this.Save ();
	}

	void Save() {
		// Each key is updated if present and added otherwise, because Add throws on a key that
		// already exists, and a loaded dictionary may already hold it.
		if (this.achieves.ContainsKey ("countries-count")) {
			achieves ["countries-count"] = this.countriesCount;
		} else {
			achieves.Add ("countries-count", this.countriesCount);
		}
		if (this.achieves.ContainsKey ("stamps-won")) {
			achieves ["stamps-won"] = this.stampsWon;
		} else {
			achieves.Add ("stamps-won", this.stampsWon);
		}
		if (this.achieves.ContainsKey ("flags-count")) {
			achieves ["flags-count"] = this.flagsCount;
		} else {
			achieves.Add ("flags-count", this.flagsCount);
		}
		if (this.achieves.ContainsKey ("pictures-count")) {
			achieves ["pictures-count"] = this.picturesCount;
		} else {
			achieves.Add ("pictures-count", this.picturesCount);
		}

		// The JSON text is encrypted, and the Base64 result is written as UTF-8 bytes, replacing
		// any earlier file.
		string toEncript = Json.Serialize (achieves);
		string encripted = Encrypt (toEncript);

		string dir = Application.persistentDataPath + "/gqdata";
		// The folder is created on the first save; both branches write the same file.
		if (Directory.Exists (dir)) {
			File.WriteAllBytes (dir + "/gps.json", Encoding.UTF8.GetBytes (encripted));
		} else {
			Directory.CreateDirectory (dir);
			File.WriteAllBytes (dir + "/gps.json", Encoding.UTF8.GetBytes (encripted));
		}
	}

	public void Load() {
		string dir = Application.persistentDataPath + "/gqdata";
		// Reads in the reverse order of Save: bytes become Base64 text, the text is decrypted,
		// then the JSON is parsed.
		if (Directory.Exists(dir)) {
			Debug.Log ("Loading");
			byte[] bytes =File.ReadAllBytes(dir + "/gps.json");
			string text = Encoding.UTF8.GetString (bytes);
			text = Decrypt (text);
			var dict = Json.Deserialize (text) as Dictionary<string, object>;
			// Flush resets the fields before the parsed dictionary replaces achieves. Each value
			// is then read by key through ToString and float.Parse, since the parsed numbers can
			// come back as either integer or double objects.
			this.Flush ();
			achieves = dict;

			this.countriesCount = float.Parse(achieves ["countries-count"].ToString ());
			this.stampsWon = float.Parse(achieves ["stamps-won"].ToString ());
			this.flagsCount = float.Parse(achieves ["flags-count"].ToString ());
			this.picturesCount = float.Parse(achieves ["pictures-count"].ToString ());
		}
	}

	public void Flush() {
		this.countriesCount = 0;
		this.stampsWon = 0;
		this.flagsCount = 0;
		this.picturesCount = 0;
		this.achieves = new Dictionary<string, object> ();
	}

	/// <summary>
	/// Uses Rijndael in ECB mode with PKCS7 padding and returns Base64 text, building a new cipher
	/// object on each call; empty input still yields one full padding block.
	/// </summary>
	static string Encrypt(string toEncrypt) {
		Byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_SECRET_KEY!");
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform crypt = rDel.CreateEncryptor();
		byte[] toReturn = crypt.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return Convert.ToBase64String(toReturn, 0, toReturn.Length) ;
	}

	/// <summary>
	/// Mirrors Encrypt: it Base64-decodes the text, decrypts with the same key, mode and padding,
	/// and returns UTF-8 text; input not produced by Encrypt can make the decode or the padding
	/// check throw.
	/// </summary>
	static string Decrypt(string toDecrypt) {
		Byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_SECRET_KEY!");
		byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform crypt = rDel.CreateDecryptor();
		byte[] toReturn = crypt.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return Encoding.UTF8.GetString(toReturn);
	}


}
