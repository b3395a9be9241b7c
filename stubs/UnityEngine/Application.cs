// Stand-in for UnityEngine.Application (Unity engine): the data folder comes from GAME_DATA_PATH (default: a folder in the system temp dir).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}
}
