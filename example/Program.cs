using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Loads the main menu, then carries out one command a line
/// from standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		Host.Start();
		Console.WriteLine(Host.Status());
		string line;
		while (!Application.HasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			string error = Host.Run(line);
			if (error != null)
			{
				Console.WriteLine(error);
			}
			Console.WriteLine(Host.Status());
		}
		PlayerPrefs.Save();
	}
}
