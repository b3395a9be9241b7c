/*
 * Fills a commander detail panel for one commander id. Data comes from Informations.Instance
 * lookups and display text from LanguageCollect.Instance.GetMenuName. Show sets help tips on the
 * stat titles and the two tab buttons, then clears and rebuilds the head and star prefabs. It then
 * writes stats, talent, tactics, up to nine skill slots and the story text. It ends with the story
 * view open and the skill view hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanderInfoController : MonoBehaviour
{
    public RectTransform commanderHeadBack;
    public RectTransform starBack;
    public Text coName;
    public Text military;
    public Text administer;
    public Text nextExpCount;
    public Text titleSkillName;
    public Text tacticsSkillName;
    public GameObject skillUI;
    public GameObject storyUI;
    public GameObject[] skillBacks;
    public Text[] skillNames;
    public Text storyText;
    public Button skillButton;
    public Button storyButton;
    public Text militaryTitle;
    public Text administerTitle;

    /// <summary>
    /// Rebuilds the whole panel each call, so it can be called again for a different commander.
    /// Prefab paths are built from the id, so co = 12 loads
    /// "Prefabs/UI/HeroHeadSmall/heroHeadSmall12".
    /// </summary>
    public void Show(int co)
    {
        militaryTitle.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
        administerTitle.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
        skillButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4449));
        storyButton.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4450));
        Commander commander = Informations.Instance.GetCommander(co);
        // Clears earlier icons first so repeated calls do not stack several heads or star rows.
        // The loop runs backwards so child indices stay valid.
        for (int i = commanderHeadBack.childCount - 1; i >= 0; i--)
        {
            Destroy(commanderHeadBack.GetChild(i).gameObject);
        }
        for (int i = starBack.childCount - 1; i >= 0; i--)
        {
            Destroy(starBack.GetChild(i).gameObject);
        }
        ((GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + co.ToString()))).transform.SetParent(commanderHeadBack,false);
        ((GameObject)Instantiate(Resources.Load("Prefabs/UI/CommanderStar/commanderStar" + commander.star.ToString()))).transform.SetParent(starBack, false);
        coName.text = LanguageCollect.Instance.GetMenuName(commander.name);
        military.text = commander.military.ToString();
        administer.text = commander.administer.ToString();
        nextExpCount.text = commander.NextExp.ToString();
        titleSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(commander.talent).name);
        titleSkillName.GetComponent<HoverTipController>().SetData(TipType.Title, commander.talent);
        tacticsSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(commander.tactics).name);
        tacticsSkillName.GetComponent<HoverTipController>().SetData(TipType.Tactics, commander.tactics);
        // Assumes skills, skillBacks and skillNames all hold at least nine entries. An id of 0 or
        // less marks an empty slot. For example, skills {3, 0, …} shows skill 3 in slot 0 and
        // hides slot 1 with a blank name and a Null tip.
        for (int i = 0; i < 9; i++)
        {
            if (commander.skills[i] > 0)
            {
                skillBacks[i].SetActive(true);
                skillNames[i].text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(commander.skills[i]).name);
                skillNames[i].GetComponent<HoverTipController>().SetData(TipType.Skill, commander.skills[i]);
            }
            else
            {
                skillBacks[i].SetActive(false);
                skillNames[i].text = "";
                skillNames[i].GetComponent<HoverTipController>().SetData(TipType.Null, 0);
            }
        }

        storyText.text = LanguageCollect.Instance.GetMenuName(commander.info);
        // CN and TC text uses line spacing 1. Every other language is drawn tighter at 0.8.
        if (Controller.languageSelect == "CN" || Controller.languageSelect == "TC")
        {
            storyText.lineSpacing = 1f;
        }
        else
        {
            storyText.lineSpacing = 0.8f;
        }
        // The story view is the default tab after every Show.
        skillUI.SetActive(false);
        storyUI.SetActive(true);
    }
}
