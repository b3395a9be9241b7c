using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A scene run through the host's scene set-up, with the engine's output kept for the assertions.
/// </summary>
public class Play
{
	public readonly List<string> log = new List<string>();

	public Play(string scene)
	{
		// A fresh data folder: no config or save of an earlier run.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Engine.Reset();
		Engine.Log = log.Add;
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	public Play Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Commands.Run(c);
		}
		return this;
	}
}
