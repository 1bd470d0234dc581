using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Plays the Unity player's part: loads a scene, turns commands into input and frames, and prints
// with the game time each change of what the GUI shows, each sound, log and level load.
//   wait S · hold KEY[+KEY…] S · press KEY · turn DEGREES · type TEXT · click TEXT
public class Runner
{
	public readonly List<string> Lines = new List<string>();
	private readonly TextWriter output;
	private string shown = "";

	public Runner(TextWriter output)
	{
		this.output = output;
		Engine.Report = Print;
	}

	public bool Quit { get { return Engine.quit; } }

	public void Start(int level)
	{
		Scenes.Install();
		Engine.quit = false;
		Engine.LoadScene(level);
		Frames(1, new KeyCode[0]);
	}

	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = words.Length > 1 ? words[1] : "";
		try
		{
			Play(words[0], rest, line);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Print("bad command: " + line);
		}
	}

	private void Play(string command, string rest, string line)
	{
		switch (command)
		{
			case "wait":
				Frames(Seconds(rest), new KeyCode[0]);
				break;
			case "hold":
				string[] parts = rest.Split(' ');
				Frames(Seconds(parts[1]), Keys(parts[0]));
				Frames(1, new KeyCode[0]);
				break;
			case "press":
				Frames(1, Keys(rest));
				Frames(1, new KeyCode[0]);
				break;
			case "turn":
				Frames(1, new KeyCode[0], float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "type":
				GUI.Typed = rest;
				Frames(2, new KeyCode[0]);
				break;
			case "click":
				// The frame after the click shows what it did.
				GUI.Clicks.Add(rest);
				Frames(2, new KeyCode[0]);
				break;
			default:
				Print("unknown command: " + line);
				break;
		}
	}

	public void Frames(int count, KeyCode[] held, float mouseX = 0)
	{
		for (int i = 0; i < count && !Quit; i++)
		{
			Input.SetFrame(held, i == 0 ? mouseX : 0);
			Engine.Step();
			string now = string.Join(" | ", GUI.Shown);
			if (now != shown)
			{
				shown = now;
				Print("GUI " + (now == "" ? "(nothing)" : now));
			}
		}
	}

	private static int Seconds(string text)
	{
		return (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) * 60);
	}

	private static KeyCode[] Keys(string text)
	{
		string[] names = text.Split('+');
		KeyCode[] keys = new KeyCode[names.Length];
		for (int i = 0; i < names.Length; i++)
			keys[i] = (KeyCode)Enum.Parse(typeof(KeyCode), names[i], true);
		return keys;
	}

	private void Print(string text)
	{
		string line = string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] {1}", Engine.time, text);
		Lines.Add(line);
		output.WriteLine(line);
	}
}
