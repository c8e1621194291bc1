// The start: builds and loads the scene with the save folder given (default "save"), then reads
// the player's commands, one a line, until quit or the end of input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		// Set before Scene.Load, so the folder is in place when the scene's components load. A
		// relative argument is made absolute against the current directory, and with no argument
		// the folder is ./save.
		Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		Scene.Load();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splits only at the first space: "tap PlayButton" gives command "tap" and argument
			// "PlayButton". A blank line trims to "" and falls into the empty case.
			var parts = line.Trim().Split(' ', 2);
			var argument = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap": if (!Engine.Tap(argument)) Console.WriteLine("no button " + argument); break;
				// Invariant culture makes "1.5" mean one and a half seconds on every locale. Text
				// that is not a number throws and ends the loop.
				case "wait": Engine.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "show": Show(Console.Out); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "quit": Application.Quit(); break;
				case "": break;
				default: Console.WriteLine("commands: tap NAME, wait SECONDS, show, pause, resume, quit"); break;
			}
		}
		Engine.Quit();
	}

	/// <summary>One line an active object and what it shows, in hierarchy order.</summary>
	public static void Show(TextWriter output)
	{
		foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Show(root.transform, output);
	}

	static void Show(Transform t, TextWriter output)
	{
		var go = t.gameObject;
		// An inactive object returns before its children are visited, so its whole subtree is left
		// out of the listing.
		if (!go.activeSelf) return;
		var name = go.name;
		// Image is reported only for objects without a Button, since every button built by Btn
		// also carries an Image.
		if (go.GetComponent<Button>() is Button b) output.WriteLine("Button " + name + (b.interactable ? "" : " (off)"));
		else if (go.GetComponent<Image>() is Image i) output.WriteLine("Image " + name + ": " + i.sprite?.name);
		if (go.GetComponent<Text>() is Text text) output.WriteLine("Text " + name + ": " + text.text.Replace("\n", "\\n"));
		if (go.GetComponent<RawImage>() is RawImage raw) output.WriteLine("RawImage " + name + ": " + raw.texture?.name);
		if (go.GetComponent<Renderer>() is Renderer r) output.WriteLine("Renderer " + name + ": " + r.material.mainTexture?.name + " y=" + t.position.y.ToString("0.0"));
		if (go.GetComponent<Camera>() is Camera c) output.WriteLine("Camera " + name + ": x=" + t.position.x.ToString("0.0") + " size=" + c.orthographicSize.ToString("0.0"));
		for (int k = 0; k < t.childCount; k++) Show(t.GetChild(k), output);
	}
}
