// Stand-in for the Google Play Games sign-in and achievements service: sign-in succeeds, and the
// achievements and scores are kept in memory; every answer comes on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		public string Id;
		public int CurrentSteps;
		public int TotalSteps = 100;
		public bool IsUnlocked;
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		bool signedIn;

		public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

		/// <summary>Makes this the platform behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

		/// <summary>For tests only: a fresh platform, signed out, with nothing kept.</summary>
		public static void Reset() => instance = null;

		public ILocalUser localUser => this;
		public bool authenticated => signedIn;

		public void Authenticate(Action<bool> callback) => Engine.Later(() => { signedIn = true; callback?.Invoke(true); });

		public void SignOut() => signedIn = false;

		public Achievement GetAchievement(string achievementId)
		{
			if (!achievements.TryGetValue(achievementId, out var a)) achievements[achievementId] = a = new Achievement { Id = achievementId };
			return a;
		}

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) => Engine.Later(() =>
		{
			var a = GetAchievement(achievementId);
			a.CurrentSteps = Math.Min(a.TotalSteps, a.CurrentSteps + steps);
			a.IsUnlocked |= a.CurrentSteps >= a.TotalSteps;
			callback?.Invoke(signedIn);
		});

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Engine.Later(() =>
		{
			var a = GetAchievement(achievementID);
			if (progress >= 100) { a.CurrentSteps = a.TotalSteps; a.IsUnlocked = true; }
			callback?.Invoke(signedIn);
		});

		public void ReportScore(long score, string board, Action<bool> callback) => Engine.Later(() =>
		{
			scores[board] = Math.Max(score, scores.TryGetValue(board, out var s) ? s : 0);
			callback?.Invoke(signedIn);
		});

		/// <summary>
		/// Prints the kept achievements to the console, sorted by id, where the plugin opens its
		/// own achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Console.Out.WriteLine("achievements:");
			foreach (var a in achievements.Values.OrderBy(a => a.Id))
				Console.Out.WriteLine($"  {a.Id} {a.CurrentSteps}/{a.TotalSteps}{(a.IsUnlocked ? " unlocked" : "")}");
		}

		/// <summary>
		/// Prints each board's best reported score to the console instead of opening the plugin's
		/// leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Console.Out.WriteLine("leaderboard:");
			foreach (var s in scores) Console.Out.WriteLine($"  {s.Key} {s.Value}");
		}
	}
}
