/*
 * Runs each game feature end to end through the GameTest helpers. Every test starts from the fresh
 * scene and save folder that the base constructor loads, then drives it with Tap, Type, Play and
 * Wait, and checks texts, shown objects and saved values. A Relaunch in the middle of a test
 * checks what survives a quit and a restart. SeedFor before a tap fixes the next random draw, so
 * the tip, roulette tier or question that follows can be predicted.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, driven through the scene by taps and frames.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void LaunchShowsTheMenuAndBringsBackWhatWasSaved()
	{
		// A fresh save starts with Portuguese texts, 50 stamps and a full 5 lives, and the refill
		// timer shows MAX.
		Assert.Equal("Jogar", Text("PlayButton"));
		Assert.Equal(50, Stamps);
		Assert.Equal("5", Text("Energy"));
		Assert.Equal("MAX", Text("EnergyTime"));

		// Changes made before the relaunch: a highscore of 40, one coupon piece, the 25-stamp free
		// video, the daily panel opened, one round started (one life spent), Spanish chosen and
		// sound turned off.
		DataController.Instance.EndGameScoreData(40);
		DataController.Instance.NewCupoun();
		Tap("FreeStampsButton");
		Wait(0.1f);
		Tap("DailyButton");
		Play();
		Tap("ExitButton");
		Tap("esFlag");
		Tap("SoundButton");
		// Eleven seconds outlast the ten after a language change in which, as
		// LanguageChangesTextsAndCountryNames shows, PlayButton stays off.
		Wait(11);
		Relaunch();

		Assert.Equal(40, DataController.Instance.Highscore);
		// 50 plus 25 from the free video gives 75, and the life spent by Play leaves 4.
		Assert.Equal(75, Stamps);
		Assert.Equal("4", Text("Energy"));
		Assert.True(Shown("Cupom1"));
		Assert.False(Shown("Cupom2"));
		Assert.Equal("Jugar", Text("PlayButton"));
		Assert.Equal("SoundOff", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
		// Once tapped, DailyButton stays hidden, even after the relaunch.
		Assert.False(Shown("DailyButton"));
	}

	[Fact]
	public void PlayStartsTheTutorialRound()
	{
		// There is no SkipTutorial here, so this is the tutorial round.
		Tap("PlayButton");
		Wait(0.5f);
		// Half a second in, the Plane image has begun to fade in. By 1.5 s the menu is gone and
		// the Tablet is shown.
		Assert.True(GameObject.Find("Plane").GetComponent<Image>().color.a > 0);
		Wait(1);
		Assert.False(Shown("MainMenu"));
		Assert.True(Shown("Tablet"));
		Wait(3.5f);
		// After 5 s the round is on: one life is spent, the clock reads 3:00 and the free text tip
		// gives the answer's first letter.
		Assert.Equal("4", Text("Energy"));
		Assert.Equal("3:00", Text("Time"));
		Assert.Equal("Primeira letra : " + Answer.Nome[0], Text("TextTip1"));
		Assert.True(Shown("TutorialFinger2"));
		// Five more seconds leave the clock at 3:00, so the clock does not count down while the
		// tutorial finger is shown.
		Wait(5);
		Assert.Equal("3:00", Text("Time"));

		Type(Answer.Nome.Substring(0, 1));
		Assert.True(Shown("TutorialFinger3"));
		Tap(Answer.Nome);
		// A right answer ends the tutorial, which is stored as Tutorial = No.
		Assert.Equal("No", PlayerPrefs.GetString("Tutorial"));
		Wait(5);
		// The clock runs again. It starts from 180 plus the 5 seconds a right answer adds, less
		// the part of the 5-second wait during which it ran, hence 180 to 184.
		Assert.InRange(Clock, 180, 184);
	}

	[Fact]
	public void TipsShowFlagPhotoTerritoryAndCostPointsAndTime()
	{
		SkipTutorial();
		Play();
		var country = Answer;
		// Three extra tips are left besides the free one.
		Assert.Equal("x3", Text("TipCount"));
		int clock = Clock;
		// NextTip seeds Random so that this tap draws the named tip.
		NextTip("flag");
		Wait(1.5f);
		// The flag goes on one of three meshes by its shape: Nepal's own, a square one for
		// Switzerland and the Vatican, and the common one for every other country.
		var mesh = country.Bandeira == "Nepal" ? "Flag480" : country.Bandeira == "Suica" || country.Bandeira == "Vaticano" ? "FlagSquare" : "Flag";
		Assert.Equal(country.Bandeira, GameObject.Find(mesh).GetComponent<Renderer>().material.mainTexture.name);
		Assert.True(GameObject.Find(mesh).transform.position.y >= 45);
		NextTip("foto");
		Wait(1);
		Assert.StartsWith(country.Bandeira, Game.photoTip.sprite.name);
		NextTip("territory");
		Wait(2);
		var camera = GameObject.Find("Worldmap Camera");
		// The world-map camera zooms in to size 500 or less, shows the pin and centres on the x of
		// the country's own object.
		Assert.True(camera.GetComponent<Camera>().orthographicSize <= 500);
		Assert.True(Shown("Pin"));
		Assert.Equal(GameObject.Find(country.Bandeira).transform.position.x, camera.transform.position.x, 0);
		Assert.Equal("x0", Text("TipCount"));
		Assert.False(On("NextTipBtn"));
		// The waits add up to 4.5 s, which accounts for 4 to 5 seconds of the drop. The other 6
		// come from the three tips taken.
		Assert.InRange(clock - Clock, 6 + 4, 6 + 5);

		AnswerRight();
		// A right answer after three extra tips scores 16, against 28 with none in
		// AnswersScoreAndMoveTheClock, so the tips cost 12 points.
		Assert.Equal("16", Text("Pontos"));
	}

	[Fact]
	public void SearchListsCountriesByTheirFirstLettersWithoutAccents()
	{
		SkipTutorial();
		Play();
		Type("C");
		// Only the first letters are matched, so "C" lists just Canadá.
		Assert.Equal(new[] { "Canadá" }, Results());
		Type("SUI");
		// The typed letters show with only the first in capitals, so "SUI" shows as "Sui". It
		// still finds "Suíça", so the accent does not stop the match.
		Assert.Equal("Sui", Text("Search"));
		Assert.Equal(new[] { "Suíça" }, Results());
		Tap("DeleteButton");
		Tap("DeleteButton");
		Tap("Q");
		Wait(0.1f);
		// Two deletes leave "S", and Q makes "Sq". Nothing matches that, so there are no result
		// buttons and Results is empty.
		Assert.Equal("Sq", Text("Search"));
		Assert.Empty(Results());
	}

	[Fact]
	public void AnswersScoreAndMoveTheClock()
	{
		SkipTutorial();
		Play();
		int clock = Clock;
		AnswerRight();
		// A right answer with no extra tips gives 28 points and adds 5 seconds to the clock.
		Assert.Equal("28", Text("Pontos"));
		Assert.Equal(clock + 5, Clock);
		Assert.True(Shown("CorrectScreen"));
		// The correct screen closes within 3.1 s, and the next round's first tip is filled.
		Wait(3.1f);
		Assert.False(Shown("CorrectScreen"));
		Assert.NotEqual("", Text("TextTip1"));

		clock = Clock;
		var country = Answer.Nome;
		AnswerWrong();
		// A wrong answer takes off 5 seconds and names the right country. After the wrong screen
		// the round moves on to another country.
		Assert.Equal(clock - 5, Clock);
		Assert.Equal("Resposta errada!\nO país era: " + country, Text("WrongAnswerText"));
		Wait(3.1f);
		Assert.False(Shown("WrongScreen"));
		Assert.NotEqual(country, Answer.Nome);
	}

	[Fact]
	public void TimeUpOffersOneVideoThenShowsTheEnd()
	{
		// Opening the ranking first signs in to Facebook, so the end score can show in Rank1
		// below.
		Tap("RankingButton");
		Wait(1);
		SkipTutorial();
		Play();
		AnswerRight();
		// 190 s outlast the 185 s the clock holds after one right answer, so time runs out and the
		// video offer shows.
		Wait(190);
		Assert.True(Shown("RewardedCanvas"));
		Tap("WatchAdButton");
		Wait(0.1f);
		// A finished video gives about half a minute back. The clock reads 0:29 a tenth of a
		// second later, and 30 s more end the game again.
		Assert.Equal("0:29", Text("Time"));
		Wait(30);
		Assert.False(Shown("RewardedCanvas"));
		Assert.True(Shown("EndScreen"));
		// Points, hits and record on the end screen all come from the one right answer.
		Assert.Equal("Pontos: 28", Text("PontosEnd"));
		Assert.Equal("Acertos: 1", Text("AcertosEnd"));
		Assert.Equal("Recorde: 28", Text("HighscoreEnd"));
		Assert.StartsWith("País correto: ", Text("PaisCorreto"));
		Wait(1);
		Assert.Equal("28", Obj("Rank1").transform.FindChild("Score").GetComponent<Text>().text);
		Relaunch();
		// The record of 28 is kept across the relaunch.
		Assert.Equal(28, DataController.Instance.Highscore);
	}

	[Fact]
	public void PowerUpsCostFourStampsEach()
	{
		SkipTutorial();
		Play();
		int clock = Clock;
		// StopTime holds the clock for at least 5 s and stays off while it runs. By 11 s the clock
		// is moving again.
		Tap("StopTimeBtn");
		Wait(5);
		Assert.Equal(clock, Clock);
		Assert.False(On("StopTimeBtn"));
		Wait(6);
		Assert.True(Clock < clock);
		clock = Clock;
		// ExtraSeconds adds 5 seconds.
		Tap("ExtraSecondsBtn");
		Wait(0.02f);
		Assert.Equal(clock + 5, Clock);
		// ExtraTip can be bought twice in a round: it is still on after the first tap and off
		// after the second.
		Tap("ExtraTipBtn");
		Assert.True(On("ExtraTipBtn"));
		Tap("ExtraTipBtn");
		Assert.False(On("ExtraTipBtn"));
		Tap("SecondChanceBtn");
		// Five power-ups at 4 stamps each: 50 - 20 = 30.
		Assert.Equal(50 - 5 * 4, int.Parse(Text("GameStamps")));
		clock = Clock;
		// SecondChance absorbs the wrong answer, so there is no wrong screen and no time is lost.
		AnswerWrong();
		Assert.False(Shown("WrongScreen"));
		Assert.Equal(clock, Clock);

		while (DataController.Instance.Stamps >= 4) DataController.Instance.UseStamp();
		// With the stamps drained below 4, tapping StopTimeBtn in the next round buys nothing. The
		// button stays on and the 2 stamps are kept.
		AnswerRight();
		Wait(3.2f);
		Tap("StopTimeBtn");
		Assert.True(On("StopTimeBtn"));
		Assert.Equal(2, DataController.Instance.Stamps);
	}

	[Fact]
	public void ExitLeavesTheRoundAndPlayAgainNeedsALife()
	{
		SkipTutorial();
		Play();
		Tap("ExitButton");
		// Exit returns to the menu, and the timer field reads 180 even 5 s later, so the round no
		// longer runs.
		Assert.True(Shown("MainMenu"));
		Wait(5);
		Assert.Equal(180, Field<float>(Game, "timer"));
		Play();
		Wait(190);
		// PlayAgain starts a round at once and takes a life: 5 minus two Plays minus this one
		// gives 2.
		Tap("NoAdButton");
		Assert.True(Shown("EndScreen"));
		Tap("PlayAgainButton");
		Assert.False(Shown("EndScreen"));
		Assert.Equal("2", Text("Energy"));
		Wait(2);
		Assert.True(Clock < 180);
		// With no lives left, PlayAgain opens the game's no-energy panel instead of a round.
		DataController.Instance.Lives = 0;
		Wait(190);
		Tap("NoAdButton");
		Tap("PlayAgainButton");
		Assert.True(Shown("GameNoEnergyPanel"));
	}

	[Fact]
	public void LivesRefillWithTimeAndCanBeBought()
	{
		Play();
		Tap("ExitButton");
		Wait(1);
		// One spent life starts a 15-minute refill, which shows as 14:5x after a second.
		Assert.Equal("4", Text("Energy"));
		Assert.StartsWith("14:5", Text("EnergyTime"));
		Play();
		Tap("ExitButton");
		Wait(1);
		Assert.Equal("3", Text("Energy"));
		// closed with no pause of its own, then 16 minutes pass
		DataController.Instance.UpdateLivesDateTime(DateTime.Now.AddMinutes(-16));
		// Sixteen minutes back at the relaunch refill one life (3 to 4), and the next refill is
		// about a minute into its 15 minutes, so it shows 13:5x.
		Relaunch();
		Assert.Equal("4", Text("Energy"));
		Assert.StartsWith("13:5", Text("EnergyTime"));
		// Buying a life costs 10 stamps: 50 - 10 = 40.
		Tap("BuyLifeButton");
		Assert.Equal("5", Text("Energy"));
		Assert.Equal(40, Stamps);

		DataController.Instance.Lives = 2;
		Wait(0.1f);
		// 901 s is one second past 15 minutes, so a life is added within a frame (2 to 3) and the
		// timer starts again at 14:59.
		DataController.Instance.UpdateLivesDateTime(DateTime.Now.AddSeconds(-901));
		Wait(0.1f);
		Assert.Equal("3", Text("Energy"));
		Assert.StartsWith("14:59", Text("EnergyTime"));

		// A time moved while paused is read on resume: 16 minutes give one life, 3 to 4.
		Engine.Pause(true);
		DataController.Instance.UpdateLivesDateTime(DateTime.Now.AddMinutes(-16));
		Engine.Pause(false);
		Wait(0.1f);
		Assert.Equal("4", Text("Energy"));

		// Thirty-one minutes make two refills, but 4 + 2 is capped at 5, which shows as MAX.
		Engine.Pause(true);
		DataController.Instance.UpdateLivesDateTime(DateTime.Now.AddMinutes(-31));
		Relaunch();
		Assert.Equal("5", Text("Energy"));
		Assert.Equal("MAX", Text("EnergyTime"));

		// With 0 lives, PlayButton opens the menu's no-energy panel. Its video gives one life and
		// closes the panel.
		DataController.Instance.Lives = 0;
		SkipTutorial();
		Tap("PlayButton");
		Wait(0.1f);
		Tap("EnergyVideoButton");
		Wait(0.1f);
		Assert.Equal("1", Text("Energy"));
		Assert.False(Shown("MenuNoEnergyPanel"));
		Play();
		Wait(180);
		Tap("NoAdButton");
		Tap("PlayAgainButton");
		// From the end screen, the same video gives a life that the new round spends at once. The
		// clock starts near 180 and Energy reads 0.
		Tap("EnergyVideoButton");
		Wait(0.1f);
		Assert.False(Shown("GameNoEnergyPanel"));
		Assert.InRange(Clock, 179, 180);
		Assert.Equal("0", Text("Energy"));
	}

	[Fact]
	public void DailyRouletteGivesStampsOnceADay()
	{
		// The daily spin is once a day: the button hides when tapped and is still hidden after the
		// relaunch.
		Tap("DailyButton");
		Assert.False(Shown("DailyButton"));
		Assert.Equal("DailySpin", GameObject.Find("Spin").GetComponent<Image>().sprite.name);
		// A first draw from 1 to 100 that is under 75 gives 9 stamps.
		SeedFor(r => r.Next(1, 101) < 75);
		Tap("SpinButton");
		Wait(4);
		Assert.Equal(50 + 9, Stamps);
		Wait(2);
		Assert.False(Shown("DailyPanel"));
		Relaunch();
		Assert.False(Shown("DailyButton"));

		// The video spin shows its own sprite. A seed whose draw is 92 or more gives 29 here, so
		// 59 + 29 = 88.
		Tap("VideoRewardButton");
		Wait(0.1f);
		Assert.Equal("VideoSpin", GameObject.Find("Spin").GetComponent<Image>().sprite.name);
		SeedFor(r => r.Next(1, 101) >= 92);
		Tap("SpinButton");
		Wait(6);
		Assert.Equal(59 + 29, Stamps);
	}

	[Fact]
	public void FreeStampsVideoGivesTwentyFive()
	{
		Tap("FreeStampsButton");
		// The video's reward arrives a frame later: still 50 at once, then 75 after 0.1 s.
		Assert.Equal(50, Stamps);
		Wait(0.1f);
		Assert.Equal(75, Stamps);
	}

	[Fact]
	public void LanguageChangesTextsAndCountryNames()
	{
		// Choosing English swaps the texts, hides its own flag, shows the other two, and keeps
		// PlayButton off behind a message for up to 10 s.
		Tap("enUSFlag");
		Wait(0.5f);
		Assert.Equal("Play", Text("PlayButton"));
		Assert.False(Shown("enUSFlag"));
		Assert.True(Shown("ptBRFlag") && Shown("esFlag"));
		Assert.False(On("PlayButton"));
		Assert.True(Shown("WooshMessager"));
		Wait(10);
		Assert.True(On("PlayButton"));
		SkipTutorial();
		Play();
		Type("B");
		// Country names follow the language, so "B" finds Brazil.
		Assert.Equal(new[] { "Brazil" }, Results());
	}

	[Fact]
	public void SoundTurnsOffAndOnAndIsKept()
	{
		Wait(1);
		Tap("HelpButton");
		Assert.Equal("click", Sounds().Split(',').Last());
		// Sound turned off before the relaunch stays off after it: no sound lines are logged and
		// SecondAudio sits at volume 0.
		Tap("SoundButton");
		Relaunch();
		// The log is cleared so that only sounds after the relaunch count.
		log.GetStringBuilder().Clear();
		Tap("HelpButton");
		SkipTutorial();
		Play();
		AnswerRight();
		Assert.Equal("", Sounds());
		Assert.Equal(0f, GameObject.Find("SecondAudio").GetComponent<AudioSource>().volume);
		Tap("ExitButton");
		// Turning sound back on brings back the click and correct sounds.
		Tap("SoundButton");
		Wait(1);
		Play();
		AnswerRight();
		Assert.Contains("click", Sounds());
		Assert.Contains("correct", Sounds());
	}

	[Fact]
	public void FacebookRankingShowsTheTopFiveWithPictures()
	{
		// Six scores from 10 to 60. The five slots hold the top five in falling order, so Rank1 is
		// Player 6 with 60, and each picture's texture is named after the user id.
		for (int i = 1; i <= 6; i++) FB.AddScore("u" + i, "Player " + i, i * 10);
		Tap("RankingButton");
		Wait(1);
		Assert.True(FB.IsLoggedIn);
		for (int i = 1; i <= 5; i++)
		{
			var slot = GameObject.Find("Rank" + i).transform;
			Assert.Equal("Player " + (7 - i), slot.FindChild("Nome").GetComponent<Text>().text);
			Assert.Equal(((7 - i) * 10).ToString(), slot.FindChild("Score").GetComponent<Text>().text);
			Assert.Equal("u" + (7 - i), slot.FindChild("Profile").GetComponent<RawImage>().texture.name);
		}
		Assert.False(Shown("WooshRanking"));

		SkipTutorial();
		Play();
		Wait(190);
		Tap("NoAdButton");
		// Share writes the studio page and the record text to the log.
		Tap("ShareButton");
		Assert.Contains("share: https://www.facebook.com/examplegamestudio \"Veja o meu recorde", log.ToString());
	}

	[Fact]
	public void GooglePlayGamesSignInAchievementsAndLeaderboard()
	{
		// The scene is reloaded with GooglePlayLogin cleared so the sign-in question shows. Launch
		// alone would have answered No.
		Engine.UnloadScene();
		PlayerPrefs.SetString("GooglePlayLogin", "");
		Scene.Load();
		Wait(1);
		Assert.True(Shown("GooglePlayLogin"));
		Tap("PlayLoginYes");
		Assert.False(Shown("GooglePlayLogin"));
		Wait(0.1f);
		Assert.True(Social.localUser.authenticated);
		Relaunch();
		Assert.False(Shown("GooglePlayLogin"));
		Wait(0.1f);
		// After the relaunch no question is asked, and the Google button's green becomes 171/255,
		// checked to 3 places.
		Assert.Equal(171 / 255f, GameObject.Find("GoogleLoginButton").GetComponent<Image>().color.g, 3);

		// Two right answers (28, then 24 after one flag tip, 52 in all) and 10 rewarded stamps
		// before time runs out.
		Play();
		AnswerRight();
		Wait(3.5f);
		NextTip("flag");
		AnswerRight();
		Wait(3.5f);
		DataController.Instance.RewardStamps(10);
		Wait(190);
		Tap("NoAdButton");
		Wait(0.1f);
		Tap("MenuButton");
		Tap("AchievementsButton");
		Tap("LeaderboardButton");
		var shown = log.ToString();
		// The achievement and leaderboard UIs write their state to the log. Expected: 01 and 02
		// unlocked, 03 and 07 at 2 steps for the two countries, 27 and 30 at 1, 13 and 15 at the
		// 10 stamps, and a highscore of 52.
		foreach (var unlocked in new[] { "01", "02" }) Assert.Contains("ACHIEVEMENT_ID_" + unlocked + " 100/100 unlocked", shown);
		foreach (var counted in new[] { "03", "07" }) Assert.Contains("ACHIEVEMENT_ID_" + counted + " 2/100", shown);
		foreach (var counted in new[] { "27", "30" }) Assert.Contains("ACHIEVEMENT_ID_" + counted + " 1/100", shown);
		foreach (var counted in new[] { "13", "15" }) Assert.Contains("ACHIEVEMENT_ID_" + counted + " 10/100", shown);
		Assert.Contains("LEADERBOARD_ID_HIGHSCORE 52", shown);

		// Tapping the Google button again signs out. GameCenterButton still writes a leaderboard
		// line, both signed out and after a relaunch.
		Tap("GoogleLoginButton");
		Assert.False(Social.localUser.authenticated);
		log.GetStringBuilder().Clear();
		Tap("GameCenterButton");
		Wait(0.1f);
		Assert.Contains("leaderboard:", log.ToString());
		Relaunch();
		log.GetStringBuilder().Clear();
		Tap("GameCenterButton");
		Wait(0.1f);
		Assert.Contains("leaderboard:", log.ToString());
	}

	[Fact]
	public void AchievementCountersAreKeptEncryptedAndReadBack()
	{
		SkipTutorial();
		Play();
		AnswerRight();
		NextTip("flag");
		DataController.Instance.RewardStamps(5);
		// The counters file must not hold its key names in plain text, yet the relaunch reads back
		// 1 country and 5 stamps.
		var file = File.ReadAllText(Path.Combine(folder, "gqdata", "gps.json"));
		Assert.DoesNotContain("countries-count", file);
		Relaunch();
		Assert.Equal(1, AchievementsController.Instance.CountriesCount);
		Assert.Equal(5, AchievementsController.Instance.StampsWon);
	}

	[Fact]
	public void LocalizationLoaderReadsTheSheet()
	{
		var table = new LocalizationLoader().Load("en-US");
		Assert.Equal("Play", table["Menu-Play"]);
		// The en-US table read from the sheet has the same keys as the scene's Localization
		// dictionary.
		Assert.Equal(Get<BraraVo.Localization>().LanguageDictionary.Keys.OrderBy(k => k), table.Keys.OrderBy(k => k));
	}

	[Fact]
	public void ScreenPiecesFadeCountAndShow()
	{
		for (int i = 0; i < 2; i++) DataController.Instance.NewCupoun();
		// Two coupon pieces show Cupom1 and Cupom2 only. Seven stamps update both counters to 57.
		Assert.True(Shown("Cupom2") && !Shown("Cupom3"));
		DataController.Instance.RewardStamps(7);
		Assert.Equal("57", Text("GameStamps"));
		Assert.Equal("57", Text("MenuStamps"));

		Tap("HelpButton");
		Wait(0.1f);
		Assert.True(Shown("HelpPanel"));
		// A tenth of a second into the fade, HelpTitle's alpha is between 0 and 1.
		Assert.InRange(GameObject.Find("HelpTitle").GetComponent<Text>().color.a, 0.01f, 0.99f);
		Wait(1);
		Tap("HelpCloseButton");
		Wait(1);
		Assert.False(Shown("HelpPanel"));

		Assert.Equal(DateTime.Today.Day.ToString(), Text("DailyDay"));

		Play();
		Type(Answer.Nome.Substring(0, 1));
		// In this tutorial round Info01 shows first. After 2.8 s it gives way to Info02 and
		// Info03.
		Assert.True(Shown("Info01") && !Shown("Info02"));
		Wait(2.8f);
		Assert.True(!Shown("Info01") && Shown("Info02") && Shown("Info03"));

		UnityEngine.Advertisements.Advertisement.Ready = false;
		SkipTutorial();
		Wait(200);
		Assert.True(Shown("EndScreen"));
		// With no video ready, WatchAdButton reads "no video" and is off. Showing the canvas again
		// after Ready brings back "Assistir vídeo".
		Game.RewardedCanvas.SetActive(true);
		Assert.Equal("Sem vídeo no momento", Text("WatchAdButton"));
		Assert.False(On("WatchAdButton"));
		UnityEngine.Advertisements.Advertisement.Ready = true;
		Game.RewardedCanvas.SetActive(false);
		Game.RewardedCanvas.SetActive(true);
		Assert.Equal("Assistir vídeo", Text("WatchAdButton"));

	}
}
