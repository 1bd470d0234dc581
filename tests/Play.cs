using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the example's runner, as a player would, and reads what it printed.
public class Play
{
	public readonly Runner Runner = new Runner(TextWriter.Null);

	public Play(int level)
	{
		// Each test is a fresh run of the game: the floor a run left behind is not carried over.
		FloorDefiner.currentFloor = 1;
		Runner.Start(level);
	}

	public void Do(params string[] commands)
	{
		foreach (string c in commands) Runner.Run(c);
	}

	public bool Printed(string text)
	{
		return Runner.Lines.Any(l => l.Contains(text));
	}

	public bool Shows(string text)
	{
		return GUI.Shown.Any(s => s.Contains(text));
	}

	// Runs frames until the condition holds; false if it still doesn't after that many seconds.
	public bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (condition()) return true;
			Runner.Frames(1, new KeyCode[0]);
		}
		return condition();
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static GameObject Stalker { get { return GameObject.FindGameObjectWithTag("SlenderMan"); } }

	public static Scenes.Level Level(int scene) { return Scenes.Levels[scene - 2]; }

	// Takes every page in the row ahead of the start, walking from one to the next.
	public void CollectAll(int scene)
	{
		Do("press E");
		for (int i = 1; i < Level(scene).Pages; i++) Do("hold W 1.6", "press E");
	}
}
