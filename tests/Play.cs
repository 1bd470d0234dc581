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
}
