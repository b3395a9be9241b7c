using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A scene run through the host's scene set-up, with the engine's output kept for the assertions.
/// </summary>
public class Play
{
	public readonly List<string> log = new List<string>();

	public readonly string data;

	// data: the folder of an earlier run to start again on; else a fresh one, with no config or save.
	public Play(string scene, string data = null)
	{
		this.data = data ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", this.data);
		Engine.Reset();
		ResetStatics();
		Engine.Log = log.Add;
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	// The game's static fields as the program starts, so each play is a new start of the program.
	static Dictionary<FieldInfo, object> statics;

	static void ResetStatics()
	{
		if (statics == null)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Informations).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly) statics[f] = Copy(f.GetValue(null));
				}
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
		{
			pair.Key.SetValue(null, Copy(pair.Value));
		}
	}

	static object Copy(object value)
	{
		if (value is Array array) return array.Clone();
		if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	// Another scene in the same run of the program, as SceneManager.LoadScene would load it.
	public Play Load(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
		return this;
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
