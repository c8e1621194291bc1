using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

// There are some replies for better readability: // c 2 c OR // END c 2 c
// And they are:
// COUNTRIES, CAMERA, IMAGES, SHADES, COROUTINES, SEARCH, EXIT, AGAIN, LOSE, TUTORIAL, START_END_GAME, MAP, TIMER, AUDIO, TIPS, POWERUPS, LANGUAGE
public class GameController : MonoBehaviour {

	// Pin to appear on the world map.
	public GameObject pinToWorldMap;

	// COUNTRIES
	public GameObject[] countries;

	// Selected country to be shown on the game.
	private Country selectedCountry;

	// Number of textual tips shown on the game session (later used to define which panel to show on the UI).
	private int numberOfTextTips;
	// Number of extra textual tips shown on the game session (also later used to define which panel to show on the UI).
	private int numberOfExtraTextTips;
	// Number of tips shown on the game session (both visual and textual tips).
	private int numberOfTips;

	// List containing the 4 tips selected to show on the next game session.
	private List<string> selectedTips; 
	// List containing all the possible tips the user might ask during a game session.
	[SerializeField]
	private List<string> possibleTips; // All the possible tips.
	// List containing all the possible extra tips (free tips).
	[SerializeField]
	private List<string> possibleExtraTips;


	// --------------------- COUNTRIES ------------------------ 
	// Reference to the Countries class.
	public Countries c;
	// List containing all the countries on the game.
	public List<Country> allCountries;

	// All the possible image flags.
	public List<Sprite> allFlags; // list containing all the image flags to be shown for searches

	// Base button to copy, accept the search results.
	public GameObject baseButton;

	// Flag and flag variants.
	public GameObject flag;
	public GameObject flag480;
	public GameObject flagSquare;

	// Screen to appear when user finishes the game.
	public GameObject correctAnswerScreen;
	public GameObject wrongAnswerScreen;
	public GameObject endGameScreen;

	// game tutorial
	public GameObject[] tutorialFingers;


	// Common variables.
	private bool search;
	public string toSearch;

	private bool playing;
	private float timer;
	private bool timeStart;
	private bool timeUp;
	private bool stopTime;
	private int minutes;
	private int seconds;
	private int points;
	private int myPoints;
	private int correctGuesses;

	// PowerUps variables
	private bool secondChance;
	private bool stopTimePowerup;
	private bool extraSecondsPowerup;
	private int extraTipPowerup;

	// Powerups buttons
	public Button SecondChanceBtn, StopTimeBtn, ExtraSecondsBtn, ExtraTipBtn;

	// Variables to control object active in scene.
	private GameObject flagObject;

	// ------------- TUTORIAL -------------
	private int tutorialNumber;	// Define the tutorial step normally


	// Respective audio controller on the game.
	private AudioController audioController;

	// Game time variables
	private Text timeText;
	private bool timeEnding;

	// Reference to the Unity Ads controller script of the game.
	private UnityAdsController adsController;

	// Canvas for rewarded ad asking.
	public GameObject RewardedCanvas;

	// Check if user already showed an ad.
	private bool showedAd;

	// Reference to the worldmap camera.
	public Camera WorldmapCamera;
	public Vector3 WorldmapCamPosition;

	private string selectedLanguage;

	// Pause the game while looading worldmap or showing a rewarded video.
	private bool paused;

	// Reference to the Localization object in game.
	BraraVo.Localization localization;

	// Panel to appear if no lifes are left.
	public GameObject NoEnergyPanel;

	// Reference to the Facebook controller.
	public FacebookController facebookController;

	// Scroll bar in the search tayout.
	public Scrollbar SearchScrollbar;

	// Google play login asking pop up
	public GameObject GooglePlayLogin;
	public Text tipCountingText;

	// Default values for the photo frame and photo tips
	private Vector2 defaultPhotoFrameSize, defaultPhotoFrameAnchor;

	// List the 4 countries to be guessed in each game.
	List<Country> selectedCountries;

	// Transform from each flag position
	public Transform FlagNormal;
	public Transform Flag480;
	public Transform FlagSquare;

	// Search results content
	private GameObject searchResultsContent;


	public Button NextTipBtn;
	public Text AnswerText, SearchText;

	public CountryFlag countryFlag;

	// Copy base button to screen
	private GameObject toCopy;

	// To exit game current beeing played
	public Button ExitGameBtn;



	[SerializeField]
	private Text PaisCorretoText;

	// Animate the main menu
	public MainMenuAnimator mainMenuAnimator;

	// To show a single rewarded ad and not chance when wait for the video to load
	private bool showingAd;

	// shades vars
	public RectTransform shades;

	public Image photoTip;
	private Vector2 photoDefaultSize, photoDefaultAnchor;
	private Sprite myPhoto;

	// Game loader components
	public Text WrongAnswerText;
	public GameObject WooshMessager;
	public Button PlayButton;


	private void ConnectToPlayServices() {
		
		// Authenticate and register a ProcessAuthentication callback
		// This call needs to be made before we can proceed to other calls in the Social API
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				// Change playply button status to log in
				if (success)
					GameObject.Find ("GoogleLoginButton").GetComponent<Image>().color = new Color32(150, 171, 56, 255);
				UpdateAndComparePlayerAchievements();
			});
		}
	}

	private void UpdateAndComparePlayerAchievements() {
		if (Social.localUser.authenticated) {
			int countriesCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_07").CurrentSteps;
			int stampsWon = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_15").CurrentSteps;
			int picturesCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_12").CurrentSteps;
			int flagsCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_30").CurrentSteps;
			AchievementsController.Instance.CompareGoogleServicesAchieves(countriesCount, stampsWon, picturesCount, flagsCount);
		}
	}



	// Use this for initialization
	void Start () {
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Connect to Google Play Games services
		if (!PlayerPrefs.HasKey ("GooglePlayLogin")) {
			GooglePlayLogin.SetActive(true);
		}
		else if (PlayerPrefs.GetString ("GooglePlayLogin").Contains ("Yes")) {
					ConnectToPlayServices (); // open the connection
		}

		// Starting local variables.
		numberOfTips = 0;
		numberOfTextTips = 0;
		numberOfExtraTextTips = 0;
		selectedTips = new List<string> ();
		possibleTips = new List<string> ();
		possibleExtraTips = new List<string> ();
		tutorialNumber = 0;

		// COUNTRIES
		if (PlayerPrefs.HasKey ("Lang")) {
			selectedLanguage = PlayerPrefs.GetString ("Lang");
		} else { // al lang not set, set to pt-br
			selectedLanguage = "pt-BR";
			PlayerPrefs.SetString ("Lang", "pt-BR");
		}

		LoadCountries ();

		// Set tutorial to be seen.
		if (!PlayerPrefs.HasKey ("Tutorial")) { // Start game with tutorial
			PlayerPrefs.SetString ("Tutorial", "Yes");
		}
		// END COUNTRIES

		// CAMERA
		WorldmapCamera = GameObject.Find ("Worldmap Camera").GetComponent<Camera> ();
		WorldmapCamPosition = WorldmapCamera.transform.position;

		// Reset variables in case player already playing on 'playing' state.
		timer = 180f;
		timeStart = false;
		timeUp = false;
		myPoints = 0;

		// PowerUps variables
		secondChance = false;
		stopTimePowerup = false;
		extraSecondsPowerup = false;
		extraTipPowerup = 0;

		// Reset variables to control the flag gameobject.
		flagObject = null;

		// Get the game timer clock text.
		timeText = GameObject.Find ("Time").GetComponent<Text> ();

		// Set the game audio controller object, and play default music.
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
		timeEnding = false;	// set the default timer to the learning mode timer.

		// Get the reference to the UnityAdsController.
		adsController = GetComponent<UnityAdsController> ();
		showedAd = false;

		// Desactivate the RewardedCanvas on startup
		RewardedCanvas.SetActive (false);

		// END CAMERA

		// LANGUAGE
		// Get to options menu and set the dropdown to the selected language
		localization =  GameObject.Find("LocalizationController").GetComponent<BraraVo.Localization>();

		// Check the current language, if exist.
		if (PlayerPrefs.HasKey ("Lang")) {
			localization.SetLanguage (PlayerPrefs.GetString ("Lang"));
		} else { // If not changed, load and set to pt-BR
			PlayerPrefs.SetString ("Lang", "pt-BR");
			localization.SetLanguage ("pt-BR");
		}

		// Default size and anchor for the default photo frame in the game.
		photoDefaultSize = GameObject.Find ("PhotoTip").GetComponent<RectTransform> ().sizeDelta;
		photoDefaultAnchor = GameObject.Find ("PhotoTip").GetComponent<RectTransform> ().anchoredPosition;
		defaultPhotoFrameSize = GameObject.Find ("PhotoFrame").GetComponent<RectTransform> ().sizeDelta;
		defaultPhotoFrameAnchor = GameObject.Find ("PhotoFrame").GetComponent<RectTransform> ().anchoredPosition;

		// Get the countries that should be selected for the next game session.
		selectedCountries = new List<Country> ();
		// END LANGUAGE

		// Get default results content
		searchResultsContent = GameObject.Find ("SearchResultsContent");

		// Game state after loading
		paused = true; 

		// Get country flag class
		countryFlag = GetComponent<CountryFlag>();
	}

	private void LoadCountries() {
		// Clean selected countries list
		selectedCountries = new List<Country>();
		// Get the reference to the main Countries class.
		c = new Countries ();
		// Load the countries from the respective string PossibleCountriesList
		c.Load (selectedLanguage);

		allCountries = c.countries;
		allCountries = allCountries.OrderBy (p => p.Nome).ToList ();
	}
		
	public void SetAutoPlayLogin (string option) {
		PlayerPrefs.SetString ("GooglePlayLogin", option);
		if (option.Contains ("Yes")) {
			ConnectToPlayServices (); // open the connection
		}
	}

	public void GooglePlayButtonLogin () {
		if (Social.localUser.authenticated) {
			(Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
			// Change playply button status to log off
			GameObject.Find ("GoogleLoginButton").GetComponent<Image>().color = Color.grey;
		} else {
			ConnectToPlayServices ();
		}
	}

	private void ShowTime() {
		// minutes and seconds are floored from the float timer. For example, 125.7 s gives 2
		// minutes and 5 seconds, shown as "2:05".
		minutes = Mathf.FloorToInt (timer / 60F);
		seconds = Mathf.FloorToInt (timer - minutes * 60);
		string textTime = string.Format ("{0:0}:{1:00}", minutes, seconds);
		// A negative timer would floor to values like "-1:59", so the text is forced to "0:00"
		// before the game is finished.
		if (timer <= 0) {
			textTime = "0:00";
			FinishGame ();
		}
		timeText.text = textTime;
	}

	private void OnApplicationPause(bool pauseStatus) {
		// While the MainMenu object exists, pausing does not touch the timer.
		if (GameObject.Find ("MainMenu")) {
			// if the player haven't started the game
			// don't take any actions
			return;
		}

		// The wall-clock time is stored when the app pauses and subtracted when it resumes, so
		// time spent in the background still counts against a running match.
		if (timeStart && !timeUp) {
			if (pauseStatus) {
				PlayerPrefs.SetString ("GameControllerDateTime", Convert.ToString(DateTime.Now));
			} else {
				// This parses the string written by Convert.ToString(DateTime.Now) under the same
				// current culture. The parse depends on the pause branch having run first for this
				// key.
				DateTime pauseStarted = DateTime.Parse(PlayerPrefs.GetString("GameControllerDateTime"));
				TimeSpan secondsPassed = DateTime.Now - pauseStarted;
				timer -= (float)secondsPassed.TotalSeconds; // convert double to float
				// timer is clamped to 0 only when no ad has been shown and none is showing.
				// Otherwise a negative value is left for ShowTime to handle.
				if (timer <= 0 && !showedAd && !showingAd) {
					timer = 0;
				}
				ShowTime();
			}
		}
	}

	// Fixed Update is called once per frame
	void FixedUpdate () {
		if (paused)
			return;

		// ----- TIMER ------ 
		if (timeStart && !timeUp && !stopTime && PlayerPrefs.GetString ("Tutorial").Contains ("No")) {
			timer -= Time.deltaTime;
			ShowTime ();

			// Start tick-tac music when theres 15 seconds left
			if (timer <= 15f && !timeEnding) {
				timeEnding = true;
				audioController.PlayBackgroungLoopSound ("ticking", true);
				timeText.color = new Color32 (255, 0, 0, 255);
			}
			// ShowTime also calls FinishGame when timer <= 0, so both paths can fire in the same
			// step. FinishGame returns early only while showingAd is set.
			if (minutes <= 0 && seconds <= 0 && !timeUp) {
				FinishGame ();
			}
		} // ----- END TIMER ------

		// ------ SEARCH ------ 
		if (search) {
			// The flag is cleared first, so the result list is rebuilt at most once per
			// FixedUpdate, however many letters were typed since the last step.
			search = false;
			// Reset scroll bar position to top so user can see the results
			SearchScrollbar.value = 1;
			// Delete the last results if they're there.
			if (GameObject.Find ("ButtonsParent")) {
				// Destroy takes effect at the end of the frame. Find is called twice here, and the
				// old parent is still present until the frame ends, while the new one is created
				// in the same step.
				Destroy (GameObject.Find ("ButtonsParent"));
			}

			GameObject mainObject = new GameObject ();
			mainObject.name = "ButtonsParent";

			// Prefix match after lower-casing and stripping accents on both sides, so typing "a"
			// lists every name whose unaccented form starts with "a". Results keep the
			// alphabetical order that allCountries was sorted into when it was loaded.
			var selectedCountries = allCountries.Where (C => RemoveAccents (C.Nome.ToLower ()).StartsWith (RemoveAccents (toSearch.ToLower ()))).Select (C => C.Nome);
			List<string> selectedResults = selectedCountries.ToList<string> ();
			int i = 0;

			foreach (string result in selectedResults) {
				// The content height is set to 65 for the first result, and every result after it
				// adds 61 further down. Three results give 65 + 61 + 61 = 187.
				if (i == 0) { // default size 65 if its the first, or the bug with default start button (the last button) removes 60f, or 61f
					searchResultsContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (searchResultsContent.GetComponent<RectTransform> ().sizeDelta.x, 65f);
				}
				toCopy = baseButton;
				Transform p = toCopy.transform.parent;
				// Create new mainobject and set the parent to the same parent of the button
				mainObject.transform.SetParent (p);
				// Copy button with the instantiate command of a GameObject toCopy
				GameObject newButton = Instantiate (toCopy, toCopy.transform.position, toCopy.transform.rotation) as GameObject;
				// Set parent of the new button to the same parent of the default one
				newButton.transform.SetParent (p); 
				// Redefine poosition of the new button according to the index i
				newButton.GetComponent<RectTransform>().anchoredPosition = new Vector2 (newButton.GetComponent<RectTransform>().anchoredPosition.x, newButton.GetComponent<RectTransform>().anchoredPosition.y - 60.5f * i);
				// Redefine the scale of the new object to the default one
				newButton.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
				// Change text of the copied button to selected search result
				newButton.transform.FindChild("Text").GetComponent<Text>().text = result;

				// activate new button
				newButton.SetActive (true);
				// The button is named after the country because CheckAnswer compares
				// countryButton.name with selectedCountry.Nome. Renaming it here would make every
				// guess count as wrong.
				newButton.name = result;

				// resize the results object
				if (i >= 1) {
					p.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (p.gameObject.GetComponent<RectTransform> ().sizeDelta.x, p.gameObject.GetComponent<RectTransform> ().sizeDelta.y + 61f);
				}

				// finish adding to the object
				newButton.transform.SetParent (mainObject.transform);
				i++;
			}
		} // ----- END SEARCH ------
	}

	private void StartGame () { // Start game mechanims according to current game status
		// START TUTORIAL ////////////////////////////////////////
		if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes") && tutorialNumber == 0) {
			// Start the tutorial panel to show animations and behaviors.
			tutorialFingers [tutorialNumber].SetActive (true);
			tutorialNumber++; // change to next animation
		}
		// END TUTORIAL ////////////////////////////////////////


		// START COUNTRIES ////////////////////////////////////////
		// Enable next tip button - in start game only
		NextTipBtn.interactable = true;

		// Gets a new collection the first time the game loads
		if (selectedCountries.Count == 0) {
			selectedCountries = new List<Country>();
			Select4Countries ();
		} else {
			SelectCountry ();
		}
		// END COUNTRIES ////////////////////////////////////////

		// START TIPS ////////////////////////////////////////
		ResetPossibleTips ();
		ResetPhoto ();

		// Reset game tips to the 3 default ones.
		// The user can get extra tips that are free, but further ones may cost money.
		numberOfTips = 0;
		numberOfExtraTextTips = 0;
		numberOfTextTips = 0;
		// END TIPS ////////////////////////////////////////

		// START POWERUPS ////////////////////////////////////////
		// Default start values for the PowerUps.
		stopTimePowerup = false;
		extraSecondsPowerup = false;
		extraTipPowerup = 0;
		secondChance = false;
		ResetPowerUps ();
		// END POWERUPS ////////////////////////////////////////

		// START MAP ////////////////////////////////////////
		ResetMap();
		pinToWorldMap.SetActive (false); // Default behavior - unless explicity by the end game reward.
		// END MAP ////////////////////////////////////////


		// START UI, BUGS ////////////////////////////////////////
		ResetTextTips(); // To avoid text bugs.
		// This shows "x3" because numberOfTips was just reset to 0. The SelectTip call below
		// immediately changes it to "x3" counted against 4 (4 - 1).
		tipCountingText.text = "x" + (3 - numberOfTips).ToString ();

		// Restart variables for the
		toSearch = string.Empty;
		SearchText.text = toSearch;
		// Delete the search results if they're there.
		if (GameObject.Find ("ButtonsParent")) {
			Destroy (GameObject.Find ("ButtonsParent"));
		}

		// Hide screens
		correctAnswerScreen.SetActive (false);
		wrongAnswerScreen.SetActive (false);

		// Reset search results scroll bar
		searchResultsContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (searchResultsContent.GetComponent<RectTransform> ().sizeDelta.x, 35f);

		// Default in case the player is in tutorial mode but loosed a match
		if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes")) {// Restart tutorial
			ExitGameBtn.interactable = false;
		}

		// After the timer has expired, playing, stopTime and points are left untouched, so tips
		// and guesses stay blocked until NewGame clears timeUp.
		if (!timeUp) { // Only if the time did not expire
			playing = true; // variable to block search and tips as playing is not true
			stopTime = false; // powerups for time stop
			// 28 is the score for a guess made on the first tip. Every tip after the first takes
			// away 4, so with all four tips a correct guess gives 28 - 12 = 16.
			points = 28; // Points for 3 tips, mechanism will reduce 4 points to each tip.
		}
		// These run after the tutorial check above, so the exit button always ends up interactable
		// and that earlier assignment has no lasting effect.
		ExitGameBtn.interactable = true; // In case of tutorial for power up
		NextTipBtn.interactable = true; // In case of tutorial for power up
		// Every round opens with one free tip that costs neither points nor time, since both
		// deductions skip numberOfTips == 1.
		SelectTip(false);
		// END UI, BUGS ////////////////////////////////////////
	}

	private void NewGame(bool replayAudio = false) { // Create new session
		// START UI, BUGS ////////////////////////////////////////
		endGameScreen.SetActive (false);
		// Reset main menu animation
		mainMenuAnimator.Reset();

		// Reset timer and points.
		timeStart = true;
		showedAd = false;
		myPoints = 0;
		GameObject.Find ("Pontos").GetComponent<Text> ().text = "" + myPoints.ToString ();
		correctGuesses = 0;
		// A session starts with 180 s (3:00). Correct guesses add 5 s, wrong ones take away 5 s,
		// and each tip after the first takes away 2 s.
		timer = 180f;
		timeUp = false;
		timeEnding = false;
		if (replayAudio) {
			audioController.PlayBackgroungLoopSound ("background", false);
		}
		paused = false; // Play game!

		// Sets the time's up country text to global game reference.
		PaisCorretoText.text = localization.LanguageDictionary ["Game-EndCorreto"];

		// Reset game audio
		audioController.PlayBackgroungLoopSound ("background", false);
		// END UI, BUGS

		ResetTextTips();
		DeleteFromSearch(); // Will reset and deletes search gameobjects
		ResetMap();
		ResetPowerUps ();
		ResetPossibleTips ();
		ResetPhoto ();

		StartCoroutine (ResetFlag());
		// One life is used for every new session, including restarts.
		FindObjectOfType<LivesController>().UseLife();

		// StartGame has to run after timeUp is cleared above, or its playing/points setup is
		// skipped.
		StartGame();
	}

	private void ResetTutorial() {
		// Every finger after the first is hidden and step 0 is shown again. tutorialNumber grows
		// with each typed letter, past the last finger, so it cannot bound the loop.
		for (int i = tutorialFingers.Length - 1; i > 0; i--) {
			tutorialFingers [i].SetActive (false);
		}

		tutorialFingers [0].SetActive (true);
		tutorialNumber = 0;
	}

	private void FinishGame () {
		// While a rewarded ad is playing, repeated timeouts are ignored, so the offer and the end
		// screen cannot stack on top of it.
		if (showingAd) {
			return; // avoids fake buttons clicks
		}
		// Check if user already showed ad.
		if (!showedAd && adsController.HasRewardedAd()) {
			RewardedCanvas.SetActive(true);
		} else {
			RewardedAd(false);
		}
	}

	public void ShowAd(bool show){
		RewardedCanvas.SetActive (false); // Public function for onclick buttons

		// if user doesnt show a rewarded ad, end game
		if (!show) {
			EndGame();
			return;
		}
		showingAd = true; // To avoid fake buttons clicks
		paused = true;
		adsController.ShowRewardedAd (RewardedAd);
	}

	// Called when the user watches or skips an ad.
	public void RewardedAd(bool finished){
		// showedAd is set even when the ad is skipped, so the offer never comes back in this
		// session.
		showedAd = true;

		// Add 30 seconds - one time only
		if (finished) {
			// A completed ad continues the match with exactly 30 s, whatever the timer held
			// before.
			timer = 30f;
			finished = false;

			// Resets global match audio
			audioController.StopBackgroundLoop(true);
			audioController.PlayBackgroungLoopSound ("background", false);
			// Reset game timer mechanics
			timeText.color = new Color32 (0, 255, 0, 255);
			timeEnding = false;
			paused = false;
			showingAd = false;
		} else {
			showingAd = false;
			EndGame();
		}
	}

	private void EndGame() { // Ending game mechanics
		// Show & set EndScreen infos
		timeUp = true;
		GameObject.Find ("Time").GetComponent<Text> ().text = "0:00";

		// EndGameScoreData is called twice with the same points before the leaderboard report
		// below.
		DataController.Instance.EndGameScoreData (myPoints);
		DataController.Instance.Save ();
		// END UI, BUGS ////////////////////////////////////////

		// Reset game music
		audioController.StopBackgroundLoop(false);
		audioController.StopBackgroundLoop(true);
		audioController.PlayEffect("timeUp");
		endGameScreen.SetActive (true);

		SetEndGameInfos ();

		// 2401
		// Set correct country text in ED screen
		if (GameObject.Find ("PaisCorreto")) {
			GameObject.Find ("PaisCorreto").GetComponent<Text> ().text = localization.LanguageDictionary ["Game-EndCorreto"] + selectedCountry.Nome;
		}


		// COM 2401


		// 2401
		DataController.Instance.EndGameScoreData(myPoints);
		if (Social.localUser.authenticated) {
			// reportar o score
			CheckFirstAchievement();
			// The stored highscore is reported, not this session's points.
			Social.ReportScore(DataController.Instance.Highscore, "LEADERBOARD_ID_HIGHSCORE", (bool success) => {
				// Handle success or failure
			});
			
			CheckDevsScoreAchievement();
		}
		// COM 2401
	}


	private void CheckDevsScoreAchievement() {
		if (Social.localUser.authenticated && DataController.Instance.Highscore > 400) {
			// achievement completed - Para os Devs <3
			Social.ReportProgress("ACHIEVEMENT_ID_25", 100.0f, (bool success) => {});
		}
	}

	private void CheckFirstAchievement() {
		if (Social.localUser.authenticated) {
			// achievement completed - Os Primeiros
			Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, (bool success) => {});
		}
	}
	
	public void ShowAchievementsScreen () {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI ();
		}
	}

	public void ShowPlayServicesLeaderboard () {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
		}
	}

	// Get terms from the option.json file and set in the UI endgame objects
	private void SetEndGameInfos() {
		GameObject.Find ("PontosEnd").GetComponent<Text> ().text = localization.LanguageDictionary["Game-EndPoints"] + " " + myPoints;
		GameObject.Find ("AcertosEnd").GetComponent<Text> ().text = localization.LanguageDictionary["Game-EndCorrect"] + " " + correctGuesses;
		GameObject.Find ("HighscoreEnd").GetComponent<Text>().text = localization.LanguageDictionary["Game-EndHighscore"] + " " + DataController.Instance.Highscore;
	}

	public void ExitGame () { // Exit current game
		// Pause game
		paused = true;
		// Reset game music
		audioController.StopBackgroundLoop(true);
		audioController.PlayBackgroungLoopSound ("background", false);

		// Reset game timer mechanics
		timer = 180f;
		timeText.color = new Color32 (0, 255, 0, 255);

		ResetTextTips();
		DeleteFromSearch(); // Will reset and deletes search gameobjects
		ResetMap();
		ResetPowerUps();
		ResetPhoto ();

		if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes")) {// Restart tutorial
			ResetTutorial ();
		}
		StopAllCoroutines ();
	}

	IEnumerator NewGameCountdown() {
		Debug.Log ("New Game Starting");
		yield return new WaitForSeconds (3);
		NewGame (false);
	}

	// END UI, BUGS ////////////////////////////////////////

	private void ResetPossibleTips() {
		possibleTips.Clear ();
		possibleTips.Add ("flag");
		possibleTips.Add ("capital");
		possibleTips.Add ("area");
		possibleTips.Add ("language");
		possibleTips.Add ("currency");
		possibleTips.Add ("primeiraLetra");
		possibleTips.Add ("populacao");
		possibleTips.Add ("religiao");
		possibleTips.Add ("foto");
		possibleTips.Add ("territory");

		possibleExtraTips.Clear ();
		possibleExtraTips.Add ("primeiraLetra");
		possibleExtraTips.Add ("segundaLetra");
		possibleExtraTips.Add ("foto");
		possibleExtraTips.Add ("flag");
		possibleExtraTips.Add ("territory");
	}

	private void Select4Countries(){
		// The loop collects 5 distinct countries. A duplicate draw decrements i and tries again,
		// so fewer than 5 countries in allCountries would make it loop forever.
		for (int i = 0; i < 5; i++) {
			int random = UnityEngine.Random.Range (0, allCountries.Count);
			if (!selectedCountries.Contains (allCountries [random])) {
				selectedCountries.Add (allCountries [random]);
			} else {
				i--;
			}
		}
		SelectCountry ();
	}

	public void SelectCountry(){
		// get the first one, then remove right away
		selectedCountry = selectedCountries [0];
		selectedCountries.RemoveAt (0);

		// Photos load asynchronously. A photo tip chosen before loading finishes sees a partial
		// list.
		StartCoroutine (LoadPhotos (selectedCountry));
	}

	// Where tip is random
	public void SelectTip(bool extraTip = false){
		string selectedTip = string.Empty; // To store the given tip.

		// Check if the tip number hasnt passed
		if (extraTip && numberOfExtraTextTips < 2) {
			// Get to the extra tips - will not count for score
			int random = UnityEngine.Random.Range (0, possibleExtraTips.Count);
			selectedTip = possibleExtraTips [random];

			// && binds tighter than ||, so this reads primeiraLetra OR (segundaLetra while
			// primeiraLetra is still available). Drawing segundaLetra first therefore shows the
			// first letter instead.
			if (selectedTip == "primeiraLetra" || selectedTip == "segundaLetra" && possibleExtraTips.Contains ("primeiraLetra")) { // Correct for primera letra tip
				numberOfExtraTextTips++;
				StartCoroutine (SetText (GameObject.Find ("ExtraTextTip" + numberOfExtraTextTips).GetComponent<Text> (),
					localization.LanguageDictionary ["Game-PrimeiraLetra"] + " : " + selectedCountry.Nome [0]));
				possibleTips.Remove ("primeiraLetra");
				possibleExtraTips.Remove ("primeiraLetra");
				return;
			} else if (selectedTip.Contains ("segundaLetra")) { // Correct for second letra tip
				numberOfExtraTextTips++;
				// Nome[1] needs names of at least two characters.
				StartCoroutine (SetText (GameObject.Find ("ExtraTextTip" + numberOfExtraTextTips).GetComponent<Text> (), localization.LanguageDictionary["Game-SegundaLetra"] + " : " + selectedCountry.Nome [1].ToString ().ToUpper ()));
				possibleExtraTips.Remove ("segundaLetra");
				return;
			} else {
				possibleExtraTips.Remove (selectedTip);
				if (possibleTips.Contains (selectedTip)) {
					possibleTips.Remove (selectedTip);
				}
			}
		} else if (numberOfTips < 4 && playing && !timeUp) {
			// Get the tip and remove it from the list!
			int random = UnityEngine.Random.Range (0, possibleTips.Count);
			selectedTip = possibleTips [random];

			// Tip for the tutorial will always be primeiraLetra (in case its in tutorial mode and already selected a country)
			if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes") && tutorialNumber == 1) {
				// Remove from possible and extra tips!
				possibleTips.Remove ("flag");
				possibleExtraTips.Remove ("flag");

				// default tutorial set
				tutorialFingers [0].SetActive (false);
				tutorialFingers [tutorialNumber].SetActive (true);
				tutorialNumber++; // change to next animation
				selectedTip = "primeiraLetra";
			}

			// Each shown tip is removed from both pools, so it cannot repeat within a round.
			// ResetPossibleTips refills the pools every round.
			possibleTips.Remove (selectedTip);			
			// Remove from possible extra tips to avoid repetition as well
			if (possibleExtraTips.Contains (selectedTip)) {
				possibleExtraTips.Remove (selectedTip);
			}

			// Increment tip counters
			if (selectedTip.Contains ("flag") || selectedTip.Contains ("foto") || selectedTip.Contains ("territory")) {
				// Just flag to search, increment only the number of tips
				numberOfTips++;
			} else {// Text based tip! Increment both
				numberOfTips++;
				numberOfTextTips++;
			}

			// Disable next button if the player reached the max tips
			if (numberOfTips == 4) {
				GameObject.Find ("NextTipBtn").GetComponent<Button> ().interactable = false;
			}

			// Update how many tips are left text
			tipCountingText.text = "x" + (4 - numberOfTips).ToString();

			// PONTOS
			// Contabilizar o ponto perdido pelo uso de tips, mas possibilitar a compra da dica mesmo
			// assim para o usuario nao ficar sem tips
			// Start score in 28 points for a correct answer at 1st tip
			if (numberOfTips != 1) {
				points -= 4;
			}

			// Reduz tempo por usar a dica apenas se nao for a primeira vez
			if (PlayerPrefs.GetString ("Tutorial").Contains ("No") && numberOfTips != 1) {
				timer -= 2f;
			}

			// A tip's time cost can end the match when it takes the timer to 0.
			if (timer <= 0) {
				timer = 0;
				ShowTime ();
				FinishGame ();
			}
		} else {
			Debug.LogWarning ("Out of tips");
			return;
		}

		// Flag tip triggered
		if (selectedTip.Contains("flag") && !timeUp) {
			ShowTime ();
			StartCoroutine (SetFlag (selectedCountry));
			AchievementsController.Instance.AddFlagCount ();
		}

		// Image tip triggered
		else if (selectedTip.Contains("foto") && !timeUp) {
			SetPhoto (selectedCountry);
			AchievementsController.Instance.AddPictureCount ();
		}

		// Show target on the map
		else if (selectedTip.Contains ("territory")) {
			ZoomIntoMap ();
		}
		// Hint, capital, etc
		else { // Text based tips
			// Check 1st character hint tip
			if (selectedTip.Contains ("primeiraLetra")) {
				// The first-letter text is written, and the generic ReturnTextTip text is then
				// appended to the same slot.
				StartCoroutine (SetText (GameObject.Find ("TextTip" + numberOfTextTips).GetComponent<Text> (), 
					localization.LanguageDictionary ["Game-PrimeiraLetra"] + " : " + selectedCountry.Nome [0]));
			}

			// Get text from the tips async
			StartCoroutine (SetText (GameObject.Find ("TextTip" + numberOfTextTips).GetComponent<Text> (), selectedCountry.ReturnTextTip (selectedTip)));
		}
	}

	private void ResetMap() {
		// Stop routine and zoom out objects!
		StopCoroutine ("WorldTarget");
		StopCoroutine ("ZoomMap");

		// Set camera position and scale to default
		WorldmapCamera.transform.position = WorldmapCamPosition;
		// This is the fully zoomed-out map size. ZoomMap shrinks it to 500.
		WorldmapCamera.orthographicSize = 2940.188f;
	}

	private void ZoomIntoMap() {
		// Show country, or set to not go to the mail menu if already there?
		Vector3 positionOnScreen = GameObject.Find (selectedCountry.Bandeira).transform.position;
		pinToWorldMap.SetActive (true);
		pinToWorldMap.transform.position = positionOnScreen;
		// The camera keeps its original height and only moves sideways toward the pin.
		positionOnScreen.y = WorldmapCamPosition.y;

		// Start zoom mechanics
		StartCoroutine("ZoomMap");
		StartCoroutine ("WorldTarget", positionOnScreen);
	}

	// Moves the camera to a target
	IEnumerator WorldTarget (Vector3 position) {
		// Slerp moves 8% of the way each step. The loop ends on exact float equality of x.
		while (WorldmapCamera.transform.position.x != position.x) {
			Vector3 aux = Vector3.Slerp (WorldmapCamera.transform.position, position, 0.08f);
			WorldmapCamera.transform.position = aux;
			yield return new WaitForSeconds(0.001f);
		}
	}

	// Zooms the camera into the selected object (flag)
	IEnumerator ZoomMap () {
		while (WorldmapCamera.orthographicSize > 500f) {
			// This shrinks by 2440 per second of frame time. From 2940 to 500 takes about one
			// second.
			WorldmapCamera.orthographicSize -= Time.deltaTime * 2440f;
			yield return new WaitForSeconds (0.001f);
		}
	}

	IEnumerator SetText(Text textObject, string textToWrite) {
		audioController.PlayEffect ("scribble");

		for (int i = 0; i < textToWrite.Length; i++) {

			// Make dynamic write
			textObject.text += textToWrite [i];
			// The delay is inversely proportional to frame time, so it stays near zero and letters
			// come about one per frame.
			yield return new WaitForSeconds(.00001f / Time.deltaTime);
		}
	}

	IEnumerator SetFlag(Country country) {
		StartCoroutine (OpenShades ()); // Open shades

		// Set solved flag to the game UI
		countryFlag.SetFlag (country, FlagCallback);
		yield return new WaitForSeconds(.0001f);
	}

	public void FlagCallback (bool success) {
		stopTime = false;
		playing = true;
		CheckFlagsAchievements ();

		// This method fixes image bugs
		Resources.UnloadUnusedAssets ();
	}

	// 2401
	private void CheckFlagsAchievements() {
		if (Social.localUser.authenticated) {
			// start achievements
			
			int flagGoogleCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_30").CurrentSteps;
			float flagsCount = AchievementsController.Instance.FlagsCount;
			
			int incrementCount = 0;
			// Only the positive difference between the local count and the server's steps is
			// pushed.
			if (flagsCount > flagGoogleCount) {
				incrementCount = (int)flagsCount - flagGoogleCount;
			}
			
			if (incrementCount > 0) {
				int currentAchievementSteps;
				int totalAchievementSteps;
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_27").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_27").TotalSteps;
				// If the increment would go past the remaining steps, the achievement is reported
				// as 100% instead of being incremented.
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_27", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_27", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_28").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_28").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_28", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_28", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_29").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_29").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_29", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_29", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_30").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_30").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_30", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_30", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
			}
		} // google services achieves
	}
	// COM 2401

	// Resets the flag UI object
	IEnumerator ResetFlag() {

		// Reset the flag object
		countryFlag.ResetFlag ();
		yield return new WaitForSeconds (.01f);
		StartCoroutine (CloseShades ());
	}

	private void HardResetFlag() {
		try {
			// set main flag object positions
			Vector3 tempPosition = FlagNormal.position;
			tempPosition.y = -25;
			FlagNormal.position = tempPosition;

			tempPosition = Flag480.position;
			tempPosition.y = -25;
			Flag480.position = tempPosition;

			tempPosition = FlagSquare.position;
			tempPosition.y = -25;
			FlagSquare.position = tempPosition;

			flagObject.GetComponent<Renderer> ().material.mainTexture = null;
			flagObject.GetComponent<Cloth> ().enabled = false;
			flagObject.SetActive (false);
		} catch (Exception ex) {
			Debug.LogError (ex.Message);
		}
	}

	IEnumerator OpenShades() {
		audioController.PlayEffect ("blinds");

		// Set normal shades values
		float targetHeight = -335f;
		float currentHeight = shades.sizeDelta.y;
		while (currentHeight > targetHeight) {
			currentHeight -= 10f;
			shades.sizeDelta = new Vector2 (shades.sizeDelta.x, currentHeight);
			yield return new WaitForSeconds(.01f);
		}
	}

	IEnumerator CloseShades() {
		// Set normal shades values
		float targetHeight = -10f;
		float currentHeight = shades.sizeDelta.y;
		if (currentHeight < targetHeight) {
			audioController.PlayEffect ("blinds");
			while (currentHeight < targetHeight) {
				currentHeight += 10f;
				shades.sizeDelta = new Vector2 (shades.sizeDelta.x, currentHeight);
				yield return new WaitForSeconds (.01f);
			}
		}
	}

	private void SetPhoto(Country country) {
		try {
			// Set default color and alpha for the image
			Color tempColor = photoTip.GetComponent<Image> ().color;

			// Get random value for the selected photo
			List<Sprite> myPhotos = country.GetMyPhotos ();

			// Reset dictionary mechanics
			country.StartMyPhotos ();

			int selectedPhoto = 0;
			// With one photo, index 0 is used. An empty list throws, which the catch handles by
			// giving back the tip and drawing another.
			if (myPhotos.Count > 1) {
				selectedPhoto = UnityEngine.Random.Range (0, myPhotos.Count);
			}

			Sprite myPhoto = myPhotos [selectedPhoto];

			// Change size from the photo!
			StartCoroutine (ChangePhotoSize (photoTip, myPhoto.texture.width / 2f, myPhoto.texture.height / 2f));

			// Set image to the PhotoTip object, scale of image is defined on the method above
			photoTip.GetComponent<Image>().sprite = myPhoto;
			photoTip.GetComponent<Image> ().color = new Color (tempColor.r, tempColor.g, tempColor.b, 100f);

			// Check photos achievements
			CheckPhotosAchievements ();
		} catch (Exception ex){
			Debug.LogError (ex.Message);
			// The failed tip is not counted, and a replacement is drawn. Its removal from the
			// pools still holds.
			numberOfTips--;
			SelectTip ();
		}
	}

	// 2401
	private void CheckPhotosAchievements () {
		if (Social.localUser.authenticated) {
			int photosGoogleCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_12").CurrentSteps;
			float photosCount = AchievementsController.Instance.PicturesCount;

			int incrementCount = 0;
			if (photosCount > photosGoogleCount) {
				incrementCount = (int)photosCount - photosGoogleCount;
			}

			if (incrementCount > 0) {
				int currentAchievementSteps;
				int totalAchievementSteps;

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_09").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_09").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_09", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_09", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_10").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_10").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_10", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_10", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_11").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_11").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_11", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_11", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_12").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_12").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_12", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_12", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

			}
		} // google services achieves
	}
	// COM 2401

	public void CheckCouponPieceAchievement () {
		if (Social.localUser.authenticated && DataController.Instance.CupounPieces >= 1 && !GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_19").IsUnlocked) {
			Social.ReportProgress ("ACHIEVEMENT_ID_19", 100.0f, (bool success) => {
				// Handle success or failure
			});
		}
	}

	public void CheckCompletedCouponAchievement () {
		if (Social.localUser.authenticated && !GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_20").IsUnlocked) {
			Social.ReportProgress ("ACHIEVEMENT_ID_20", 100.0f, (bool success) => {
				// Handle success or failure
			});
		}
	}

	public void CheckRouletteAchievement (string prizeType) {
		if (Social.localUser.authenticated) {
			if (prizeType.Contains ("bronze")) {
				if (!GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_22").IsUnlocked) {
					Social.ReportProgress ("ACHIEVEMENT_ID_22", 100.0f, (bool success) => {
							// Handle success or failure
						});
				}
			} else if (prizeType.Contains ("prata")) {
				if (!GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_23").IsUnlocked) {
					Social.ReportProgress ("ACHIEVEMENT_ID_23", 100.0f, (bool success) => {
							// Handle success or failure
						});
				}
			} else if (prizeType.Contains ("ouro")) {
				if (!GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_21").IsUnlocked) {
					Social.ReportProgress ("ACHIEVEMENT_ID_21", 100.0f, (bool success) => {
							// Handle success or failure
						});
				}
			}	
		}
	}

	// 2401
	public void CheckStampsAchievements () {
		if (Social.localUser.authenticated) {
			int stampsGoogleCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_15").CurrentSteps;
			float stampsCount = AchievementsController.Instance.StampsWon;
			
			int incrementCount = 0;
			if (stampsCount > stampsGoogleCount) {
				incrementCount = (int)stampsCount - stampsGoogleCount;
			}
			
			if (incrementCount > 0) {
				int currentAchievementSteps;
				int totalAchievementSteps;
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_13").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_13").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_13", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_13", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_14").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_14").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_14", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_14", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_15").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_15").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_15", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_15", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
				
			}
		} // google services achieves
	}
	// COM 2401

	// 2401
	private void CheckCountriesAchievements () {
		if (Social.localUser.authenticated) {
			int countriesGoogleCount = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_07").CurrentSteps;
			float countriesCount = AchievementsController.Instance.CountriesCount;

			int incrementCount = 0;
			if (countriesCount > countriesGoogleCount) {
				incrementCount = (int)countriesCount - countriesGoogleCount;
			}


			// Treat single step achievement out of the loop

			if (countriesCount >= 1 && !GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_07").IsUnlocked) {
				Social.ReportProgress ("ACHIEVEMENT_ID_02", 100.0f, (bool success) => {
						// Handle success or failure
						});
			}

			if (incrementCount > 0) {
				int currentAchievementSteps;
				int totalAchievementSteps;

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_03").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_03").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_03", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_03", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_04").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_04").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_04", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_04", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_05").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_05").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_05", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_05", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_06").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_06").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_06", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_06", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}

				currentAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_07").CurrentSteps;
				totalAchievementSteps = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_07").TotalSteps;
				if (incrementCount > (totalAchievementSteps - currentAchievementSteps)) {
					Social.ReportProgress ("ACHIEVEMENT_ID_07", 100.0f, (bool success) => {
						// Handle success or failure
					});
				} else {
					GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement ("ACHIEVEMENT_ID_07", incrementCount, (bool success) => {
						// Handle success or failure
					});
				}
			}
		} // google services achieves
	}
	// 2401

	// Function to change the size of the image, reveal and rescale to a target value 
	IEnumerator ChangePhotoSize(Image toScale, float targetWidth, float targetHeight) {
		audioController.PlayEffect ("camera");
		
		// Default values for function logic
		float width = toScale.GetComponent<RectTransform> ().sizeDelta.x;
		float height = toScale.GetComponent<RectTransform> ().sizeDelta.y;
		bool biggerW = false;
		bool biggerH = false;
		if (width > targetWidth) {
			biggerW = true;
		} if (height > targetHeight) {
			biggerH = true;
		}

		// Set target size and current size
		Vector2 targetSize = new Vector2 (targetWidth, targetHeight);
		Vector2 currentSize = toScale.transform.parent.GetComponent<RectTransform> ().sizeDelta;

		// 2401
		
		// set photo defaults - FOR AGAIN!
		photoDefaultSize = toScale.GetComponent<RectTransform> ().sizeDelta;
		photoDefaultAnchor = toScale.GetComponent<RectTransform> ().anchoredPosition;

		// COM 2401

		while (currentSize.normalized.y < targetSize.normalized.y*.9f) {
			currentSize = Vector2.Lerp (currentSize, targetSize, 0.1f);
			toScale.transform.parent.GetComponent<RectTransform> ().sizeDelta = currentSize;
			yield return new WaitForSeconds (.001f);

			// 2401

			// better performance edit
			if (biggerH && biggerW) {
				if (currentSize.x >= (targetSize.x + 0.000001f) && currentSize.x <= (targetSize.x + 6.0f) && currentSize.y >= (targetSize.y + 0.000001f) && currentSize.y <= (targetSize.y + 6.0f)) {
					break;
				}
			} else if (!biggerH && !biggerW) {
				if (currentSize.x >= (targetSize.x - 6.0f) && currentSize.x <= (targetSize.x - 0.000001f) && currentSize.y >= (targetSize.y - 6.0f) && currentSize.y <= (targetSize.y - 0.000001f)) {
					break;
				}
			} else if (biggerH && !biggerW) {
				if (currentSize.x >= (targetSize.x - 6.0f) && currentSize.x <= (targetSize.x - 0.0000001f) && currentSize.y >= (targetSize.y + 0.000001f) && currentSize.y <= (targetSize.y + 6.0f)) {
					break;
				}
			} else if (!biggerH && biggerW) {
				if (currentSize.x >= (targetSize.x + 0.000001f) && currentSize.x <= (targetSize.x + 6.0f) && currentSize.y >= (targetSize.y - 6.0f) && currentSize.y <= (targetSize.y - 0.000001f)) {
					break;
				}
			}



			// COM 2401
		}

		StartCoroutine (RevealPhoto (toScale));
	}

	IEnumerator RevealPhoto(Image toReveal) {
		Color currentColor = toReveal.color;
		while (!currentColor.Equals(Color.white)) {
			currentColor = Color.Lerp (currentColor, Color.white, 0.1f);
			toReveal.color = new Color (currentColor.r, currentColor.g, currentColor.b, currentColor.a);

			// This stops near white, because Lerp at 0.1 only approaches it.
			if (currentColor.r > .99f && currentColor.g > .99f && currentColor.b > .99f) {
				break;
			}
			yield return new WaitForSeconds (.01f);
		}
	}

	IEnumerator LoadPhotos (Country c){
		c.StartMyPhotos ();
		string[] myPhotos = c.Fotos.Split ('|');
		foreach (var photo in myPhotos) {
			string path = Application.streamingAssetsPath + "/Fotos/" + photo + ".jpg";
			WWW www = new WWW (path);
			yield return www;

			// Each photo becomes a new Sprite. The source texture is destroyed right after, so the
			// sprite's use depends on what AddPhoto keeps.
			myPhoto = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
			c.AddPhoto (myPhoto);
			myPhoto = null;
			DestroyImmediate(www.texture);
			www.Dispose ();
		}
		Resources.UnloadUnusedAssets ();
	}

	// 2401
	private void ResetPhoto() {
		photoTip.GetComponent<RectTransform> ().sizeDelta = photoDefaultSize;
		photoTip.GetComponent<RectTransform> ().anchoredPosition = photoDefaultAnchor;

		// Reset photo frame size and anchor
		GameObject.Find("PhotoFrame").GetComponent<RectTransform>().sizeDelta = defaultPhotoFrameSize;
		GameObject.Find ("PhotoFrame").GetComponent<RectTransform> ().anchoredPosition = defaultPhotoFrameAnchor;
		
		// And reset sprite for new game
		photoTip.GetComponent<Image>().sprite = null;
		photoTip.GetComponent<Image> ().color =  new Color (0.3f, 0.0f, 0.0f, 1f);
	}
	// 2401

	// Change to default text
	private void ResetTextTips() {
		for (int i = 1; i < 5; i++)
		{ 
			GameObject.Find ("TextTip" + i).GetComponent<Text>().text = "";
		}
		GameObject.Find("ExtraTextTip1").GetComponent<Text>().text = "";
		GameObject.Find ("ExtraTextTip2").GetComponent<Text> ().text = "";
	}

	// Sets the tapped letter to the search variable
	public void SetSearchText(Button letter) {
		if (playing && !timeUp) { // Start gathering the name of the country to human option search
			// During the tutorial, typing is only accepted from step 2 on.
			if ((PlayerPrefs.GetString ("Tutorial").Contains ("Yes") && tutorialNumber >= 2) || PlayerPrefs.GetString ("Tutorial").Contains ("No")) {
				// switch the game tutorial position
				if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes")) {
					tutorialFingers [1].SetActive (false);
					tutorialFingers [2].SetActive (true);
					tutorialFingers [3].SetActive (true);
					tutorialNumber++;
				}

				// Get search text from word
				string searchedLetter = string.Empty;
				// The first typed letter keeps the button's case, and later letters are
				// lower-cased.
				if (toSearch.Length == 0) {
					searchedLetter = letter.name;
				} else {
					searchedLetter = letter.name.ToLower ();
				}
				toSearch = toSearch + searchedLetter;
				GameObject.Find ("Search").GetComponent<Text> ().text = toSearch;
				if (toSearch.Length > 0) {
					Search ();
				}
			}
		}
	}

	public void DeleteFromSearch() {
		// Reset scroll bar position to top so user can see the results
		SearchScrollbar.value = 1;

		if (playing && !timeUp) {
			if (toSearch.Length > 0) {
				toSearch = toSearch.Substring (0, toSearch.Length - 1);
				GameObject.Find ("Search").GetComponent<Text> ().text = toSearch;
			}
			if (toSearch.Length == 0) {
				// Delete the results object
				if (GameObject.Find ("ButtonsParent")) {
					Destroy (GameObject.Find ("ButtonsParent"));
				}
				searchResultsContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (searchResultsContent.GetComponent<RectTransform> ().sizeDelta.x, 35f);
			} else {
				Search ();
			}
		}
	}

	public void Search() {
		search = true;
	}

	// Moved to button - Click = pressed
	public void CheckAnswer(Button countryButton) {
		if (!timeUp && playing) {
			// Activates the exit button in case of tutorial mode
			if (PlayerPrefs.GetString ("Tutorial").Contains ("Yes")) {// End tutorial
				tutorialFingers [2].SetActive (false);
				tutorialFingers [3].SetActive (false);
				PlayerPrefs.SetString ("Tutorial", "No");
				ExitGameBtn.interactable = true;
			}

			// Country Guessed Correctly!
			if (countryButton.name.Equals (selectedCountry.Nome)) {
				correctAnswerScreen.SetActive (true);

				// 2401
				AchievementsController.Instance.AddCountryCount ();
				CheckCountriesAchievements ();
				// COM 2401

				// Add game points for a correct guess.
				myPoints += points;
				correctGuesses++;
				GameObject.Find ("Pontos").GetComponent<Text> ().text = "" + myPoints.ToString ();

				// Increase time a bit
				timer += 5f;

				// gives back timer original sound and colot to green
				if (timer >= 15f && timeEnding) {
					timeEnding = false;
					audioController.StopBackgroundLoop (true);
					timeText.color = new Color32 (0, 255, 0, 255);
				}


				// Correct answer -> play correct sound and show correct panel
				audioController.PlayEffect ("correct");
				ShowTime ();
			} else {
				// Second chance absorbs exactly one wrong guess, with no time penalty and no end
				// of the round.
				if (secondChance) { // give players another chance
					audioController.PlayEffect ("wrong");
					secondChance = false;
					return;
				}
				// Wrong answer -> show wrong answer screen and play audio.
				wrongAnswerScreen.SetActive (true);
				WrongAnswerText.text = localization.LanguageDictionary["Game-WrongAnswer"].Replace ("\\n", "\n") + selectedCountry.Nome;
				audioController.PlayEffect ("wrong");

				// Decrease time a bit
				timer -= 5f;
				ShowTime ();

				if (timer <= 15f && !timeEnding) {
					timeEnding = true;
					audioController.PlayBackgroungLoopSound ("ticking", true);
					timeText.color = new Color32 (255, 0, 0, 255);
				}
				if (timer <= 0f) {
					ShowTime ();
					timer = 0;
					FinishGame ();
				}
			}
			// Blocks tips and input until RestartGame starts the next round three seconds later.
			playing = false; // for tip system and search mechanims of the game
			StartCoroutine (RestartGame ());
		}
	}

	IEnumerator RestartGame() {
		// The clock is frozen between rounds. StartGame releases it only if the time has not run
		// out.
		stopTime = true; // Block time from escaping
		yield return new WaitForSeconds(1f); // check game consistency
		StartCoroutine (ResetFlag ()); // to get back to reading
		yield return new WaitForSeconds(2);
		StartGame (); // Restart game with game over verifications
	}

	// Called when the pressed buton is a letter, to filter search - Called from onclick buttons
	private string RemoveAccents(string text) {
		var normalizedString = text.Normalize (System.Text.NormalizationForm.FormD);
		var stringBuilder = new System.Text.StringBuilder ();

		foreach (char c in normalizedString) {
			var unicodeCategory = System.Globalization.CharUnicodeInfo.GetUnicodeCategory (c);
			if (unicodeCategory != System.Globalization.UnicodeCategory.NonSpacingMark) {
				stringBuilder.Append (c);
			}
		}
		return stringBuilder.ToString ().Normalize (System.Text.NormalizationForm.FormC);
	}

	public void Play() {
		StartCoroutine ("PlayCountdown");
	}

	IEnumerator PlayCountdown () {
		yield return new WaitForSeconds (0.5f);
		NewGame ();
	}

	public void Restart(bool replayAudio = false) {
		if (DataController.Instance.Lives > 0) {
			timeText.color = new Color32 (0, 255, 0, 255);
			NewGame (replayAudio);
		} else {
			NoEnergyPanel.SetActive (true);
		}
	}



	// --------------- POWERUPS ------------------
	// Uses powerup
	public void UsePowerUp(int powerUp) {
		// Power-ups need a stamp and, in the tutorial, step 3 or later. A stamp is used only when
		// a power-up actually fires.
		if (!DataController.Instance.CanUsePowerUp () || (PlayerPrefs.GetString ("Tutorial").Contains ("Yes") && tutorialNumber < 3)) {
			return;
		}

		switch (powerUp) {
			case 1://Freeze Time
				if (!stopTimePowerup) {
					stopTimePowerup = true;
					TimeStop ();
				} else {
					return;
				}
			break;
			case 2://Extra Seconds
				if(!extraSecondsPowerup) {
					extraSecondsPowerup = true;
					ExtraFiveSeconds ();
				} else {
					return;
				}
			break;
			case 3://Extra tip
				// Extra tips are allowed twice per round. The counter resets in StartGame.
				if (extraTipPowerup < 2) {
					extraTipPowerup++;
					ExtraTip ();
				} else {
					return;
				}
			break;
			case 4://2nd Chance
				if (!secondChance) {
					SecondChance ();
				} else {
					return;
				}
			break;

		}
		DataController.Instance.UseStamp ();
	}

	// 10s tempo congelado
	private void TimeStop() {
		StartCoroutine("TimeStopCoroutine");
		StopTimeBtn.interactable = false;
	}

	IEnumerator TimeStopCoroutine() {
		stopTime = true;
		yield return new WaitForSeconds (10f);
		stopTime = false;
	}

	// Mais 5 segundos de tempo
	private void ExtraFiveSeconds() {
		timer = timer + 5f;
		ExtraSecondsBtn.interactable = false;
	}

	// Mais uma dica
	private void ExtraTip() {
		if (extraTipPowerup > 1) {
			ExtraTipBtn.interactable = false;
		}
		SelectTip (true);
	}

	// 2a chance de acertar, apenas uma resposta errada nao conta mas os pontos sao descontados
	private void SecondChance() {
		if (!secondChance) {
			secondChance = true;
			SecondChanceBtn.interactable = false;
		}
	}

	private void ResetPowerUps() {
		// Resetting buttons
		StopTimeBtn.interactable = true;
		ExtraSecondsBtn.interactable = true;
		ExtraTipBtn.interactable = true;
		SecondChanceBtn.interactable = true;
	}


	// ------------- COUNTRIES -----------------
	// Work with multiple variations from the selected terms.
	public void ChangeLanguage(string lang) {
		StartCoroutine (WaitLanguageChange (lang));
	}

	IEnumerator WaitLanguageChange(string lang) {
		selectedLanguage = lang;

		c = new Countries ();
		c.Load (selectedLanguage);
		// The queue is cleared, so the next round draws countries in the new language's names.
		allCountries = c.countries;
		allCountries = allCountries.OrderBy (p => p.Nome).ToList ();

		// Clean selected countries list
		selectedCountries = new List<Country>();
		PlayButton.interactable = false;
		WooshMessager.SetActive (true);
		// Play is disabled for a fixed 10 s after a language change.
		yield return new WaitForSeconds (10f);
		WooshMessager.SetActive (false);
		PlayButton.interactable = true;
	}
}
