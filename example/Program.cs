// The program's start: builds the campaign scene, then runs one command a line from standard input
// and prints what the screen shows after each. Usage: dotnet run --project example [-- --seed N]
using System;
using UnityEngine;

public static class Program
{
	public static void Main( string[] args )
	{
		int seed = Array.IndexOf(args, "--seed");
		if ( seed >= 0 ) UnityEngine.Random.seed = int.Parse(args[seed + 1]);
		Host host = Host.Build(Resources.Find(AppContext.BaseDirectory, "data"));
		Console.Write(host.Screen());
		string line;
		while ( (line = Console.ReadLine()) != null ) {
			Console.WriteLine("> " + line);
			try {
				host.Run(line);
			} catch ( Exception e ) {
				while ( e.InnerException != null ) e = e.InnerException;
				Console.WriteLine("error: " + e.Message);
			}
			foreach ( string entry in host.log ) Console.WriteLine(entry);
			host.log.Clear();
			Console.Write(host.Screen());
		}
	}
}
