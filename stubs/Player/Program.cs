// The console player: the host's part of the game. It registers the scene builders, loads the boot
// scene and runs frames, reading one command a line from a file or standard input.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
			Runner runner = new Runner ();
			runner.Start ("boot");
			runner.Run (input);
			return 0;
		}
	}
}
