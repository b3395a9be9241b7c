/*
 * Handles the player's free-input phase of a battle turn: left clicks on map tiles, right-click
 * cancel, and the top-left menu buttons that lead to other states. Enter waits one frame and
 * checks whether either side has no standing troops; if so, it writes the battle report and moves
 * to BattleEndingState, and otherwise it slides the panels in and opens input. Two flags gate
 * Update: inState allows clicks at all, and waiting marks an open two-button confirmation, which
 * blocks troop selection and lets right-click cancel it. Ending the turn rests troops that haven't
 * acted, passes their buffs and then calls CheckSide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;

public class BattlePlayerTurnState : BattleState
{
    /// <summary>
    /// True while map clicks and right-click cancel are accepted. Every handler clears it before
    /// moving to another state or to the end sequence.
    /// </summary>
    private bool inState;
    /// <summary>
    /// Makes the first click after entering count as a new selection, even if it matches an
    /// owner.selectPoint left over from an earlier state.
    /// </summary>
    private bool firstCheck;
    /// <summary>
    /// Set while a turn-end or retreat confirmation is on screen.
    /// </summary>
    private bool waiting;

    public override void Enter()
    {
        base.Enter();
        owner.UIMask.SetActive(false);

        StartCoroutine(CheckStart());
    }

    IEnumerator CheckStart()
    {
        // Waits one frame, so the end check and UI setup run after Enter has returned.
        yield return 0;
        if (CheckBattleEnd())
        {
            StartCoroutine(IGoEnd());
        }
        else
        {
            owner.ClearMoveRange();
            owner.ClearActionRange();
            inState = true;
            firstCheck = true;
            waiting = false;
            owner.isCamControll = true;
            StartCoroutine(UIIn());
        }
    }

    private void Update()
    {
        if (inState)
        {
            // Left clicks over UI elements are ignored, so a button press doesn't also select the
            // tile under it. The screen position is turned into world space and then into a grid
            // point.
            if (!EventSystem.current.IsPointerOverGameObject()&&Input.GetMouseButtonDown(0))
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Point selectPoint = BattleController.PostionToPoint(mousePosition);

                SelectPoint(selectPoint);
            }
            if(Input.GetMouseButtonUp(1))
            {
                // Right-click acts only while a confirmation is open. It clears the command
                // highlight with -1 and closes the dialogue through Cancel, which restores the
                // listeners.
                if(waiting)
                {
                    owner.leftUpCtrl.SelectCommandButtons(-1);
                    StartCoroutine(Cancel());
                }
            }
        }
    }
    
    /// <summary>
    /// Slides the turn-end bar back left and hides it if it is still visible. It also clears both
    /// input flags, so Update ignores clicks once another state takes over.
    /// </summary>
    public override void Exit()
    {
        if(owner.TurnEndBack.activeSelf)
        {
            owner.TurnEndBack.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformLeft);
            owner.TurnEndBack.SetActive(false);
        }

        inState = false;
        waiting = false;
        base.Exit();
    }

    /// <summary>
    /// Wires the turn-end button and the top-left menu. Only one tactics button is hooked, chosen
    /// by whether languageSelect is "CN", and RemoveListeners clears the same button by the same
    /// test.
    /// </summary>
    protected override void AddListeners()
    {
        owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().Enable(true);
        owner.turnEndButton.onClick.AddListener(OnNextTurn);
        owner.leftUpCtrl.commandButton.onClick.AddListener(OnCommand);
        if (Controller.languageSelect == "CN") owner.leftUpCtrl.tacticsCNButton.onClick.AddListener(OnTactics);
        else owner.leftUpCtrl.tacticsButton.onClick.AddListener(OnTactics);

        owner.leftUpCtrl.missionButton.onClick.AddListener(OnMission);
        owner.leftUpCtrl.infoButton.onClick.AddListener(OnCommander);
        owner.leftUpCtrl.optionButton.onClick.AddListener(OnOption);
        owner.leftUpCtrl.retreatButton.onClick.AddListener(OnRetreat);
    }
    /// <summary>
    /// RemoveAllListeners drops every listener on these buttons, including the dialogue-free
    /// handlers added in AddListeners.
    /// </summary>
    protected override void RemoveListeners()
    {
        owner.turnEndButton.onClick.RemoveAllListeners();
        owner.leftUpCtrl.commandButton.onClick.RemoveAllListeners();
        if (Controller.languageSelect == "CN") owner.leftUpCtrl.tacticsCNButton.onClick.RemoveAllListeners();
        else owner.leftUpCtrl.tacticsButton.onClick.RemoveAllListeners();
        owner.leftUpCtrl.missionButton.onClick.RemoveAllListeners();
        owner.leftUpCtrl.infoButton.onClick.RemoveAllListeners();
        owner.leftUpCtrl.optionButton.onClick.RemoveAllListeners();
        owner.leftUpCtrl.retreatButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Slides the top-left panel in if it is hidden, and the turn-end bar in from the bottom left.
    /// The turn-end button's Animator runs only when every standing player troop has actionOver
    /// set. Otherwise the animator is stopped and the scale is reset to 1, so no scale left over
    /// from the animation remains.
    /// </summary>
    IEnumerator UIIn()
    {
        if (!owner.leftUpCtrl.gameObject.activeSelf)
        {
            owner.leftUpCtrl.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformLeft;
            owner.leftUpCtrl.gameObject.SetActive(true);
            owner.leftUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter);
        }
        owner.leftUpCtrl.Show();

        if (!owner.TurnEndBack.activeSelf)
        {
            owner.TurnEndBack.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformLeft;
            owner.TurnEndBack.SetActive(true);

            bool allAction = true;
            foreach (Troop troop in owner.playerTroops)
            {
                if (!troop.isDestory && !troop.isRetreat && !troop.actionOver)
                {
                    allAction = false;
                    break;
                }
            }
            if (allAction)
            {
                owner.turnEndButton.GetComponent<Animator>().enabled = true;
            }
            else
            {
                owner.turnEndButton.GetComponent<Animator>().enabled = false;
                owner.turnEndButton.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            }
            owner.TurnEndBack.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter);
        }
        yield return new WaitForSeconds(0.2f);
    }
    /// <summary>
    /// Hides the indicator, the enemy marker and both ranges, sends each visible panel toward its
    /// off-screen anchor and closes the dialogue. The panels are deactivated only after a 0.2 s
    /// wait.
    /// </summary>
    IEnumerator UIOut()
    {
        if (owner.indicator.gameObject.activeSelf)
        {
            owner.indicator.gameObject.SetActive(false);
        }
        if(owner.enemySelect.gameObject.activeSelf)
        {
            owner.enemySelect.gameObject.SetActive(false);
        }
        owner.ClearMoveRange();
        owner.ClearActionRange();

        if (owner.leftUpCtrl.gameObject.activeSelf)
        {
            owner.leftUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformLeft);
        }
        if (owner.TurnEndBack.activeSelf)
        {
            owner.TurnEndBack.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformLeft);
        }
        if (owner.troopActCtrl.gameObject.activeSelf)
        {
            owner.troopActCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight);
        }
        if (owner.tipPanel.gameObject.activeSelf)
        {
            owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformRight);
        }
        if (owner.tileInfoCtrl.gameObject.activeSelf)
        {
            owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformRight);
        }
        StartCoroutine(owner.dialogueCtrl.MoveOut());

        yield return new WaitForSeconds(0.2f);
        owner.leftUpCtrl.gameObject.SetActive(false);
        owner.TurnEndBack.SetActive(false);
        owner.troopActCtrl.gameObject.SetActive(false);
        owner.tipPanel.gameObject.SetActive(false);
        owner.tileInfoCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Listeners are removed first, so the menu can't be used beneath the dialogue. Here allAction
    /// becomes true when at least one standing player troop still has actionOver false, and only
    /// then is confirmation asked; otherwise Next runs at once.
    /// </summary>
    private void OnNextTurn()
    {
        RemoveListeners();
        bool allAction = false;
        List<Troop> list = owner.GetOurSide(Sides.Player);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (!list[i].isDestory && !list[i].isRetreat && !list[i].actionOver)
            {
                allAction = true;
                break;
            }
        }
        if (allAction)
        {
            Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
            string content = LanguageCollect.Instance.GetMenuName(2356);

            // The speaker is the fleet commander when a player fleet exists, and otherwise the id
            // from faction.GetCounsellor().
            int counsellorId = 0;
            if (owner.playerFleet != null) counsellorId = owner.playerFleet.commander;
            else counsellorId = faction.GetCounsellor();

            StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellorId, content, 2357, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(()=> 
            {
                StartCoroutine(Next());
            });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(() =>
            {
                StartCoroutine(Cancel());
            });
            // Marks the dialogue as open. This lets right-click cancel it and keeps SelectPoint
            // from entering troop control.
            waiting = true;
        }
        else
        {
            StartCoroutine(Next());
        }
    }


    /// <summary>
    /// Closes input, clears the UI, then walks the player's side backward. Troops with actionOver
    /// false call Rest, and every troop in the list runs BuffPass, each awaited before the next.
    /// CheckSide then decides what follows.
    /// </summary>
    IEnumerator Next()
    {
        inState = false;
        waiting = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(UIOut());

        List<Troop> ourTroops = owner.GetOurSide(Sides.Player);
        for (int i = ourTroops.Count - 1; i >= 0; i--)
        {
            if (!ourTroops[i].actionOver)
            {
                ourTroops[i].Rest();
            }
            yield return StartCoroutine(ourTroops[i].BuffPass());
        }
        owner.CheckSide();
    }

    /// <summary>
    /// Acts only while a dialogue is open, so a right-click and a cancel-button press together run
    /// the body once. It waits for the dialogue to leave before restoring the listeners removed by
    /// OnNextTurn or OnRetreat.
    /// </summary>
    IEnumerator Cancel()
    {
        if (waiting)
        {
            waiting = false;
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut());
            AddListeners();
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        }
    }

    /// <summary>
    /// Only plays a sound and toggles the command list; inState and the listeners stay as they are.
    /// </summary>
    private void OnCommand()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.leftUpCtrl.OnCommand();
    }

    /// <summary>
    /// The menu handlers clear inState and the listeners before changing state, so no further click
    /// reaches this state during the switch.
    /// </summary>
    private void OnTactics()
    {
        inState = false;
        RemoveListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        owner.ChangeState<BattlePlayerSkillState>();
    }

    /// <summary>
    /// Each menu handler passes its own index to SelectCommandButtons: 0 here, 1 for commander
    /// info, 2 for options and 3 for retreat, while Update passes -1 on cancel.
    /// </summary>
    private void OnMission()
    {
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.leftUpCtrl.SelectCommandButtons(0);
        RemoveListeners();
        owner.ChangeState<BattleMissionUIState>();
    }

    private void OnCommander()
    {
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.leftUpCtrl.SelectCommandButtons(1);
        RemoveListeners();
        owner.ChangeState<BattleCommanderInfoState>();
    }

    private void OnOption()
    {
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.leftUpCtrl.SelectCommandButtons(2);
        RemoveListeners();
        owner.ChangeState<BattleOptionUIState>();
    }

    /// <summary>
    /// Unlike the other menu handlers, this one leaves inState true, so right-click can still
    /// cancel the confirmation. OK leads to Retreat and cancel leads to Cancel.
    /// </summary>
    private void OnRetreat()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.leftUpCtrl.SelectCommandButtons(3);
        RemoveListeners();

        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        string content = LanguageCollect.Instance.GetMenuName(2359);

        int counsellorId = 0;
        if (owner.playerFleet != null) counsellorId = owner.playerFleet.commander;
        else counsellorId = faction.GetCounsellor();

        StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellorId, content, 2360, 1830));

        owner.dialogueCtrl.okButton.onClick.AddListener(Retreat);
        owner.dialogueCtrl.cancelButton.onClick.AddListener(()=> 
        {
            StartCoroutine(Cancel());
        });
        waiting = true;
    }

    /// <summary>
    /// A retreat is reported as a loss for the player's own role: attackFailed when the player
    /// attacks and defenceFailed when defending. The end sequence then runs.
    /// </summary>
    private void Retreat()
    {
        inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        if(owner.playerAttack)
        {
            owner.DoBattleReport((int)battleEnding.attackFailed);
        }
        else
        {
            owner.DoBattleReport((int)battleEnding.defenceFailed);
        }
        StartCoroutine(IGoEnd());
    }

    /// <summary>
    /// Ignores points that CheckPoint rejects, and repeat clicks on the current point after the
    /// first click. A new point updates the tile info panel, and the indicator is shown only on
    /// discovered tiles.
    /// </summary>
    private void SelectPoint(Point point)
    {
        if (owner.CheckPoint(point))
        {
            if (firstCheck||owner.selectPoint != point)
            {
                if(firstCheck)
                {
                    firstCheck = false;
                }
                owner.selectPoint = point;
                if (!owner.tileInfoCtrl.gameObject.activeSelf)
                {
                    owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;
                    owner.tileInfoCtrl.gameObject.SetActive(true);
                    owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter);
                }
                owner.tileInfoCtrl.Show(point);

                MapTile tile = owner.GetTile(point);
                if(tile.discover)
                {
                    if (!owner.indicator.gameObject.activeSelf)
                    {
                        owner.indicator.gameObject.SetActive(true);
                    }
                    owner.indicator.localPosition = BattleController.PointToPostion(point); 
                }
                else if(owner.indicator.gameObject.activeSelf)
                {
                    owner.indicator.gameObject.SetActive(false);
                }
                // A discovered tile holding any troop, enemy or friendly, opens troop control,
                // except an Enemy or EnemyAid troop with the DIVING effect, which is handled like
                // an empty tile. While a dialogue is waiting, clicking such a troop does nothing.
                if (tile.discover&&tile.troop != null)
                {
                    if((tile.troop.Side==Sides.Enemy|| tile.troop.Side == Sides.EnemyAid)&&tile.troop.EffectListContain(TroopEffect.DIVING))
                    {
                        owner.ClearMoveRange();
                    }
                    else if (!waiting)
                    {
                        owner.SetCam(owner.selectPoint);
                        owner.ChangeState<BattlePlayerTroopControlState>();
                    }
                }
                else
                {
                    owner.ClearMoveRange();
                }
            }
        }
    }

    /// <summary>
    /// Turn 1 never ends the battle. A side counts as finished when none of its troops is standing,
    /// which also holds for an empty list. The player side is tested first, so if both are empty
    /// the player's loss is reported. When the enemy is wiped out, the report names the opponent's
    /// failure: defenceFailed if the player attacks, attackFailed if the player defends.
    /// </summary>
    private bool CheckBattleEnd()
    {
        if (owner.turnCount == 1) return false;

        bool ret = false;

        bool playerAllEnd = true;
        foreach (Troop troop in owner.GetFriendSide(Sides.Player))
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                playerAllEnd = false;
                break;
            }
        }
        if (playerAllEnd)
        {
            if (owner.playerAttack)
            {
                owner.DoBattleReport((int)battleEnding.attackFailed);
            }
            else
            {
                owner.DoBattleReport((int)battleEnding.defenceFailed);
            }
            ret = true;
        }
        else
        {
            bool enemyAllEnd = true;
            foreach (Troop troop in owner.GetEnemySide(Sides.Player))
            {
                if (!troop.isDestory && !troop.isRetreat)
                {
                    enemyAllEnd = false;
                    break;
                }
            }
            if (enemyAllEnd)
            {
                if (owner.playerAttack)
                {
                    owner.DoBattleReport((int)battleEnding.defenceFailed);
                }
                else
                {
                    owner.DoBattleReport((int)battleEnding.attackFailed);
                }
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Waits for the panels to leave before switching to BattleEndingState.
    /// </summary>
    private IEnumerator IGoEnd()
    {
        yield return StartCoroutine(UIOut());
        owner.ChangeState<BattleEndingState>();
    }
}
