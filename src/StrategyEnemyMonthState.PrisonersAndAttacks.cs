/*
 * Runs an AI faction's month on the strategy map: it deals with the faction's prisoners, decides
 * whether a fleet attacks a neighbouring hostile point, and turns that attack into a battle.
 * IAICheckAttack scores each hostile neighbour and passes the lowest-scoring one to IAIAttack.
 * IAIAttack fills the static BattleController fields (planetId, attackFleet, defenceFleet and the
 * two aid fleets), which the battle routines then read. When the player's faction defends, or a
 * player fleet is the strongest helper of either side, IAIAttack waits for dialogue buttons and
 * sends control to GoBattle, GoBattleWithAid, auto-battle, retreat or the help routines. Otherwise
 * it calls AutoBattle(false). Every choice dialogue runs in the same order: show it, add listeners
 * that set answer, poll once per frame until answer is set, then call RemoveListeners before
 * acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class StrategyEnemyMonthState : StrategyState
{
    /// <summary>
    /// Each prisoner held by the faction is recruited as a new fleet, executed, or released into
    /// RougeList. Only recruitments and executions produce a message for the player; releases are
    /// silent. The prisoners list is changed in place while it is being walked.
    /// </summary>
    private IEnumerator IAIPrisonerDeal(Faction faction)
    {
        if (faction.prisoners.Count > 0)
        {
            // Walking from the last index down means that removing the current entry never shifts
            // the entries still to be visited.
            for (int i = faction.prisoners.Count - 1; i >= 0; i--)
            {
                Commander commander = Informations.Instance.GetCommander(faction.prisoners[i]);
                // The leader's PersonalityDValue toward the prisoner drives both the execution
                // roll and the recruitment price below.
                Commander faveCommander = Informations.Instance.GetCommander(faction.leader);
                // 0 = released with no message, 1 = recruited, 2 = executed. The message step
                // after the branches reads this value.
                int resultStatus = 0;
                int costScore = commander.needPrestige;
                // Faction 3 with policy 18 at learned level 2 pays 100 less to recruit, so a
                // needPrestige of 150 becomes 50. The cost can drop below zero when needPrestige
                // is under 100.
                if (faction.id == 3 && faction.policyStatus[18].learned == 2)
                {
                    costScore -= 100;
                }

                // Faction 15 ignores prestige and personality. A species 2 prisoner is always
                // recruited and every other prisoner is executed, so this faction never releases
                // anyone.
                if (faction.id == 15)
                {
                    if (commander.species == 2)
                    {
                        // The recruited fleet gets the off-map point (-1, -1) and lost = 1.
                        // IAICheckAttack acts only for fleets with lost == 0, so this fleet takes
                        // no attack turn while it stays lost.
                        Fleet newFleet = new Fleet(faction.id, faction.prisoners[i], new Point(-1, -1));
                        newFleet.lost = 1;
                        faction.fleets.Add(newFleet);
                        resultStatus = 1;
                        faction.prisoners.Remove(faction.prisoners[i]);
                    }
                    else
                    {
                        faction.prisoners.Remove(faction.prisoners[i]);
                        resultStatus = 2;
                        // Every execution, here and in the branch for other factions, costs the
                        // holding faction 20 prestige.
                        faction.ModifyPrestige(-20);
                    }
                }
                else if (faveCommander.PersonalityDValue(faction.prisoners[i]) >= 40 && UnityEngine.Random.Range(0, 100) < 30)
                {
                    // This execution path is reached only when the leader's PersonalityDValue is
                    // at least 40. It then needs a 30 % roll: Random.Range(0, 100) returns 0 to
                    // 99, so 30 of 100 values pass. The && skips the roll entirely below 40.
                    faction.prisoners.Remove(faction.prisoners[i]);
                    resultStatus = 2;
                    faction.ModifyPrestige(-20);
                }
                else if (faction.prestige >= faveCommander.PersonalityDValue(faction.prisoners[i]) * 5 + costScore)
                {
                    // Recruitment needs prestige of at least PersonalityDValue * 5 + costScore.
                    // For example, DValue 10 and costScore 50 give 100, so a faction with 120
                    // prestige recruits. This branch does not call ModifyPrestige.
                    Fleet newFleet = new Fleet(faction.id, faction.prisoners[i], new Point(-1, -1));
                    newFleet.lost = 1;
                    faction.fleets.Add(newFleet);
                    resultStatus = 1;
                    faction.prisoners.Remove(faction.prisoners[i]);
                }
                else
                {
                    // The prisoner was neither executed nor affordable, so its id goes into the
                    // global RougeList before it leaves the prisoner list, and no message is
                    // shown.
                    Informations.Instance.RougeList.Add(faction.prisoners[i]);
                    faction.prisoners.Remove(faction.prisoners[i]);
                }

                // The message always comes from the player's counsellor and uses the player's
                // leader title, whichever AI faction is dealing with its prisoners.
                int counsellorId = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
                int titleId = Informations.Instance.GetFaction(Controller.playFaction).leaderTitle;
                if (resultStatus == 1)
                {
                    string talkText = LanguageCollect.Instance.GetMenuName(2753, LanguageCollect.Instance.GetMenuName(titleId), LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(commander.name));
                    // Yielding on TalkShort makes each message finish before the next prisoner is
                    // handled.
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(counsellorId, talkText, null));
                }
                else if (resultStatus == 2)
                {
                    string killText = LanguageCollect.Instance.GetMenuName(2755, LanguageCollect.Instance.GetMenuName(titleId), LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(commander.name));
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(counsellorId, killText, null));
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        yield break;
    }

    /// <summary>
    /// Lets one AI fleet choose at most one neighbouring target and attack it. Fleets that are lost
    /// or have already acted are skipped. Each candidate gets a threat score, and the
    /// lowest-scoring one is attacked only if the fleet's power is more than half that score.
    /// </summary>
    public IEnumerator IAICheckAttack(Fleet fleet)
    {
        if (fleet.lost == 0 && !fleet.actOver)
        {
            // With radius 1, only points directly next to the fleet can become targets.
            List<Point> circle = base.owner.GetCircle(fleet.point, 1, false);
            List<Point> possibleList = new List<Point>();
            Faction faction = Informations.Instance.GetFaction(fleet.faction);
            for (int i = circle.Count - 1; i >= 0; i--)
            {
                StrategyPoint strategyPoint = base.owner.GetStrategyPoint(circle[i]);
                // A point qualifies if it holds an enemy fleet. It also qualifies if it holds no
                // fleet but has an enemy planet with at least one fort. An enemy planet with no
                // forts and no fleet is never a target.
                if ((strategyPoint.fleet != null && faction.Enemies.Contains(strategyPoint.fleet.faction)) || (strategyPoint.fleet == null && strategyPoint.planet != null && faction.Enemies.Contains(strategyPoint.planet.faction) && strategyPoint.planet.FortCount() > 0))
                {
                    possibleList.Add(circle[i]);
                }
            }
            int ownPower = fleet.TotalPower;
            if (possibleList.Count > 0)
            {
                // minThreat starts high, so the first candidate scoring below 99999 replaces the
                // fleet's own point as defencePoint.
                int minThreat = 99999;
                Point defencePoint = fleet.point;
                for (int j = 0; j < possibleList.Count; j++)
                {
                    StrategyPoint targetPoint = base.owner.GetStrategyPoint(possibleList[j]);
                    int targetFactionId = 0;
                    int threat = 0;
                    // An enemy fleet contributes its TotalPower to the threat.
                    if (targetPoint.fleet != null && faction.Enemies.Contains(targetPoint.fleet.faction))
                    {
                        threat += targetPoint.fleet.TotalPower;
                        targetFactionId = targetPoint.fleet.faction;
                    }
                    if (targetPoint.planet != null && targetPoint.planet.FortCount() > 0 && faction.Enemies.Contains(targetPoint.planet.faction))
                    {
                        // Each fort on an enemy planet adds 1000. If a fleet and a planet share
                        // the point, targetFactionId ends up as the planet's faction, and the aid
                        // checks below use that faction.
                        threat += 1000 * targetPoint.planet.FortCount();
                        targetFactionId = targetPoint.planet.faction;
                    }
                    // Support within radius 4 of the target adjusts the score. The target's
                    // strongest helper adds to the threat, and the attacker's strongest helper
                    // subtracts from it.
                    if (targetFactionId > 0)
                    {
                        Faction targetFaction = Informations.Instance.GetFaction(targetFactionId);
                        int maxOwnAid = 0;
                        int maxEnemyAid = 0;
                        List<Point> neighbours = base.owner.GetCircle(possibleList[j], 4, false);
                        // The attacking fleet's own point is removed so it is never counted as its
                        // own helper.
                        neighbours.Remove(fleet.point);
                        for (int k = neighbours.Count - 1; k >= 0; k--)
                        {
                            if (base.owner.GetStrategyPoint(neighbours[k]).fleet != null)
                            {
                                Fleet nearFleet = base.owner.GetStrategyPoint(neighbours[k]).fleet;
                                // A fleet helps the attacker if it belongs to the attacker's
                                // faction, or if it is a friend of the attacker but not of the
                                // target. A fleet friendly to both sides counts for neither.
                                if (nearFleet.faction == fleet.faction || (!targetFaction.CheckFriend(nearFleet.faction) && faction.CheckFriend(nearFleet.faction)))
                                {
                                    // Aid falls off with distance as power * (11 - distance) *
                                    // 0.1, truncated to int. A fleet of power 500 at distance 3
                                    // gives 500 * 8 * 0.1 = 400; at distance 1 it gives 500.
                                    int ownAid = (int)((float)nearFleet.TotalPower * (11f - possibleList[j].Distance(nearFleet.point)) * 0.1);
                                    if (ownAid > maxOwnAid)
                                    {
                                        maxOwnAid = ownAid;
                                    }
                                }
                                // This is the mirror rule for the target: the target's own
                                // faction, or a friend of the target that is not a friend of the
                                // attacker.
                                if (nearFleet.faction == targetFactionId || (targetFaction.CheckFriend(nearFleet.faction) && !faction.CheckFriend(nearFleet.faction)))
                                {
                                    int enemyAid = (int)((float)nearFleet.TotalPower * (11f - possibleList[j].Distance(nearFleet.point)) * 0.1);
                                    if (enemyAid > maxEnemyAid)
                                    {
                                        maxEnemyAid = enemyAid;
                                    }
                                }
                            }
                        }
                        // Only the strongest helper on each side counts, not the sum. A fleet
                        // threat of 800 with enemy aid 400 and own aid 300 gives 900.
                        threat += maxEnemyAid;
                        threat -= maxOwnAid;
                    }
                    if (threat < minThreat)
                    {
                        minThreat = threat;
                        defencePoint = possibleList[j];
                    }
                }
                // A threat of 900 is attacked by power 500 (1000 > 900) but not by power 450,
                // since 900 is not greater than 900. A threat pushed below zero by strong own aid
                // is attacked by any fleet with non-negative power.
                if (fleet.TotalPower * 2 > minThreat)
                {
                    yield return base.StartCoroutine(IAIAttack(fleet, defencePoint));
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Runs one attack on defencePoint. First it records the defender: the fleet on that point if
    /// there is one, otherwise the planet's faction, with its counsellor standing in as the
    /// defending commander. Then the flow splits. If the player defends, the player chooses how to
    /// respond. Otherwise helpers are picked, and the player is asked to join if one of them is a
    /// player fleet.
    /// </summary>
    public IEnumerator IAIAttack(Fleet attack, Point defencePoint)
    {
        StrategyPoint data = base.owner.GetStrategyPoint(defencePoint);
        Fleet defenceFleet = null;
        int defenceFa = 0;
        int defenceCoId = 0;
        if (data.fleet != null)
        {
            defenceFleet = data.fleet;
            defenceFa = data.fleet.faction;
            defenceCoId = data.fleet.commander;
        }
        else if (data.planet != null)
        {
            defenceFa = data.planet.faction;
            defenceCoId = Informations.Instance.GetFaction(defenceFa).GetCounsellor();
            new Fleet(defenceFa);
        }
        if (data.planet != null)
        {
            // planetId stays 0 for a fight in open space. The battle routines below test it to
            // choose between the planet and space war counters.
            BattleController.planetId = data.planet.id;
        }
        else
        {
            BattleController.planetId = 0;
        }
        BattleController.attackFleet = attack;
        // defenceFleet is null when only a planet defends. GoBattle and GoBattleWithAid test for
        // that null to use the planet's counsellor and noPlanetFleetType 2.
        BattleController.defenceFleet = defenceFleet;
        Faction attackFaction = Informations.Instance.GetFaction(attack.faction);
        Faction defenceFaction = Informations.Instance.GetFaction(defenceFa);
        Commander attackCo = Informations.Instance.GetCommander(attack.commander);
        Commander defenceCo = Informations.Instance.GetCommander(defenceCoId);
        int answer = -1;
        // The player's leader title is used by the confirmation prompts on both the defender and
        // the helper paths.
        string playerTitle = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(Controller.playFaction).leaderTitle);
        // This is the player-defender path. Every branch inside it ends with yield break, so the
        // helper selection after this block runs only when an AI faction defends.
        if (defenceFa == Controller.playFaction)
        {
            yield return base.StartCoroutine(base.owner.MoveCam(base.owner.PointtoPos(defencePoint)));
            // The aid fields and aidFleets are cleared first because a cancelled confirmation
            // re-enters this routine, which must not keep picks from the earlier pass.
            BattleController.attackAidFleet = null;
            BattleController.defenceAidFleet = null;
            this.aidFleets.Clear();
            // Candidate helpers are fleets of the defending faction or of its friends within
            // radius 4 of the target, excluding the attacker's point.
            List<Point> circle = base.owner.GetCircle(defencePoint, 4, false);
            circle.Remove(attack.point);
            for (int j = circle.Count - 1; j >= 0; j--)
            {
                if (base.owner.GetStrategyPoint(circle[j]).fleet != null)
                {
                    Fleet fleet = base.owner.GetStrategyPoint(circle[j]).fleet;
                    if (fleet.faction == defenceFa || defenceFaction.CheckFriend(fleet.faction))
                    {
                        this.aidFleets.Add(fleet);
                    }
                }
            }
            // At most three helpers are offered, and any extras are dropped at random. A
            // re-entered call can therefore offer a different set.
            while (this.aidFleets.Count > 3)
            {
                int count = this.aidFleets.Count;
                this.aidFleets.RemoveAt(UnityEngine.Random.Range(0, count));
            }

            // The attacker's strongest helper is chosen with the same distance-scaled rule as in
            // IAICheckAttack. This path never sets defenceAidFleet itself; only GoBattleWithAid
            // may fill it from the player's pick.
            int maxAttackAid = 0;
            List<Point> attackCircle = base.owner.GetCircle(defencePoint, 4, false);
            attackCircle.Remove(attack.point);
            for (int k = attackCircle.Count - 1; k >= 0; k--)
            {
                if (base.owner.GetStrategyPoint(attackCircle[k]).fleet != null)
                {
                    Fleet nearFleet = base.owner.GetStrategyPoint(attackCircle[k]).fleet;
                    if (nearFleet.faction == attack.faction || (attackFaction.CheckFriend(nearFleet.faction) && !defenceFaction.CheckFriend(nearFleet.faction)))
                    {
                        int aidPower = (int)((float)nearFleet.TotalPower * (11f - defencePoint.Distance(nearFleet.point)) * 0.1);
                        if (aidPower > maxAttackAid)
                        {
                            maxAttackAid = aidPower;
                            // attackAidFleet is updated together with the maximum, so it ends as
                            // the attacker's single strongest helper, or stays null if no fleet
                            // qualifies.
                            BattleController.attackAidFleet = nearFleet;
                        }
                    }
                }
            }

            string text = LanguageCollect.Instance.GetMenuName(2250, LanguageCollect.Instance.GetMenuName(defenceFaction.leaderTitle), LanguageCollect.Instance.GetMenuName(attackFaction.name), LanguageCollect.Instance.GetMenuName(attackCo.name));
            // Message 2250 covers an attacked fleet. It is replaced by 2258, which also names the
            // planet, when no fleet defends.
            if (data.fleet == null)
            {
                text = LanguageCollect.Instance.GetMenuName(2258, LanguageCollect.Instance.GetMenuName(defenceFaction.leaderTitle), LanguageCollect.Instance.GetMenuName(attackFaction.name), LanguageCollect.Instance.GetMenuName(attackCo.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(BattleController.planetId).name));
            }
            List<int> aidTexts = new List<int>();
            if (this.aidFleets.Count > 0)
            {
                // A space is added before the appended sentence for every language setting except
                // CN and TC.
                if (Controller.languageSelect != "CN" && Controller.languageSelect != "TC")
                {
                    text += " ";
                }
                // Text 2516 is used for a single helper and 2517 for several.
                if (this.aidFleets.Count == 1)
                {
                    text += LanguageCollect.Instance.GetMenuName(2516);
                }
                else
                {
                    text += LanguageCollect.Instance.GetMenuName(2517);
                }
                // In the option list, entry 0 is menu text 2255 and entries 1 to n are the
                // helpers' commander names. Option k therefore stands for aidFleets[k - 1], an
                // offset GoBattleWithAid relies on.
                aidTexts.Add(2255);
                for (int l = 0; l < this.aidFleets.Count; l++)
                {
                    aidTexts.Add(Informations.Instance.GetCommander(this.aidFleets[l].commander).name);
                }
                // The selection dialogue is awaited first, then its buttons are wired, then the
                // loop below waits for a click.
                yield return base.StartCoroutine(this.owner.dialogueCtrl.SelectOptionThreeButton(defenceCoId, text, 2268, 4073, 4075, aidTexts));
                for (int m = 0; m < aidTexts.Count; m++)
                {
                    // m is copied into index because a lambda capturing the for-loop variable
                    // directly would see its final value when clicked.
                    int index = m;
                    this.owner.dialogueCtrl.selectOptionButtons[m].onClick.AddListener(new UnityAction(() =>
                    {
                        this.owner.dialogueCtrl.Select(index);
                    }));
                }
                // answer is shared with these lambdas: ok = 0 fights in person, check = 1 asks for
                // an auto-battle, cancel = 2 asks to retreat.
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                {
                    answer = 0;
                });
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() =>
                {
                    answer = 1;
                });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 2;
                });
                // answer is reset before polling. Each yield return 0 waits one frame until a
                // listener sets answer to 0 or more.
                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }
                // The listeners are removed at once so that later dialogues reusing these buttons
                // do not also write to this answer.
                this.RemoveListeners();
                if (answer == 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return base.StartCoroutine(GoBattleWithAid());
                    // Each outcome ends the coroutine here, so none of the code after the
                    // player-defender block runs.
                    yield break;
                }
                if (answer == 1)
                {
                    // selectOrder is read now, before the confirmation dialogue, so the helper
                    // picked in the selection dialogue is what AutoBattleWithAid receives.
                    int order = this.owner.dialogueCtrl.selectOrder;
                    SoundController.Instance.PlaySound("Effect/UI/buttonL");
                    text = LanguageCollect.Instance.GetMenuName(4074, playerTitle);
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkTwoButton(defenceCoId, text, 1829, 1830));
                    this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                    {
                        answer = 0;
                    });
                    this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                    {
                        answer = 1;
                    });
                    answer = -1;
                    while (answer < 0)
                    {
                        yield return 0;
                    }
                    this.RemoveListeners();
                    if (answer == 0)
                    {
                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                        yield return base.StartCoroutine(AutoBattleWithAid(order));
                        yield break;
                    }
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    // Declining the confirmation restarts the whole routine as a nested coroutine.
                    // The camera moves again, the helper list is rebuilt and re-trimmed, and the
                    // player is asked again.
                    yield return base.StartCoroutine(IAIAttack(attack, defencePoint));
                    yield break;
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonL");
                    if (data.fleet != null)
                    {
                        // The retreat prompt uses 4076 when a fleet is attacked and 4082 when only
                        // the planet is.
                        text = LanguageCollect.Instance.GetMenuName(4076);
                    }
                    else
                    {
                        text = LanguageCollect.Instance.GetMenuName(4082);
                    }
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkTwoButton(defenceCoId, text, 1829, 1830));
                    this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                    {
                        answer = 0;
                    });
                    this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                    {
                        answer = 1;
                    });
                    answer = -1;
                    while (answer < 0)
                    {
                        yield return 0;
                    }
                    this.RemoveListeners();
                    if (answer == 0)
                    {
                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                        yield return base.StartCoroutine(Retreat());
                        yield break;
                    }
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return base.StartCoroutine(IAIAttack(attack, defencePoint));
                    yield break;
                }
            }
            else
            {
                // With no helpers nearby, the same three choices appear without a selection list
                // and lead to GoBattle, AutoBattle(true) or Retreat.
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkThreeButton(defenceCoId, text, 2268, 4073, 4075));
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                {
                    answer = 0;
                });
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() =>
                {
                    answer = 1;
                });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 2;
                });
                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }
                this.RemoveListeners();
                if (answer == 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return base.StartCoroutine(GoBattle());
                    yield break;
                }
                if (answer == 1)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonL");
                    text = LanguageCollect.Instance.GetMenuName(4074, playerTitle);
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkTwoButton(defenceCoId, text, 1829, 1830));
                    this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                    {
                        answer = 0;
                    });
                    this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                    {
                        answer = 1;
                    });
                    answer = -1;
                    while (answer < 0)
                    {
                        yield return 0;
                    }
                    this.RemoveListeners();
                    if (answer == 0)
                    {
                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                        // The player confirmed an auto-battle without helpers; true is the value
                        // passed whenever the player takes part.
                        yield return base.StartCoroutine(AutoBattle(true));
                        yield break;
                    }
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    // Cancelling here restarts the routine, just as on the helper branch.
                    yield return base.StartCoroutine(IAIAttack(attack, defencePoint));
                    yield break;
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonL");
                    if (data.fleet != null)
                    {
                        text = LanguageCollect.Instance.GetMenuName(4076);
                    }
                    else
                    {
                        text = LanguageCollect.Instance.GetMenuName(4082);
                    }
                    yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkTwoButton(defenceCoId, text, 1829, 1830));
                    this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                    {
                        answer = 0;
                    });
                    this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                    {
                        answer = 1;
                    });
                    answer = -1;
                    while (answer < 0)
                    {
                        yield return 0;
                    }
                    this.RemoveListeners();
                    if (answer == 0)
                    {
                        SoundController.Instance.PlaySound("Effect/UI/buttonH");
                        yield return base.StartCoroutine(Retreat());
                        yield break;
                    }
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return base.StartCoroutine(IAIAttack(attack, defencePoint));
                    yield break;
                }
            }
        }

        // On the AI-defender path, the strongest helper on each side within radius 4 of the target
        // is found, with the attacker's point excluded. A fleet of the attacking or defending
        // faction counts for its own side. A third faction's fleet counts only if it is friendly
        // to one side and not the other.
        BattleController.attackAidFleet = null;
        BattleController.defenceAidFleet = null;
        int maxAttackAidPower = 0;
        int maxDefenceAid = 0;
        List<Point> neighbours = base.owner.GetCircle(defencePoint, 4, false);
        neighbours.Remove(attack.point);
        bool playerHelp = false;
        for (int i = neighbours.Count - 1; i >= 0; i--)
        {
            if (base.owner.GetStrategyPoint(neighbours[i]).fleet != null)
            {
                Fleet nearFleet = base.owner.GetStrategyPoint(neighbours[i]).fleet;
                if (nearFleet.faction == attack.faction || (attackFaction.CheckFriend(nearFleet.faction) && !defenceFaction.CheckFriend(nearFleet.faction)))
                {
                    int attackAidPower = (int)((float)nearFleet.TotalPower * (11f - defencePoint.Distance(nearFleet.point)) * 0.1);
                    if (attackAidPower > maxAttackAidPower)
                    {
                        maxAttackAidPower = attackAidPower;
                        BattleController.attackAidFleet = nearFleet;
                    }
                }
                if (nearFleet.faction == defenceFa || (!attackFaction.CheckFriend(nearFleet.faction) && defenceFaction.CheckFriend(nearFleet.faction)))
                {
                    int defenceAidPower = (int)((float)nearFleet.TotalPower * (11f - defencePoint.Distance(nearFleet.point)) * 0.1);
                    if (defenceAidPower > maxDefenceAid)
                    {
                        maxDefenceAid = defenceAidPower;
                        BattleController.defenceAidFleet = nearFleet;
                    }
                }
            }
        }

        int playerCoId = 0;
        bool isAttack = false;
        // If the attacker's best helper belongs to the player, the player is asked whether to join
        // on the attacking side.
        if (BattleController.attackAidFleet != null && BattleController.attackAidFleet.faction == Controller.playFaction)
        {
            playerHelp = true;
            isAttack = true;
            playerCoId = BattleController.attackAidFleet.commander;
            string attackAidText = LanguageCollect.Instance.GetMenuName(2256, LanguageCollect.Instance.GetMenuName(attackFaction.name), LanguageCollect.Instance.GetMenuName(attackCo.name), LanguageCollect.Instance.GetMenuName(defenceFaction.name), LanguageCollect.Instance.GetMenuName(defenceCo.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.attackAidFleet.commander).name));
            yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkThreeButton(BattleController.attackAidFleet.commander, attackAidText, 2269, 4073, 2215));
        }
        // If the defender's best helper is also the player's, this second prompt follows the
        // first. It overrides isAttack to false and playerCoId to the defending helper's
        // commander.
        if (BattleController.defenceAidFleet != null && BattleController.defenceAidFleet.faction == Controller.playFaction)
        {
            playerHelp = true;
            isAttack = false;
            playerCoId = BattleController.defenceAidFleet.commander;
            string defenceAidText = LanguageCollect.Instance.GetMenuName(2257, LanguageCollect.Instance.GetMenuName(attackFaction.name), LanguageCollect.Instance.GetMenuName(attackCo.name), LanguageCollect.Instance.GetMenuName(defenceFaction.name), LanguageCollect.Instance.GetMenuName(defenceCo.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.defenceAidFleet.commander).name));
            yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkThreeButton(BattleController.defenceAidFleet.commander, defenceAidText, 2269, 4073, 2215));
        }
        // ok joins through GoHelpBattle, check asks to confirm an auto-battle, and cancel stays
        // out through NoHelpBattle. isAttack tells these routines which side the player's fleet is
        // on.
        if (playerHelp)
        {
            this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
            {
                answer = 0;
            });
            this.owner.dialogueCtrl.checkButton.onClick.AddListener(() =>
            {
                answer = 1;
            });
            this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
            {
                answer = 2;
            });
            answer = -1;
            while (answer < 0)
            {
                yield return 0;
            }
            this.RemoveListeners();
            if (answer == 0)
            {
                playerHelp = true;
                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                yield return base.StartCoroutine(GoHelpBattle(isAttack));
                yield break;
            }
            else if(answer == 1)
            {
                SoundController.Instance.PlaySound("Effect/UI/buttonL");
                string co = LanguageCollect.Instance.GetMenuName(4074, playerTitle);
                // The confirmation is spoken by the player's helping commander, not by the
                // defender.
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkTwoButton(playerCoId, co, 1829, 1830));
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() =>
                {
                    answer = 0;
                });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }
                this.RemoveListeners();
                if (answer == 0)
                {
                    playerHelp = true;
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return base.StartCoroutine(AutoBattle(true));
                    yield break;
                }
                else 
                {
                    playerHelp = true;
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    // Declining the confirmation restarts the routine, which recomputes the
                    // helpers and asks again.
                    yield return base.StartCoroutine(IAIAttack(attack, defencePoint));
                    yield break;
                }
            }
            else
            {
                playerHelp = false;
                SoundController.Instance.PlaySound("Effect/UI/buttonL");
                yield return base.StartCoroutine(NoHelpBattle(isAttack));
                yield break;
            }
        }
        // This block is reached only when no player fleet was the strongest helper of either side.
        if (!playerHelp)
        {
            BattleController.attackAidFleet = null;
            BattleController.defenceAidFleet = null;
            maxAttackAidPower = 0;
            maxDefenceAid = 0;
            // maxAttackAidPower and maxDefenceAid start again from 0, so the strongest non-player
            // helper on each side is chosen.
            for (int j = neighbours.Count - 1; j >= 0; j--)
            {
                // Player fleets are skipped outright in this pass.
                if (base.owner.GetStrategyPoint(neighbours[j]).fleet != null && base.owner.GetStrategyPoint(neighbours[j]).fleet.faction != Controller.playFaction)
                {
                    Fleet aiFleet = base.owner.GetStrategyPoint(neighbours[j]).fleet;
                    if (aiFleet.faction == attack.faction || (attackFaction.CheckFriend(aiFleet.faction) && !defenceFaction.CheckFriend(aiFleet.faction)))
                    {
                        int attackAidPower = (int)((float)aiFleet.TotalPower * (11f - defencePoint.Distance(aiFleet.point)) * 0.1);
                        if (attackAidPower > maxAttackAidPower)
                        {
                            maxAttackAidPower = attackAidPower;
                            BattleController.attackAidFleet = aiFleet;
                        }
                    }
                    if (aiFleet.faction == defenceFa || (!attackFaction.CheckFriend(aiFleet.faction) && defenceFaction.CheckFriend(aiFleet.faction)))
                    {
                        int defenceAidPower = (int)((float)aiFleet.TotalPower * (11f - defencePoint.Distance(aiFleet.point)) * 0.1);
                        if (defenceAidPower > maxDefenceAid)
                        {
                            maxDefenceAid = defenceAidPower;
                            BattleController.defenceAidFleet = aiFleet;
                        }
                    }
                }
            }
            // The fight is handed to AutoBattle with false, the value used when the player takes
            // no part; the player paths pass true.
            yield return base.StartCoroutine(AutoBattle(false));
            yield break;
        }
        yield break;
    }

    /// <summary>
    /// Starts a manual battle without helpers. It announces the battle through the defending
    /// commander, or through the planet's counsellor when no fleet defends. It then fills the
    /// remaining BattleController fields, increments a war counter and loads the Battle level.
    /// </summary>
    private IEnumerator GoBattle()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return base.StartCoroutine(this.owner.dialogueCtrl.MoveOut(true));
        string talkText = LanguageCollect.Instance.GetMenuName(2253);
        int coId = 0;
        if (BattleController.defenceFleet != null)
        {
            coId = BattleController.defenceFleet.commander;
            // noPlanetFleetType is set to 0 when a fleet defends and to 2 when only a planet does.
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            coId = Informations.Instance.GetFaction(Informations.Instance.GetPlanet(BattleController.planetId).faction).GetCounsellor();
            BattleController.noPlanetFleetType = 2;
        }
        yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(coId, talkText, null));
        if (BattleController.defenceFleet != null)
        {
            // A fleet battle is placed in the system of the defender's point. A planet-only battle
            // uses the planet id as systemId.
            BattleController.systemId = base.owner.GetSystem(BattleController.defenceFleet.point);
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
        }
        if (BattleController.planetId > 0)
        {
            // The counters are indexed by id - 1, so ids start at 1. A defending fleet on a
            // planet's point still counts as a planet war, because planetId is set whenever the
            // point has a planet.
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        // The camera coroutine starts without being awaited. isBreak and the fade-out's level name
        // are set while it runs.
        base.StartCoroutine(this.owner.ICameraGoToWar());
        this.isBreak = true;
        this.owner.fadeOut.SetLevelName("Battle");
        yield break;
    }

    /// <summary>
    /// Works like GoBattle, but first settles whether the helper picked in the selection dialogue
    /// joins as defenceAidFleet. Some outcomes also change the player's relation with the helper's
    /// faction.
    /// </summary>
    private IEnumerator GoBattleWithAid()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return base.StartCoroutine(this.owner.dialogueCtrl.MoveOut(true));
        // selectOrder 0 is the 2255 entry, meaning no helper was picked, so the battle starts
        // without one.
        if (this.owner.dialogueCtrl.selectOrder > 0)
        {
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);
            string talkText = "";
            string aidSpeak = "";
            Fleet selectFleet = this.aidFleets[this.owner.dialogueCtrl.selectOrder - 1];
            Faction faction = Informations.Instance.GetFaction(selectFleet.faction);
            int distance = 0;
            if (BattleController.defenceFleet != null)
            {
                // distance is one less than Distance and truncated to int. A Distance of 3.0 gives
                // 2, which selects the plural text with "2"; 0 and 1 use their own texts.
                distance = (int)selectFleet.point.Distance(BattleController.defenceFleet.point) - 1;
            }
            else
            {
                distance = (int)selectFleet.point.Distance(Informations.Instance.GetPlanet(BattleController.planetId).point) - 1;
            }
            // The player's own fleet always joins, and no relation changes.
            if (selectFleet.faction == Controller.playFaction)
            {
                if (distance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2251);
                }
                else if (distance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2518, distance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2519, distance.ToString());
                }
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
                BattleController.defenceAidFleet = selectFleet;
            }
            else if (faction.CheckFriend(BattleController.attackFleet.faction))
            {
                // A helper friendly to the attacker refuses, and this check comes before any
                // vassal or relation rule. defenceAidFleet is left as it is, which on the
                // player-defender path is the null set in IAIAttack.
                talkText = LanguageCollect.Instance.GetMenuName(2245);
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
            }
            else if (player.suzerain == selectFleet.faction)
            {
                // If the helper's faction is the player's suzerain, it joins and relations rise by
                // 5, the same figure shown as "5" in message 2051.
                if (distance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2246);
                }
                else if (distance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2520, distance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2521, distance.ToString());
                }
                aidSpeak = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(faction.name), "5");
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
                yield return base.StartCoroutine(this.owner.dialogueCtrl.EventShort(aidSpeak, null, true));
                BattleController.defenceAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (faction.suzerain == Controller.playFaction)
            {
                // If the player is the helper faction's suzerain, the outcome is the same as
                // above, with the player's leader title in the text.
                if (distance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2247, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                }
                else if (distance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2522, LanguageCollect.Instance.GetMenuName(player.leaderTitle), distance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2523, LanguageCollect.Instance.GetMenuName(player.leaderTitle), distance.ToString());
                }
                aidSpeak = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(faction.name), "5");
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
                yield return base.StartCoroutine(this.owner.dialogueCtrl.EventShort(aidSpeak, null, true));
                BattleController.defenceAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (player.prestige * 0.1f + player.relationTable[selectFleet.faction] >= 100f)
            {
                // Any other faction joins when prestige * 0.1 + relation reaches 100. Prestige 400
                // with relation 60 gives 40 + 60 = 100, which is enough; relation 59 is not.
                if (distance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2248);
                }
                else if (distance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1726, distance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1727, distance.ToString());
                }
                aidSpeak = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(faction.name), "5");
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
                yield return base.StartCoroutine(this.owner.dialogueCtrl.EventShort(aidSpeak, null, true));
                BattleController.defenceAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else
            {
                // On refusal there is no helper, relations fall by 5, and the refusal is announced
                // with message 2079.
                talkText = LanguageCollect.Instance.GetMenuName(2249, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                aidSpeak = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(faction.name), "5");
                yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null));
                yield return base.StartCoroutine(this.owner.dialogueCtrl.EventShort(aidSpeak, null, true));
                BattleController.defenceAidFleet = null;
                player.ModifyRelation(selectFleet.faction, -5);
            }
        }
        // From here on, the setup matches GoBattle: announcement, BattleController fields, war
        // counter, camera and level change.
        string battleText = LanguageCollect.Instance.GetMenuName(2253);
        int defenceCoId = 0;
        if (BattleController.defenceFleet != null)
        {
            defenceCoId = BattleController.defenceFleet.commander;
            BattleController.systemId = base.owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            defenceCoId = Informations.Instance.GetFaction(Informations.Instance.GetPlanet(BattleController.planetId).faction).GetCounsellor();
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 2;
        }
        yield return base.StartCoroutine(this.owner.dialogueCtrl.TalkShort(defenceCoId, battleText, null));
        // As in GoBattle, the planet counter takes priority over the space counter whenever
        // planetId is set.
        if (BattleController.planetId > 0)
        {
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        base.StartCoroutine(this.owner.ICameraGoToWar());
        this.isBreak = true;
        this.owner.fadeOut.SetLevelName("Battle");
        yield break;
    }

}
