using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh save folder and a fresh scene for each test, loaded as the host loads it.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "flagquiz-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Engine.UnloadScene();
		FB.Reset();
		PlayGamesPlatform.Reset();
		Advertisement.Ready = true;
		Advertisement.Result = ShowResult.Finished;
		Engine.Exceptions.Clear();
		Console.SetOut(log);
		Application.persistentDataPath = folder;
		Launch();
	}

	protected static void Launch()
	{
		Scene.Load();
		Wait(1);
		if (Shown("PlayLoginNo")) Tap("PlayLoginNo");
	}

	/// <summary>The app quits and starts again; the Google Play sign-in ends with the app.</summary>
	protected static void Relaunch()
	{
		Engine.Quit();
		PlayGamesPlatform.Instance.SignOut();
		Engine.UnloadScene();
		Launch();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
		Engine.UnloadScene();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	protected static void Wait(float seconds) => Engine.Run(seconds);
	protected static void Tap(string name) => Assert.True(Engine.Tap(name), "no active button " + name);
	/// <summary>The text of the object, or of its first child with one (a button's label).</summary>
	protected static string Text(string name) => Obj(name).GetComponentInChildren<Text>().text;
	/// <summary>The object of that name, shown or hidden.</summary>
	protected static GameObject Obj(string name) =>
		SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<Transform>()).First(t => t.gameObject.name == name).gameObject;
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static bool On(string name) => GameObject.Find(name).GetComponent<Button>().interactable;
	protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static GameController Game => Get<GameController>();
	protected static int Stamps => int.Parse(Text("MenuStamps"));
	protected static int Clock { get { var t = Text("Time").Split(':'); return int.Parse(t[0]) * 60 + int.Parse(t[1]); } }

	protected static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

	/// <summary>The country of the round.</summary>
	protected static Country Answer => Field<Country>(Game, "selectedCountry");

	/// <summary>Seeds Random so that the next draw is one the predicate accepts.</summary>
	protected static void SeedFor(Func<System.Random, bool> next)
	{
		int seed = Enumerable.Range(0, 10000).First(s => next(new System.Random(s)));
		UnityEngine.Random.InitState(seed);
	}

	/// <summary>Taps NextTipBtn with the draw falling on that tip.</summary>
	protected static void NextTip(string tip)
	{
		var possible = Field<List<string>>(Game, "possibleTips");
		SeedFor(r => possible[r.Next(0, possible.Count)] == tip);
		Tap("NextTipBtn");
	}

	/// <summary>The tutorial is over, as after a first game.</summary>
	protected static void SkipTutorial() => PlayerPrefs.SetString("Tutorial", "No");

	/// <summary>Taps PlayButton and waits until the round has started. In the first round of a launch,
	/// Random is seeded so that the free tip is the one at that place in the tip list (a text tip by default).</summary>
	protected static void Play(int firstTip = 1)
	{
		SeedFor(r =>
		{
			var countries = new HashSet<int>();
			while (countries.Count < 5) countries.Add(r.Next(0, 8));
			return r.Next(0, 10) == firstTip;
		});
		Tap("PlayButton");
		Wait(5);
	}

	/// <summary>Clears the search, types the letters and waits for the results.</summary>
	protected static void Type(string letters)
	{
		while (Text("Search") != "") Tap("DeleteButton");
		foreach (var c in letters) Tap(c.ToString());
		Wait(0.1f);
	}

	protected static List<string> Results() =>
		GameObject.Find("ButtonsParent")?.GetComponentsInChildren<Button>().Select(b => b.name).ToList() ?? new List<string>();

	/// <summary>Types the first letter of the country and taps it in the results.</summary>
	protected static void AnswerRight()
	{
		Type(Answer.Nome.Substring(0, 1));
		Tap(Answer.Nome);
	}

	/// <summary>Types the first letter of another country and taps it.</summary>
	protected static void AnswerWrong()
	{
		var other = Game.allCountries.First(c => c.Nome[0] != Answer.Nome[0]).Nome;
		Type(other.Substring(0, 1));
		Tap(other);
	}

	protected string Sounds() => string.Join(",", log.ToString().Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7).Trim()));
}
