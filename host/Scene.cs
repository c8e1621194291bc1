// The scene that Unity's scene file would hold, built in code in its plainest working form: every
// object the game finds by name, every serialized field set, and the click calls of the buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BraraVo;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Names of the map markers, in the same order as the rows of MapPositions; GameController gets
	/// the markers in this order too.
	/// </summary>
	static readonly string[] Bandeiras = { "Brasil", "Argentina", "Japao", "Canada", "Nepal", "Suica", "Vaticano", "Espanha" };
	/// <summary>
	/// Each row is an x, y pair that Build multiplies by 16. For example, the first row {-51, -10}
	/// puts the marker Brasil at (-816, -160, 0).
	/// </summary>
	static readonly float[,] MapPositions = { { -51, -10 }, { -64, -34 }, { 138, 36 }, { -106, 56 }, { 84, 28 }, { 8, 47 }, { 12.45f, 41.9f }, { -3.7f, 40.4f } };

	/// <summary>Builds the scene and loads it (Awake, OnEnable); Start runs before the first frame.</summary>
	public static void Load()
	{
		// Build must come first so every object and every assigned field exists before
		// Engine.LoadScene loads the scene.
		Build();
		Engine.LoadScene();
	}

	/// <summary>
	/// Every UI object gets a RectTransform, so Rect can cast its transform. The parent is set
	/// before the active flag, so an object made inactive here stays inactive under any parent.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The cast throws InvalidCastException for an object made with plain new GameObject, so it is
	/// only used on objects built by Obj.
	/// </summary>
	static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

	/// <summary>
	/// With a key, the label also gets a Localizer holding that key. Without one, the text stays as
	/// given, and Loc would return null for it.
	/// </summary>
	static Text Label(string name, Transform parent, string key = null, string text = "", bool active = true)
	{
		var t = Obj(name, parent, active).AddComponent<Text>();
		t.text = text;
		if (key != null) t.gameObject.AddComponent<Localizer>().localizer = key;
		return t;
	}

	/// <summary>
	/// Every Loc call in Build passes a label that was made with a key, so each one finds a
	/// Localizer.
	/// </summary>
	static Localizer Loc(Text t) => t.GetComponent<Localizer>();

	static Image Picture(string name, Transform parent, Sprite sprite = null, bool active = true)
	{
		var i = Obj(name, parent, active).AddComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	/// <summary>
	/// Every button gets an Image and AddClickSoundToButtons. A key adds a child label named "Text"
	/// with that localizer key. The call is added as a persistent listener, the form in which a
	/// scene file stores onClick calls.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction call = null, string key = null, bool active = true)
	{
		var b = Obj(name, parent, active).AddComponent<Button>();
		b.gameObject.AddComponent<Image>();
		b.gameObject.AddComponent<AddClickSoundToButtons>();
		if (key != null) Label("Text", b.transform, key);
		if (call != null) UnityEventTools.AddPersistentListener(b.onClick, call);
		return b;
	}

	/// <summary>
	/// The 4×4 texture is named so that Show can print which sprite an Image holds. The sprite
	/// covers the whole texture, with its pivot at the centre.
	/// </summary>
	static Sprite Blank(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new UnityEngine.Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

	/// <summary>What the inspector sets: a field, public or [SerializeField] private.</summary>
	static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

	static void Build()
	{
		// Cameras and sound
		var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioSource>();
		// Kept so that AudioController can be given this listener further down.
		var listener = mainCamera.AddComponent<AudioListener>();
		new GameObject("SecondAudio").AddComponent<AudioSource>().volume = 0.1f;

		// World map with one marker per flag, the pin and the flag meshes
		var map = new GameObject("Worldmap");
		var worldCamera = new GameObject("Worldmap Camera").AddComponent<Camera>();
		worldCamera.transform.SetParent(map.transform);
		// The camera sits at z = -10, in front of the markers and meshes, which all lie at z = 0.
		worldCamera.transform.position = new Vector3(0, 0, -10);
		worldCamera.orthographicSize = 2940.188f;
		var markers = new List<GameObject>();
		for (int i = 0; i < Bandeiras.Length; i++)
		{
			var marker = new GameObject(Bandeiras[i]);
			marker.transform.SetParent(map.transform);
			// The loop runs once for each name in Bandeiras, so MapPositions needs at least as
			// many rows as there are names. With fewer rows, the index goes out of range.
			marker.transform.position = new Vector3(MapPositions[i, 0] * 16, MapPositions[i, 1] * 16, 0);
			markers.Add(marker);
		}
		var pin = new GameObject("Pin");
		pin.transform.SetParent(map.transform);
		pin.SetActive(false);
		// The three flag meshes share this setup: a SkinnedMeshRenderer and Cloth, placed at y =
		// -25 and inactive. Show prints that y value for any renderer.
		GameObject FlagMesh(string name)
		{
			var f = new GameObject(name, typeof(SkinnedMeshRenderer), typeof(Cloth));
			f.transform.SetParent(map.transform);
			f.transform.position = new Vector3(0, -25, 0);
			f.SetActive(false);
			return f;
		}
		var flag = FlagMesh("Flag");
		var flag480 = FlagMesh("Flag480");
		var flagSquare = FlagMesh("FlagSquare");

		// Controllers
		var gcObject = new GameObject("GameController");
		// These five controllers share one GameObject, so GetComponent calls between them on
		// GameController resolve to each other.
		var gc = gcObject.AddComponent<GameController>();
		var ads = gcObject.AddComponent<UnityAdsController>();
		var countryFlag = gcObject.AddComponent<CountryFlag>();
		var lives = gcObject.AddComponent<LivesController>();
		var daily = gcObject.AddComponent<DailyRewardController>();
		var audio = new GameObject("AudioController").AddComponent<AudioController>();
		var localization = new GameObject("LocalizationController").AddComponent<Localization>();
		var facebook = new GameObject("FacebookController").AddComponent<FacebookController>();
		var animatorObject = new GameObject("MainMenuAnimator");
		var menuAnimator = animatorObject.AddComponent<MainMenuAnimator>();
		var plane = animatorObject.AddComponent<AeroplaneAnimation>();

		// The game screen (the tablet)
		var game = Obj("GameCanvas");
		game.AddComponent<Canvas>();
		var timeText = Label("Time", game.transform, text: "3:00");
		timeText.color = new Color32(0, 255, 0, 255);
		Label("Pontos", game.transform, text: "0");
		for (int i = 1; i <= 4; i++) Label("TextTip" + i, game.transform);
		Label("ExtraTextTip1", game.transform);
		Label("ExtraTextTip2", game.transform);
		var tipCount = Label("TipCount", game.transform, text: "x3");
		var photoFrame = Obj("PhotoFrame", game.transform);
		Rect(photoFrame).sizeDelta = new Vector2(170, 130);
		Rect(photoFrame).anchoredPosition = new Vector2(0, 120);
		var photoTip = Picture("PhotoTip", photoFrame.transform);
		photoTip.color = new Color(0.3f, 0, 0, 1);
		Rect(photoTip.gameObject).sizeDelta = new Vector2(160, 120);
		var shades = Rect(Obj("Shades", game.transform));
		shades.sizeDelta = new Vector2(400, -10);
		var searchText = Label("Search", game.transform);
		var answerText = Label("Answer", game.transform);
		var scrollbar = Obj("SearchScrollbar", game.transform).AddComponent<Scrollbar>();
		var content = Obj("SearchResultsContent", Obj("SearchResults", game.transform).transform);
		Rect(content).sizeDelta = new Vector2(300, 35);
		// BaseButton is an inactive template under the results content. Its listener passes the
		// template's own Button to CheckAnswer as the argument.
		var baseButton = Obj("BaseButton", content.transform, false);
		UnityEventTools.AddObjectPersistentListener(baseButton.AddComponent<Button>().onClick, gc.CheckAnswer, baseButton.GetComponent<Button>());
		baseButton.AddComponent<Image>();
		Rect(baseButton).anchoredPosition = new Vector2(0, -30);
		Label("Text", baseButton.transform);
		var keyboard = Obj("Keyboard", game.transform);
		// There are 26 letter buttons, A to Z, each named by its letter. Each one passes its own
		// Button to SetSearchText.
		for (char c = 'A'; c <= 'Z'; c++)
		{
			var letter = Btn(c.ToString(), keyboard.transform);
			UnityEventTools.AddObjectPersistentListener(letter.onClick, gc.SetSearchText, letter);
		}
		Btn("DeleteButton", keyboard.transform, gc.DeleteFromSearch);
		var nextTip = Btn("NextTipBtn", game.transform);
		UnityEventTools.AddBoolPersistentListener(nextTip.onClick, gc.SelectTip, false);
		var powerUps = Obj("PowerUps", game.transform);
		// The Select index starts at 0, so UsePowerUp gets 1 to 4 in this order: StopTimeBtn 1,
		// ExtraSecondsBtn 2, ExtraTipBtn 3, SecondChanceBtn 4. ToArray builds the buttons once.
		// Without it, the lazy query would create a new set of buttons every time it was
		// enumerated.
		var powerUpButtons = new[] { "StopTimeBtn", "ExtraSecondsBtn", "ExtraTipBtn", "SecondChanceBtn" }.Select((n, i) =>
		{
			var b = Btn(n, powerUps.transform);
			UnityEventTools.AddIntPersistentListener(b.onClick, gc.UsePowerUp, i + 1);
			return b;
		}).ToArray();
		var gameStamps = Obj("GameStamps", game.transform).AddComponent<StampsController>();
		Label("Text", gameStamps.transform, text: "50");
		var exitButton = Btn("ExitButton", game.transform, gc.ExitGame);
		var exitBalloon = Label("ExitBalloon", exitButton.transform, "Game-ExitBalloon");
		var tablet = Picture("Tablet", game.transform, active: false);
		Rect(tablet.gameObject).sizeDelta = new Vector2(100, 140);
		var tabletTarget = Obj("TabletTarget", game.transform);
		Rect(tabletTarget).sizeDelta = new Vector2(400, 560);

		// Tutorial fingers: the first tip, the letters, the answer list and the power-ups
		var fingers = new GameObject[4];
		var tutorial = Obj("Tutorial", game.transform);
		for (int i = 0; i < 4; i++) fingers[i] = Obj("TutorialFinger" + (i + 1), tutorial.transform, false);
		var tutorial01 = Label("Tutorial01", fingers[0].transform, "Tutorial-01");
		var tutorial01Timer = Label("Tutorial01Timer", fingers[0].transform, "Tutorial-01Timer");
		var tutorial02 = Label("Tutorial02", fingers[1].transform, "Tutorial-02");
		var tutorial03 = Label("Tutorial03", fingers[2].transform, "Tutorial-03");
		var tutorial04 = Label("Tutorial04", fingers[3].transform, "Tutorial-04");
		// The power-up tutorial timer gets three info groups. The third group holds two labels,
		// InfoTip03 and InfoTip04.
		var powerUpTimer = fingers[3].AddComponent<TutorialPowerUpTimer>();
		powerUpTimer.Info01 = Obj("Info01", fingers[3].transform);
		powerUpTimer.Info02 = Obj("Info02", fingers[3].transform);
		powerUpTimer.Info03 = Obj("Info03", fingers[3].transform);
		var info01 = Label("InfoTip01", powerUpTimer.Info01.transform, "Tutorial-Info01");
		var info02 = Label("InfoTip02", powerUpTimer.Info02.transform, "Tutorial-Info02");
		var info03 = Label("InfoTip03", powerUpTimer.Info03.transform, "Tutorial-Info03");
		var info04 = Label("InfoTip04", powerUpTimer.Info03.transform, "Tutorial-Info04");

		// Screens the game shows later
		var correctScreen = Obj("CorrectScreen", game.transform, false);
		var correctText = Label("CorrectText", correctScreen.transform, "Game-Correct");
		var wrongScreen = Obj("WrongScreen", game.transform, false);
		var wrongAnswer = Label("WrongAnswerText", wrongScreen.transform, "Game-Wrong");
		var endScreen = Obj("EndScreen", game.transform, false);
		var endTitle = Label("EndTitle", endScreen.transform, "End-Title");
		var pontosEnd = Label("PontosEnd", endScreen.transform, "Game-EndPoints");
		var acertosEnd = Label("AcertosEnd", endScreen.transform, "Game-EndCorrect");
		var highscoreEnd = Label("HighscoreEnd", endScreen.transform, "Game-EndHighscore");
		var paisCorreto = Label("PaisCorreto", endScreen.transform, "Game-EndCorreto");
		var playAgain = Btn("PlayAgainButton", endScreen.transform);
		UnityEventTools.AddBoolPersistentListener(playAgain.onClick, gc.Restart, true);
		var menuButton = Btn("MenuButton", endScreen.transform);
		Btn("ShareButton", endScreen.transform, facebook.PostHighscoreToFeed);
		var rewarded = Obj("RewardedCanvas", game.transform, false);
		var rewardedText = Label("RewardedText", rewarded.transform, "Rewarded-Title");
		var watchAd = Btn("WatchAdButton", rewarded.transform, key: "Rewarded-WatchVideo");
		UnityEventTools.AddBoolPersistentListener(watchAd.onClick, gc.ShowAd, true);
		var adsChecker = watchAd.gameObject.AddComponent<AdsChecker>();
		adsChecker.adsController = ads;
		adsChecker.localization = localization;
		adsChecker.button = watchAd;
		adsChecker.buttonText = watchAd.GetComponentInChildren<Text>();
		var noAd = Btn("NoAdButton", rewarded.transform);
		UnityEventTools.AddBoolPersistentListener(noAd.onClick, gc.ShowAd, false);
		// The panel is built inactive, holding a Box with an EnergyVideoButton. The EnergyVideo
		// component is added while the listener is wired and then fetched again. inGame is the
		// fixed argument CallAds receives: true for the game panel and false for the menu panel.
		EnergyVideo NoEnergyPanel(string name, Transform parent, bool inGame, out GameObject panel)
		{
			panel = Obj(name, parent, false);
			var box = Obj("Box", panel.transform);
			var button = Btn("EnergyVideoButton", box.transform, key: "Rewarded-WatchVideo");
			UnityEventTools.AddBoolPersistentListener(button.onClick, button.gameObject.AddComponent<EnergyVideo>().CallAds, inGame);
			var video = button.GetComponent<EnergyVideo>();
			// Set reaches these fields through reflection whether they are public or
			// [SerializeField] private. A field name that does not exist makes GetField return
			// null, and the call then throws.
			Set(video, "adsController", ads);
			Set(video, "button", button);
			Set(video, "buttonText", button.GetComponentInChildren<Text>());
			Set(video, "localization", localization);
			return video;
		}
		// Only the panel itself is used further on. Its EnergyVideo and text are found again
		// through GetComponentInChildren when Localization is wired.
		NoEnergyPanel("GameNoEnergyPanel", game.transform, true, out var gameNoEnergy);
		var outEnergyTitle = Label("OutEnergyTitle", gameNoEnergy.transform, "Energy-Title");
		var outEnergyCall = Label("OutEnergyCall", gameNoEnergy.transform, "Energy-Call");
		var woosh = Obj("WooshMessager", game.transform, false);
		var wooshInfo = Label("WooshInfo", woosh.transform, "Woosh-Info");

		// The main menu
		var menu = Obj("MainMenu");
		var menuCanvas = menu.AddComponent<Canvas>();
		var background = Picture("BackgroundPanel", menu.transform).gameObject;
		var left = Obj("LeftPanel", menu.transform);
		var planeImage = Picture("Plane", menu.transform);
		Rect(planeImage.gameObject).anchoredPosition = new Vector2(200, 0);
		var playButton = Btn("PlayButton", menu.transform, menuAnimator.Hide, "Menu-Play");
		var menuStamps = Obj("MenuStamps", menu.transform).AddComponent<StampsController>();
		Label("Text", menuStamps.transform, text: "50");
		var energy = Label("Energy", menu.transform, text: "5");
		var energyTime = Label("EnergyTime", menu.transform, text: "MAX");
		var buyLife = Btn("BuyLifeButton", menu.transform);
		UnityEventTools.AddBoolPersistentListener(buyLife.onClick, lives.RegainLife, true);
		Btn("FreeStampsButton", menu.transform, ads.MainMenuShowAds, "Menu-FreeStamps");
		var dailyButton = Btn("DailyButton", menu.transform, daily.GetDailyReward);
		Label("DailyDay", dailyButton.transform).gameObject.AddComponent<DailyDayCheck>();
		Btn("VideoRewardButton", menu.transform, daily.GetVideoReward);
		var soundOn = Blank("SoundOn");
		var soundButton = Btn("SoundButton", left.transform, audio.EnableSound);
		soundButton.GetComponent<Image>().sprite = soundOn;
		var flags = new Dictionary<string, GameObject>();
		// This builds the buttons ptBRFlag, enUSFlag and esFlag. Each click calls
		// localization.SetLanguage first and then gc.ChangeLanguage, in the order the listeners
		// were added.
		foreach (var lang in new[] { "pt-BR", "en-US", "es" })
		{
			var b = Btn(lang.Replace("-", "") + "Flag", left.transform);
			UnityEventTools.AddStringPersistentListener(b.onClick, localization.SetLanguage, lang);
			UnityEventTools.AddStringPersistentListener(b.onClick, gc.ChangeLanguage, lang);
			flags[lang] = b.gameObject;
		}
		var googleLogin = Btn("GoogleLoginButton", left.transform, gc.GooglePlayButtonLogin);
		googleLogin.GetComponent<Image>().color = Color.grey;
		Btn("AchievementsButton", left.transform, gc.ShowAchievementsScreen);
		Btn("LeaderboardButton", left.transform, gc.ShowPlayServicesLeaderboard);
		var cupons = Obj("Cupons", menu.transform);
		// Five inactive pictures, Cupom1 to Cupom5. The same array goes to CupomController and,
		// one by one, to the daily controller's fields cupom01 to cupom05.
		var pieces = Enumerable.Range(1, 5).Select(i => Picture("Cupom" + i, cupons.transform, active: false).gameObject).ToArray();
		var cupomController = cupons.AddComponent<CupomController>();
		Set(cupomController, "cupons", pieces);
		NoEnergyPanel("MenuNoEnergyPanel", menu.transform, false, out var menuNoEnergy);
		var secondLife = Label("SecondLifeText", menuNoEnergy.transform, "Energy-SecondLife");

		// Daily roulette and the coupon award
		var dailyPanel = Obj("DailyPanel", menu.transform, false);
		var spin = Picture("Spin", dailyPanel.transform);
		Btn("SpinButton", dailyPanel.transform, daily.RollSpin);
		var cupomImage = Picture("CupomImage", dailyPanel.transform, active: false);
		var awardText = Label("AwardText", dailyPanel.transform, "Daily-Award");
		var awardPanel = Obj("AwardPanel", menu.transform, false);
		var awardImage = Picture("AwardImage", awardPanel.transform);
		var couponAward = Label("CouponAwardText", awardPanel.transform, "Coupon-Award");

		// Ranking, help, Google Play popup, Game Center
		var ranking = Obj("RankingPanel", menu.transform, false);
		var rankController = facebook.gameObject.AddComponent<RankController>();
		var rankingButton = Btn("RankingButton", menu.transform, key: "Menu-Ranking");
		// A click first activates the ranking panel and then asks Facebook to update the ranking,
		// in the order the listeners were added.
		UnityEventTools.AddBoolPersistentListener(rankingButton.onClick, ranking.SetActive, true);
		UnityEventTools.AddPersistentListener(rankingButton.onClick, facebook.UpdateRanking);
		Btn("FacebookLoginButton", ranking.transform, facebook.FBLogin);
		// Five inactive rank slots, with positions "1" to "5". Each has a RawImage profile and
		// labels named Nome and Score.
		rankController.ranks = Enumerable.Range(1, 5).Select(i =>
		{
			var slot = Obj("Rank" + i, ranking.transform, false);
			var rank = slot.AddComponent<Rank>();
			rank.position = i.ToString();
			rank.profile = Obj("Profile", slot.transform).AddComponent<RawImage>();
			rank.nome = Label("Nome", slot.transform);
			rank.score = Label("Score", slot.transform);
			return rank;
		}).ToList();
		rankController.dummy = new Texture2D(4, 4) { name = "dummy" };
		var wooshRanking = Obj("WooshRanking", ranking.transform, false);
		var wooshRankingText = Label("WooshRankingText", wooshRanking.transform, "Woosh-Ranking");
		rankController.WooshRanking = wooshRanking;
		var help = Obj("HelpPanel", menu.transform, false);
		var helpImage = help.AddComponent<Image>();
		var helpTitle = Label("HelpTitle", help.transform, "Help-Title");
		var helpText = Label("HelpText", help.transform, "Help-Text");
		// The chained assignment gives all three the same fully transparent white. The help panel
		// starts invisible until TabletTransitions fades it in.
		helpImage.color = helpTitle.color = helpText.color = new Color(1, 1, 1, 0);
		var transitions = Obj("HelpController", menu.transform).AddComponent<TabletTransitions>();
		transitions.screenImages = new[] { helpImage };
		transitions.texts = new[] { helpTitle, helpText };
		// An empty array rather than null, so the transitions have no raw images to fade.
		transitions.screenRawImages = new RawImage[0];
		var helpButton = Btn("HelpButton", menu.transform, key: "Menu-Help");
		UnityEventTools.AddBoolPersistentListener(helpButton.onClick, transitions.FadeIn, false);
		Btn("HelpCloseButton", help.transform, transitions.FadeOut);
		var playLogin = Obj("GooglePlayLogin", menu.transform, false);
		var playLoginText = Label("PlayLoginText", playLogin.transform, "Play-Login");
		// Each button passes "Yes" or "No" to SetAutoPlayLogin and then hides the popup, in that
		// order.
		foreach (var answer in new[] { "Yes", "No" })
		{
			var b = Btn("PlayLogin" + answer, playLogin.transform);
			UnityEventTools.AddStringPersistentListener(b.onClick, gc.SetAutoPlayLogin, answer);
			UnityEventTools.AddBoolPersistentListener(b.onClick, playLogin.SetActive, false);
		}
		var gameCenter = Obj("GameCenter", menu.transform, false);
		gameCenter.AddComponent<iOSAchievement>();
		var gameCenterButton = Btn("GameCenterButton", menu.transform);
		UnityEventTools.AddBoolPersistentListener(gameCenterButton.onClick, gameCenter.SetActive, true);
		var wooshie = Obj("TutorialWooshie", menu.transform, false);
		var wooshieText = Label("TutorialWooshieText", wooshie.transform);

		// Exit and the end screen's menu button bring the main menu back
		UnityEventTools.AddBoolPersistentListener(exitButton.onClick, menu.SetActive, true);
		UnityEventTools.AddBoolPersistentListener(menuButton.onClick, menu.SetActive, true);

		// Saved data last, so the stamp displays have their Text when it wakes
		var data = new GameObject("DataController");
		var dataController = data.AddComponent<DataController>();
		data.AddComponent<AchievementsController>();

		// Serialized fields
		gc.pinToWorldMap = pin;
		// The markers keep the order of Bandeiras, so index k in countries is the k-th name.
		gc.countries = markers.ToArray();
		// An empty list, not null, so the controller starts with no flag sprites.
		gc.allFlags = new List<Sprite>();
		gc.baseButton = baseButton;
		gc.flag = flag; gc.flag480 = flag480; gc.flagSquare = flagSquare;
		// GameController and CountryFlag get the same three flag objects and transforms.
		gc.FlagNormal = flag.transform; gc.Flag480 = flag480.transform; gc.FlagSquare = flagSquare.transform;
		gc.correctAnswerScreen = correctScreen;
		gc.wrongAnswerScreen = wrongScreen;
		gc.endGameScreen = endScreen;
		gc.tutorialFingers = fingers;
		// The search text starts as an empty string rather than null.
		gc.toSearch = "";
		gc.StopTimeBtn = powerUpButtons[0]; gc.ExtraSecondsBtn = powerUpButtons[1]; gc.ExtraTipBtn = powerUpButtons[2]; gc.SecondChanceBtn = powerUpButtons[3];
		gc.RewardedCanvas = rewarded;
		gc.WorldmapCamera = worldCamera;
		gc.NoEnergyPanel = gameNoEnergy;
		gc.facebookController = facebook;
		gc.SearchScrollbar = scrollbar;
		gc.GooglePlayLogin = playLogin;
		gc.tipCountingText = tipCount;
		gc.NextTipBtn = nextTip;
		gc.AnswerText = answerText;
		gc.SearchText = searchText;
		gc.countryFlag = countryFlag;
		gc.ExitGameBtn = exitButton;
		// Assigned through reflection, so it works whether the field is public or not.
		Set(gc, "PaisCorretoText", paisCorreto);
		gc.mainMenuAnimator = menuAnimator;
		gc.shades = shades;
		gc.photoTip = photoTip;
		gc.WrongAnswerText = wrongAnswer;
		gc.WooshMessager = woosh;
		gc.PlayButton = playButton;

		countryFlag.flag = flag; countryFlag.flag480 = flag480; countryFlag.flagSquare = flagSquare;
		countryFlag.FlagNormal = flag.transform; countryFlag.Flag480 = flag480.transform; countryFlag.FlagSquare = flagSquare.transform;

		// reloadTime is 900, the value LivesController gets for its energy reload time.
		lives.reloadTime = 900;
		lives.Energy = energy.gameObject;
		lives.EnergyTime = energyTime.gameObject;

		Set(daily, "dailyButton", dailyButton);
		// The field name is built from the index: i = 0 gives "cupom01", and i = 4 gives
		// "cupom05".
		for (int i = 0; i < 5; i++) Set(daily, "cupom0" + (i + 1), pieces[i]);
		Set(daily, "spin", spin);
		Set(daily, "DailyPanel", dailyPanel);
		Set(daily, "cupomImage", cupomImage);
		// The same Localizer is also given to localization.DailyAward further down, so both
		// controllers act on one label.
		daily.awardText = Loc(awardText);
		// Each cupom and spin sprite is a blank named sprite, so the one shown can be read by its
		// name.
		daily.copperCupom = Blank("CopperCupom"); daily.silverCupom = Blank("SilverCupom"); daily.goldCupom = Blank("GoldCupom"); daily.stampCupom = Blank("StampCupom");
		daily.dailySpin = Blank("DailySpin"); daily.videoSpin = Blank("VideoSpin");
		daily.awardPanel = awardPanel;
		daily.awardImage = awardImage;
		daily.couponAwardText = couponAward;
		daily.audioController = audio;
		daily.speed = 1000;

		audio.soundOn = true;
		// Each clip name must match an AudioController field name exactly. A name with no field
		// makes Set throw. Each clip is also named after its field.
		foreach (var clip in new[] { "scribble", "ticking", "timeEnding", "timeEnded", "cameraSound", "correct", "wrong", "background", "blinds", "roullette", "click", "cupomwin" })
			Set(audio, clip, new AudioClip { name = clip });
		audio.audioListener = listener;
		// The same sprite was put on the sound button's Image above, so the button starts showing
		// the sound-on sprite.
		audio.SoundOnButton = soundOn;
		audio.SoundOffButton = Blank("SoundOff");
		audio.SoundButton = soundButton.GetComponent<Image>();

		// The starting language is "pt-BR", one of the three keys used for the flag buttons.
		localization.Language = "pt-BR";
		localization.ptBRFlag = flags["pt-BR"]; localization.enUSFlag = flags["en-US"]; localization.esFlag = flags["es"];
		localization.videoRewardTxt = Loc(rewardedText);
		localization.AssistirVideo = Loc(watchAd.GetComponentInChildren<Text>());
		localization.secondLifeTxt = Loc(secondLife);
		// This is the EnergyVideo button text of the menu's panel; the game panel's button is
		// handled separately for OutEnergyVideo.
		localization.AssistirVideoLife = Loc(menuNoEnergy.GetComponentInChildren<EnergyVideo>().GetComponentInChildren<Text>());
		localization.RespostaCorreta = Loc(correctText);
		localization.RespostaErrada = Loc(wrongAnswer);
		localization.HelpTitle = Loc(helpTitle);
		localization.HelpText = Loc(helpText);
		localization.ExitBalloon = Loc(exitBalloon);
		localization.DailyAward = Loc(awardText);
		localization.EndGameTitle = Loc(endTitle);
		localization.EndGameHighscore = Loc(highscoreEnd);
		localization.EndGamePoints = Loc(pontosEnd);
		localization.EndGameCorrect = Loc(acertosEnd);
		localization.EndGameCountry = Loc(paisCorreto);
		localization.OutEnergyTitle = Loc(outEnergyTitle);
		localization.OutEnergyCall = Loc(outEnergyCall);
		localization.OutEnergyVideo = Loc(gameNoEnergy.GetComponentInChildren<EnergyVideo>().GetComponentInChildren<Text>());
		localization.Tutorial01 = Loc(tutorial01);
		localization.Tutorial01Timer = Loc(tutorial01Timer);
		localization.Tutorial02 = Loc(tutorial02);
		localization.Tutorial03 = Loc(tutorial03);
		localization.Tutorial04 = Loc(tutorial04);
		localization.InfoTip01 = Loc(info01);
		localization.InfoTip02 = Loc(info02);
		localization.InfoTip03 = Loc(info03);
		localization.InfoTip04 = Loc(info04);
		localization.PlayLogin = Loc(playLoginText);
		localization.WooshInfo = Loc(wooshInfo);
		localization.WooshRanking = Loc(wooshRankingText);

		facebook.rankController = rankController;
		facebook.WooshRanking = wooshRanking;
		facebook.localization = localization;
		// The publish list and the read list are the permissions FacebookController holds for its
		// log-in calls.
		facebook.PublishPermissions = new List<string> { "publish_actions" };
		facebook.ReadPermissions = new List<string> { "public_profile", "email", "user_friends" };
		facebook.TutorialWooshie = wooshie;
		facebook.TutorialWooshieText = wooshieText;

		menuAnimator.mainMenuCanvas = menuCanvas;
		menuAnimator.tabletImage = tablet;
		menuAnimator.BackgroundPanel = background;
		menuAnimator.LeftPanel = left;
		// The tablet target is the 400×560 rect built on the game canvas.
		menuAnimator.target = Rect(tabletTarget);
		menuAnimator.noEnergyPanel = menuNoEnergy;
		menuAnimator.aeroplaneAnimator = plane;
		plane.plane = planeImage;
		plane.speed = 400;

		// The game's stamp display goes to a public field. The menu's display goes through Set,
		// which also reaches non-public fields.
		dataController.stampsController = gameStamps;
		Set(dataController, "mainMenuStamps", menuStamps);
		dataController.cupomController = cupomController;
		dataController.facebookController = facebook;
	}
}
