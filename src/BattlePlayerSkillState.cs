/*
 * Runs one use of the player commander's tactic as a battle state. Enter locks the command and
 * tactics buttons, and TacticShow offers the tactic in a two-button dialogue. Cancel leads to
 * IGiveUp. Confirm leads to IPlayerTactics, which either applies the effect at once to the side
 * lists it captures or, for area tactics, shows a tip panel and turns on tile picking. Update
 * turns left clicks into SelectPoint calls, which draw the area and open a confirm dialogue when a
 * valid target lies inside; Next then applies the area effect and ICancel returns to picking. The
 * isSelecting and isCheck flags decide which input Update acts on, and every finishing path
 * switches to BattlePlayerTurnState.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DG.Tweening;
using System.Xml.Serialization;

/// <summary>
/// Battle state whose work is done almost entirely in coroutines started on itself. The owner
/// supplies the map, camera, dialogue and side lists. Control leaves this state only through
/// owner.ChangeState&lt;BattlePlayerTurnState&gt;() at the end of a finished or abandoned tactic.
/// </summary>
public class BattlePlayerSkillState : BattleState
{
    /// <summary>
    /// Id of the tactic being used. The default of 1 is overwritten from the commander in
    /// TacticShow before any branch reads it. SelectPoint and Next branch on it again for the area
    /// tactics after IPlayerTactics has handed over to picking.
    /// </summary>
    int tacticId = 1;

    /// <summary>
    /// True while a left click on the map should pick a target tile. Only the area-tactic branches
    /// and ICancel set it. It is cleared when a valid target opens the confirm dialogue and on
    /// give-up.
    /// </summary>
    bool isSelecting = false;

    /// <summary>
    /// True while the confirm dialogue for a picked tile is up. Update reads it so that a right
    /// click cancels the pick and returns to picking instead of abandoning the whole tactic.
    /// </summary>
    bool isCheck = false;

    /// <summary>
    /// Side lists for the player, captured once when the tactic is confirmed. They stay null until
    /// IPlayerTactics fills them, and SelectPoint and Next test membership against them.
    /// </summary>
    List<Troop> players;
    List<Troop> enemys;
    List<Troop> friends;

    /// <summary>
    /// Tactic record loaded in TacticShow. ITacticNameShow, SelectPoint, Next and Betray all read
    /// its name or speaking text from this field.
    /// </summary>
    CommanderTactics tactic;

    /// <summary>
    /// Resets both input flags and turns off free camera control before anything is shown. It also
    /// disables the tactics and command buttons for as long as this state runs, then starts the
    /// offer dialogue.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        owner.UIMask.SetActive(true);

        isSelecting = false;

        isCheck = false;
        owner.isCamControll = false;
        // Two tactics buttons exist. Only the one matching the language setting is disabled: the
        // CN button when the setting is "CN", the other button for any other value.
        if (Controller.languageSelect == "CN")
        {
            owner.leftUpCtrl.tacticsCNButton.enabled = false;
        }
        else
        {
            owner.leftUpCtrl.tacticsButton.enabled = false;
        }
        owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().Enable(false);
        // ICommandOff is started but not awaited, so it runs alongside TacticShow rather than
        // before it.
        StartCoroutine(owner.leftUpCtrl.ICommandOff());

        StartCoroutine(TacticShow());
    }

    /// <summary>
    /// Leaving by any route retracts the tip panel, which the area-tactic branches may have slid
    /// in.
    /// </summary>
    public override void Exit()
    {
        base.Exit();
        StartCoroutine(TipOut());
    }

    /// <summary>
    /// Moves the tip panel to the right anchor over 0.2 s and hides it once that time has passed.
    /// The UnityEngine.Object truth test skips this when the panel is null or destroyed.
    /// </summary>
    IEnumerator TipOut()
    {
        if (owner.tipPanel)
        {
            owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.tipPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up the commander of the player fleet and records its tactic id and record in the
    /// fields. It builds the offer text from two menu strings, one filled with the tactic's name
    /// and one with its description, joined by CRLF, and shows it as a two-button talk.
    /// </summary>
    IEnumerator TacticShow()
    {
        Commander cmd = Informations.Instance.GetCommander(owner.playerFleet.commander);
        tacticId = cmd.tactics;
        tactic = Informations.Instance.GetCommanderTactics(cmd.tactics);
        string info = LanguageCollect.Instance.GetMenuName(2361, LanguageCollect.Instance.GetMenuName(tactic.name)) + "\r\n" + LanguageCollect.Instance.GetMenuName(4597, LanguageCollect.Instance.GetMenuName(tactic.info));
        // The talk is awaited, so the button listeners are attached only after the dialogue has
        // finished appearing. IPlayerTactics removes both listener sets first thing, and IGiveUp
        // removes them while the talk UI is still showing, so one press starts only one path.
        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(owner.playerFleet.commander, info, 2363, 1830));
        owner.dialogueCtrl.okButton.onClick.AddListener(delegate
        {
            StartCoroutine(IPlayerTactics());
        });
        owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
        {
            StartCoroutine(IGiveUp());
        });

    }

    /// <summary>
    /// Plays the tactic banner and then the commander's line. Instant tactics run it inside
    /// IPlayerTactics, and area tactics run it in Next, so it never plays when the picking mode is
    /// merely entered.
    /// </summary>
    IEnumerator ITacticNameShow()
    {

        // TP for the player side is cleared through the owner each time a tactic actually lands. A
        // give-up never reaches this call.
        owner.TPClear(Sides.Player);
        owner.UIMask.SetActive(true);
        // The banner starts at zero Y scale. It opens from a flat line to full height over 0.1 s,
        // holds for 2 s, closes the same way and is then hidden.
        owner.tacticsShow.GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
        owner.tacticsShow.gameObject.SetActive(true);
        owner.tacticsShow.Show(tacticId);
        owner.tacticsShow.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
        yield return new WaitForSeconds(2);
        owner.tacticsShow.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 0, 1), 0.1f);
        yield return new WaitForSeconds(0.1f);
        owner.tacticsShow.gameObject.SetActive(false);
        // The short talk is awaited, so callers continue with the effect only after the
        // commander's line has finished.
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(owner.playerFleet.commander, LanguageCollect.Instance.GetMenuName(tactic.speaking), null, true));
    }

    /// <summary>
    /// Abandons the tactic and returns to the player turn. It is reached from the offer's cancel
    /// button, or from a right click while picking with no confirm dialogue open. The dialogue
    /// steps run only when the talk UI is still active.
    /// </summary>
    IEnumerator IGiveUp()
    {
        isSelecting = false;
        // Removes any area markers that the picking mode drew, so none stay on the map in the next
        // state.
        owner.ClearActionRange();
        if (owner.dialogueCtrl.talkUI.gameObject.activeSelf)
        {
            owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
            owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));
            // Menu string 2364 is spoken as the commander's reply before the state changes.
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(owner.playerFleet.commander, LanguageCollect.Instance.GetMenuName(2364), null, true));
        }
        owner.ChangeState<BattlePlayerTurnState>();
    }

    /// <summary>
    /// Applies the confirmed tactic. Instant branches share one pattern: banner, walk a side list
    /// from last to first, change each troop, pan the camera, float the tactic name, wait 0.3 s and
    /// switch to the player turn. Area branches (9, 17, 21, 30, 42, 46, 53, 54) show the tip panel,
    /// enable picking and end without a state change. A tacticId that matches no case ends with no
    /// effect and no state change.
    /// </summary>
    IEnumerator IPlayerTactics()
    {
        // Both listener lists are emptied first, so further clicks on the closing dialogue cannot
        // start this coroutine or IGiveUp a second time.
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        // This local hides the tactic field for the rest of the method. Both are loaded from the
        // same id, while ITacticNameShow still reads the field.
        CommanderTactics tactic = Informations.Instance.GetCommanderTactics(tacticId);

        // The three lists go into fields because SelectPoint and Next, which run later for area
        // tactics, read them.
        players = owner.GetOurSide(Sides.Player);
        enemys = owner.GetEnemySide(Sides.Player);
        friends = owner.GetFriendSide(Sides.Player);
        switch (tacticId)
        {
            case 1:
                yield return StartCoroutine(ITacticNameShow());
                // Effect 5 is added to every troop in the enemy list whether or not it can be
                // seen. Only the camera pan and the name popup depend on visibility.
                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    enemys[i].AddEffect(new TroopEffect(5, 1));
                    if (owner.GetTile(enemys[i].point).discover)
                    {
                        // && binds tighter than ||. The popup therefore shows for a troop on any
                        // side other than Enemy and EnemyAid, or for one that is not diving. A
                        // diving Enemy or EnemyAid troop is left unrevealed.
                        if (enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid || !enemys[i].EffectListContain(TroopEffect.DIVING))
                        {
                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                            yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                        }
                    }

                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 2:
                // Getting power.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // ChangePow is started without waiting, so the 0.3 power gain plays while the
                    // camera pans to the troop.
                    StartCoroutine(players[i].ChangePow(0.3));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 3:
                // Getting Stealth.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Every player troop gets READY_ACTION with the second argument 1 used by most
                    // branches here. No type or weapon filter applies.
                    players[i].AddEffect(new TroopEffect(TroopEffect.READY_ACTION, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 4:
                // Getting Energy.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // The energy change of 1 runs in parallel with the pan, as the power change
                    // does in case 2.
                    StartCoroutine(players[i].ChangeEn(1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 5:
                // Getting Disrupt.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // MORE_ACTION goes to each player troop before its pan, so the effect is in
                    // place before the popup appears.
                    players[i].AddEffect(new TroopEffect(TroopEffect.MORE_ACTION, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 6:
                // Move double.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Moves are set, not added. A troop with MaxMove 5 gets currentMove 10,
                    // regardless of how many moves it had left.
                    players[i].currentMove = players[i].MaxMove * 2;
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 7:
                // Getting toughness.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // CONCENTRATE is given to each player troop without a filter.
                    players[i].AddEffect(new TroopEffect(TroopEffect.CONCENTRATE, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 8:
                // Torpedo reinforce
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // A troop qualifies when either of its first two weapon slots holds a weapon
                    // whose ability id is 1. An empty slot fails its null check before ability is
                    // read. Troops that fail get no pan, so the sequence visits only affected
                    // troops.
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.id == 1) || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.id == 1))
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        players[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT, 1));
                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 9:
                // Bravity encourage
                owner.isCamControll = true;

                // If the tip panel is already up, only its text changes. Otherwise it is placed at
                // the right anchor, shown and slid to the center over 0.2 s.
                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    ShowArea(owner.selectPoint, true);
                }
                // Setting isSelecting hands control to Update. This coroutine ends here with the
                // state unchanged, and Next or IGiveUp finishes the tactic later.
                isSelecting = true;
                break;
            case 10:
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Only non-Organism troops have bad effects stripped. The camera pan, supply
                    // sound and 0.2 power gain below run for every player troop.
                    if (!players[i].unit.Organism)
                    {
                        bool clear = false;
                        // The effect list is walked backwards so that Remove does not shift
                        // entries not yet visited.
                        for (int j = players[i].effectList.Count - 1; j >= 0; j--)
                        {
                            TroopEffect e = players[i].effectList[j];
                            if (e.effect.badEffect)
                            {
                                players[i].effectList.Remove(e);
                                clear = true;
                            }
                        }
                        // CheckBadBuff and the name popup run only when at least one effect was
                        // removed. The popup is not awaited and overlaps the camera pan.
                        if (clear)
                        {
                            players[i].CheckBadBuff();
                            StartCoroutine(players[i].TextAnim(tactic.name));
                        }
                    }
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    SoundController.Instance.PlaySound("Effect/Map/supply");
                    yield return StartCoroutine(players[i].ChangePow(0.2));

                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 11:
                // ReActive troop
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    StartCoroutine(players[i].TextAnim(tactic.name));
                    // The 0.1 power cost is awaited before the isDestory check. A troop that the
                    // cost destroys is therefore not reactivated.
                    yield return StartCoroutine(players[i].ChangePow(-0.1));
                    if (!players[i].isDestory)
                    {
                        players[i].ReActive();
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 12:
                // Boating escape.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Only unit type 1 receives ASSASSIN_FLY. Other types are skipped without a
                    // pan.
                    if (players[i].unit.Type == 1)
                    {
                        players[i].AddEffect(new TroopEffect(TroopEffect.ASSASSIN_FLY, 1));
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 13:
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type != 5)
                    {
                        // Type 5 units are skipped. Others get four moves over their maximum, so
                        // MaxMove 6 gives currentMove 10, replacing what they had left.
                        players[i].currentMove = players[i].MaxMove + 4;
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 14:
                // Enemy's power decrease.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    // Only the camera pan depends on visibility here. The popup and the 0.15 power
                    // loss below run for every enemy, hidden ones included.
                    if (owner.GetTile(enemys[i].point).discover)
                    {
                        if (enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid || !enemys[i].EffectListContain(TroopEffect.DIVING))
                        {
                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                        }
                    }
                    StartCoroutine(enemys[i].TextAnim(tactic.name));
                    // The power loss is awaited, so each enemy's change finishes before the next
                    // one starts.
                    yield return StartCoroutine(enemys[i].ChangePow(-0.15));


                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();


                break;
            case 15:
                // Torpedo extend.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // LANDMINE is given to every player troop without a filter.
                    players[i].AddEffect(new TroopEffect(TroopEffect.LANDMINE, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();


                break;
            case 16:
                // Treasure acquisition.
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 1)
                    {
                        // Type 1 units get CELL_PRODUCTION. Other types are skipped without a pan.
                        players[i].AddEffect(new TroopEffect(TroopEffect.CELL_PRODUCTION, 1));
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 17:
                // Capture
                owner.isCamControll = true;
                // Same tip-panel and picking setup as case 9, but the area is drawn with the
                // attack marker.
                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }
                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // The area uses GetCircle's shape with attack markers. SelectPoint and Next
                    // use the same shape for id 17.
                    ShowArea(owner.selectPoint, true, true);
                }
                isSelecting = true;
                break;
            case 18:
                // Improve Experience
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // The effect is given by the raw id 43 rather than a named TroopEffect
                    // constant.
                    players[i].AddEffect(new TroopEffect(43, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));

                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 19:
                // Air reinforce
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 2)
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        // Type 2 troops are reactivated once the camera has arrived. Other types
                        // get neither the pan nor the popup.
                        players[i].ReActive();
                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 20:
                // Morale Encorage I
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // EW is given to every player troop without a filter.
                    players[i].AddEffect(new TroopEffect(TroopEffect.EW, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 21:
                // Sieze encourage
                owner.isCamControll = true;

                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Id 21 uses the single-tile attack area, so only the picked tile itself can
                    // hold the target.
                    ShowArea(owner.selectPoint, false, true);
                }
                isSelecting = true;
                break;
            case 22:
                // Air Power Encorage
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // DEFEND is given to every player troop without a filter.
                    players[i].AddEffect(new TroopEffect(TroopEffect.DEFEND, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));

                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 23:
                // Air escape
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 2)
                    {
                        // Only type 2 units receive BACKSTAGE.
                        players[i].AddEffect(new TroopEffect(TroopEffect.BACKSTAGE, 1));
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 24:
                //Energy down
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    StartCoroutine(players[i].TextAnim(tactic.name));
                    yield return StartCoroutine(players[i].ChangeEn(-0.2));
                    // The 0.2 energy loss is awaited and ReActive follows with no isDestory check,
                    // unlike the power-cost branches 11 and 39.
                    players[i].ReActive();
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();


                break;
            case 25:
                //Submarine escape
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 3)
                    {
                        // Only type 3 units receive HIDE_TACTIC.
                        players[i].AddEffect(new TroopEffect(TroopEffect.HIDE_TACTIC, 1));
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;

            case 26:
                // Destroyer acc rate
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Weapon filter on damageType 4 in either of the first two slots, with a null
                    // check before each read. Cases 27 and 51 test damageType 1 and case 34 tests
                    // 2 in the same way.
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.damageType == 4)
                        || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.damageType == 4))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT_BEEM, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 27:
                // Cruiser hit rate
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.damageType == 1)
                        || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.damageType == 1))
                    {

                        // Troops with a damageType 1 weapon in either slot get QUICKSHOOT_PHY.
                        players[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT_PHY, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 28:
                // AntiAirSystem Upgrade
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // This filter works on the unit's ability id list rather than its weapons:
                    // only troops whose AblityIds contain 12 are affected.
                    if (players[i].unit.AblityIds.Contains(12))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.KEYENCHER, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 29:
                // UWP escape
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Unit types 2, 3 and 4 receive SWING. Any other type is skipped.
                    if (players[i].unit.Type == 2 || players[i].unit.Type == 3 || players[i].unit.Type == 4)
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.SWING, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 30:
                // Supply fleet
                owner.isCamControll = true;
                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }
                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Single-tile supply area. SelectPoint and Next check only the picked tile for
                    // id 30.
                    ShowArea(owner.selectPoint, false, false);
                }
                isSelecting = true;
                break;
            case 31:
            //Transmit allies

                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Only troops whose AblityIds contain 14 get MOBILIZE.
                    if (players[i].unit.AblityIds.Contains(14))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.MOBILIZE, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 32:
                // Pride of Commander

                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // The 0.15 power gain runs unawaited alongside the morale change and pan.
                    StartCoroutine(players[i].ChangePow(0.15));

                    int tempMorale = players[i].currentMorale;
                    // Morale rises by 30, clamped to [0, MaxMorale]. A troop at 80 of 100 ends at
                    // 100, not 110. The old value is kept so MoraleAnim can run from it to the new
                    // one.
                    players[i].currentMorale = Mathf.Clamp(players[i].currentMorale + 30, 0, players[i].MaxMorale);
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                    yield return StartCoroutine(players[i].MoraleAnim(tempMorale, players[i].currentMorale, tactic.name));


                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 33:

                // Ship provision
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 1)
                    {
                        // Type 1 units get RETALIATION and one move on top of what they have left,
                        // rather than a value derived from MaxMove.
                        players[i].AddEffect(new TroopEffect(TroopEffect.RETALIATION, 1));
                        players[i].currentMove = players[i].currentMove + 1;
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 34:
                // Airstrk boost
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.damageType == 2)
                        || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.damageType == 2))
                    {

                        // Troops with a damageType 2 weapon in either slot get RAILGUN.
                        players[i].AddEffect(new TroopEffect(TroopEffect.RAILGUN, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 35:
                // Soldiers
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {

                    // CONVERGING_GUARD is given to every player troop without a filter.
                    players[i].AddEffect(new TroopEffect(TroopEffect.CONVERGING_GUARD, 1));

                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                    yield return StartCoroutine(players[i].TextAnim(tactic.name));

                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 36:
                // Full morale
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    int tempMorale = players[i].currentMorale;

                    // Morale is set straight to MaxMorale. The animation runs from the old value,
                    // so a troop already at maximum animates between equal values.
                    players[i].currentMorale = players[i].MaxMorale;

                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                    yield return StartCoroutine(players[i].MoraleAnim(tempMorale, players[i].currentMorale, tactic.name));

                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();


                break;
            case 37:
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 3)
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        // Type 3 troops are reactivated after the pan. Other types are not
                        // visited.
                        players[i].ReActive();

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 38:
                // Augment velocity
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (players[i].unit.Type == 3)
                    {
                        // tempMorale here holds the old power, not morale. It serves as the start
                        // value of PowerAnim after power is set to MaxPower.
                        int tempMorale = players[i].currentPower;

                        players[i].currentPower = players[i].MaxPower;

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        // Dive for submarine
                        if (!players[i].EffectListContain(TroopEffect.DIVING))
                        {
                            players[i].AddEffect(new TroopEffect(TroopEffect.DIVING, 100));

                            players[i].diveShow = true;
                            players[i].diveTime = 0;

                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                            SoundController.Instance.PlaySound("Effect/Map/stealth");
                        }

                        yield return StartCoroutine(players[i].PowerAnim(tempMorale, players[i].currentPower, tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 39:
                // Support reinforce
                yield return StartCoroutine(ITacticNameShow());
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    StartCoroutine(players[i].TextAnim(tactic.name));
                    yield return StartCoroutine(players[i].ChangePow(-0.1));
                    // The 0.1 power cost is awaited first, and only troops that survive it receive
                    // DAWN.
                    if (!players[i].isDestory)
                    {
                        players[i].AddEffect(new TroopEffect(TroopEffect.DAWN, 1));
                    }

                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 40:
                // disable enemy
                yield return StartCoroutine(ITacticNameShow());
                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    // Effect 11 goes to every enemy, hidden or not. The same visibility rule as
                    // case 1 gates only the pan and the popup.
                    enemys[i].AddEffect(new TroopEffect(11, 1));
                    if (owner.GetTile(enemys[i].point).discover)
                    {
                        if (enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid || !enemys[i].EffectListContain(TroopEffect.DIVING))
                        {
                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                            yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                        }
                    }

                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 41:
                // Morale
                yield return StartCoroutine(ITacticNameShow());

                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    int tempMorale = enemys[i].currentMorale;

                    // Morale drops by 30 and is floored at 0, so 20 becomes -10 and then 0.
                    enemys[i].currentMorale -= 30;

                    if (enemys[i].currentMorale < 0)
                    {
                        enemys[i].currentMorale = 0;
                    }

                    if (owner.GetTile(enemys[i].point).discover)
                    {
                        if (enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid || !enemys[i].EffectListContain(TroopEffect.DIVING))
                        {
                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));

                            yield return StartCoroutine(enemys[i].MoraleAnim(tempMorale, enemys[i].currentMorale, tactic.name));
                        }
                    }


                    // This test runs for every enemy, hidden or not, and also catches those
                    // already at 0 before the drop. Units whose ability list holds 20 only get
                    // TextAnim(508); all others play DisapearShow.
                    if (enemys[i].currentMorale <= 0)
                    {
                        if (enemys[i].unit.AblityIds.Contains(20))
                        {
                            yield return StartCoroutine(enemys[i].TextAnim(508));
                        }
                        else
                        {
                            yield return StartCoroutine(enemys[i].DisapearShow());
                        }
                    }

                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();


                break;
            case 42:
                // Drag out
                owner.isCamControll = true;

                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Drag-out area: GetCircle's shape with attack markers. In SelectPoint any
                    // troop inside qualifies.
                    ShowArea(owner.selectPoint, true, true);
                }
                isSelecting = true;
                break;
            case 43:
                // load mine
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Troops with a weapon of ability id 2 in either slot get GUIDE.
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.id == 2) || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.id == 2))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.GUIDE, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 44:
                //Energy down
                yield return StartCoroutine(ITacticNameShow());
                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    if (owner.GetTile(enemys[i].point).discover)
                    {
                        if (enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid || !enemys[i].EffectListContain(TroopEffect.DIVING))
                        {
                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                            StartCoroutine(enemys[i].TextAnim(tactic.name));
                        }
                    }
                    // The 0.3 energy loss is awaited for every enemy. The pan and the unawaited
                    // popup run only for visible ones.
                    yield return StartCoroutine(enemys[i].ChangeEn(-0.3));
                }
                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 45:
                // ASW bonus
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Troops with a weapon of ability id 10 in either slot get LANDMINE_TACTICS.
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.id == 10)
                        || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.id == 10))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.LANDMINE_TACTICS, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 46:
                // Detecte submarine
                owner.isCamControll = true;

                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Id 46 draws GetCircle's area with attack markers. SelectPoint needs a
                    // non-Organism enemy inside before confirming.
                    ShowArea(owner.selectPoint, true, true);
                }
                isSelecting = true;
                break;
            case 47:

                // Betray all adjacent enemies.
                yield return StartCoroutine(ITacticNameShow());

                // For each player troop the neighbours Up, Down, Left and Right are checked in
                // that order. A neighbour converts when it is on the map, holds a non-Organism
                // troop and CheckEnemy reports it hostile. CheckPoint comes first so that && stops
                // before GetTile is asked about an off-map point.
                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if (owner.CheckPoint(players[i].point.Up)
                        && owner.GetTile(players[i].point.Up).troop != null
                        && !owner.GetTile(players[i].point.Up).troop.unit.Organism
                        && (players[i].CheckEnemy(owner.GetTile(players[i].point.Up).troop))
                        )
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point.Up)));

                        yield return StartCoroutine(Betray(owner.GetTile(players[i].point.Up).troop, 1));




                    }

                    if (owner.CheckPoint(players[i].point.Down)
                        && owner.GetTile(players[i].point.Down).troop != null
                        && !owner.GetTile(players[i].point.Down).troop.unit.Organism
                        && (players[i].CheckEnemy(owner.GetTile(players[i].point.Down).troop))
                        )
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point.Down)));

                        yield return StartCoroutine(Betray(owner.GetTile(players[i].point.Down).troop, 1));


                    }

                    if (owner.CheckPoint(players[i].point.Left)
                        && owner.GetTile(players[i].point.Left).troop != null
                        && !owner.GetTile(players[i].point.Left).troop.unit.Organism
                        && (players[i].CheckEnemy(owner.GetTile(players[i].point.Left).troop))
                        )
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point.Left)));

                        yield return StartCoroutine(Betray(owner.GetTile(players[i].point.Left).troop, 1));


                    }

                    if (owner.CheckPoint(players[i].point.Right)
                        && owner.GetTile(players[i].point.Right).troop != null
                        && !owner.GetTile(players[i].point.Right).troop.unit.Organism
                        && (players[i].CheckEnemy(owner.GetTile(players[i].point.Right).troop))
                        )
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point.Right)));

                        yield return StartCoroutine(Betray(owner.GetTile(players[i].point.Right).troop, 1));


                    }
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 48:
                // Remove enemy stealth.
                yield return StartCoroutine(ITacticNameShow());

                // Every tile is marked discovered before CheckFog, so the fog refresh covers the
                // whole map. After that, each diving enemy has its dive removed with a pan.
                foreach (KeyValuePair<Point, MapTile> t in owner.tiles)
                {
                    t.Value.discover = true;
                }

                owner.CheckFog();

                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    if (enemys[i].EffectListContain(TroopEffect.DIVING))
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));

                        yield return StartCoroutine(enemys[i].RemoveDive());
                    }


                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();



                break;
            case 49:
                // Art upgrade
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    // Here the effect is added after the popup, the reverse of most branches.
                    // Cases 50, 56, 58 and 60 use the same order.
                    players[i].AddEffect(new TroopEffect(TroopEffect.RAILGUN_EX, 1));
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;

            case 50:
                // Flagship armor
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Only flagship units are affected, and FLAGSHIP_GUIDE gets 3 as its second
                    // argument instead of 1.
                    if (players[i].unit.flagShip)
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                        players[i].AddEffect(new TroopEffect(TroopEffect.FLAGSHIP_GUIDE, 3));
                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 51:
                // Cruise upgrade
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    if ((players[i].Weapons[0] != null && players[i].Weapons[0].ability.damageType == 1)
                        || (players[i].Weapons[1] != null && players[i].Weapons[1].ability.damageType == 1))
                    {

                        players[i].AddEffect(new TroopEffect(TroopEffect.FIRE, 1));

                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));

                    }
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 52:
                //Maneuver
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // AUTISM is given to every player troop with 3 as its second argument.
                    players[i].AddEffect(new TroopEffect(TroopEffect.AUTISM, 3));

                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;

            case 53:
                // ship RE
                owner.isCamControll = true;

                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Id 53 draws GetCircle's area with attack markers. Unlike ids 17 and 46, it
                    // targets Organism enemies.
                    ShowArea(owner.selectPoint, true, true);
                }
                isSelecting = true;

                break;


            case 54:
                // troop provision
                owner.isCamControll = true;

                if (!owner.tipPanel.activeSelf)
                {
                    owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;
                    owner.tipPanel.gameObject.SetActive(true);
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                    owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    owner.tipText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(tacticId).info);
                }

                // Show action range.
                if (owner.CheckPoint(owner.selectPoint))
                {
                    // Id 54 draws GetCircle's area with supply markers and targets troops in
                    // friends.
                    ShowArea(owner.selectPoint, true, false);
                }
                isSelecting = true;

                break;

            case 55:
                // Support fleet
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    // Type 4 troops are reactivated after the pan. Other types are not visited.
                    if (players[i].unit.Type == 4)
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                        players[i].ReActive();

                        yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    }
                }

                yield return new WaitForSeconds(0.3f);
                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 56:
                // Corrosiveness
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    players[i].AddEffect(new TroopEffect(TroopEffect.DOOM, 1));
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 57:
                // Fire aggresiveness
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    StartCoroutine(players[i].ChangePow(0.1));

                    int tempMorale = players[i].currentMorale;
                    // Morale rises by 50, clamped to MaxMorale, so 30 of 100 becomes 80 and 70
                    // becomes 100. The 0.1 power gain above runs unawaited.
                    players[i].currentMorale = Mathf.Clamp(players[i].currentMorale + 50, 0, players[i].MaxMorale);
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));

                    yield return StartCoroutine(players[i].MoraleAnim(tempMorale, players[i].currentMorale, tactic.name));

                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 58:
                // Torpedo aggresiveness
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    players[i].AddEffect(new TroopEffect(TroopEffect.LOMBARDY, 1));
                }

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 59:
                // cyber war
                yield return StartCoroutine(ITacticNameShow());

                // No troop is touched. The TP counters of the enemy and enemy-aid sides are set to
                // 0.
                owner.enemyTP = 0;
                owner.enemyAidTP = 0;

                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();

                break;
            case 60:
                // German grand navy espirit
                yield return StartCoroutine(ITacticNameShow());

                for (int i = players.Count - 1; i >= 0; i--)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(players[i].point)));
                    yield return StartCoroutine(players[i].TextAnim(tactic.name));
                    players[i].AddEffect(new TroopEffect(TroopEffect.ALLSPEED_BOOST, 1));
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;
            case 61:
                // Nanuchka special
                yield return StartCoroutine(ITacticNameShow());

                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    // Only non-Organism enemies that are visible and not diving convert. Unlike
                    // the other enemy loops, diving troops are skipped whatever their side.
                    if (!enemys[i].unit.Organism && owner.GetTile(enemys[i].point).discover && !enemys[i].EffectListContain(TroopEffect.DIVING))
                    {
                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));

                        yield return StartCoroutine(Betray(enemys[i], 1));
                    }
                }
                yield return new WaitForSeconds(0.3f);

                owner.ChangeState<BattlePlayerTurnState>();
                break;



        }
    }

    /// <summary>
    /// Polls mouse input for the picking phase and the confirm dialogue. Nothing is read while both
    /// flags are false.
    /// </summary>
    void Update()
    {
        // Left clicks are ignored while the pointer is over a UI element, so presses on the tip
        // panel or dialogue do not also pick a tile.
        if (isSelecting && !EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0))
        {
            // Mouse click detecte. The point move here...
            Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // The world position from the main camera is turned into a grid point. SelectPoint
            // discards points that are off the map.
            Point pC = BattleController.PostionToPoint(target);

            StartCoroutine(SelectPoint(pC));
        }

        // A right click cancels the confirm dialogue if one is open, or abandons the tactic while
        // picking. In any other phase it does nothing.
        if (Input.GetMouseButtonDown(1))
        {
            if (isCheck)
            {
                // The cancel button is clicked and ICancel is also started. ICancel clears isCheck
                // before its first yield, so any second start finds it false and does nothing.
                owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();

                StartCoroutine(ICancel());
            }
            else if (isSelecting)
            {
                StartCoroutine(IGiveUp());
            }
        }
    }

    /// <summary>
    /// Takes owner.GetCircle(point, 1, true) and drops every tile not yet discovered, so hidden
    /// tiles are neither drawn nor targeted. Removal runs from the end so indices stay valid.
    /// </summary>
    List<Point> GetCircle(Point point)
    {
        List<Point> circleList = owner.GetCircle(point, 1, true);

        for (int i = circleList.Count - 1; i >= 0; i--)
        {
            if (!owner.GetTile(circleList[i]).discover)
            {
                circleList.Remove(circleList[i]);
            }
        }

        return circleList;
    }

    /// <summary>
    /// Replaces the drawn area. It clears the old markers, picks the attack or supply marker prefab
    /// by the attack flag, and places one instance at each point of GetArea under actionRegion.
    /// </summary>
    void ShowArea(Point point, bool cross, bool attack = false)
    {
        owner.ClearActionRange();

        string type = "Prefabs/Battle/MapEffect/";

        if (attack)
        {
            type = type + "attackRegion";
        }
        else
        {
            type = type + "supplyRegion";
        }
        List<Point> circleList = GetArea(point, cross);

        foreach (Point p in circleList)
        {
            // The prefab is loaded from Resources on every iteration, and the cast expects the
            // asset to be a GameObject.
            GameObject target = (GameObject)Instantiate(Resources.Load(type));
            target.transform.SetParent(owner.actionRegion, false);
            target.transform.localPosition = BattleController.PointToPostion(p);
        }
    }

    /// <summary>
    /// With cross false the area is only the given point, even when it is undiscovered. With cross
    /// true it is GetCircle's list of discovered tiles.
    /// </summary>
    List<Point> GetArea(Point point, bool cross)
    {
        List<Point> range = new List<Point>() { point };

        if (cross)
        {
            range = GetCircle(point);
        }

        return range;
    }

    /// <summary>
    /// Handles one picking click. Points off the map are ignored. A valid point becomes
    /// owner.selectPoint and is shown in the tile info panel, which slides in from the right when
    /// hidden. Only a discovered tile moves the indicator and is scanned for a qualifying troop.
    /// </summary>
    IEnumerator SelectPoint(Point point)
    {
        if (owner.CheckPoint(point))
        {
            owner.selectPoint = point;
            if (!owner.tileInfoCtrl.gameObject.activeSelf)
            {
                owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;
                owner.tileInfoCtrl.gameObject.SetActive(true);
                owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter, 0.2f);
            }
            owner.tileInfoCtrl.Show(point);

            if (owner.GetTile(point).discover)
            {
                if (!owner.indicator.gameObject.activeSelf)
                {
                    owner.indicator.gameObject.SetActive(true);
                }
                owner.indicator.localPosition = BattleController.PointToPostion(point);

                // Each branch uses the same shape and rule as its branch in Next. Ids 9, 30 and 54
                // need a troop in friends; 17 and 46 a non-Organism enemy; 21 a non-Organism,
                // non-flagship enemy; 53 an Organism, non-flagship enemy; 42 any troop. Ids 21 and
                // 30 check only the picked tile.
                bool canChoose = false;

                if (tacticId == 9)
                {
                    // owner.selectPoint was just set to point, so the drawn markers and the
                    // scanned list cover the same tiles.
                    ShowArea(owner.selectPoint, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 17)
                {
                    ShowArea(owner.selectPoint, true, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && !owner.GetTile(p).troop.unit.Organism)
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 21)
                {
                    ShowArea(owner.selectPoint, false, true);

                    List<Point> circleList = GetArea(point, false);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && !owner.GetTile(p).troop.unit.Organism && !owner.GetTile(p).troop.unit.flagShip)
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 30)
                {
                    ShowArea(owner.selectPoint, false);

                    List<Point> circleList = GetArea(point, false);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 42)
                {
                    // attack
                    ShowArea(owner.selectPoint, true, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null)
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 46)
                {
                    // attack
                    ShowArea(owner.selectPoint, true, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && !owner.GetTile(p).troop.unit.Organism)
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 53)
                {
                    // attack
                    ShowArea(owner.selectPoint, true, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && owner.GetTile(p).troop.unit.Organism && !owner.GetTile(p).troop.unit.flagShip)
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }
                else if (tacticId == 54)
                {
                    ShowArea(owner.selectPoint, true);

                    List<Point> circleList = GetArea(point, true);

                    foreach (Point p in circleList)
                    {
                        if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                        {
                            canChoose = true;
                            break;
                        }
                    }
                }

                // When nothing qualifies, picking stays on and the player can simply click another
                // tile.
                if (canChoose)
                {
                    // isSelecting is cleared before the dialogue slides in, and isCheck is set
                    // only after it has appeared. During the slide neither a left nor a right
                    // click acts.
                    isSelecting = false;

                    // The confirm text is menu string 2376 filled with the tactic's name. It uses
                    // the same button labels as the offer.
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(owner.playerFleet.commander, LanguageCollect.Instance.GetMenuName(2376, LanguageCollect.Instance.GetMenuName(tactic.name)), 2363, 1830));

                    owner.dialogueCtrl.okButton.onClick.AddListener(delegate
                    {
                        StartCoroutine(Next());
                    });

                    owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
                    {
                        StartCoroutine(ICancel());
                    });

                    isCheck = true;
                }
            }
            else
            {
                // An undiscovered tile hides the indicator. selectPoint has still moved there, and
                // the previous markers stay until the next redraw.
                if (owner.indicator.gameObject.activeSelf)
                {
                    owner.indicator.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Applies an area tactic at owner.selectPoint after confirmation. The dialogue closes, the
    /// banner plays, markers are cleared, the camera pans to the point and free camera control
    /// ends. The branch for tacticId then changes troops, and every path ends with a 0.3 s wait and
    /// the player turn.
    /// </summary>
    IEnumerator Next()
    {
        isCheck = false;
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(false));

        yield return StartCoroutine(ITacticNameShow());
        owner.ClearActionRange();

        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(owner.selectPoint)));
        owner.isCamControll = false;

        if (tacticId == 9)
        {
            // The area is recomputed from selectPoint with the same shape used while picking.
            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {
                if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                {
                    // Power and energy each rise by 0.5 in parallel. Only the popup is awaited.
                    StartCoroutine(owner.GetTile(p).troop.ChangePow(0.5));
                    StartCoroutine(owner.GetTile(p).troop.ChangeEn(0.5));
                    yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                }
            }
        }
        else if (tacticId == 17)
        {
            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {
                if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && !owner.GetTile(p).troop.unit.Organism)
                {
                    // Every non-Organism enemy in the area converts through Betray with a second
                    // argument of 1.
                    yield return StartCoroutine(Betray(owner.GetTile(p).troop, 1));
                }
            }
        }
        else if (tacticId == 21)
        {
            // Id 21 converts only the troop on the picked tile, and Betray receives 3 instead of
            // 1.
            Point p = owner.selectPoint;

            if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && !owner.GetTile(p).troop.unit.Organism && !owner.GetTile(p).troop.unit.flagShip)
            {
                yield return StartCoroutine(Betray(owner.GetTile(p).troop, 3));
            }

        }
        else if (tacticId == 30)
        {
            List<Point> circleList = GetArea(owner.selectPoint, false);

            foreach (Point p in circleList)
            {
                if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                {
                    // Friends on the picked tile gain 1 power. The change runs unawaited alongside
                    // the popup.
                    StartCoroutine(owner.GetTile(p).troop.ChangePow(1));
                    yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                }
            }
        }
        else if (tacticId == 42)
        {
            // A collects every empty tile. B collects every empty tile that is not a reef. The
            // pools are built once, and each chosen tile is taken out of both.
            List<Point> randomPointA = new List<Point>();

            List<Point> randomPointB = new List<Point>();

            // Both pools are built from the board before any troop moves, so tiles vacated by
            // moved troops are never offered as destinations.
            foreach (KeyValuePair<Point, MapTile> k in owner.tiles)
            {
                if (k.Value.troop == null)
                {
                    randomPointA.Add(k.Key);
                }

                if (k.Value.troop == null && !k.Value.isReef)
                {
                    randomPointB.Add(k.Key);
                }
            }

            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {

                // Every troop in the area is affected, whatever its side, and its dive is removed
                // first.
                if (owner.GetTile(p).troop != null)
                {
                    Troop t = owner.GetTile(p).troop;
                    yield return StartCoroutine(t.TextAnim(tactic.name));

                    if (t.EffectListContain(TroopEffect.DIVING))
                    {
                        yield return StartCoroutine(t.RemoveDive());
                    }

                    // Type 5 units stay where they are and lose 2 power instead of being moved.
                    if (t.unit.Type == 5)
                    {
                        yield return StartCoroutine(t.ChangePow(-2));
                    }
                    else
                    {
                        // Units whose ability list holds 4 may land on any empty tile from pool A,
                        // reefs included; all others draw from pool B. The chosen tile is removed
                        // from both pools, so two troops never receive the same destination.
                        if (t.unit.AblityIds.Contains(4))
                        {
                            Point dest = randomPointA[UnityEngine.Random.Range(0, randomPointA.Count)];
                            randomPointA.Remove(dest);
                            randomPointB.Remove(dest);
                            yield return StartCoroutine(t.TroopTransfer(dest));
                        }
                        else
                        {
                            Point dest = randomPointB[UnityEngine.Random.Range(0, randomPointB.Count)];
                            randomPointA.Remove(dest);
                            randomPointB.Remove(dest);
                            yield return StartCoroutine(t.TroopTransfer(dest));
                        }

                    }

                }

            }
        }
        else if (tacticId == 46)
        {
            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {
                // This test checks Organism only, so every non-Organism troop in the area gets
                // DISARM for 3, whichever side it is on. The enemy test in SelectPoint only
                // decides whether the point can be confirmed.
                if (owner.GetTile(p).troop != null && !owner.GetTile(p).troop.unit.Organism)
                {
                    Troop t = owner.GetTile(p).troop;
                    t.AddEffect(new TroopEffect(TroopEffect.DISARM, 3));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(t.point)));
                    yield return StartCoroutine(t.TextAnim(tactic.name));
                }
            }
        }
        else if (tacticId == 53)
        {
            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {
                if (owner.GetTile(p).troop != null && enemys.Contains(owner.GetTile(p).troop) && owner.GetTile(p).troop.unit.Organism && !owner.GetTile(p).troop.unit.flagShip)
                {

                    Troop t = owner.GetTile(p).troop;

                    yield return StartCoroutine(t.TextAnim(tactic.name));
                    SoundController.Instance.PlaySound("Effect/UI/join");

                    // As in Betray, the troop moves to the player's side and faction and is
                    // reactivated. It gets PARASITIC for 3 instead, and no fog refresh follows.
                    t.AddEffect(new TroopEffect(TroopEffect.PARASITIC, 3));

                    t.tempSide = Sides.Player;
                    t.tempFaction = Controller.playFaction;
                    t.ReActive();
                    owner.SetTroopSprite(t);
                }
            }
        }
        else if (tacticId == 54)
        {
            List<Point> circleList = GetArea(owner.selectPoint, true);

            foreach (Point p in circleList)
            {
                if (owner.GetTile(p).troop != null && friends.Contains(owner.GetTile(p).troop))
                {
                    Troop t = owner.GetTile(p).troop;
                    // Each troop from friends in the area gets MENTALLY_POWER, with its own pan
                    // and popup.
                    t.AddEffect(new TroopEffect(TroopEffect.MENTALLY_POWER, 1));
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(t.point)));
                    yield return StartCoroutine(t.TextAnim(tactic.name));
                }
            }
        }
        // All branches, including an id with no branch here, end with the same short wait and the
        // return to the player turn.
        yield return new WaitForSeconds(0.3f);

        owner.ChangeState<BattlePlayerTurnState>();
    }

    /// <summary>
    /// Converts target to the player's side: popup and join sound, a BETRAY effect whose second
    /// argument is time, temporary side and faction set to the player's, ReActive, a sprite refresh
    /// and a fog recompute. Cases 47 and 61 and id 17 pass 1; id 21 passes 3.
    /// </summary>
    IEnumerator Betray(Troop target, int time)
    {
        yield return StartCoroutine(target.TextAnim(tactic.name));
        SoundController.Instance.PlaySound("Effect/UI/join");

        target.AddEffect(new TroopEffect(TroopEffect.BETRAY, time));

        target.tempSide = Sides.Player;
        target.tempFaction = Controller.playFaction;
        target.ReActive();
        owner.SetTroopSprite(target);
        owner.CheckFog();
    }

    /// <summary>
    /// Backs out of the confirm dialogue to picking. The isCheck test lets it take effect once even
    /// when started twice. Markers are cleared and listeners removed, and after 0.1 s the dialogue
    /// starts sliding out.
    /// </summary>
    IEnumerator ICancel()
    {
        if (isCheck)
        {
            isCheck = false;
            owner.ClearActionRange();
            owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
            owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            yield return new WaitForSeconds(0.1f);

            // The slide-out is not awaited, so isSelecting comes back at once and a click can pick
            // a new tile while the dialogue is still leaving.
            StartCoroutine(owner.dialogueCtrl.MoveOut(true));
            isSelecting = true;
        }
    }
}
