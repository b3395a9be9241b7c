// Stand-in for Steamworks.NET (SteamUserStats) and its SteamManager sample script: there is no Steam client, the
// stand-in is always "up", keeps the player's achievements in memory for the run and prints each one it is told to
// set ("achievement: COLLECT3"). SteamManager.Initialized only gates achievement storage here (AchievementController);
// it is no licence check.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			UnityEngine.Debug.Log("achievement: " + pchName);
			achieved.Add(pchName);
			return true;
		}

		public static bool StoreStats() => true;

		// A new run of the program.
		internal static void Reset() => achieved.Clear();
	}
}

public class SteamManager : UnityEngine.MonoBehaviour
{
	public static bool Initialized => true;
}
