/*
 * Plays out the non-player factions' turns for a month. Entering the state first resolves any
 * pending battle report. It shows the outcome through camera moves and dialogue, applies fleet
 * losses, level-ups, prestige and mission counts, then clears the shared report and the static
 * BattleController fleet references. After that, ICheckActingFaction walks
 * Informations.Instance.actingFaction upward one faction per coroutine, running IAIMonth for each
 * active AI faction. Once the index leaves the valid range, the menu slides out and control passes
 * to StrategyMonthInitState.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public partial class StrategyEnemyMonthState : StrategyState {
	/// <summary>
	/// Set to true after a report has been resolved on this entry, and to false when there was
	/// none.
	/// </summary>
	private bool battleBack = false;
	/// <summary>
	/// Read before each advance of actingFaction; while true, the faction chain stops without
	/// moving on or checking for the game's end.
	/// </summary>
	private bool isBreak = false;
	private bool courtDead = false;

    /// <summary>
    /// The report check always runs before the faction walk, because ICheckBattleReport starts
    /// ICheckActingFaction itself when it finishes.
    /// </summary>
    public override void Enter(){
        base.Enter();
		owner.isCamControll = true;
		StartCoroutine(ICheckBattleReport());
    }

    public override void Exit(){
        base.Exit();
    }

    void Update(){
    }

    /// <summary>
    /// Clears every listener on the dialogue's ok, cancel and check buttons.
    /// </summary>
    protected override void RemoveListeners(){
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.checkButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// A hidden panel is placed at the right anchor, filled, slid to the centre over 0.2 s and
    /// waited on. Show is then called again in every case, so a panel already on screen is
    /// refreshed for the new acting faction.
    /// </summary>
    IEnumerator IUIShow(){
		if (!owner.enemyMonthUI.gameObject.activeSelf) {
			owner.enemyMonthUI.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
			owner.enemyMonthUI.gameObject.SetActive(true);
			owner.enemyMonthUI.Show(Informations.Instance.actingFaction);
			owner.enemyMonthUI.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.2f);
		}
		owner.enemyMonthUI.Show(Informations.Instance.actingFaction);
    }

    /// <summary>
    /// Does nothing when the panel is already hidden; otherwise it slides right and is deactivated
    /// only after the 0.2 s slide.
    /// </summary>
    IEnumerator IUIOut(){
        if (owner.enemyMonthUI.gameObject.activeSelf) {
            owner.enemyMonthUI.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.enemyMonthUI.gameObject.SetActive(false);
        }
    }

	IEnumerator ICheckBattleReport(){
		if (Informations.Instance.battleReport != null) {
            BattleReport report = Informations.Instance.battleReport;
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);

            // The defending side is the defence fleet when there is one. Otherwise it is the
            // planet at report.planetId, and the commander id becomes Controller.playFaction+100
            // as written.
            Point defencePoint = new Point(-1, -1);
            int defenceFaction = 0;
            int defenceCoId = 0;
            if (report.defenceFleet != null) {
                defencePoint = report.defenceFleet.point;
                defenceFaction = report.defenceFleet.faction;
                defenceCoId = report.defenceFleet.commander;
            } else {
                defencePoint = Informations.Instance.GetPlanet(report.planetId).point;
                defenceFaction = Informations.Instance.GetPlanet(report.planetId).faction;
                defenceCoId = Controller.playFaction+100;
            }

			// Result 0 removes the defending fleets and moves the attacker to defencePoint. Result
			// 1 removes no fleet and rests the attacker. Result 2 removes the attacking fleets.
			// Any other value matches no case, but the report is still cleared below.
			switch (report.result) {
			    case 0: {
						string content = LanguageCollect.Instance.GetMenuName(2270, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(report.attackFleet.faction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
						report.attackFleet.controller.Show();
			            // The camera and the counsellor's line for the defending commander are
			            // shown only when the player's faction was the defender.
			            if (defenceFaction == Controller.playFaction) {
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
							content = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(defenceCoId).name));
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
			            }


						// A fleet is removed in a fixed order. deadPoint is taken and the map slot
						// is cleared while point still holds the real position, and only then is
						// point reset to (-1,-1) and the GameObject destroyed.
						if (report.defenceFleet != null) {
							report.defenceFleet.status = FleetStatement.NORMAL;
						    report.defenceFleet.lost = 3;
						    report.defenceFleet.deadPoint = report.defenceFleet.point;
						    Informations.Instance.GetFaction(defenceFaction).RemoveGovernor(report.defenceFleet.commander);
						    Point pos = new Point(report.defenceFleet.point.x, report.defenceFleet.point.y);
						    owner.GetStrategyPoint(pos).fleet = null;
						    report.defenceFleet.point = new Point(-1, -1);
						    Destroy(report.defenceFleet.controller.gameObject);
						}

                        if (report.defenceAidFleet != null) {
                            if (report.defenceAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.defenceAidFleet.commander).name));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
                            }
                            report.defenceAidFleet.status = FleetStatement.NORMAL;
                            report.defenceAidFleet.lost = 3;
                            report.defenceAidFleet.deadPoint = report.defenceAidFleet.point;
                            Informations.Instance.GetFaction(report.defenceAidFleet.faction).RemoveGovernor(report.defenceAidFleet.commander);
                            owner.GetStrategyPoint(report.defenceAidFleet.point).fleet = null;
                            report.defenceAidFleet.point = new Point(-1, -1);
                            Destroy(report.defenceAidFleet.controller.gameObject);
                        }

						Commander com = Informations.Instance.GetCommander(report.attackFleet.commander);
						// The star<10 guard keeps the StarExpTable index in range. For example,
						// star 3 with exp at least StarExpTable[3] calls AIGetLevelUp, and only
						// one level is applied here.
						if(com.star<10 && com.exp >= com.StarExpTable[com.star]){
							com.AIGetLevelUp();
						}

                        if (report.attackAidFleet != null) {
                            Commander com3 = Informations.Instance.GetCommander(report.attackAidFleet.commander);
                            // When the attacking aid fleet is the player's, its commander speaks
                            // instead of getting the automatic level-up check given to AI
                            // commanders.
                            if (report.attackAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2273);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, content));
                            } else if (com3.star < 10 && com3.exp >= com3.StarExpTable[com3.star]) {
                                com3.AIGetLevelUp();
                            }
                            report.attackAidFleet.controller.Show();
                        }

                        // Only a real planet (id above 0) that still has forts is touched: the
                        // first five fort slots are zeroed and the planet view refreshed.
                        if (report.planetId > 0 && Informations.Instance.GetPlanet(report.planetId).FortCount() > 0) {
                            Planet planet = Informations.Instance.GetPlanet(report.planetId);
                            for (int i = 0; i < 5; i++) {
                                planet.forts[i] = 0;
                            }
                            planet.controller.Show();
                        }

						// The defending fleets' map slots at defencePoint were cleared above
						// before the attacker runs its path there.
						yield return StartCoroutine(owner.RunPath(report.attackFleet, defencePoint));
                        AIRestFleet(report.attackFleet);

                        if (defenceFaction == Controller.playFaction) {
                            // The player defender's prestige text is built before
                            // BattleModifyPrestige changes the factions below.
                            content = LanguageCollect.Instance.GetMenuName(2062, player.GetBattlePrestige(false).ToString());
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(content));
                        }

						// The winner's faction gets true and the loser's false; case 1 and case 2
						// pass the reverse.
						Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(true);
						Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(false);

						yield return StartCoroutine(owner.CheckWinBonus(report.attackFleet));
                        if (report.attackAidFleet != null) yield return StartCoroutine(owner.CheckWinBonus(report.attackAidFleet));

                        // Mission progress counts only when the player's aid fleet joined the
                        // winning attack. Target 2 adds one per defending fleet beaten, and target
                        // 3 adds one per defending fleet whose faction equals targetCount.
                        if (report.attackAidFleet != null && report.attackAidFleet.faction == Controller.playFaction && Informations.Instance.strategyMission != null) {
                            if (Informations.Instance.strategyMission.target == 2) {
                                if (report.defenceFleet != null) Informations.Instance.strategyMissionCurrentCount++;
                                if (report.defenceAidFleet != null) Informations.Instance.strategyMissionCurrentCount++;
                            } if (Informations.Instance.strategyMission.target == 3) {
                                if (report.defenceFleet != null && report.defenceFleet.faction == Informations.Instance.strategyMission.targetCount) Informations.Instance.strategyMissionCurrentCount++;
                                if (report.defenceAidFleet != null && report.defenceAidFleet.faction == Informations.Instance.strategyMission.targetCount) Informations.Instance.strategyMissionCurrentCount++;
                            }
                        }
                        break;
					}
				// The attack was held off. Every fleet stays on the map, and AI commanders on both
				// sides get a level-up check.
				case 1: {
						string content = LanguageCollect.Instance.GetMenuName(2272, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(report.attackFleet.faction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
						Commander com = Informations.Instance.GetCommander(report.attackFleet.commander);
						report.attackFleet.controller.Show();
						if(com.star<10 && com.exp >= com.StarExpTable[com.star]){
							com.AIGetLevelUp();
						}

                        if (report.attackAidFleet != null) {
                            Commander com2 = Informations.Instance.GetCommander(report.attackAidFleet.commander);
                            if (report.attackAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2278);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, content));
                            } else if (com2.star < 10 && com2.exp >= com2.StarExpTable[com2.star]) {
                                com2.AIGetLevelUp();
                            }
                            report.attackAidFleet.controller.Show();
                        }

            			// When the player defended with a planet only, the camera moves but no
            			// commander speaks.
            			if (defenceFaction == Controller.playFaction) {
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
							if(report.defenceFleet != null){
								content = LanguageCollect.Instance.GetMenuName(2279);
								yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceFleet.commander, content));
                                report.defenceFleet.controller.Show();
							}
			            } else if (report.defenceFleet != null) {
                            Commander com2 = Informations.Instance.GetCommander(report.defenceFleet.commander);
                            if (com2.star < 10 && com2.exp >= com2.StarExpTable[com2.star]) {
                                com2.AIGetLevelUp();
                            }
                            report.defenceFleet.controller.Show();
                        }

                        if (report.defenceAidFleet != null) {
                            Commander com4 = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
                            report.defenceAidFleet.controller.Show();
                            if (report.defenceAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2273);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceAidFleet.commander, content));
                            } else if (com4.star < 10 && com4.exp >= com4.StarExpTable[com4.star]) {
                                com4.AIGetLevelUp();
                            }
                        }

                        // The attacker is rested in place; unlike case 0, it does not move to
                        // defencePoint.
                        AIRestFleet(report.attackFleet);

                        if (defenceFaction == Controller.playFaction) {
                            // GetBattlePrestige(true) is the defender-wins text, the same one case
                            // 2 uses.
                            content = LanguageCollect.Instance.GetMenuName(2078, player.GetBattlePrestige(true).ToString());
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(content));
                        }

						Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
						Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);

						// Win bonuses go to the defending fleets, and only to those that exist.
						if(report.defenceFleet != null) yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
                        if (report.defenceAidFleet != null) yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));
                        break;
					}
				// The text id from case 0 is reused, with the defender's faction named as the
				// winner.
				case 2: {
						string content = LanguageCollect.Instance.GetMenuName(2270, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFaction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
						report.attackFleet.status = FleetStatement.NORMAL;
						report.attackFleet.lost = 3;
						report.attackFleet.deadPoint = report.attackFleet.point;
						Informations.Instance.GetFaction(report.attackFleet.faction).RemoveGovernor(report.attackFleet.commander);
						owner.GetStrategyPoint(report.attackFleet.point).fleet = null;
						report.attackFleet.point = new Point(-1, -1);
						Destroy(report.attackFleet.controller.gameObject);

                        // The attacking aid fleet is removed in the same order as the main
                        // attacker, after the player is told if it was theirs.
                        if (report.attackAidFleet != null) {
                            if (report.attackAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.attackAidFleet.commander).name));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), content));
                            }
                            report.attackAidFleet.status = FleetStatement.NORMAL;
                            report.attackAidFleet.lost = 3;
                            report.attackAidFleet.deadPoint = report.attackAidFleet.point;
                            Informations.Instance.GetFaction(report.attackAidFleet.faction).RemoveGovernor(report.attackAidFleet.commander);
                            owner.GetStrategyPoint(report.attackAidFleet.point).fleet = null;
                            report.attackAidFleet.point = new Point(-1, -1);
                            Destroy(report.attackAidFleet.controller.gameObject);
                        }
                        
                        if (defenceFaction == Controller.playFaction) {
                            yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
                            if(report.defenceFleet != null){
                                content = LanguageCollect.Instance.GetMenuName(2280, LanguageCollect.Instance.GetMenuName(player.name));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceFleet.commander, content));
                                report.defenceFleet.controller.Show();                               
                            }
                        } else if (report.defenceFleet != null) {
                            Commander com = Informations.Instance.GetCommander(report.defenceFleet.commander);
                            if (com.star < 10 && com.exp >= com.StarExpTable[com.star]) {
                                com.AIGetLevelUp();
                            }
                            report.defenceFleet.controller.Show();
                        }


                        // The defending aid fleet is shown before any dialogue, so it is on the
                        // map when the camera moves to it.
                        if (report.defenceAidFleet != null) {
                            report.defenceAidFleet.controller.Show();
                            Commander com3 = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
                            if (report.defenceAidFleet.faction == Controller.playFaction) {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
                                content = LanguageCollect.Instance.GetMenuName(2273);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceAidFleet.commander, content));
                            } else if (com3.star < 10 && com3.exp >= com3.StarExpTable[com3.star]) {
                                com3.AIGetLevelUp();
                            }
                        }

                        if (defenceFaction == Controller.playFaction) {
                            content = LanguageCollect.Instance.GetMenuName(2078, player.GetBattlePrestige(true).ToString());
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(content));
                        }

						Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
						Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);

                        if (report.defenceFleet != null) yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
                        if (report.defenceAidFleet != null) yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));

                        // && binds tighter than ||, so three cases count: the player's defence
                        // fleet, the player's defence aid fleet, or a defence by a player-owned
                        // planet with no fleet.
                        if (report.defenceFleet != null && report.defenceFleet.faction == Controller.playFaction || report.defenceAidFleet != null && report.defenceAidFleet.faction == Controller.playFaction || report.defenceFleet == null && report.planetId > 0 && Informations.Instance.GetPlanet(report.planetId).faction == Controller.playFaction) {
                            if (Informations.Instance.strategyMission != null) {
                                if (Informations.Instance.strategyMission.target == 2) {
                                    // Target 2 always adds one for the main attacker, plus one
                                    // more when an aid fleet also attacked.
                                    Informations.Instance.strategyMissionCurrentCount++;
                                    if (report.attackAidFleet != null) Informations.Instance.strategyMissionCurrentCount++;
                                }
                                if (Informations.Instance.strategyMission.target == 3) {
                                    // The attack fleet object keeps its faction after its
                                    // GameObject is destroyed, so the target 3 comparison still
                                    // works.
                                    if (report.attackFleet != null && report.attackFleet.faction == Informations.Instance.strategyMission.targetCount) Informations.Instance.strategyMissionCurrentCount++;
                                    if (report.attackAidFleet != null && report.attackAidFleet.faction == Informations.Instance.strategyMission.targetCount) Informations.Instance.strategyMissionCurrentCount++;
                                }
                            }
                        }
                        break;
					}
				}
			// Clearing the shared report and the BattleController fleet fields stops a later entry
			// into this state from resolving the same battle again.
			Informations.Instance.battleReport = null;
			BattleController.attackFleet = null;
			BattleController.defenceFleet = null;
			BattleController.attackAidFleet = null;
			BattleController.defenceAidFleet = null;
			battleBack = true;
		} else {
			battleBack = false;
		}
		// Waits one frame. The faction walk is then started without yield, so this coroutine ends
		// while the walk runs on its own.
		yield return 0;
        StartCoroutine(ICheckActingFaction());
    }

	/// <summary>
	/// Handles one faction index per call and then starts a fresh coroutine for the next index, so
	/// the chain stays flat instead of nesting. Valid indices are 0 to factionNum-1.
	/// </summary>
	IEnumerator ICheckActingFaction(){
		int current = Informations.Instance.actingFaction;
		if (current >= 0 && current < Informations.factionNum) {
			// The player's faction and inactive factions get no panel and no IAIMonth, but they
			// still pass through the end check and the increment below.
			if(current != Controller.playFaction && Informations.Instance.GetFaction(current).active == 1){
				yield return StartCoroutine(IUIShow());
				yield return StartCoroutine(IAIMonth(current));
                // A game over raised during the AI month stops the chain at once; actingFaction is
                // not advanced and no planet is checked.
                if (owner.gameOver) yield break;
				// Planet ids run from 1 to planetNum inclusive.
				for(int k=1; k<=Informations.planetNum; k++){
					Informations.Instance.GetPlanet(k).controller.CheckSeige();
				}
			}
            // The ending check runs after each faction's step. The index advances only while the
            // game is not over; for example, after faction 2 it becomes 3 and faction 3's step
            // starts.
            if (!isBreak) {
                yield return StartCoroutine(owner.ICheckGameEnding());
                if (!owner.gameOver) {
                    Informations.Instance.actingFaction++;
                    StartCoroutine(ICheckActingFaction());
                }
            }
		} else {
			yield return StartCoroutine(IUIOut());
			owner.ChangeState<StrategyMonthInitState>();
		}
    }

}
