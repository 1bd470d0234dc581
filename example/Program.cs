using System;

// Starts the game at scene 0, the licence screen, and plays the commands read from standard
// input, one a line, until Application.Quit or the end of input.
public static class Program
{
	public static void Main()
	{
		Runner runner = new Runner(Console.Out);
		runner.Start(0);
		string line;
		while (!runner.Quit && (line = Console.ReadLine()) != null)
			runner.Run(line);
	}
}
