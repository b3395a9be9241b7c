/*
 * Builds the commander info screen's side list from the battle fleets that exist, in the fixed
 * order player, enemy, player aid, enemy aid, and binds the first buttons of defaultButtons to
 * those sides. Show must run before SelectSide, because it fills sides and sideButtons, and
 * SelectSide indexes both by the same order. SelectSide passes the chosen fleet's commander to
 * commanderInfoCtrl and leaves only the button of the following side active. OnStory and OnSkill
 * switch commanderInfoCtrl between its story panel and its skill panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleCommanderInfoController : MonoBehaviour
{
    /// <summary>
    /// Needs as many entries as there can be sides, up to four, because Show indexes it by side
    /// order and by indices up to 3.
    /// </summary>
    public Button[] defaultButtons;

    public Button backButton;
    [HideInInspector]
    public List<Button> sideButtons;
    [HideInInspector]
    public List<Sides> sides;
    public CommanderInfoController commanderInfoCtrl;
    public BattleController bCtrl;

    public void Show()
    {
        // Both lists are rebuilt on every call, so sideButtons[i] always belongs to sides[i]. For
        // example, with only player and enemy fleets, sides is [Player, Enemy] and defaultButtons
        // 0 and 1 are used.
        sideButtons = new List<Button>();
        sides = new List<Sides>();
        if (bCtrl.playerFleet != null)
        {
            sides.Add(Sides.Player);
        }
        if (bCtrl.enemyFleet != null)
        {
            sides.Add(Sides.Enemy);
        }
        if (bCtrl.playerAidFleet != null)
        {
            sides.Add(Sides.PlayerAid);
        }
        if (bCtrl.enemyAidFleet != null)
        {
            sides.Add(Sides.EnemyAid);
        }
        for (int i = 0; i < sides.Count; i++)
        {
            sideButtons.Add(defaultButtons[i]);
            defaultButtons[i].gameObject.SetActive(true);
            switch (sides[i])
            {
                case Sides.Player:
                    sideButtons[i].GetComponentInChildren<Text>().text = LanguageCollect.Instance.GetMenuName(2307);
                    sideButtons[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4557));
                    break;
                case Sides.Enemy:
                    sideButtons[i].GetComponentInChildren<Text>().text = LanguageCollect.Instance.GetMenuName(2308);
                    sideButtons[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4558));
                    break;
                case Sides.PlayerAid:
                    sideButtons[i].GetComponentInChildren<Text>().text = LanguageCollect.Instance.GetMenuName(2309);
                    sideButtons[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4559));
                    break;
                case Sides.EnemyAid:
                    sideButtons[i].GetComponentInChildren<Text>().text = LanguageCollect.Instance.GetMenuName(2310);
                    sideButtons[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4560));
                    break;
                default:
                    break;
            }
        }
        if (sides.Count < 4)
        {
            for (int i = sides.Count - 1; i < 4; i++)
            {
                defaultButtons[i].gameObject.SetActive(false);
            }
        }
        SelectSide(0);

    }




    public void SelectSide(int order)
    {
        // order must be a valid index into sides. The chosen side's fleet is non-null, because
        // Show only lists sides whose fleet exists.
        switch (sides[order])
        {
            case Sides.Player:
                commanderInfoCtrl.Show(bCtrl.playerFleet.commander);
                break;
            case Sides.Enemy:
                commanderInfoCtrl.Show(bCtrl.enemyFleet.commander);
                break;
            case Sides.PlayerAid:
                commanderInfoCtrl.Show(bCtrl.playerAidFleet.commander);
                break;
            case Sides.EnemyAid:
                commanderInfoCtrl.Show(bCtrl.enemyAidFleet.commander);
                break;
            default:
                break;
        }
        // i is the side after order and wraps to 0 past the end. With three sides and order 2, i
        // becomes 0, so only the first button stays visible.
        int i = order + 1;
        if (i >= sides.Count)
        {
            i = 0;
        }
        for (int j = sides.Count - 1; j >= 0; j--)
        {
            sideButtons[j].gameObject.SetActive(j == i);
        }
    }

    public void OnStory()
    {
        commanderInfoCtrl.storyUI.SetActive(true);
        commanderInfoCtrl.skillUI.SetActive(false);
    }

    public void OnSkill()
    {
        commanderInfoCtrl.storyUI.SetActive(false);
        commanderInfoCtrl.skillUI.SetActive(true);
    }

}
