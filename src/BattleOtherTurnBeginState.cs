/*
 * Opening sequence for a turn of a side other than the player's, ending in BattleOtherTurnState.
 * Enter starts Begin, which plays music, brings in the top-left commander panel, runs fleet entry
 * and the AI check on early turns, and lets each standing troop of the current side run its own
 * turn check. It then grants that side tactics points before switching state. Every step is
 * awaited, so each one finishes before the next begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleOtherTurnBeginState : BattleState
{
    public override void Enter()
    {
        base.Enter();

        owner.isCamControll = true;

        StartCoroutine(Begin());
    }

    IEnumerator Begin()
    {
        owner.PlayBackgroundMusic();

        yield return StartCoroutine(LeftUpUISet());

        // Early turns only: while turnCount is 1 to 4 the entry animation and CheckAI run; from
        // turn 5 on they are skipped.
        if (owner.turnCount < 5)
        {
            yield return StartCoroutine(owner.FleetEnter());//入场动画
            owner.CheckAI();
        }

        
        //turncheck
        if (owner.turnCount > 1)
        {
            // From turn 2 on, the five troop lists are merged into one list and scanned backward,
            // so defenceForts are checked first and playerTroops last. Only troops that are
            // neither destroyed nor retreated and that belong to the side whose turn it is run
            // TurnCheck, one after another. On turns 2 to 4 this runs after the fleet entry above.
            List<Troop> bigTroops = new List<Troop>();
            bigTroops.AddRange(owner.playerTroops);
            bigTroops.AddRange(owner.enemyTroops);
            bigTroops.AddRange(owner.enemyAidTroops);
            bigTroops.AddRange(owner.playerAidTroops);
            bigTroops.AddRange(owner.defenceForts);
            for (int i = bigTroops.Count - 1; i >= 0; i--)
            {
                if (!bigTroops[i].isDestory && !bigTroops[i].isRetreat && bigTroops[i].Side == owner.sideTurn[owner.currentSide])
                {
                    //检查个体回合
                    yield return StartCoroutine(bigTroops[i].TurnCheck());
                }
            }
        }

        // A side gets Informations.tacticsAutoAdd tactics points only if its list holds at least
        // one troop that is neither destroyed nor retreated, and its fleet's commander value is
        // strictly between 0 and 100; any side value not listed here gets nothing.
        switch (owner.sideTurn[owner.currentSide])
        {
            case Sides.PlayerAid:
                if (owner.playerAidTroops.Count > 0)
                {
                    bool flag = false;
                    foreach (var troop in owner.playerAidTroops)
                    {
                        if (!troop.isDestory && !troop.isRetreat)
                        {
                            flag = true;
                            break;
                        }
                    }
                    //只要还有存活的编队,旗舰存活,则增加策略
                    if (flag && owner.playerAidFleet.commander > 0 && owner.playerAidFleet.commander < 100)
                    {
                        owner.AddTp(Sides.PlayerAid, Informations.tacticsAutoAdd);
                    }
                }
                break;
            case Sides.Enemy:
                if (owner.enemyTroops.Count > 0)
                {
                    bool flag = false;
                    foreach (var troop in owner.enemyTroops)
                    {
                        if (!troop.isDestory && !troop.isRetreat)
                        {
                            flag = true;
                            break;
                        }
                    }
                    //只要还有存活的编队,旗舰存活,则增加策略
                    if (flag && owner.enemyFleet.commander > 0 && owner.enemyFleet.commander < 100)
                    {
                        owner.AddTp(Sides.Enemy, Informations.tacticsAutoAdd);
                    }
                }
                break;
            case Sides.EnemyAid:
                if (owner.enemyAidTroops.Count > 0)
                {
                    bool flag = false;
                    foreach (var troop in owner.enemyAidTroops)
                    {
                        if (!troop.isDestory && !troop.isRetreat)
                        {
                            flag = true;
                            break;
                        }
                    }
                    //只要还有存活的编队,旗舰存活,则增加策略
                    if (flag && owner.enemyAidFleet.commander > 0 && owner.enemyAidFleet.commander < 100)
                    {
                        owner.AddTp(Sides.EnemyAid, Informations.tacticsAutoAdd);
                    }
                }
                break;
            default:
                break;
        }
        owner.ChangeState<BattleOtherTurnState>();
    }


    IEnumerator LeftUpUISet()
    {
        // If the panel is hidden, it is placed at the left and moved to the center, with a
        // 0.2-second wait; if it is already visible, it is only refreshed for the current side.
        if (!owner.leftUpCOMCtrl.gameObject.activeSelf)
        {
            owner.leftUpCOMCtrl.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformLeft;
            owner.leftUpCOMCtrl.gameObject.SetActive(true);
            owner.leftUpCOMCtrl.Show(owner.sideTurn[owner.currentSide]);

            owner.leftUpCOMCtrl.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            owner.leftUpCOMCtrl.Show(owner.sideTurn[owner.currentSide]);
        }
    }
}
