/*
 * Runs the opening of the player's turn as one coroutine and then hands control to
 * BattlePlayerTurnState. Enter starts Begin, which plays the music and brings fleets in while
 * turnCount is below 5. It then points the camera at the first standing player troop or fort, may
 * grant tactics points, and shows the turn banner through TurnShow. From turn 2 onward it also
 * waits on TurnCheck for every standing troop whose Side is Player before it switches state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;


public class BattlePlayerTurnBeginState : BattleState
{
    private bool isEnd;
    public override void Enter()
    {
        base.Enter();
        StartCoroutine(Begin());
    }

    /// <summary>
    /// Each step yields on the coroutine before it, so music, fleet entry, camera move, banner and
    /// troop checks run strictly in order, and the state change at the end waits for all of them.
    /// </summary>
    IEnumerator Begin()
    {
        owner.PlayBackgroundMusic();
        if (owner.turnCount < 5) {
            // Fleet arrival is awaited first, and CheckAI runs right after it.
            yield return StartCoroutine(owner.FleetEnter());
            owner.CheckAI();
        }

        if (owner.playerFleet != null) {
            bool camMoved = false;
            // Only the first troop that is neither destroyed nor retreated gets the camera,
            // because the loop breaks after one move. If none is standing, the camera stays where
            // it is and no tactics points are added.
            foreach (Troop troop in owner.playerTroops) {
                if (troop.isDestory || troop.isRetreat) continue;
                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
                camMoved = true;
                break;
            }
            // Tactics points are added only when a camera move happened and the fleet commander id
            // lies between 1 and 99 inclusive, so a commander of 0 or 100 earns nothing.
            if (camMoved && owner.playerFleet.commander > 0 && owner.playerFleet.commander < 100) owner.AddTp(Sides.Player, Informations.tacticsAutoAdd);
        }
        else {
            // With no player fleet, the camera goes to the first standing defence fort instead,
            // and this path never adds tactics points.
            foreach (Troop troop in owner.defenceForts) {
                if (troop.isDestory || troop.isRetreat) continue;
                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
                break;
            }
        }

        
        yield return StartCoroutine(TurnShow());
        // Turn 1 skips troop checks. The list merges every side, but the filter keeps only troops
        // whose Side is Player; it walks backward and waits for each TurnCheck before starting the
        // next.
        if (owner.turnCount>1)
        {
            List<Troop> bigTroops = new List<Troop>();
            bigTroops.AddRange(owner.playerTroops);
            bigTroops.AddRange(owner.enemyTroops);
            bigTroops.AddRange(owner.enemyAidTroops);
            bigTroops.AddRange(owner.playerAidTroops);
            bigTroops.AddRange(owner.defenceForts);
            for (int i=bigTroops.Count-1;i>=0;i--)
            {
                if(!bigTroops[i].isDestory&&!bigTroops[i].isRetreat&&bigTroops[i].Side==Sides.Player)
                    yield return StartCoroutine(bigTroops[i].TurnCheck());
            }
        }

        owner.ChangeState<BattlePlayerTurnState>();
    }

    /// <summary>
    /// Swaps the COM panel for the normal top-left panel, folding its command list and deselecting
    /// the command button if it is still selected. It then shows the turn banner shrinking from 5x
    /// to 1x over 0.5 s and hides it after 1.5 s.
    /// </summary>
    IEnumerator TurnShow()
    {
        if (owner.leftUpCOMCtrl.gameObject.activeSelf)
        {
            owner.leftUpCOMCtrl.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformLeft);
            owner.leftUpCOMCtrl.gameObject.SetActive(false);
        }
        if (!owner.leftUpCtrl.gameObject.activeSelf)
        {
            owner.leftUpCtrl.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformLeft;
            owner.leftUpCtrl.gameObject.SetActive(true);
            owner.leftUpCtrl.Show();
            if (owner.leftUpCtrl.commandList.activeSelf) {
                if (owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().selected) owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().Select();
                owner.leftUpCtrl.commandList.SetActive(false);
            }
            owner.leftUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter);
        }
        owner.turnShowCtrl.GetComponent<RectTransform>().localScale = new Vector3(5f, 5f, 1f);
        owner.turnShowCtrl.gameObject.SetActive(true);
        owner.turnShowCtrl.Show();
        owner.turnShowCtrl.GetComponent<RectTransform>().ScaleTo(new Vector3(1f, 1f, 1f),0.5f);
        yield return new WaitForSeconds(1.5f);

        owner.turnShowCtrl.gameObject.SetActive(false);
    }
}
