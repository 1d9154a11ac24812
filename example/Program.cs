// The example start: does the engine's part of starting the Unity game and no more. It registers the scene
// builders, loads scene 0 and runs frames, then takes commands (one a line) that tap, press keys, wait and show.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game and runs text commands on it; tests drive it in-process through Boot and Command.
/// </summary>
public static class Game
{
	/// <summary>Starts from scene 0 until the first real scene has run a frame; returns what was printed.</summary>
	public static string Boot()
	{
		return Capture(Start);
	}

	/// <summary>Runs one command line; returns what was printed.</summary>
	public static string Command(string line)
	{
		return Capture(delegate { Run(line); });
	}

	static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}

	static void OnLoaded(int scene)
	{
		Console.WriteLine("scene " + scene);
	}

	internal static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.sceneLoaded -= OnLoaded;
		Engine.sceneLoaded += OnLoaded;
		Engine.Start(0);
		Settle();
	}

	/// <summary>Runs frames while the loading scene is up, then one frame of the scene it handed over to.</summary>
	static void Settle()
	{
		for (int n = 0; n < 300 && Application.loadedLevel == 0 && !Engine.quit; n++)
			Engine.Frame();
		if (!Engine.quit)
			Engine.Frame();
	}

	internal static void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		int loads = Engine.scenesLoaded;
		if (cmd == "click")
		{
			GameObject go = GameObject.Find(arg);
			if (go == null)
				Console.WriteLine("no object " + arg);
			else
				UICamera.Click(go);
			Engine.Frame();
		}
		else if (cmd == "key" && (arg == "Escape" || arg == "Backspace"))
		{
			Engine.KeyUp(arg == "Escape" ? KeyCode.Escape : KeyCode.Backspace);
			Engine.Frame();
		}
		else if (cmd == "wait")
			Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
		else if (cmd == "show")
			Show(arg);
		else
			Console.WriteLine("unknown command: " + line);
		if (Engine.scenesLoaded != loads && (cmd == "click" || cmd == "key"))
			Settle();
		if (Engine.quit)
			Console.WriteLine("quit");
	}

	static void Show(string path)
	{
		if (path.Length == 0)
		{
			foreach (GameObject root in Engine.Roots())
				if (root.activeSelf)
					Print(root.transform, root.name);
			return;
		}
		GameObject go = GameObject.Find(path);
		if (go == null)
			Console.WriteLine("no object " + path);
		else
			Print(go.transform, path);
	}

	/// <summary>One line an active object: its path, then its visible label text, sprite, button state, slider value.</summary>
	static void Print(Transform t, string path)
	{
		StringBuilder b = new StringBuilder(path);
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIButton button = t.GetComponent<UIButton>();
		UISlider slider = t.GetComponent<UISlider>();
		if (label != null && label.enabled)
			b.Append(" label=\"" + label.text + "\"");
		if (sprite != null && sprite.enabled && sprite.spriteName != "")
			b.Append(" sprite=" + sprite.spriteName);
		if (button != null)
			b.Append(" button=" + (button.isEnabled ? "Normal" : "Disabled"));
		if (slider != null)
			b.Append(" slider=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
		Console.WriteLine(b);
		foreach (Transform c in t)
			if (c.gameObject.activeSelf)
				Print(c, path + "/" + c.name);
	}
}

/// <summary>The console program: boots the game, then reads commands from stdin until their end or the game quits.</summary>
public static class Program
{
	public static int Main()
	{
		Game.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Game.Run(line);
		return 0;
	}
}
