using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew at its splash screen, with PlayerPrefs cleared.
public abstract class Game
{
	protected Game()
	{
		// Prefs are cleared first so that StartsCount, volume and record from another test don't
		// leak in.
		PlayerPrefs.DeleteAll();
		Scenes.Start();
	}

	// Runs typed commands as a user types them; gives back what was logged meanwhile.
	protected static string Run(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			foreach (string command in commands)
				Scenes.Command(command);
		}
		finally
		{
			// The writer is restored in finally, so a failing command doesn't leave later output
			// captured.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
