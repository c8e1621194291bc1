using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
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

	protected void Launch(bool answerPlayLogin = true)
	{
		Scene.Load();
		Wait(1);
		if (answerPlayLogin && PlayerPrefs.GetString("GooglePlayLogin") == "") Tap("PlayLoginNo");
	}

	protected void Relaunch()
	{
		Engine.Quit();
		Engine.UnloadScene();
		Launch();
	}

	public void Dispose()
	{
		Engine.UnloadScene();
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	protected static void Wait(float seconds) => Engine.Run(seconds);
	protected static void Tap(string name) => Assert.True(Engine.Tap(name), "no active button " + name);
	/// <summary>The text of the object, or of its first child with one (a button's label).</summary>
	protected static string Text(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	/// <summary>Plays from the menu until the round has started.</summary>
	protected void Play()
	{
		Tap("PlayButton");
		Wait(4);
	}

	protected static string Screen()
	{
		var output = new StringWriter();
		Program.Show(output);
		return output.ToString();
	}
}
