/*
 * Fills the end-of-battle summary from a BattleReport and the BattleController's troop lists:
 * result text and buttons, turn count, power lost per side, experience earned and one row per
 * player troop. Show must run before the TroopDestroyCheckShow coroutine, because it sets
 * flagTroop, troops and playerTroopShows, and the coroutine walks those to reveal destroy marks
 * one at a time. Losses are the power that troops no longer have, summed per side. In a battle at
 * a planet, defence fort losses are added to the side that holds the forts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleEndController : MonoBehaviour
{

    public BattleController bCtrl;


    public GameObject refightBack;

    public GameObject exitBack;

    public GameObject retreatBack;

    public Button refightButton;

    public Button exitButton;

    public Button retreatButton;


    public RectTransform flagBack;

    public Text battleName;

    public Text battleResult;

    public Text turnCount;

    public Text playerLost;

    public Text enemyLostTotal;

    public GameObject allyLostBack;

    public Text allyLost;

    public Text expCount;

    public BattleEndTroopShow flagUnitShow;

    public RectTransform troopBack;

    private List<BattleEndTroopShow> playerTroopShows;

    private Troop flagTroop;

    private List<Troop> troops;

    #region DataSet
    public void Show(BattleReport report)
    {
        refightButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4567));
        exitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4568));
        retreatButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4568));
        battleName.text = bCtrl.BattleName();
        // When the player attacks, result is the report's result as is. Otherwise any positive
        // report result becomes 0 and anything else becomes 2.
        int result = 0;
        if (bCtrl.playerAttack)
        {
            result = report.result;
        }
        else
        {
            if (report.result > 0)
            {
                result = 0;
            }
            else
            {
                result = 2;
            }
        }
        // The text is the menu entry at 2328 plus result, so results 0, 1 and 2 read consecutive
        // entries.
        battleResult.text = LanguageCollect.Instance.GetMenuName(2328 + result);
        // Result 0 shows only the exit panel. Every other result shows the refight and retreat
        // panels instead.
        if (result == 0)
        {
            refightBack.SetActive(false);
            exitBack.SetActive(true);
            retreatBack.SetActive(false);
        }
        else
        {
            refightBack.SetActive(true);
            exitBack.SetActive(false);
            retreatBack.SetActive(true);
        }
        // Flag and troop rows from an earlier Show are destroyed first, so repeated calls do not
        // stack them.
        for (int i = flagBack.childCount - 1; i >= 0; i--)
        {
            Destroy(flagBack.GetChild(i).gameObject);
        }
        for (int i = troopBack.childCount - 1; i >= 0; i--)
        {
            Destroy(troopBack.GetChild(i).gameObject);
        }
        int colorStyle = Informations.Instance.GetFaction(Controller.playFaction).colorStyle;
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/UI/Strategy/FlagRound/flagRound" + colorStyle.ToString()));
        obj.transform.SetParent(flagBack, false);
        turnCount.text = bCtrl.turnCount.ToString();

        // Loss is unit.power minus currentPower, summed over all troops and clamped to 0 only
        // after the sum. For example, troops at 100/40 and 100/120 give 60 - 20 = 40.
        int playerLostCount = 0;
        if (bCtrl.playerTroops.Count > 0)
        {
            foreach (Troop t in bCtrl.playerTroops)
            {
                playerLostCount += t.unit.power;
                playerLostCount -= t.currentPower;
            }
            if (playerLostCount < 0)
            {
                playerLostCount = 0;
            }
        }
        int enemyLostCount = 0;
        if (bCtrl.enemyTroops.Count > 0)
        {
            foreach (Troop t in bCtrl.enemyTroops)
            {
                enemyLostCount += t.unit.power;
                enemyLostCount -= t.currentPower;
            }
            if (enemyLostCount < 0)
            {
                enemyLostCount = 0;
            }
        }
        if (bCtrl.enemyAidTroops.Count > 0)
        {
            int enemyALostCount = 0;
            foreach (Troop t in bCtrl.enemyAidTroops)
            {
                enemyALostCount += t.unit.power;
                enemyALostCount -= t.currentPower;
            }
            if (enemyALostCount < 0)
            {
                enemyALostCount = 0;
            }
        }
        int playerALostCount = 0;
        if (bCtrl.playerAidTroops.Count > 0)
        {
            foreach (Troop t in bCtrl.playerAidTroops)
            {
                playerALostCount += t.unit.power;
                playerALostCount -= t.currentPower;
            }
            if (playerALostCount < 0)
            {
                playerALostCount = 0;
            }
        }
        // Fort loss uses MaxPower rather than unit.power and is not clamped. Forts on the enemy
        // side and the enemy aid side both count toward enemyLostCount.
        if (BattleController.planetId != 0)
        {
            int fortLostCount = 0;
            foreach (Troop t in bCtrl.defenceForts)
            {
                fortLostCount += t.MaxPower;
                fortLostCount -= t.currentPower;
            }
            switch (bCtrl.fortSide)
            {
                case Sides.Player:
                    playerLostCount += fortLostCount;
                    break;
                case Sides.PlayerAid:
                    playerALostCount += fortLostCount;
                    break;
                case Sides.Enemy:
                case Sides.EnemyAid:
                    enemyLostCount += fortLostCount;
                    break;
                default:
                    break;
            }
        }
        playerLost.text = playerLostCount.ToString();
        enemyLostTotal.text = enemyLostCount.ToString();
        // The ally loss row is shown only when a player aid fleet exists.
        if (bCtrl.playerAidFleet != null)
        {
            allyLostBack.SetActive(true);
            allyLost.text = playerALostCount.ToString();
        }
        else
        {
            allyLostBack.SetActive(false);
        }
        // Experience is 20 for result 0, plus DestoryExp / 500 for each destroyed player troop,
        // plus DestoryExp / 200 for each troop it killed, all in integer division. For example, a
        // destroyed troop with DestoryExp 1000 that killed one unit with DestoryExp 450 adds 2 +
        // 2.
        int totalExp = 0;
        if (bCtrl.playerFleet != null)
        {
            if (result == 0)
            {
                totalExp += 20;
            }
            for (int i = bCtrl.playerTroops.Count - 1; i >= 0; i--)
            {
                if (bCtrl.playerTroops[i].isDestory)
                {
                    totalExp += (bCtrl.playerTroops[i].unit.DestoryExp / 500);
                }
                if (bCtrl.playerTroops[i].killTroops.Count > 0)
                {
                    List<Troop> killTroops = bCtrl.playerTroops[i].killTroops;
                    for (int j = killTroops.Count - 1; j >= 0; j--)
                    {
                        totalExp += (killTroops[j].unit.DestoryExp / 200);
                    }
                }
            }
        }
        expCount.text = totalExp.ToString();



        // A flagship troop goes to flagUnitShow and flagTroop; if several are flagged, the last
        // one stays in flagTroop. Every other player troop gets its own row under troopBack, kept
        // in playerTroopShows at the same index as in troops.
        if (bCtrl.playerFleet != null)
        {
            flagUnitShow.gameObject.SetActive(true);
            troops = new List<Troop>();
            foreach (Troop t in bCtrl.playerTroops)
            {
                if (t.unit.flagShip)
                {
                    flagUnitShow.Show(t);
                    flagTroop = t;
                }
                else
                {
                    troops.Add(t);
                }
            }
            int troopCount = troops.Count;
            playerTroopShows = new List<BattleEndTroopShow>();
            if (troopCount > 0)
            {
                for (int i = 0; i < troopCount; i++)
                {
                    GameObject troopShow = Instantiate(Resources.Load<GameObject>("Prefabs/UI/Battle/battleEndTrooptShow"));
                    troopShow.transform.SetParent(troopBack, false);
                    troopShow.GetComponent<BattleEndTroopShow>().Show(troops[i]);
                    playerTroopShows.Add(troopShow.GetComponent<BattleEndTroopShow>());
                }
            }
        }
        else
        {
            flagUnitShow.gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Reveals destroy marks for the flagship first, then for the other troops in order. After each
    /// destroyed troop it waits 0.2 seconds, so marks and their sounds come one after another,
    /// while surviving troops cause no pause.
    /// </summary>
    public IEnumerator TroopDestroyCheckShow()
    {
        flagUnitShow.CheckDestroy(flagTroop);
        if (flagTroop.isDestory)
        {
            yield return new WaitForSeconds(0.2f);
        }
        if (troops.Count > 0)
        {
            for (int i = 0; i < troops.Count; i++)
            {
                int order = i;
                playerTroopShows[order].CheckDestroy(troops[order]);
                if (troops[order].isDestory)
                {
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
    }

}
