/*
 * Creates a host writing to the console and starts it. Commands are then fed line by line from the
 * path in the first argument, or from standard input, until input ends or the game quits.
 */
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new GameHost(Console.Out);
		host.Start();
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!host.quit && (line = input.ReadLine()) != null)
		{
			host.Execute(line);
		}
		return 0;
	}
}
