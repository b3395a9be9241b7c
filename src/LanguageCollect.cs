/*
 * Keeps one lazily created table of localized menu strings and returns the text for the current
 * language. SetMenuName fills slots. The GetMenuName overloads pick the EN, CN or TC field of an
 * entry according to Controller.languageSelect and can format up to five string arguments into it.
 * ShowTime builds the in-game date text from Controller's year and month through one of these
 * entries.
 */
using UnityEngine;

/*
 * 
 * Note: This class is not designed to run before the game begin,
 * because it may become null in some situations
 * 
 * */
public class LanguageCollect
{
    /// <summary>
    /// Capacity of the menu string table, used when SetMenuName first allocates it.
    /// </summary>
    public static int menuNameNum = 8192;

    /**
     * Variety
     **/
    public LanguageData[] menuName = null;

    private static LanguageCollect instance = null;


    #region static


    /// <summary>
    /// Created on first read; this class has no Reset, so the same object and its table serve every
    /// later call.
    /// </summary>
    public static LanguageCollect Instance
    {
        get
        {
            if (instance == null)
                instance = new LanguageCollect();
            return instance;
        }
    }

    #endregion

    #region menuName

    /// <summary>
    /// Stores at the raw index with no offset or range check, while every GetMenuName reads index
    /// minus 1, so an entry placed in slot 0 is read with index 1.
    /// </summary>
    public void SetMenuName(int index, LanguageData data)
    {
        if (null == menuName)
        {
            menuName = new LanguageData[menuNameNum];
        }
        menuName[index] = data;
    }

    /// <summary>
    /// Index is 1-based. An index of 0 or less, or a languageSelect other than EN, CN or TC,
    /// returns the literal text Null instead of reading the table. With CN selected, index 5
    /// returns the CN field of slot 4.
    /// </summary>
    public string GetMenuName(int index)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return menuName[index - 1].EN;
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return menuName[index - 1].CN;
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return menuName[index - 1].TC;
        }
        else
        {
            return "Null";
        }
    }

    /// <summary>
    /// Uses the same language selection, then string.Format puts s0 in place of {0} in the chosen
    /// template. The Null fallback is returned without formatting.
    /// </summary>
    public string GetMenuName(int index, string s0)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return string.Format(menuName[index - 1].EN, s0);
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return string.Format(menuName[index - 1].CN, s0);
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return string.Format(menuName[index - 1].TC, s0);
        }
        else
        {
            return "Null";
        }
    }

    /// <summary>
    /// s0 and s1 fill {0} and {1} of the selected template.
    /// </summary>
    public string GetMenuName(int index, string s0, string s1)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return string.Format(menuName[index - 1].EN, s0, s1);
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return string.Format(menuName[index - 1].CN, s0, s1);
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return string.Format(menuName[index - 1].TC, s0, s1);
        }
        else
        {
            return "Null";
        }
    }

    /// <summary>
    /// s0 to s2 fill {0} to {2}.
    /// </summary>
    public string GetMenuName(int index, string s0, string s1, string s2)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return string.Format(menuName[index - 1].EN, s0, s1, s2);
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return string.Format(menuName[index - 1].CN, s0, s1, s2);
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return string.Format(menuName[index - 1].TC, s0, s1, s2);
        }
        else
        {
            return "Null";
        }
    }

    public string GetMenuName(int index, string s0, string s1, string s2, string s3)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return string.Format(menuName[index - 1].EN, s0, s1, s2, s3);
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return string.Format(menuName[index - 1].CN, s0, s1, s2, s3);
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return string.Format(menuName[index - 1].TC, s0, s1, s2, s3);
        }
        else
        {
            return "Null";
        }
    }

    /// <summary>
    /// s0 to s4 fill {0} to {4}, the largest argument count offered.
    /// </summary>
    public string GetMenuName(int index, string s0, string s1, string s2, string s3, string s4)
    {
        if (Controller.languageSelect == "EN" && index > 0)
        {
            return string.Format(menuName[index - 1].EN, s0, s1, s2, s3, s4);
        }
        else if (Controller.languageSelect == "CN" && index > 0)
        {
            return string.Format(menuName[index - 1].CN, s0, s1, s2, s3, s4);
        }
        else if (Controller.languageSelect == "TC" && index > 0)
        {
            return string.Format(menuName[index - 1].TC, s0, s1, s2, s3, s4);
        }
        else
        {
            return "Null";
        }
    }
	#endregion

	/// <summary>
	/// Controller.month is reduced modulo 12 and a remainder of 0 becomes 12, so month 24 shows as
	/// 12 and month 13 as 1. Entry 1927 receives the year as {0} and that month as {1}.
	/// </summary>
	public string ShowTime()
    {
        int monthShow = Controller.month % 12;
        if (monthShow == 0)
            monthShow = 12;
        return Instance.GetMenuName(1927, Controller.Year.ToString(), monthShow.ToString());
    }
}
