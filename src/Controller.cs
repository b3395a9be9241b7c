/*
 * Static state shared across the game: language choice, collection and story-event flags, the help
 * flag, the player faction, the month counter and tutorial progress, which RecordController writes
 * to and reads from files.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Controller {
	public static string languageSelect = "EN";

	//图鉴
	public static bool[] commanderCollections = new bool[100];
	public static bool[] unitCollections = new bool[256];
	public static bool[] eventCollections = new bool[128];

	//帮助
	public static bool needHelp = true;
	//当前进度
	public static int playFaction = 2;
	public static int month = 1;
	public static bool teaching = false;
	public static int teachStep = 0;
	public static bool checkLanguage = false;
	/// <summary>
	/// Months 1 to 12 map to beginYear, and 13 to 24 map to beginYear + 1. For month 12, 12 % 12 is
	/// 0, so 12/12 - 1 adds 0. For month 13, 13 % 12 is 1, so 13/12 adds 1.
	/// </summary>
	public static int Year{
		get{
			int y = Informations.beginYear;
			if (month%12 > 0){
				y += month/12;
			}else{
				y += month/12-1;
			}
			return y;
		}
	}
	public static bool[] historyEvents = new bool[128];

}
