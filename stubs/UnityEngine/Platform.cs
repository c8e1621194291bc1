// Stand-in for the Unity engine: Application, PlayerPrefs, Debug, Social and the scene manager,
// with only the members that the game and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Set by the host (and by tests).</summary>
		public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		/// <summary>The host ends after the frame.</summary>
		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>Strings kept in persistentDataPath/PlayerPrefs.json, written by Save and at quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != File())
				{
					loadedFrom = File();
					values = System.IO.File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		/// <summary>At the start of the app the strings are read again from the file.</summary>
		internal static void Reload() => values = null;

		static string File() => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
		public static void SetString(string key, string value) => Values[key] = value;
		public static void Save()
		{
			var v = Values;
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(loadedFrom, JsonSerializer.Serialize(v));
		}
	}

	/// <summary>Writes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
	}

	/// <summary>Forwards to Active, which a platform's Activate sets; before that, a platform whose user is not signed in.</summary>
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

		class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => Engine.Later(() => callback(false));
			public void ReportProgress(string id, double progress, Action<bool> callback) => Engine.Later(() => callback(false));
			public void ReportScore(long score, string board, Action<bool> callback) => Engine.Later(() => callback(false));
			public void ShowAchievementsUI() => Debug.Log("No social platform signed in");
			public void ShowLeaderboardUI() => Debug.Log("No social platform signed in");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public GameObject[] GetRootGameObjects() => Engine.Roots().Select(t => t.gameObject).ToArray();
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene();
	}
}
