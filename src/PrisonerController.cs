/*
 * Fills a commander detail panel for a commander id, in one of two modes. Show sets the fixed help
 * tooltips, rebuilds the head and star prefabs, and writes the stats, talent, tactics, up to nine
 * skills and the story. It then resets the panel to its story view. It also removes every click
 * listener from the five buttons without adding new ones, and picks the title and button texts
 * from isPrisoner.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrisonerController : MonoBehaviour 
{
    public RectTransform commanderHeadBack;
    public RectTransform starBack;
    public Text coName;
    public Text military;
    public Text administer;
    public Text nextExpCount;
    public Text titleSkillName;
    public Text tacticsSkillName;

    public Text militaryTitle;
    public Text administerTitle;

    public GameObject skillUI;
    public GameObject storyUI;

    public GameObject[] skillBacks;
    public Text[] skillNames;

    public Text storyText;

    public Button skillButton;
    public Button storyButton;

    public Button recruitButton;
    public Button executeButton;
    public Button releaseButton;

    public Text titleText;
    public Text recruitText;
    public Text executeText;
    public Text releaseText;

    public GameObject executeBack;

    public void Show(int co, bool isPrisoner = false)
    {
        this.militaryTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
        this.administerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
        this.skillButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4449));
        this.storyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4450));
        this.executeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4509));
        this.releaseButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4510));
        this.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4511));

        // The commander record supplies every value below, and the id co also selects the head
        // prefab by name.
        Commander commander = Informations.Instance.GetCommander(co);

        // Both containers are emptied first so that repeated calls do not stack old head or star
        // objects.
        for (int i = commanderHeadBack.childCount - 1; i >= 0; i--)
        {
            Destroy(commanderHeadBack.GetChild(i).gameObject);
        }


        for (int i = starBack.childCount - 1; i >= 0; i--)
        {
            Destroy(starBack.GetChild(i).gameObject);
        }

        GameObject headObj = Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + co.ToString())) as GameObject;
        headObj.transform.SetParent(commanderHeadBack, false);
        // The star prefab is chosen by the commander's star value; for example, star 3 loads
        // commanderStar3.
        GameObject starObj = Instantiate(Resources.Load("Prefabs/UI/CommanderStar/commanderStar" + commander.star.ToString())) as GameObject;
        starObj.transform.SetParent(starBack, false);
        coName.text = LanguageCollect.Instance.GetMenuName(commander.name);
        military.text = commander.military.ToString();
        administer.text = commander.administer.ToString();
        nextExpCount.text = commander.NextExp.ToString();

        titleSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(commander.talent).name);
        titleSkillName.GetComponent<HoverTipController>().SetData(TipType.Title, commander.talent);
        tacticsSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(commander.tactics).name);
        tacticsSkillName.GetComponent<HoverTipController>().SetData(TipType.Tactics, commander.tactics);

        // Skills fill a 3 by 3 grid of nine slots at index i*3+j, so row 1, column 2 is slot 5.
        // The skills, skillBacks and skillNames arrays each need at least nine entries.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                int order = i * 3 + j;
                // An id above zero shows the slot with its name and tooltip. An id of zero or
                // below hides the slot, blanks its text and sets a Null tooltip so no earlier
                // skill tip stays.
                if (commander.skills[order] > 0)
                {
                    skillBacks[order].SetActive(true);
                    skillNames[order].text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderSkill(commander.skills[order]).name);
                    skillNames[order].GetComponent<HoverTipController>().SetData(TipType.Skill, commander.skills[order]);
                }
                else
                {
                    skillBacks[order].SetActive(false);
                    skillNames[order].text = "";
                    skillNames[order].GetComponent<HoverTipController>().SetData(TipType.Null, 0);
                }
            }
        }

        storyText.text = LanguageCollect.Instance.GetMenuName(commander.info);

        // Each call opens on the story view with the skill view hidden.
        skillUI.SetActive(false);
        storyUI.SetActive(true);

        // Listeners added for an earlier display are cleared so that a click does not run old
        // handlers.
        skillButton.onClick.RemoveAllListeners();
        storyButton.onClick.RemoveAllListeners();
        recruitButton.onClick.RemoveAllListeners();
        executeButton.onClick.RemoveAllListeners();
        releaseButton.onClick.RemoveAllListeners();

        // Prisoner mode shows executeBack and sets all four texts. The other mode hides
        // executeBack and leaves executeText unchanged.
        if (isPrisoner)
        {
            executeBack.SetActive(true);

            titleText.text = LanguageCollect.Instance.GetMenuName(1911);
            recruitText.text = LanguageCollect.Instance.GetMenuName(1913);
            executeText.text = LanguageCollect.Instance.GetMenuName(1914);
            releaseText.text = LanguageCollect.Instance.GetMenuName(1915);
        }
        else
        {
            executeBack.SetActive(false);
            titleText.text = LanguageCollect.Instance.GetMenuName(2213);
            recruitText.text = LanguageCollect.Instance.GetMenuName(2214);
            releaseText.text = LanguageCollect.Instance.GetMenuName(2215);
        }
    }
}
