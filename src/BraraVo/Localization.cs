/*
 * Loads UI text for the chosen language and writes it into the scene's Localizer texts.
 * SetLanguage saves the language code in PlayerPrefs, shows the flags of the other languages, and
 * rebuilds languageDictionary from the localization JSON resource. In that resource, each Sheet1
 * row maps a Key column to one column per language code. Once the dictionary is filled,
 * PopulateButtons writes the texts, both for Localizers found by a scene search and for those
 * wired in the Inspector. A separate Excel path copies a workbook from streaming assets, reads it,
 * and fills the same dictionary in the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Data;
using System.Collections;
using Excel;
using System.IO;
using Facebook.MiniJSON;
using System.Collections.Generic;

namespace BraraVo {
	public class Localization : MonoBehaviour {
		/// <summary>
		/// Filled by ReadExcelFile with the parsed workbook; only its first table is read.
		/// </summary>
		DataSet result;
		byte[] bytes;

		/// <summary>
		/// Keys come from the sheet's Key column; values come from the column named by Language.
		/// </summary>
		[SerializeField]
		private Dictionary<string, string> languageDictionary;

		public Dictionary<string, string> LanguageDictionary { get { return this.languageDictionary; } }

		/// <summary>
		/// Must match a column header exactly, such as "pt-BR", "en-US" or "es" as set by
		/// SetLanguage; otherwise the row lookup throws.
		/// </summary>
		public string Language;
		public GameObject ptBRFlag;
		public GameObject enUSFlag;
		public GameObject esFlag;
		/// <summary>
		/// PopulateButtons also sets these directly. FindObjectsOfType skips inactive objects, so a
		/// reference here lets the text of an inactive panel be updated.
		/// </summary>
		public Localizer videoRewardTxt;
		public Localizer AssistirVideo;
		public Localizer secondLifeTxt;
		public Localizer AssistirVideoLife;
		public Localizer RespostaCorreta;
		public Localizer RespostaErrada;
		public Localizer HelpTitle;
		public Localizer HelpText;
		public Localizer ExitBalloon;
		public Localizer DailyAward;

		public Localizer EndGameTitle;
		public Localizer EndGameHighscore;
		public Localizer EndGamePoints;
		public Localizer EndGameCorrect;
		public Localizer EndGameCountry;

		public Localizer OutEnergyTitle;
		public Localizer OutEnergyCall;
		public Localizer OutEnergyVideo;

		public Localizer Tutorial01;
		public Localizer Tutorial01Timer;
		public Localizer Tutorial02;
		public Localizer Tutorial03;
		public Localizer Tutorial04;

		public Localizer InfoTip01;
		public Localizer InfoTip02;
		public Localizer InfoTip03;
		public Localizer InfoTip04;

		public Localizer PlayLogin;

		public Localizer WooshInfo;
		public Localizer WooshRanking;
	
		/// <summary>
		/// A new dictionary is made on every call, and a read still waiting is stopped, so switching
		/// language never hits duplicate-key errors from Add.
		/// </summary>
		private void ReadJsonAndPopulateDictionary() {
			languageDictionary = new Dictionary<string, string> ();
			StopCoroutine("ReadJsonFile");
			StartCoroutine("ReadJsonFile");
		}

		IEnumerator ReadJsonFile() {
			// Everything after this wait runs within a single frame, so StopCoroutine in
			// ReadJsonAndPopulateDictionary can only cancel a read that is still waiting here.
			TextAsset ta = (TextAsset)Resources.Load("localization");
			yield return new WaitForSeconds(0.1f);

			string json = ta.ToString();

			var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

			Debug.Log(dict["Sheet1"]);

			// Sheet1 is a JSON array of row objects, for example
			// {"Key":"HelpTitle","en-US":"Help"}; each row adds one entry, and a Key that appears
			// twice makes Add throw.
			List<object> auxList = (List<object>)dict["Sheet1"];

			for(int i=0; i < auxList.Count; i++) {
				Dictionary<string, object> sheet = (Dictionary<string,object>)auxList[i];
				languageDictionary.Add (sheet["Key"].ToString (), sheet[Language].ToString ());
			}


			
			// Runs only after the whole sheet is read, so every lookup sees the full dictionary; a
			// Localizer whose key is missing makes the indexer throw, and the remaining
			// assignments do not run.
			PopulateButtons ();
		}

		/// <summary>
		/// Treats the first row as column headers and adds Key/Language pairs from the first table
		/// into the current dictionary without clearing it, so a key already present throws.
		/// </summary>
		IEnumerator ReadExcelFile(string path) {
			Debug.Log (path);
			WWW www = new WWW(path);
			yield return www;
			byte[] bytes = (byte[])www.bytes.Clone();
			Stream s = new MemoryStream (bytes);
			Debug.Log ("Error: " + www.error);
			Debug.Log ("Texto: " + www.text);
			Debug.Log ("Url: " + www.url);
			IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader (s);

			excelReader.IsFirstRowAsColumnNames = true;
			result = excelReader.AsDataSet ();
			excelReader.Close ();
			for (int i = 0; i < result.Tables [0].Rows.Count; i++) {
				languageDictionary.Add (result.Tables [0].Rows [i] ["Key"].ToString (), result.Tables [0].Rows [i] [Language].ToString ());
			}

			PopulateButtons ();
		}

		IEnumerator CopyFileAsyncOnAndroid() {
			string fromPath = "file://" + Application.streamingAssetsPath + "/";
			string toPath = Application.persistentDataPath + "/";
			string[] filesNamesToCopy = {"localization.xlsx","localization.xlsx"};
			foreach (string fileName in filesNamesToCopy) {
				Debug.Log("copying from " + fromPath + fileName + " to " + toPath);
				WWW www =  new WWW(fromPath + fileName);
				yield return www;
				Debug.Log("yield done");
				File.WriteAllBytes (toPath + fileName, www.bytes);
				Debug.Log("file copy done");
			}
			string path = "file://" + Application.persistentDataPath + "/localization.xlsx";
			StartCoroutine ("ReadExcelFile", path);
		}

		/// <summary>
		/// First updates every active Localizer the search finds, then sets the Inspector-wired
		/// fields directly; among those fields, only HelpText and PlayLogin also get the line-break
		/// conversion.
		/// </summary>
		private void PopulateButtons() {
			Localizer[] texts = FindObjectsOfType<Localizer>();
			for(int i = 0; i < texts.Length; i++) {
				// Replaces the two literal characters backslash and n with a real line break; for
				// example, a cell reading a\nb is shown as a and b on two lines.
				texts[i].text.text = languageDictionary[texts[i].localizer];
				texts[i].text.text = texts[i].text.text.Replace("\\n", "\n");
			}

			this.videoRewardTxt.text.text = languageDictionary[this.videoRewardTxt.localizer];
			this.AssistirVideo.text.text = languageDictionary[this.AssistirVideo.localizer];
			this.secondLifeTxt.text.text = languageDictionary[this.secondLifeTxt.localizer];
			this.AssistirVideoLife.text.text = languageDictionary[this.AssistirVideoLife.localizer];
			this.RespostaCorreta.text.text = languageDictionary[this.RespostaCorreta.localizer];
			this.HelpTitle.text.text = languageDictionary[this.HelpTitle.localizer];
			this.HelpText.text.text = languageDictionary[this.HelpText.localizer];
			this.HelpText.text.text = this.HelpText.text.text.Replace ("\\n", "\n");
			this.ExitBalloon.text.text = languageDictionary [this.ExitBalloon.localizer];

			this.EndGameTitle.text.text = languageDictionary [this.EndGameTitle.localizer];
			this.EndGameHighscore.text.text = languageDictionary [this.EndGameHighscore.localizer];
			this.EndGamePoints.text.text = languageDictionary [this.EndGamePoints.localizer];
			this.EndGameCorrect.text.text = languageDictionary [this.EndGameCorrect.localizer];
			this.EndGameCountry.text.text = languageDictionary [this.EndGameCountry.localizer];

			this.OutEnergyTitle.text.text = languageDictionary [this.OutEnergyTitle.localizer];
			this.OutEnergyCall.text.text = languageDictionary [this.OutEnergyCall.localizer];
			this.OutEnergyVideo.text.text = languageDictionary [this.OutEnergyVideo.localizer];

			this.Tutorial01.text.text = languageDictionary [this.Tutorial01.localizer];
			this.Tutorial01Timer.text.text = languageDictionary [this.Tutorial01Timer.localizer];
			this.Tutorial02.text.text = languageDictionary [this.Tutorial02.localizer];
			this.Tutorial03.text.text = languageDictionary [this.Tutorial03.localizer];
			this.Tutorial04.text.text = languageDictionary [this.Tutorial04.localizer];

			this.InfoTip01.text.text = languageDictionary [this.InfoTip01.localizer];
			this.InfoTip02.text.text = languageDictionary [this.InfoTip02.localizer];
			this.InfoTip03.text.text = languageDictionary [this.InfoTip03.localizer];
			this.InfoTip04.text.text = languageDictionary [this.InfoTip04.localizer];

			this.PlayLogin.text.text = languageDictionary [this.PlayLogin.localizer];
			this.PlayLogin.text.text = this.PlayLogin.text.text.Replace ("\\n", "\n");

			this.WooshInfo.text.text = languageDictionary [this.WooshInfo.localizer];
			this.WooshRanking.text.text = languageDictionary [this.WooshRanking.localizer];
		}

		/// <summary>
		/// Saves the code under "Lang", hides the chosen language's flag and shows the other two.
		/// Any other code changes no flags but still reloads the text from that column.
		/// </summary>
		public void SetLanguage (string lang) {
			Language = lang;
			PlayerPrefs.SetString ("Lang", lang);
			switch (lang) {
			case "pt-BR":
				ptBRFlag.SetActive (false);
				enUSFlag.SetActive (true);
				esFlag.SetActive (true);
				break;
			case "en-US":
				ptBRFlag.SetActive (true);
				enUSFlag.SetActive (false);
				esFlag.SetActive (true);
				break;
			case "es":
				ptBRFlag.SetActive (true);
				enUSFlag.SetActive (true);
				esFlag.SetActive (false);
				break;
			}
			ReadJsonAndPopulateDictionary ();
		}
	}
}
