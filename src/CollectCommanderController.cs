/*
 * Fills the commander detail panel for a zero-based collection order. It loads the portrait prefab
 * by the 1-based id and looks up the commander through Informations. It writes the name, stats,
 * talent, tactics and story through LanguageCollect and attaches hover tips to the titles and
 * skill names.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectCommanderController : MonoBehaviour
{
    public RectTransform commanderHeadBack;

    public Text coName;
    public Text military;
    public Text administer;
    public Text militaryTitle;
    public Text administerTitle;
    public Text titleSkillName;
    public Text tacticsSkillName;
    public Text storyText;

    public void Show(int order)
    {
        // Order 0 maps to commander id 1 and prefab heroHeadSmall1; the same id serves both
        // lookups.
        int man_id = order + 1;
        Commander commander = Informations.Instance.GetCommander(man_id);
        // Old portraits are cleared, so calling Show again replaces the head instead of adding a
        // second one.
        for (int i = commanderHeadBack.childCount - 1; i >= 0; i--)
        {
            Destroy(commanderHeadBack.GetChild(i).gameObject);
        }
        GameObject head = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + man_id));
        head.transform.SetParent(commanderHeadBack, false);
        
        coName.text = LanguageCollect.Instance.GetMenuName(commander.name);
        military.text = commander.military.ToString();
        administer.text = commander.administer.ToString();
        titleSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTalent(commander.talent).name);
        tacticsSkillName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(commander.tactics).name);
        storyText.text = LanguageCollect.Instance.GetMenuName(commander.info);
        // Story text uses full line spacing for CN and TC and 0.8 for every other language.
        if (Controller.languageSelect == "CN" || Controller.languageSelect == "TC") storyText.lineSpacing = 1f;
        else storyText.lineSpacing = 0.8f;
        
        // The stat titles get help tips from fixed menu ids, while the skill names get tips keyed
        // by the commander's talent and tactics ids.
        militaryTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4447));
        administerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4448));
        titleSkillName.GetComponent<HoverTipController>().SetData(TipType.Title, commander.talent);
        tacticsSkillName.GetComponent<HoverTipController>().SetData(TipType.Tactics, commander.tactics);
    }

}
