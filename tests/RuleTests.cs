/*
 * Tests the edge rules behind the jobs through the same GameTest harness: caps on stamps and step
 * counts, encrypted saves, roulette tiers and the coupon, the ranking's picture store and its
 * failure paths, the ends with no video or a skipped one, a photo tip that is not loaded yet, and
 * leaving the tutorial.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void StampsStopAt999AndAchievementsGetTheWholeReward()
	{
		// 50 + 990 is capped at 999, and a coupon adds nothing at the cap. StampsWon still counts
		// 990 + 100 = 1090.
		DataController.Instance.RewardStamps(990);
		Assert.Equal(999, Stamps);
		DataController.Instance.AwardCoupon();
		Assert.Equal(999, Stamps);
		Assert.Equal(1090, AchievementsController.Instance.StampsWon);
	}

	[Fact]
	public void SavedProgressIsEncrypted()
	{
		// The highscore 123 must appear in PlayerPrefs.json neither as a key nor as a value.
		DataController.Instance.EndGameScoreData(123);
		DataController.Instance.Save();
		var saved = File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json"));
		Assert.DoesNotContain("Highscore", saved);
		Assert.DoesNotContain("123", saved);
	}

	[Fact]
	public void RouletteTiersAndTheCouponAtFivePieces()
	{
		Tap("DailyButton");
		// A draw from 75 to 92 gives 17 stamps.
		SeedFor(r => r.Next(1, 101) is >= 75 and < 93);
		Tap("SpinButton");
		Wait(6);
		Assert.Equal(50 + 17, Stamps);

		for (int i = 0; i < 4; i++) DataController.Instance.NewCupoun();
		Tap("VideoRewardButton");
		Wait(0.1f);
		// The video spin with a draw under 65 gives 9 and no coupon piece, so the count stays at
		// 4.
		SeedFor(r => r.Next(1, 101) < 65);
		Tap("SpinButton");
		Wait(6);
		Assert.Equal(67 + 9, Stamps);
		Assert.Equal(4, DataController.Instance.CupounPieces);

		// UsedDaily and GetDailyReward open the spin again. A draw of 98 or more gives 17 plus the
		// fifth piece, which completes the coupon for 100 more and sets the pieces back to 0.
		DataController.Instance.UsedDaily();
		Get<DailyRewardController>().GetDailyReward();
		SeedFor(r => r.Next(1, 101) >= 98);
		Tap("SpinButton");
		Wait(6.5f);
		Assert.True(Shown("AwardPanel"));
		Assert.Equal("CUPOM COMPLETO! +100 SELOS", Text("CouponAwardText"));
		Assert.Equal(76 + 17 + 100, Stamps);
		Assert.Equal(0, DataController.Instance.CupounPieces);
		Assert.False(Shown("Cupom1"));
		Wait(5);
		Assert.False(Shown("AwardPanel"));
	}

	[Fact]
	public void RankingWalkTakesStoredPicturesAndDownloadsTheRest()
	{
		for (int i = 1; i <= 6; i++) FB.AddScore("u" + i, "Player " + i, i * 10);
		Directory.CreateDirectory(Path.Combine(folder, "profiles"));
		// A stored u6.png, 3 px wide, is used for Rank1. u2 to u5 are downloaded at 100 px and
		// saved. u1, sixth, gets no slot and no file.
		File.WriteAllBytes(Path.Combine(folder, "profiles", "u6.png"), new Texture2D(3, 3).EncodeToPNG());
		Tap("RankingButton");
		Wait(1);
		Assert.Equal(3, GameObject.Find("Rank1").GetComponentInChildren<RawImage>().texture.width);
		Assert.All(Enumerable.Range(2, 4), i => Assert.Equal(100, GameObject.Find("Rank" + i).GetComponentInChildren<RawImage>().texture.width));
		Assert.True(File.Exists(Path.Combine(folder, "profiles", "u2.png")));
		Assert.False(File.Exists(Path.Combine(folder, "profiles", "u1.png")));
	}

	[Fact]
	public void RankingGoesOnAfterAFailedPostOrPicture()
	{
		// A failed score post leaves the ranking usable. A failed u3 picture shows the "dummy"
		// texture, and the local player fills the fourth slot.
		FB.Failing = "POST me/scores";
		Tap("RankingButton");
		Wait(1);
		Assert.False(Shown("WooshRanking"));

		for (int i = 1; i <= 3; i++) FB.AddScore("u" + i, "Player " + i, i * 10);
		FB.Failing = "GET u3/picture";
		Tap("RankingButton");
		Wait(1);
		Assert.False(Shown("WooshRanking"));
		var first = Obj("Rank1").transform;
		Assert.Equal("Player 3", first.FindChild("Nome").GetComponent<Text>().text);
		Assert.Equal("dummy", first.FindChild("Profile").GetComponent<RawImage>().texture.name);
		Assert.Equal("Local Player", Obj("Rank4").transform.FindChild("Nome").GetComponent<Text>().text);
	}

	[Fact]
	public void GooglePlayIncrementsStopAtTotalSteps()
	{
		Tap("GoogleLoginButton");
		Wait(0.1f);
		// With TotalSteps at 2, the third country's increment stops at 2 and unlocks 03, while 04
		// counts to 3 and stays locked.
		PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_03").TotalSteps = 2;
		AchievementsController.Instance.AddCountryCount();
		AchievementsController.Instance.AddCountryCount();
		SkipTutorial();
		Play();
		AnswerRight();
		Wait(0.1f);
		var first = PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_03");
		Assert.True(first.IsUnlocked);
		Assert.Equal(2, first.CurrentSteps);
		Assert.Equal(3, PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_04").CurrentSteps);
		Assert.False(PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_04").IsUnlocked);
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_02").IsUnlocked);
	}

	[Fact]
	public void NoVideoOrASkippedVideoEndsTheGame()
	{
		// With no video ready, time up goes straight to the end screen. A skipped video gives no
		// time back (0:00, end screen), and a skipped free-stamps video gives no stamps.
		Advertisement.Ready = false;
		SkipTutorial();
		Play();
		Wait(190);
		Assert.False(Shown("RewardedCanvas"));
		Assert.True(Shown("EndScreen"));

		Advertisement.Ready = true;
		Advertisement.Result = ShowResult.Skipped;
		Tap("PlayAgainButton");
		Wait(190);
		Tap("WatchAdButton");
		Wait(1);
		Assert.True(Shown("EndScreen"));
		Assert.Equal("0:00", Text("Time"));
		Tap("PlayAgainButton");
		Wait(190);
		Assert.True(Shown("RewardedCanvas"));
		Tap("NoAdButton");
		Tap("MenuButton");
		Tap("FreeStampsButton");
		Wait(0.1f);
		Assert.Equal(50, Stamps);
	}

	[Fact]
	public void APhotoNotLoadedYetGivesAnotherTip()
	{
		SkipTutorial();
		// firstTip 8 seeds the free tip to a photo that is not loaded yet, so another tip is
		// shown. The sprite stays null, three tips are left and "foto" leaves the pool.
		Play(firstTip: 8);
		Assert.Null(Game.photoTip.sprite);
		Assert.Equal("x3", Text("TipCount"));
		Assert.DoesNotContain("foto", Field<System.Collections.Generic.List<string>>(Game, "possibleTips"));
		NextTip("flag");
		NextTip("territory");
		NextTip("capital");
		Assert.False(On("NextTipBtn"));
		// With no tips left, SelectTip(false) keeps the count at x0.
		Game.SelectTip(false);
		Assert.Equal("x0", Text("TipCount"));
	}

	[Fact]
	public void ExitDuringTheTutorialHidesItsFingersAndStopsTheRound()
	{
		Play();
		Type(Answer.Nome.Substring(0, 1));
		Tap("B");
		// Exit during the tutorial hides fingers 2 to 4 and leaves finger 1. The next Play shows
		// finger 2 again.
		Tap("ExitButton");
		Assert.True(Shown("TutorialFinger1"));
		Assert.All(new[] { "TutorialFinger2", "TutorialFinger3", "TutorialFinger4" }, f => Assert.False(Shown(f)));
		Play();
		Assert.True(Shown("TutorialFinger2"));
	}
}
