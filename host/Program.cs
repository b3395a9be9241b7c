using System;
using UnityEngine;

/// <summary>
/// dotnet run --project host -- [SCENE]: builds the scene (default Leadin), then runs the commands read from
/// stdin, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Leadin");
		Engine.Frame();
		string line;
		while (!Engine.quitting && (line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Commands.Run(line)) break;
			}
			catch (Exception e)
			{
				Engine.Log("bad command: " + line + " (" + e.Message + ")");
			}
		}
		return 0;
	}
}
