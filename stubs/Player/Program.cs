// Stand-in for the engine player: the program's start. Usage: Player [seconds] [--offline] [--until-title]
// It launches the game (GameServer.Launch) and runs its frames, printing scene changes, requests and the engine log.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		float seconds = 10f;
		foreach (string arg in args.Where(a => !a.StartsWith("--")))
		{
			seconds = float.Parse(arg, CultureInfo.InvariantCulture);
		}
		Debug.WriteToStandardError = false;
		Debug.Logged += (type, text) => Console.WriteLine("log " + (type == LogType.Log ? "" : type + ": ") + text);
		using (var launch = new GameServer.Launch())
		{
			launch.Start(args.Contains("--offline"));
			bool title = launch.Run(seconds, args.Contains("--until-title"));
			Console.WriteLine(title ? "reached Title" : "Title not reached");
			return title && !launch.ErrorDialogOpened ? 0 : 1;
		}
	}
}
