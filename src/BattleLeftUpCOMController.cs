/*
 * Shows the upper-left battle panel while a non-player side is acting: the commander portrait, the
 * side label, the turn counter out of 30, and the tactics name and gauge. Show takes a commander
 * number from the side's fleet. When the player aid or enemy side has no fleet, it uses the colour
 * style of the planet's faction plus 100, and numbers of 100 and up get a generic tactics text.
 * ShowTP reads the gauge of whichever side bCtrl.sideTurn holds at currentSide, not the side
 * passed to Show, so it can be called on its own whenever tactics points change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleLeftUpCOMController : MonoBehaviour
{

    public BattleController bCtrl;

    public RectTransform headBack;

    public Text turnNum;



    public Text turnCount;

    public Text tacticsName;

    public Image tacticsBar;

    public Sprite tacticsImageEmpty;

    public Sprite tacticsImageFull;

    #region DataSet
    public void Show(Sides side)
    {
        int captainOrder = 0;
        int factionOrder = 0;
        // Without a positive planetId, factionOrder stays 0, so the fallback portrait uses the
        // colour style of faction 0.
        if (BattleController.planetId > 0)
        {
            factionOrder = Informations.Instance.GetPlanet(BattleController.planetId).faction;
        }
        // Any other side, Player included, leaves captainOrder at 0 and turnNum unchanged.
        // EnemyAid expects enemyAidFleet to be set, because it has no fallback.
        switch (side)
        {
            case Sides.PlayerAid:
                if (bCtrl.playerAidFleet != null)
                {
                    captainOrder = bCtrl.playerAidFleet.commander;
                }
                else
                {
                    captainOrder = Informations.Instance.GetFaction(factionOrder).colorStyle + 100;
                }
                turnNum.text = LanguageCollect.Instance.GetMenuName(2293);
                break;
            case Sides.Enemy:
                if (bCtrl.enemyFleet != null)
                {
                    captainOrder = bCtrl.enemyFleet.commander;
                }
                else
                {
                    captainOrder = Informations.Instance.GetFaction(factionOrder).colorStyle + 100;
                }
                turnNum.text = LanguageCollect.Instance.GetMenuName(2294);
                break;
            case Sides.EnemyAid:
                captainOrder = bCtrl.enemyAidFleet.commander;
                turnNum.text = LanguageCollect.Instance.GetMenuName(2295);
                break;
            default:
                break;
        }
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Destroy(headBack.GetChild(i).gameObject);
        }
        // The portrait prefab is chosen by captainOrder, so both commander numbers and the +100
        // fallback numbers need a matching heroHeadBattle prefab.
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/UI/HeroHeadBattle/heroHeadBattle" + captainOrder.ToString()));
        obj.transform.SetParent(headBack, false);
        // Single-digit turns get a leading zero: turn 7 shows 07/30 and turn 12 shows 12/30.
        if (bCtrl.turnCount < 10)
        {
            turnCount.text = "0" + bCtrl.turnCount + "/30";
        }
        else
        {
            turnCount.text = bCtrl.turnCount + "/30";
        }
        if (captainOrder < 100)
        {
            tacticsName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(Informations.Instance.GetCommander(captainOrder).tactics).name);
            tacticsName.GetComponent<HoverTipController>().SetData(TipType.Tactics, Informations.Instance.GetCommander(captainOrder).tactics);
        }
        else
        {
            tacticsName.text = LanguageCollect.Instance.GetMenuName(2380);
            tacticsName.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2380));
        }
        ShowTP();
    }
    #endregion

    public void ShowTP()
    {
        // Below the maximum, the bar fills by ratio (3 of 6 points gives 0.5), uses the empty
        // sprite and does not animate. At or above the maximum, the bar is full, uses the full
        // sprite and animates. A Player entry changes nothing.
        switch (bCtrl.sideTurn[bCtrl.currentSide])
        {
            case Sides.PlayerAid:
                if (bCtrl.playerAidTP < bCtrl.playerAidTPMax)
                {
                    tacticsBar.fillAmount = (float)bCtrl.playerAidTP / (float)bCtrl.playerAidTPMax;
                    tacticsBar.sprite = tacticsImageEmpty;
                    tacticsBar.GetComponent<Animator>().enabled = false;
                }
                else
                {
                    tacticsBar.fillAmount = 1f;
                    tacticsBar.sprite = tacticsImageFull;
                    tacticsBar.GetComponent<Animator>().enabled = true;
                }
                break;
            case Sides.Enemy:
                if (bCtrl.enemyTP < bCtrl.enemyTPMax)
                {
                    tacticsBar.fillAmount = (float)bCtrl.enemyTP / (float)bCtrl.enemyTPMax;
                    tacticsBar.sprite = tacticsImageEmpty;
                    tacticsBar.GetComponent<Animator>().enabled = false;
                }
                else
                {
                    tacticsBar.fillAmount = 1f;
                    tacticsBar.sprite = tacticsImageFull;
                    tacticsBar.GetComponent<Animator>().enabled = true;
                }
                break;
            case Sides.EnemyAid:
                if (bCtrl.enemyAidTP < bCtrl.enemyAidTPMax)
                {
                    tacticsBar.fillAmount = (float)bCtrl.enemyAidTP / (float)bCtrl.enemyAidTPMax;
                    tacticsBar.sprite = tacticsImageEmpty;
                    tacticsBar.GetComponent<Animator>().enabled = false;
                }
                else
                {
                    tacticsBar.fillAmount = 1f;
                    tacticsBar.sprite = tacticsImageFull;
                    tacticsBar.GetComponent<Animator>().enabled = true;
                }
                break;
            default:
                break;
        }
    }

}
