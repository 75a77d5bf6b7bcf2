// The start: plays the engine's part (builds the scenes, runs frames, passes on typed commands).
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataDir = "data";
			int seed = 1;
			// Arguments are read in pairs, and an unknown flag stops the program with exit code 2.
			// A lone trailing argument never enters this loop, so the odd-count check below
			// catches it.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data") dataDir = args[i + 1];
				else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
				else { Console.Error.WriteLine("usage: Host [--data DIR] [--seed N]"); return 2; }
			}
			if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: Host [--data DIR] [--seed N]"); return 2; }

			Session session = new Session(System.IO.Path.GetFullPath(dataDir), seed);
			if (!session.Boot()) Console.WriteLine("the game did not finish loading");
			string line;
			while (!session.Quitting && (line = Console.ReadLine()) != null)
			{
				string output = session.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			// Quit is sent even when input simply ran out. After a typed quit, this call returns
			// at once, because Execute ignores lines once Quitting is set.
			session.Execute("quit");
			return 0;
		}
	}
}
