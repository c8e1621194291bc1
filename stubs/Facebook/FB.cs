// Stand-in for the Facebook SDK (Facebook.Unity): one local player, log-in that grants what is
// asked, and a Graph API answered on a later frame from the stand-in's own store of scores.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }

	class Result : IGraphResult, ILoginResult, IShareResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary => Json.Deserialize(RawResult ?? "") as Dictionary<string, object>;
		public string RawResult { get; set; }
		/// <summary>
		/// Always false in this stub. In the Facebook SDK, a result reports Cancelled when the user
		/// cancels a dialog.
		/// </summary>
		public bool Cancelled => false;
		public Texture2D Texture { get; set; }
	}

	public static class FB
	{
		public const string PlayerId = "100";
		public const string PlayerName = "Local Player";
		static readonly Dictionary<string, (string name, long score)> scores = new Dictionary<string, (string, long)>();
		static readonly HashSet<string> granted = new HashSet<string>();

		public static bool IsLoggedIn { get; private set; }
		/// <summary>
		/// A fixed value in this stub, whereas the SDK reads the app id from the app's Facebook
		/// settings.
		/// </summary>
		public static string AppId => "000000000000000";

		/// <summary>For tests only: another player's stored score.</summary>
		public static void AddScore(string id, string name, long score) => scores[id] = (name, score);

		/// <summary>For tests only: a request that fails, as "POST me/scores" or "GET u1/picture".</summary>
		public static string Failing;

		/// <summary>For tests only: forgets the log-in, every score and the failing request.</summary>
		public static void Reset() { IsLoggedIn = false; scores.Clear(); granted.Clear(); Failing = null; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) => Engine.Later(() => onInitComplete?.Invoke());

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

		/// <summary>
		/// With no dialog, log-in always succeeds and grants every asked permission. In the SDK,
		/// the user can decline or cancel.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var asked = permissions.ToList();
			Engine.Later(() =>
			{
				IsLoggedIn = true;
				granted.UnionWith(asked);
				callback?.Invoke(new Result { RawResult = Json.Serialize(new Dictionary<string, object> { ["user_id"] = PlayerId, ["granted_permissions"] = string.Join(",", granted) }) });
			});
		}

		public static void LogOut() => IsLoggedIn = false;

		/// <summary>
		/// Answers from the stub's in-memory scores instead of the Graph API. The query string
		/// after "?" is dropped.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			var path = query.Split('?')[0].Trim('/');
			var score = formData != null && formData.fields.TryGetValue("score", out var s) ? s : null;
			Engine.Later(() => callback?.Invoke(Answer(path, method, score)));
		}

		static Result Answer(string path, HttpMethod method, string score)
		{
			if (!IsLoggedIn) return new Result { Error = "Not logged in" };
			if (Failing == method + " " + path) return new Result { Error = "Network error" };
			object data;
			if (path == "me/permissions")
				data = new Dictionary<string, object> { ["data"] = granted.Select(p => (object)new Dictionary<string, object> { ["permission"] = p, ["status"] = "granted" }).ToList() };
			else if (path == "me")
				data = User(PlayerId, PlayerName);
			else if (path == "me/scores" && method == HttpMethod.POST)
			{
				scores[PlayerId] = (PlayerName, long.Parse(score));
				data = new Dictionary<string, object> { ["success"] = true };
			}
			else if (path == "me/scores")
				data = Scores(scores.Where(p => p.Key == PlayerId));
			else if (path == AppId + "/scores")
				data = Scores(scores.OrderByDescending(p => p.Value.score));
			else if (path.EndsWith("/picture"))
				return new Result { RawResult = "{}", Texture = new Texture2D(100, 100) { name = path.Split('/')[0] } };
			else
				return new Result { Error = "Unknown path " + path };
			return new Result { RawResult = Json.Serialize(data) };
		}

		static Dictionary<string, object> User(string id, string name) => new Dictionary<string, object> { ["id"] = id, ["name"] = name };

		static Dictionary<string, object> Scores(IEnumerable<KeyValuePair<string, (string name, long score)>> list) => new Dictionary<string, object>
		{
			["data"] = list.Select(p => (object)new Dictionary<string, object> { ["score"] = p.Value.score, ["user"] = User(p.Key, p.Value.name) }).ToList()
		};

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Console.Out.WriteLine("share: " + contentURL + " \"" + contentTitle + "\"");
			Engine.Later(() => callback?.Invoke(new Result { RawResult = "{\"id\":\"post\"}" }));
		}
	}
}
