/*
 * Drives the commander level-up panel. Show stores the report and rebuilds the head and star
 * icons. It shows old against new military and administer values and labels three candidate new
 * skills. It then resets the choice to the first one. ShowSelectSkill highlights the option at
 * select and rewrites the OK button tip with that skill's name. It reads localReport, so it
 * depends on Show having stored the current report first. Because it is public, other code can
 * change select and call it again to move the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanderLevelUpController : MonoBehaviour
{
    /// <summary>
    /// Replaced by each Show call. ShowSelectSkill reads newSkills from here rather than taking a
    /// parameter.
    /// </summary>
    private CommanderLevelUpReport localReport = new CommanderLevelUpReport();

    public RectTransform headBack;
    public RectTransform starBack;
    public Text nameText;
    public Text militaryOld;
    public Text militaryNew;
    public Text administerOld;
    public Text administerNew;
    public Button[] skillButtons;
    /// <summary>
    /// Three entries are used, and the index of each matches the value of select that highlights
    /// it.
    /// </summary>
    public SelectOption[] skillsOptions;
    public Button okButton;
    //0,1,2
    public int select;

    public Text militaryTitle;
    public Text administerTitle;

    /// <summary>
    /// Old stat values come from the report, while new values are read from the commander record at
    /// call time. That record must already hold the raised stats for the old/new pairs to differ.
    /// </summary>
    public void Show(CommanderLevelUpReport report)
    {
        localReport = report;
        Commander commanderInfo = Informations.Instance.GetCommander(report.commanderId);
        // Both containers are emptied before new icons are added, so showing a second report does
        // not leave the previous commander's head or stars behind.
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Destroy(headBack.GetChild(i).gameObject);
        }
        for (int i = starBack.childCount - 1; i >= 0; i--)
        {
            Destroy(starBack.GetChild(i).gameObject);
        }
        ((GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + report.commanderId.ToString()))).transform.SetParent(headBack,false);
        // Silver marks ranks 1–5 and gold ranks 6–10. Each icon's Animator is switched on only for
        // the icon that stands for the current rank.
        string starGold = "Prefabs/UI/Strategy/Misc/starGold";
        string starSilver = "Prefabs/UI/Strategy/Misc/starSilver";
        // For star 1–5 it adds that many silver icons and animates the last. For star 6–10 it
        // always adds five icons: star − 5 gold ones, then silver to fill five. The last gold icon
        // is animated. For example, star 7 gives gold, animated gold, silver, silver, silver. A
        // star value outside 1–10 adds no icons.
        switch (commanderInfo.star)
        {
            // One silver icon, animated.
            case 1:
                GameObject star1_1 = (GameObject)Instantiate(Resources.Load(starSilver));
                star1_1.transform.SetParent(starBack, false);
                star1_1.GetComponent<Animator>().enabled = true;
                break;
            case 2:
                GameObject star2_1 = (GameObject)Instantiate(Resources.Load(starSilver));
                star2_1.transform.SetParent(starBack, false);
                star2_1.GetComponent<Animator>().enabled = false;
                GameObject star2_2 = (GameObject)Instantiate(Resources.Load(starSilver));
                star2_2.transform.SetParent(starBack, false);
                star2_2.GetComponent<Animator>().enabled = true;
                break;
            case 3:
                GameObject star3_1 = (GameObject)Instantiate(Resources.Load(starSilver));
                star3_1.transform.SetParent(starBack, false);
                star3_1.GetComponent<Animator>().enabled = false;
                GameObject star3_2 = (GameObject)Instantiate(Resources.Load(starSilver));
                star3_2.transform.SetParent(starBack, false);
                star3_2.GetComponent<Animator>().enabled = false;
                GameObject star3_3 = (GameObject)Instantiate(Resources.Load(starSilver));
                star3_3.transform.SetParent(starBack, false);
                star3_3.GetComponent<Animator>().enabled = true;
                break;
            case 4:
                GameObject star4_1 = (GameObject)Instantiate(Resources.Load(starSilver));
                star4_1.transform.SetParent(starBack, false);
                star4_1.GetComponent<Animator>().enabled = false;
                GameObject star4_2 = (GameObject)Instantiate(Resources.Load(starSilver));
                star4_2.transform.SetParent(starBack, false);
                star4_2.GetComponent<Animator>().enabled = false;
                GameObject star4_3 = (GameObject)Instantiate(Resources.Load(starSilver));
                star4_3.transform.SetParent(starBack, false);
                star4_3.GetComponent<Animator>().enabled = false;
                GameObject star4_4 = (GameObject)Instantiate(Resources.Load(starSilver));
                star4_4.transform.SetParent(starBack, false);
                star4_4.GetComponent<Animator>().enabled = true;
                break;
            case 5:
                GameObject star5_1 = (GameObject)Instantiate(Resources.Load(starSilver));
                star5_1.transform.SetParent(starBack, false);
                star5_1.GetComponent<Animator>().enabled = false;
                GameObject star5_2 = (GameObject)Instantiate(Resources.Load(starSilver));
                star5_2.transform.SetParent(starBack, false);
                star5_2.GetComponent<Animator>().enabled = false;
                GameObject star5_3 = (GameObject)Instantiate(Resources.Load(starSilver));
                star5_3.transform.SetParent(starBack, false);
                star5_3.GetComponent<Animator>().enabled = false;
                GameObject star5_4 = (GameObject)Instantiate(Resources.Load(starSilver));
                star5_4.transform.SetParent(starBack, false);
                star5_4.GetComponent<Animator>().enabled = false;
                GameObject star5_5 = (GameObject)Instantiate(Resources.Load(starSilver));
                star5_5.transform.SetParent(starBack, false);
                star5_5.GetComponent<Animator>().enabled = true;
                break;

            // From here on, rank is shown by turning silver into gold rather than adding icons.
            // Star 6 gives one animated gold and four still silver.
            case 6:
                GameObject star6_1 = (GameObject)Instantiate(Resources.Load(starGold));
                star6_1.transform.SetParent(starBack, false);
                star6_1.GetComponent<Animator>().enabled = true;
                GameObject star6_2 = (GameObject)Instantiate(Resources.Load(starSilver));
                star6_2.transform.SetParent(starBack, false);
                star6_2.GetComponent<Animator>().enabled = false;
                GameObject star6_3 = (GameObject)Instantiate(Resources.Load(starSilver));
                star6_3.transform.SetParent(starBack, false);
                star6_3.GetComponent<Animator>().enabled = false;
                GameObject star6_4 = (GameObject)Instantiate(Resources.Load(starSilver));
                star6_4.transform.SetParent(starBack, false);
                star6_4.GetComponent<Animator>().enabled = false;
                GameObject star6_5 = (GameObject)Instantiate(Resources.Load(starSilver));
                star6_5.transform.SetParent(starBack, false);
                star6_5.GetComponent<Animator>().enabled = false;
                break;
            case 7:
                GameObject star7_1 = (GameObject)Instantiate(Resources.Load(starGold));
                star7_1.transform.SetParent(starBack, false);
                star7_1.GetComponent<Animator>().enabled = false;
                GameObject star7_2 = (GameObject)Instantiate(Resources.Load(starGold));
                star7_2.transform.SetParent(starBack, false);
                star7_2.GetComponent<Animator>().enabled = true;
                GameObject star7_3 = (GameObject)Instantiate(Resources.Load(starSilver));
                star7_3.transform.SetParent(starBack, false);
                star7_3.GetComponent<Animator>().enabled = false;
                GameObject star7_4 = (GameObject)Instantiate(Resources.Load(starSilver));
                star7_4.transform.SetParent(starBack, false);
                star7_4.GetComponent<Animator>().enabled = false;
                GameObject star7_5 = (GameObject)Instantiate(Resources.Load(starSilver));
                star7_5.transform.SetParent(starBack, false);
                star7_5.GetComponent<Animator>().enabled = false;
                break;
            case 8:
                GameObject star8_1 = (GameObject)Instantiate(Resources.Load(starGold));
                star8_1.transform.SetParent(starBack, false);
                star8_1.GetComponent<Animator>().enabled = false;
                GameObject star8_2 = (GameObject)Instantiate(Resources.Load(starGold));
                star8_2.transform.SetParent(starBack, false);
                star8_2.GetComponent<Animator>().enabled = false;
                GameObject star8_3 = (GameObject)Instantiate(Resources.Load(starGold));
                star8_3.transform.SetParent(starBack, false);
                star8_3.GetComponent<Animator>().enabled = true;
                GameObject star8_4 = (GameObject)Instantiate(Resources.Load(starSilver));
                star8_4.transform.SetParent(starBack, false);
                star8_4.GetComponent<Animator>().enabled = false;
                GameObject star8_5 = (GameObject)Instantiate(Resources.Load(starSilver));
                star8_5.transform.SetParent(starBack, false);
                star8_5.GetComponent<Animator>().enabled = false;
                break;
            // Star 9: four gold icons with the fourth animated, then one silver.
            case 9:
                GameObject star9_1 = (GameObject)Instantiate(Resources.Load(starGold));
                star9_1.transform.SetParent(starBack, false);
                star9_1.GetComponent<Animator>().enabled = false;
                GameObject star9_2 = (GameObject)Instantiate(Resources.Load(starGold));
                star9_2.transform.SetParent(starBack, false);
                star9_2.GetComponent<Animator>().enabled = false;
                GameObject star9_3 = (GameObject)Instantiate(Resources.Load(starGold));
                star9_3.transform.SetParent(starBack, false);
                star9_3.GetComponent<Animator>().enabled = false;
                GameObject star9_4 = (GameObject)Instantiate(Resources.Load(starGold));
                star9_4.transform.SetParent(starBack, false);
                star9_4.GetComponent<Animator>().enabled = true;
                GameObject star9_5 = (GameObject)Instantiate(Resources.Load(starSilver));
                star9_5.transform.SetParent(starBack, false);
                star9_5.GetComponent<Animator>().enabled = false;
                break;
            // Star 10: all five icons are gold and only the last one animates.
            case 10:
                GameObject star10_1 = (GameObject)Instantiate(Resources.Load(starGold));
                star10_1.transform.SetParent(starBack, false);
                star10_1.GetComponent<Animator>().enabled = false;
                GameObject star10_2 = (GameObject)Instantiate(Resources.Load(starGold));
                star10_2.transform.SetParent(starBack, false);
                star10_2.GetComponent<Animator>().enabled = false;
                GameObject star10_3 = (GameObject)Instantiate(Resources.Load(starGold));
                star10_3.transform.SetParent(starBack, false);
                star10_3.GetComponent<Animator>().enabled = false;
                GameObject star10_4 = (GameObject)Instantiate(Resources.Load(starGold));
                star10_4.transform.SetParent(starBack, false);
                star10_4.GetComponent<Animator>().enabled = false;
                GameObject star10_5 = (GameObject)Instantiate(Resources.Load(starGold));
                star10_5.transform.SetParent(starBack, false);
                star10_5.GetComponent<Animator>().enabled = true;
                break;
        }
        nameText.text = LanguageCollect.Instance.GetMenuName(commanderInfo.name);
        // Old values from the report sit beside current values from the commander record, side by
        // side per stat.
        militaryOld.text = report.oldMilitary.ToString();
        militaryNew.text = commanderInfo.military.ToString();
        administerOld.text = report.oldAdminister.ToString();
        administerNew.text = commanderInfo.administer.ToString();
        militaryTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
        administerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
        // Resetting to 0 before ShowSelectSkill highlights the first candidate and names
        // newSkills[0] in the OK tip. The highlight and tip do not depend on the option labels, so
        // filling those afterwards is fine.
        select = 0;
        ShowSelectSkill();
        // Requires report.newSkills and skillsOptions to hold at least three entries. Each label
        // gets the skill's name and a Skill hover tip keyed by its id.
        for(int i = 0; i < 3; i++)
        {
            skillsOptions[i].buttonText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(report.newSkills[i]).name);
            skillsOptions[i].buttonText.gameObject.GetComponent<HoverTipController>().SetData(TipType.Skill, report.newSkills[i]);
        }
    }
    /// <summary>
    /// Marks exactly the option whose index equals select and clears the others. select is expected
    /// to be 0, 1 or 2, since it also indexes newSkills.
    /// </summary>
    public void ShowSelectSkill()
    {
        for (int i = 0; i < 3; i++)
        {
            skillsOptions[i].Select((i == select));
        }
        // The chosen skill's localized name is passed as an argument to the OK button's help text,
        // so the tip names the skill that will be taken.
        string str = LanguageCollect.Instance.GetMenuName(4508, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(localReport.newSkills[select]).name));
        okButton.GetComponent<HoverTipController>().SetData(TipType.Help, str);
    }

}
