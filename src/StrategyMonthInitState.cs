/*
 * Runs the start-of-month sequence for the player's faction on the strategy map, as a chain of
 * coroutines. Enter starts MonthInit, which updates planets, adds income, charges fleet upkeep
 * (dissolving fleets that run out of supply), settles a pending trade and then starts IReportShow
 * to present the month's ledger. The report's check button starts IReportOut, which zeroes the
 * ledger counters kept on Informations and starts TimePass. TimePass advances the month, finishes
 * policy research, returns lost fleets to the map, offers rogue commanders, may run one
 * RandomEvent, autosaves and switches to StrategyMainState. Waiting dialogs are driven by the
 * waiting and answer fields, which button listeners set while the coroutines poll them every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A StrategyState that does not wait for map input. Every step is chained from Enter through
/// coroutines started on this component, so its dialogs, panels and button listeners belong to the
/// shared owner's controllers only while the chain is running.
/// </summary>
public class StrategyMonthInitState : StrategyState
{
    /// <summary>
    /// Set to true while the rogue commander recruitment panel is open. CheckRougeCommander spins
    /// on it every frame, and only IPrisonerRecruit or IIPrisonerRelease set it back to false.
    /// </summary>
    bool waiting;
    /// <summary>
    /// Holds the result of the current dialog. It is -1 while waiting; the ok and cancel listeners
    /// store 1 or 0, and the select listeners store the chosen option index taken from selectOrder.
    /// Every polling loop exits as soon as it is not negative.
    /// </summary>
    int answer;

    /// <summary>
    /// Entry point of the state. It resets both polling fields, turns off camera control, clears
    /// the acting faction and then hands all further flow to the MonthInit coroutine.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        waiting = false;
        answer = 0;
        // Camera control is turned off so the player cannot move the map while the scripted camera
        // moves and dialogs of this sequence run.
        owner.isCamControll = false;
        // -1 is used as "no faction is acting" while the monthly bookkeeping runs.
        Informations.Instance.actingFaction = -1;

        StartCoroutine(MonthInit());
    }

    public override void Exit()
    {
        base.Exit();
    }

    /// <summary>
    /// Clears every listener on the ok, cancel and check buttons. Each prompt in this class adds
    /// fresh delegates to these buttons, so this must run after each answer is read; otherwise a
    /// later click would also run the old delegates and overwrite answer for the next prompt.
    /// </summary>
    protected override void RemoveListeners()
    {
        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();

        owner.dialogueCtrl.checkButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// First stage of the month, which affects the player's faction only. It runs the planet pass,
    /// then adds the base income, then the fleet upkeep pass, then an optional trade settlement,
    /// and only then starts the report. If the player faction is not active, nothing here runs and
    /// the report chain is never started.
    /// </summary>
    IEnumerator MonthInit()
    {
        // Both skip flags last only for one month, so they are cleared at every month start.
        Informations.Instance.skipTeaching = false;
        Informations.Instance.skipMeeting = false;

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (player.active == 1)
        {
            // Walks every faction slot. Peace timers count down by one and stop at zero; for
            // example, 2 becomes 1 and then 0, and a timer already at 0 stays there. The per-month
            // diplomacy-used flag is cleared for every slot.
            for (int j = 0; j < Informations.factionNum; j++)
            {
                if (player.peaceTime[j] > 0)
                {
                    player.peaceTime[j]--;
                }

                player.diplomacyOver[j] = false;
            }

            // Goes over the player's planet ids from the last to the first. The body only reads
            // the list, so this order does not change which planets are handled.
            for (int i = player.planets.Count - 1; i >= 0; i--)
            {
                Planet planet = Informations.Instance.GetPlanet(player.planets[i]);
                // A result of -1 from CheckSeige is the only case in which growth is applied and
                // the planet marker is refreshed. Any other result leaves trade, industry and
                // defence as they were this month.
                if (owner.CheckSeige(planet) == -1)
                {
                    // Each stat moves by its monthly change and is kept between 0 and its own
                    // maximum. For example, trade 480 with a change of +30 and a tradeMax of 500
                    // gives 500, and trade 10 with a change of -25 gives 0.
                    planet.trade = Mathf.Clamp(planet.trade + planet.GetTradeChange(), 0, planet.tradeMax);
                    planet.industry = Mathf.Clamp(planet.industry + planet.GetIndustryChange(), 0, planet.industryMax);
                    planet.defence = Mathf.Clamp(planet.defence + planet.GetDefenceChange(), 0, planet.defenceMax);

                    planet.controller.Show();
                }

                // Loyalty changes even when the planet is besieged, and it is always kept in the
                // range 0 to 100.
                planet.loyalty = Mathf.Clamp(planet.loyalty + planet.GetLoyaltyChange(), 0, 100);

                // Clears the four once-per-month action flags, so each planet action can be used
                // again this month.
                planet.tradeActOver = false;
                planet.industryActOver = false;
                planet.discontentActOver = false;
                planet.defenceActOver = false;

                // The siege test runs again after the loyalty update. Gold and supply taxes are
                // collected only from planets that CheckSeige reports as -1.
                if (owner.CheckSeige(planet) == -1)
                {
                    planet.MonthGoldTax();
                    planet.MonthSupplyTax();
                }
            }


            // A fixed base income of the same amount is added to both gold and supply. It is also
            // added to the planet ledger counters, so the report lists it under the planet income
            // rows and not as a separate entry.
            int count = Informations.baseResouce;
            player.gold += count;
            player.supply += count;

            Informations.Instance.planetGold += count;
            Informations.Instance.planetSupply += count;

            // Goes over the fleets from the last to the first. Each fleet pays upkeep from the
            // running supply total, so fleets near the end of the list pay first and are the first
            // to see a negative supply.
            for (int j = player.fleets.Count - 1; j >= 0; j--)
            {
                Fleet fleet = player.fleets[j];

                // The commander's busy flag is cleared for every fleet, including fleets that are
                // currently lost.
                Informations.Instance.GetCommander(fleet.commander).busying = false;

                // Only fleets that are on the map (lost == 0) are reset, pay upkeep, recover or
                // starve. Lost fleets are counted down in TimePass instead.
                if (fleet.lost == 0)
                {
                    // (-1, -1) is the off-map value used throughout this class, so the fleet has
                    // no pending move-back target.
                    fleet.moveBackPoint = new Point(-1, -1);
                    fleet.actOver = false;
                    fleet.controller.CheckActOver();

                    // Upkeep is taken from the faction's supply and added as a negative amount to
                    // the upkeep ledger, which is why the report shows it as a deduction.
                    player.supply -= fleet.TotalUpKeep;
                    Informations.Instance.upkeepSupply -= fleet.TotalUpKeep;

                    // This tests the running total after this fleet's upkeep. Once supply drops
                    // below zero, this fleet and every fleet handled after it gain one point of
                    // status. Fleets handled earlier, while supply was still positive, recover
                    // instead.
                    if (player.supply < 0)
                    {
                        fleet.status += 1;

                        // A fleet is dissolved when its status reaches 3. Status falls by one in
                        // each month the fleet is paid for, so a fleet at 0 is dissolved after
                        // three unpaid months in a row; for example, 0→1→2→3 with the third unpaid
                        // month triggering the loss.
                        if (fleet.status >= 3)
                        {
                            // The camera is moved to the fleet and both messages are awaited
                            // before the fleet is removed, so the player sees which fleet is lost.
                            owner.SetCam(owner.PointtoPos(fleet.point));
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(fleet.commander, LanguageCollect.Instance.GetMenuName(2756), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2757, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(fleet.commander).name)), null, false));

                            // Every unit except the flagship is removed. The loop runs backwards
                            // so that removing from fleet.units does not skip the next element.
                            for (int i = fleet.units.Count - 1; i >= 0; i--)
                            {
                                Unit unit = fleet.units[i];
                                if (!unit.flagShip)
                                {
                                    fleet.units.Remove(unit);
                                }
                            }

                            // A lost value of 3 takes the fleet off the map. TimePass later this
                            // same cycle lowers it to 2, and the fleet returns when the counter
                            // reaches 0 in the second TimePass after this one.
                            fleet.lost = 3;
                            // The fleet's position is kept in deadPoint before it is cleared.
                            // TimePass uses deadPoint to respawn the fleet near its nearest
                            // planet.
                            fleet.deadPoint = fleet.point;
                            Informations.Instance.GetFaction(fleet.faction).RemoveGovernor(fleet.commander);
                            // Status is reset so the fleet does not come back already starving.
                            fleet.status = FleetStatement.NORMAL;

                            // Only the map object is destroyed. The Fleet data stays in
                            // player.fleets so that it can be shown again on the map later.
                            Destroy(fleet.controller.gameObject);

                            // The map cell is freed before fleet.point is set to (-1, -1), because
                            // the lookup needs the old position.
                            owner.GetStrategyPoint(fleet.point).fleet = null;
                            fleet.point = new Point(-1, -1);
                        }

                    }
                    else
                    {
                        // A paid fleet loses one status point, but never goes below 0.
                        if (fleet.status > 0)
                        {
                            fleet.status -= 1;
                        }

                        foreach (Unit unit in fleet.units)
                        {
                            // Each unit regains RecoveryRate percent of its maximum, rounded down.
                            // For example, PowerMax 1000 with RecoveryRate 15 gives +150; the next
                            // line clamps so the value never exceeds the maximum.
                            unit.power += (int)(unit.PowerMax * fleet.RecoveryRate * 0.01);
                            unit.energy += (int)(unit.EnergyMax * fleet.RecoveryRate * 0.01);

                            unit.power = Mathf.Clamp(unit.power, 0, unit.PowerMax);
                            unit.energy = Mathf.Clamp(unit.energy, 0, unit.EnergyMax);
                        }
                        // Refreshes the marker so it shows the recovered state.
                        fleet.controller.Show();
                    }
                }
            }

            // tradeLog holds the trade bought in RandomEvent case 4. Slot 0 is its kind (0 means
            // none), slot 1 the goods type, slot 2 the outcome tier, slot 3 the due month and slot
            // 4 a planet id. The trade settles on the first month start at which the due month is
            // not in the future.
            if (player.tradeLog[0] > 0 && player.tradeLog[3] <= Controller.month)
            {
                // The settlement is awaited, so its gold is already in the event ledger when the
                // report is drawn.
                yield return StartCoroutine(CheckTradeResult());
            }


            // The report is started without being awaited, so MonthInit ends here. From this point
            // the flow continues from the report's check button.
            StartCoroutine(IReportShow());
        }
    }

    /// <summary>
    /// Shows the month's ledger. Each nonzero counter on Informations gets one row, 0.1 s apart,
    /// with a running total under it: six gold rows first, then six supply rows. Then the
    /// counsellor's comment is typed out, and the check button is armed to close the report.
    /// </summary>
    IEnumerator IReportShow()
    {
        // These local totals are what the player sees under the rows. They are rebuilt from the
        // counters and are not the faction's stored gold or supply.
        int goldCount = 0;
        int supplyCount = 0;
        owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        owner.dialogueCtrl.goldLeftCount.text = "";
        owner.dialogueCtrl.supplyLeftCount.text = "";

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        // The report panel is brought in with the counsellor as the speaker before any rows are
        // added.
        yield return StartCoroutine(owner.dialogueCtrl.ReportIn(player.GetCounsellor()));

        // A counter of exactly zero is skipped, so categories with no movement this month never
        // appear. Negative counters, such as upkeep, are listed and lower the total.
        if (Informations.Instance.planetGold != 0)
        {
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(2126), Informations.Instance.planetGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.planetGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.policyGold != 0)
        {
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(2127), Informations.Instance.policyGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.policyGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.manageGold != 0)
        {
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(2128), Informations.Instance.manageGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.manageGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.recruitGold != 0)
        {
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(2129), Informations.Instance.recruitGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.recruitGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.diplomacyGold != 0)
        {
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(2130), Informations.Instance.diplomacyGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.diplomacyGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.eventGold != 0)
        {
            // The event gold row and the event supply row use the same label text id.
            owner.dialogueCtrl.ReportEntryGold(LanguageCollect.Instance.GetMenuName(3174), Informations.Instance.eventGold);
            yield return new WaitForSeconds(0.1f);
            goldCount += Informations.Instance.eventGold;
            owner.dialogueCtrl.reportGoldTotal.text = goldCount.ToString();
        }

        if (Informations.Instance.planetSupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(2131), Informations.Instance.planetSupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.planetSupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        if (Informations.Instance.recruitSupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(2132), Informations.Instance.recruitSupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.recruitSupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        if (Informations.Instance.upkeepSupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(2133), Informations.Instance.upkeepSupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.upkeepSupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        if (Informations.Instance.disbandSupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(2134), Informations.Instance.disbandSupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.disbandSupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        if (Informations.Instance.diplomacySupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(2135), Informations.Instance.diplomacySupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.diplomacySupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        if (Informations.Instance.eventSupply != 0)
        {
            owner.dialogueCtrl.ReportEntrySupply(LanguageCollect.Instance.GetMenuName(3174), Informations.Instance.eventSupply);
            yield return new WaitForSeconds(0.1f);
            supplyCount += Informations.Instance.eventSupply;
            owner.dialogueCtrl.reportSupplyTotal.text = supplyCount.ToString();
        }

        // The closing numbers are the faction's actual stock, which already includes everything
        // listed above.
        owner.dialogueCtrl.goldLeftCount.text = player.gold.ToString();
        owner.dialogueCtrl.supplyLeftCount.text = player.supply.ToString();

        string speakText = "";
        // Only the first matching branch is used, so the order decides which comment is shown. For
        // example, gold 12000 with supply 800 fails the first test and is caught by supply < 1000;
        // gold 500 with supply 500 is also caught by the supply test before the gold test is
        // reached.
        if (player.gold >= 10000 && player.supply >= 10000)
        {
            speakText = LanguageCollect.Instance.GetMenuName(2136, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        }
        else if (player.supply <= 0)
        {
            speakText = LanguageCollect.Instance.GetMenuName(2140, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        }
        else if (player.supply < 1000)
        {
            speakText = LanguageCollect.Instance.GetMenuName(2139, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        }
        else if (player.gold < 1000)
        {
            speakText = LanguageCollect.Instance.GetMenuName(2138, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        }
        else
        {
            speakText = LanguageCollect.Instance.GetMenuName(2137, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
        }

        // Types the comment one character every 0.04 s, with a sound for each character. Holding
        // any key fills in the whole text at once and ends the loop.
        char[] cc = speakText.ToCharArray();

        for (int i = 0; i < cc.Length; i++)
        {
            owner.dialogueCtrl.talkText.text += cc[i];
            yield return new WaitForSeconds(0.04f);
            SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");

            if (Input.anyKey)
            {
                owner.dialogueCtrl.talkText.text = speakText;
                break;
            }
        }

        // Listeners are cleared before the new one is added, so a single click starts IReportOut
        // only once. The button is enabled only after the text is complete.
        owner.dialogueCtrl.checkButton.onClick.RemoveAllListeners();
        owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
        {
            StartCoroutine(IReportOut());
        });
        owner.dialogueCtrl.checkButton.GetComponent<TalkUIButton>().Enable(true);
    }

    /// <summary>
    /// Closes the report and resets the month's ledger, then passes control to TimePass.
    /// </summary>
    IEnumerator IReportOut()
    {

        // Clearing the check button first stops a second click from starting another IReportOut
        // while the panel is moving out.
        owner.dialogueCtrl.checkButton.onClick.RemoveAllListeners();
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));

        // All twelve counters are zeroed here, after they have been shown. Anything TimePass or
        // RandomEvent adds after this point, such as event gold, is therefore reported at the next
        // month start.
        Informations.Instance.planetGold = 0;
        Informations.Instance.policyGold = 0;
        Informations.Instance.manageGold = 0;
        Informations.Instance.recruitGold = 0;
        Informations.Instance.diplomacyGold = 0;
        Informations.Instance.eventGold = 0;
        Informations.Instance.planetSupply = 0;
        Informations.Instance.recruitSupply = 0;
        Informations.Instance.upkeepSupply = 0;
        Informations.Instance.disbandSupply = 0;
        Informations.Instance.diplomacySupply = 0;
        Informations.Instance.eventSupply = 0;

        StartCoroutine(TimePass());
    }

    #region Event Part

    /// <summary>
    /// Second stage of the month, again for the player's faction only. It advances the month, then
    /// handles policy research and lost fleets, prestige, rogue commanders and at most one random
    /// event, in that order. It ends with an autosave to slot 0 and a change to StrategyMainState.
    /// </summary>
    IEnumerator TimePass()
    {
        // The month is increased before anything that compares with it. A trade bought in this
        // cycle's RandomEvent therefore stores the new month value as its base.
        Controller.month += 1;

        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        //检查政策研究

        if (faction.active == 1)
        {
            // Checks 30 policy slots. learned == 1 marks research in progress and 2 marks it
            // finished. Each month in progress takes one from learningTime; for example, 2 becomes
            // 1 and then 0, and the slot is finished on that month with +5 prestige.
            for (int i = 0; i < 30; i++)
            {
                if (faction.policyStatus[i].learned == 1)
                {
                    faction.policyStatus[i].learningTime -= 1;
                    if (faction.policyStatus[i].learningTime <= 0)
                    {
                        faction.policyStatus[i].learned = 2;

                        faction.ModifyPrestige(5);

                        // The policy table is looked up with index i + 1, so slot 0 maps to policy
                        // 1.
                        Policy policy = Informations.Instance.GetPolicy(faction.policyId, i + 1);
                        string speak1 = LanguageCollect.Instance.GetMenuName(2149, LanguageCollect.Instance.GetMenuName(policy.name));
                        string speak2 = LanguageCollect.Instance.GetMenuName(2078, "5");

                        // If the finished policy unlocks a unit type the faction cannot build yet,
                        // the message is replaced by one that names the unit, and the unit is
                        // added. A policy with unitPaper 0, or with a unit that is already known,
                        // gives only the plain message.
                        if (policy.unitPaper > 0 && !faction.buildableForts.Contains(policy.unitPaper) && !faction.buildableUnits.Contains(policy.unitPaper))
                        {
                            speak1 = LanguageCollect.Instance.GetMenuName(2267, LanguageCollect.Instance.GetMenuName(policy.name)) + "\r\n" + LanguageCollect.Instance.GetMenuName(4596, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(policy.unitPaper).name));
                            faction.AddBuildableUnits(policy.unitPaper);
                        }

                        // Both messages are awaited for each finished policy, so several finishing
                        // in the same month are shown one after another.
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(faction.leader, speak1, null, true));
                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(speak2, null, true));
                    }
                }
            }

            // Counts down every lost fleet. The one that reaches 0 is put back on the map at full
            // strength and announced, with the camera moved to it.
            for (int i = faction.fleets.Count - 1; i >= 0; i--)
            {
                Fleet fleet = faction.fleets[i];
                if (fleet.lost > 0)
                {
                    fleet.lost -= 1;
                    if (fleet.lost == 0)
                    {
                        Commander commander = Informations.Instance.GetCommander(fleet.commander);

                        foreach (Unit unit in fleet.units)
                        {
                            // A returning fleet comes back with every unit at full power and
                            // energy, whatever state it was lost in.
                            unit.power = unit.PowerMax;
                            unit.energy = unit.EnergyMax;
                        }

                        fleet.moveBackPoint = new Point(-1, -1);
                        fleet.actOver = false;

                        // When the fleet has a valid deadPoint, it respawns at the owned planet
                        // nearest to that point. The faction's greatest planet is used if there is
                        // no nearer candidate. The 999 start value means the first planet checked
                        // is always taken before being compared with the others.
                        if (owner.CheckPoint(fleet.deadPoint))
                        {
                            int temp = faction.GetGreatestPlanet();
                            float temp2 = 999;
                            for (int j = faction.planets.Count - 1; j >= 0; j--)
                            {
                                Planet p = Informations.Instance.GetPlanet(faction.planets[j]);
                                // The comparison is strict, so on equal distances the planet found
                                // first in this backward walk is kept.
                                if (fleet.deadPoint.Distance(p.point) < temp2)
                                {
                                    temp2 = fleet.deadPoint.Distance(p.point);
                                    temp = faction.planets[j];
                                }
                            }
                            Point pt = Informations.Instance.GetPlanet(temp).point;

                            // If the chosen planet's cell is free, a new map marker is created
                            // there and linked both ways: the controller holds the fleet, and the
                            // fleet holds the controller. deadPoint is then cleared.
                            if (owner.GetStrategyPoint(pt).fleet == null)
                            {
                                GameObject c1 = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                c1.transform.SetParent(owner.fleetList, false);
                                c1.GetComponent<MapFleetController>().fleet = fleet;
                                fleet.controller = c1.GetComponent<MapFleetController>();
                                c1.GetComponent<MapFleetController>().Show();
                                fleet.point = pt;
                                fleet.deadPoint = new Point(-1, -1);
                                c1.transform.localPosition = owner.PointtoPos(fleet.point);

                                owner.GetStrategyPoint(fleet.point).fleet = fleet;
                                c1.GetComponent<MapFleetController>().SortingOrder();
                            }
                            else
                            {
                                // When the planet's cell is taken, the search widens one ring at a
                                // time around it. The first free cell returned by GetCircle for
                                // the current radius is used.
                                Point nextPoint = new Point(-1, -1);

                                bool check = false;
                                int distance = 0;
                                while (!check)
                                {
                                    distance += 1;

                                    foreach (Point p in owner.GetCircle(pt, distance, false))
                                    {
                                        if (owner.GetStrategyPoint(p).fleet == null)
                                        {
                                            nextPoint = p;
                                            check = true;
                                            break;
                                        }
                                    }
                                }


                                // The new marker is created only when the found cell passes
                                // CheckPoint; otherwise the fleet keeps its data but gets no
                                // marker.
                                if (owner.CheckPoint(nextPoint))
                                {
                                    GameObject c1 = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                    c1.transform.SetParent(owner.fleetList, false);
                                    c1.GetComponent<MapFleetController>().fleet = fleet;
                                    fleet.controller = c1.GetComponent<MapFleetController>();
                                    c1.GetComponent<MapFleetController>().Show();
                                    fleet.point = nextPoint;
                                    fleet.deadPoint = new Point(-1, -1);
                                    c1.transform.localPosition = owner.PointtoPos(fleet.point);

                                    owner.GetStrategyPoint(fleet.point).fleet = fleet;
                                    c1.GetComponent<MapFleetController>().SortingOrder();
                                }
                            }
                        }
                        else
                        {
                            // This branch handles fleets with no valid deadPoint, such as newly
                            // recruited ones created at (-1, -1). A random owned planet with a
                            // free cell is chosen, and if every planet cell is taken, the ring
                            // search runs around the greatest planet.
                            List<int> temp = new List<int>();
                            for (int j = faction.planets.Count - 1; j >= 0; j--)
                            {
                                Planet p = Informations.Instance.GetPlanet(faction.planets[j]);
                                if (owner.GetStrategyPoint(p.point).fleet == null)
                                {
                                    temp.Add(faction.planets[j]);
                                }
                            }

                            if (temp.Count > 0)
                            {
                                // Random.Range with integers never returns its upper bound, so any
                                // index from 0 to Count - 1 can be picked.
                                int planetId = temp[Random.Range(0, temp.Count)];

                                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                obj.transform.SetParent(owner.fleetList, false);
                                obj.GetComponent<MapFleetController>().fleet = fleet;
                                fleet.controller = obj.GetComponent<MapFleetController>();
                                obj.GetComponent<MapFleetController>().Show();
                                fleet.point = Informations.Instance.GetPlanet(planetId).point;
                                obj.transform.localPosition = owner.PointtoPos(fleet.point);

                                owner.GetStrategyPoint(fleet.point).fleet = fleet;
                                obj.GetComponent<MapFleetController>().SortingOrder();
                            }
                            else
                            {
                                Planet p = Informations.Instance.GetPlanet(faction.GetGreatestPlanet());
                                Point nextPoint = new Point(-1, -1);

                                bool check = false;
                                int distance = 0;
                                while (!check)
                                {
                                    distance += 1;

                                    foreach (Point point in owner.GetCircle(p.point, distance, false))
                                    {
                                        if (owner.GetStrategyPoint(point).fleet == null)
                                        {
                                            nextPoint = point;
                                            check = true;
                                            break;
                                        }
                                    }
                                }

                                if (owner.CheckPoint(nextPoint))
                                {
                                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                                    obj.transform.SetParent(owner.fleetList, false);
                                    obj.GetComponent<MapFleetController>().fleet = fleet;
                                    fleet.controller = obj.GetComponent<MapFleetController>();
                                    obj.GetComponent<MapFleetController>().Show();
                                    fleet.point = nextPoint;
                                    obj.transform.localPosition = owner.PointtoPos(fleet.point);

                                    owner.GetStrategyPoint(fleet.point).fleet = fleet;
                                    obj.GetComponent<MapFleetController>().SortingOrder();
                                }
                            }
                        }

                        string speaktext = "";
                        // The leader gets their own return line; any other commander gets a line
                        // that is addressed with the leader's title.
                        if (fleet.commander == faction.leader)
                        {
                            speaktext = LanguageCollect.Instance.GetMenuName(2243);
                        }
                        else
                        {
                            speaktext = LanguageCollect.Instance.GetMenuName(2141, LanguageCollect.Instance.GetMenuName(faction.leaderTitle));
                        }

                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(fleet.commander, speaktext, null, true));
                        // The camera move and the short pause are awaited so that each returning
                        // fleet is shown before the next one is handled.
                        yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(fleet.point)));
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        }
        // Prestige is checked once, after this month's policy prestige has been added, and also
        // when the faction is not active.
        faction.CheckPrestige();

        // Rogue commanders are handled after the fleet loop. A fleet recruited here with lost = 1
        // is therefore counted down and placed on the map in the next month's TimePass.
        yield return StartCoroutine(CheckRougeCommander());

        // A return value of 0 means no event this month; any positive value selects a case in
        // RandomEvent.
        int type = Informations.Instance.GetFaction(Controller.playFaction).CheckRandomEvent();

        if (type > 0)
        {
            // RandomEvent itself ends by calling ChangeState<StrategyMainState>() before control
            // comes back here.
            yield return StartCoroutine(RandomEvent(type));
        }

        // Autosaves to slot 0 after all of this month's changes, then waits one frame before
        // leaving the state.
        RecordController.SaveGame(0);
        yield return 0;
        owner.ChangeState<StrategyMainState>();
    }

    /// <summary>
    /// Yields a single frame and does nothing else.
    /// </summary>
    IEnumerator CheckHistoryEvent()
    {
        yield return 0;
    }

    /// <summary>
    /// Starting from month 3, gives each listed rogue commander a chance to join. At most one offer
    /// per month goes to the player. A commander that is not offered to the player has a 10% chance
    /// to join an eligible AI faction instead.
    /// </summary>
    IEnumerator CheckRougeCommander()
    {
        if(Controller.month >= 3)
        {
            if(Informations.Instance.RougeList.Count > 0)
            {
                bool playerCheck = false;
                // Goes through the list from the end, because a commander who joins an AI faction
                // is removed during the loop.
                for(int i = Informations.Instance.RougeList.Count - 1; i >= 0; i--)
                {
                    int commanderId = Informations.Instance.RougeList[i];
                    Commander commander = Informations.Instance.GetCommander(commanderId);

                    // The player's chance falls as the player's fleet count rises: up to 3 fleets
                    // 60%, 4 fleets 50%, 5 fleets 40%, 6 fleets 25%, and 15% beyond that.
                    // Random.Range(0, 100) gives 0 to 99, so a threshold of 60 matches 60 of the
                    // 100 values.
                    int temp = Random.Range(0, 100);
                    int temp2 = 0;
                    Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
                    if(faction.fleets.Count <= 3)
                    {
                        temp2 = 60;
                    }
                    else if (faction.fleets.Count == 4)
                    {
                        temp2 = 50;
                    }
                    else if (faction.fleets.Count == 5)
                    {
                        temp2 = 40;
                    }
                    else if (faction.fleets.Count == 6)
                    {
                        temp2 = 25;
                    }
                    else
                    {
                        temp2 = 15;
                    }

                    // The player branch runs only when no offer has been made yet this month. If
                    // the roll passes but the check fails, the AI branch is not tried for this
                    // commander. Once an offer has been made, every later commander goes to the AI
                    // branch.
                    if (!playerCheck && temp < temp2)
                    {
                        Commander leader = Informations.Instance.GetCommander(faction.leader);

                        bool check = false;
                        int needPrestige = commander.needPrestige;
                        // For faction id 3, finishing policy slot 18 lowers the prestige this
                        // commander requires by 100.
                        if (faction.id == 3 && faction.policyStatus[18].learned == 2)
                        {
                            needPrestige -= 100;
                        }
                        // Faction 15 uses a different rule: only the species test decides, and
                        // prestige is not checked.
                        if (faction.id == 15)
                        {
                            if (commander.species == 2)
                            {
                                check = true;
                            }
                        }
                        else
                        {
                            // For other factions, the leader's personality difference with the
                            // commander must be below 40. The faction's prestige must reach five
                            // times that difference plus the commander's requirement; for example,
                            // a difference of 20 and needPrestige 150 require 250 prestige.
                            if (leader.PersonalityDValue(commanderId) < 40 &&
                            faction.prestige >= leader.PersonalityDValue(commanderId) * 5 + needPrestige)
                            {
                                check = true;
                            }
                        }

                        if (check)
                        {
                            string speak = LanguageCollect.Instance.GetMenuName(2224, LanguageCollect.Instance.GetMenuName(faction.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name));
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(commanderId, speak, null, true));

                            yield return StartCoroutine(IRecruitUIIn(commanderId));
                            // waiting is set to true after the panel has finished sliding in. The
                            // loop below holds this coroutine, and with it TimePass, until the
                            // recruit or release handler clears it.
                            waiting = true;
                            playerCheck = true;

                            while (waiting)
                            {
                               yield return 0;
                            }
                        }

                    }
                    else
                    {
                        if(Random.Range(0, 100) < 10)
                        {
                            List<int> factionIdList = new List<int>();

                            // Candidates are active AI factions from id 1 upward, leaving out the
                            // player.
                            for(int j = 1; j < Informations.factionNum; j++)
                            {
                                Faction f = Informations.Instance.GetFaction(j);
                                if(f.active == 1 && j != Controller.playFaction)
                                {
                                    Commander leader = Informations.Instance.GetCommander(f.leader);

                                    bool check = false;

                                    // For faction 15 the species test alone is enough. It only
                                    // sets check, so the general test below can also pass for that
                                    // faction.
                                    if(j == 15 && commander.species == 2)
                                    {
                                        check = true;
                                    }

                                    int needPrestige = commander.needPrestige;
                                    if (f.id == 3 && f.policyStatus[18].learned == 2)
                                    {
                                        needPrestige -= 100;
                                    }
                                    // Uses the same prestige rule as the player's, plus one more
                                    // condition: the AI faction must not have more fleets than
                                    // planets.
                                    if (leader.PersonalityDValue(commanderId) < 40 &&
                                        f.prestige >= leader.PersonalityDValue(commanderId) * 5 + needPrestige &&
                                        f.fleets.Count <= f.planets.Count)
                                    {
                                        check = true;
                                    }

                                    if (check)
                                    {
                                        factionIdList.Add(j);
                                    }
                                }
                            }

                            if(factionIdList.Count > 0)
                            {
                                int factionId = factionIdList[Random.Range(0, factionIdList.Count)];
                                // The commander joins the AI faction as a lost fleet with lost =
                                // 1, so that faction's own countdown decides when it appears on
                                // the map.
                                Fleet fleet = new Fleet(factionId, commanderId, new Point(-1, -1));
                                fleet.lost = 1;
                                Faction f = Informations.Instance.GetFaction(factionId);
                                f.fleets.Add(fleet);

                                string speak = LanguageCollect.Instance.GetMenuName(2754,
                                LanguageCollect.Instance.GetMenuName(faction.leaderTitle),
                                LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(commanderId).name),
                                LanguageCollect.Instance.GetMenuName(f.name),
                                LanguageCollect.Instance.GetMenuName(f.name));

                                yield return owner.dialogueCtrl.TalkShort(faction.GetCounsellor(), speak, null, true);

                                // Only commanders who join an AI faction are removed here; the
                                // player's recruit handler removes its own.
                                Informations.Instance.RougeList.Remove(commanderId);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Slides the recruitment panel in from the right for commander co and wires its four buttons.
    /// Recruit and release lead to the handlers that end CheckRougeCommander's wait; skill and
    /// story only switch the visible page.
    /// </summary>
    IEnumerator IRecruitUIIn(int co)
    {
        // The panel is placed at the right-side anchor before it is activated, so the 0.2 s slide
        // to the centre always starts off to the side.
        owner.prisonerCtrl.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
        owner.prisonerCtrl.gameObject.SetActive(true);

        owner.prisonerCtrl.Show(co);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Commander pIdentity = Informations.Instance.GetCommander(co);
        Commander pLeader = Informations.Instance.GetCommander(player.leader);

        owner.prisonerCtrl.skillButton.onClick.AddListener(delegate ()
        {
            StartCoroutine(ISkillButton());
        });
        owner.prisonerCtrl.storyButton.onClick.AddListener(delegate ()
        {
            StartCoroutine(IStoryButton());
        });
        owner.prisonerCtrl.recruitButton.onClick.AddListener(delegate ()
        {
            StartCoroutine(IPrisonerRecruit(co));
        });
        owner.prisonerCtrl.releaseButton.onClick.AddListener(delegate ()
        {
            StartCoroutine(IIPrisonerRelease(co));
        });

        owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(true);

        // The slide takes 0.2 s, and the wait below matches it, so the caller resumes only once
        // the panel is in place.
        owner.prisonerCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Removes the panel's listeners and slides it out to the right, then deactivates it. It does
    /// nothing if the panel is already inactive, so calling it twice is harmless.
    /// </summary>
    IEnumerator IRecruitUIOut()
    {
        if (owner.prisonerCtrl.gameObject.activeSelf)
        {
            // The listeners are cleared before the slide, so the buttons cannot start a second
            // handler while the panel is moving out.
            owner.prisonerCtrl.skillButton.onClick.RemoveAllListeners();
            owner.prisonerCtrl.storyButton.onClick.RemoveAllListeners();
            owner.prisonerCtrl.recruitButton.onClick.RemoveAllListeners();
            owner.prisonerCtrl.releaseButton.onClick.RemoveAllListeners();

            owner.prisonerCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.prisonerCtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the skill page and hides the story page after a 0.1 s click sound.
    /// </summary>
    IEnumerator ISkillButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.prisonerCtrl.skillUI.SetActive(true);
        owner.prisonerCtrl.storyUI.SetActive(false);
    }

    /// <summary>
    /// Shows the story page and hides the skill page after a 0.1 s click sound.
    /// </summary>
    IEnumerator IStoryButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.prisonerCtrl.skillUI.SetActive(false);
        owner.prisonerCtrl.storyUI.SetActive(true);
    }

    /// <summary>
    /// Accepts commander co. A player fleet with lost = 1 is created, the commander is removed from
    /// the rogue list, and the counsellor confirms. Then the wait in CheckRougeCommander is
    /// released, and the commander collection is updated.
    /// </summary>
    IEnumerator IPrisonerRecruit(int co)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(IRecruitUIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        // The fleet starts at (-1, -1), so when its countdown ends TimePass places it through the
        // branch for fleets with no valid deadPoint.
        Fleet fleet = new Fleet(Controller.playFaction, co, new Point(-1, -1));
        fleet.lost = 1;
        player.fleets.Add(fleet);

        Informations.Instance.RougeList.Remove(co);

        string speak = LanguageCollect.Instance.GetMenuName(2217, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(co).name));

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), speak, null, true));

        // Clearing waiting lets CheckRougeCommander continue on its next frame; the collection
        // step below still runs in this coroutine.
        waiting = false;

        // Collection slots start at 0 while commander ids start at 1, so commander 5 maps to slot
        // 4. The slot is recorded only if it has not been collected yet and it appears in
        // commandnerArrays.
        int id = co - 1;
        List<int> temp = new List<int>(Informations.commandnerArrays);
        if(Controller.commanderCollections[id] == false)
        {
            if(temp.Contains(id))
            {
                RecordController.GainCommanderCollection(id);
            }
        }
    }

    /// <summary>
    /// Turns commander co down. No fleet is created and the commander stays in RougeList, so the
    /// same commander can be offered again in a later month.
    /// </summary>
    IEnumerator IIPrisonerRelease(int co)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(IRecruitUIOut());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        string speak = LanguageCollect.Instance.GetMenuName(2225, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(co).name));

        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), speak, null, true));

        waiting = false;
    }

    /// <summary>
    /// Plays one random event chosen by type. Cases 1 to 7 and 11 each pick targets from the
    /// current map, ask the player through a dialog, apply the result and record the event in the
    /// collection. Any other type goes straight to the state change at the end.
    /// </summary>
    IEnumerator RandomEvent(int type)
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        // Counsellor, chief of staff and the localized names are looked up once and used as
        // speakers and text arguments by all cases.
        int counsellor = player.GetCounsellor();
        int chiefStaff = player.GetChiefStaff();

        string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        string playerFactionName = LanguageCollect.Instance.GetMenuName(player.name);
        Commander pLeader = Informations.Instance.GetCommander(player.leader);
        string playerLeaderName = LanguageCollect.Instance.GetMenuName(pLeader.name);

        // Copies the assassin id table, so Contains can be used on it in cases 2 and 11.
        List<int> Assassins = new List<int>(Informations.assassinArrays);

        switch (type)
        {
            // A third faction asks the player to declare war on its enemy. A target must be
            // active, not at war with the player, not a friend and not under a suzerain. An asker
            // must be one of the target's enemies, meet the same conditions, and hold more than
            // 10000 gold or more than 12000 supply.
            case 1:
                #region Type1
                List<Faction> enemyForceList = new List<Faction>();
                Dictionary<int, List<int>> askerFactionList = new Dictionary<int, List<int>>();
                for (int i = 1; i < Informations.factionNum; i++)
                {
                    Faction f = Informations.Instance.GetFaction(i);
                    if (f.active == 1 && Controller.playFaction != i && !player.Enemies.Contains(i) && !player.CheckFriend(i) && f.suzerain <= 0)
                    {
                        enemyForceList.Add(f);
                    }
                }

                if (enemyForceList.Count > 0)
                {
                    // The walk runs backwards so that removing targets with no qualifying asker
                    // does not skip entries. Every target left over has an entry in
                    // askerFactionList.
                    for (int i = enemyForceList.Count - 1; i >= 0; i--)
                    {
                        if (enemyForceList[i].enemies.Count > 0)
                        {
                            List<int> temp = new List<int>();
                            for (int j = enemyForceList[i].enemies.Count - 1; j >= 0; j--)
                            {
                                Faction ff = Informations.Instance.GetFaction(enemyForceList[i].enemies[j]);

                                if(ff.active == 1 && ff.id != Controller.playFaction && !player.Enemies.Contains(ff.id) && ff.suzerain <= 0)
                                {
                                    if (ff.gold > 10000 || ff.supply > 12000)
                                    {
                                        temp.Add(ff.id);
                                    }
                                }
                            }

                            if (temp.Count > 0)
                            {
                                askerFactionList.Add(enemyForceList[i].id, temp);
                            }
                            else
                            {
                                enemyForceList.RemoveAt(i);
                            }
                        }
                        else
                        {
                            enemyForceList.RemoveAt(i);
                        }
                    }
                }                                

                int targetFactionId = enemyForceList[Random.Range(0, enemyForceList.Count)].id;
                List<int> askerTempList = askerFactionList[targetFactionId];
                int askerFactionId = askerTempList[Random.Range(0, askerTempList.Count)];

                Faction askerFaction = Informations.Instance.GetFaction(askerFactionId);
                // Payment type: if the asker is rich in both, a coin flip decides. If only supply
                // is above its threshold, supply is paid. Otherwise gold is paid.
                bool isGold = true;
                if (askerFaction.gold > 10000 && askerFaction.supply > 12000)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        isGold = false;
                    }
                }
                else if (askerFaction.supply > 12000)
                {
                    isGold = false;
                }                

                Faction targetFaction = Informations.Instance.GetFaction(targetFactionId);
                // The price grows with the target's strength and is rounded down to a hundred by
                // the integer division. For example, TotalPower 12000 with 4 planets gives (12000
                // + 8000) / 500 * 100 = 4000. The result is kept between 3000 and 10000.
                int moneyCount = (targetFaction.TotalPower() + targetFaction.planets.Count * 2000) / 500 * 100;
                moneyCount = Mathf.Clamp(moneyCount, 3000, 10000);

                Commander counsellor1 = Informations.Instance.GetCommander(askerFaction.leader);

                string targetFactionName1 = LanguageCollect.Instance.GetMenuName(targetFaction.name);
                string askerFactionName1 = LanguageCollect.Instance.GetMenuName(askerFaction.name);
                string askerLeaderName1 = LanguageCollect.Instance.GetMenuName(counsellor1.name);
                string askerTitleName1 = LanguageCollect.Instance.GetMenuName(askerFaction.leaderTitle);

                // The event scene starts above the view and slides down to the centre in 0.2 s.
                // The 0.5 s wait lets it settle before the first line is spoken.
                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, askerFaction.leader);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2939, playerTitle, askerFactionName1, askerLeaderName1)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2940, askerTitleName1)));
                if(isGold)
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerFaction.leader, LanguageCollect.Instance.GetMenuName(2941, playerTitle, playerTitle, moneyCount.ToString(), askerFactionName1, playerFactionName)));
                else
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerFaction.leader, LanguageCollect.Instance.GetMenuName(2942, playerTitle, playerTitle, moneyCount.ToString(), askerFactionName1, playerFactionName)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2943, askerTitleName1)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerFaction.leader, LanguageCollect.Instance.GetMenuName(2944, targetFactionName1, playerFactionName)));

                owner.dialogueCtrl.eventShow.Speak(chiefStaff);
                if (isGold)
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(2945, playerTitle, askerFactionName1, moneyCount.ToString(), targetFactionName1), 3175, 3176));
                else
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(chiefStaff, LanguageCollect.Instance.GetMenuName(2946, playerTitle, askerFactionName1, moneyCount.ToString(), targetFactionName1), 3175, 3176));

                // Ok stores 1 and cancel stores 0. answer is set to -1 only after both listeners
                // are in place, and the loop waits until a click makes it non-negative.
                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                // Listeners are removed before any follow-up dialog, so these buttons cannot
                // change answer again.
                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    if (Controller.playFaction == 11)
                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2948, askerFactionName1, targetFactionName1)));
                    else
                        yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2947, targetFactionName1)));

                    // Accepting moves the payment from the asker to the player and records it in
                    // the event ledger, which the next month's report lists.
                    if (isGold)
                    {
                        askerFaction.gold -= moneyCount;
                        player.gold += moneyCount;

                        Informations.Instance.eventGold += moneyCount;
                    }
                    else
                    {
                        askerFaction.supply -= moneyCount;
                        player.supply += moneyCount;

                        Informations.Instance.eventSupply += moneyCount;
                    }

                    // Relations with the asker rise by 10, war is declared on the target, and then
                    // both factions' fleets and all map objects are rebuilt so that the map shows
                    // the new war state.
                    player.ModifyRelation(askerFactionId, 10);
                    player.DeclareWar(targetFactionId);
                    owner.FactionFleetOut(Controller.playFaction);
                    owner.FactionFleetOut(targetFactionId);
                    owner.CreatePlanets();
                    owner.CreateFleets();
                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2949, targetFactionName1, askerFactionName1, "10", targetFactionName1, "50"), null, true));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2950)));
                    // Declining costs 10 relation with the asker, and there is no other effect.
                    player.ModifyRelation(askerFactionId, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2951, askerFactionName1, askerFactionName1, "10"), null, true));
                }

                answer = 0;

                // The scene slides back up and is hidden only after its 0.2 s move, before the
                // collection is updated.
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // Event collection slot 0 belongs to this event and is recorded only the first
                // time it is seen.
                if (Controller.eventCollections[0] == false)
                {
                    RecordController.GainEventCollection(0);
                }
                #endregion
                break;
            // A faction asks the player to kill one of its enemy's commanders. For each active AI
            // faction that has enemies, askers are its enemies that are not the player, not at war
            // with the player, and hold more than 5000 gold or more than 7000 supply.
            case 2:
                #region Type2
                List<int> assassinFactionTemp = new List<int>();
                Dictionary<int, List<int>> askerFactionTemp = new Dictionary<int, List<int>>();
                Dictionary<int, List<Fleet>> assassinFleetTemp = new Dictionary<int, List<Fleet>>();
                for (int i = 1; i < Informations.factionNum; i++)
                {
                    Faction f = Informations.Instance.GetFaction(i);
                    if (f.active == 1 && f.id != Controller.playFaction && f.Enemies.Count > 0)
                    {
                        List<int> tt = new List<int>();
                        for (int j = f.Enemies.Count - 1; j >=0; j--)
                        {
                            Faction f2 = Informations.Instance.GetFaction(f.Enemies[j]);
                            if (f2.id != Controller.playFaction && !player.Enemies.Contains(f2.id))
                            {
                                if (f2.gold > 5000 || f2.supply > 7000)
                                {
                                    tt.Add(f2.id);
                                }
                            }
                        }
                        if (tt.Count > 0)
                        {
                            askerFactionTemp.Add(f.id, tt);
                        }
                    }
                }

                // Only a faction with at least one map fleet within distance 8 of a non-leader
                // player fleet on the map can be the target. Each such fleet is added once,
                // because the inner loop stops at the first player fleet in range.
                foreach (int id in askerFactionTemp.Keys)
                {
                    Faction f = Informations.Instance.GetFaction(id);
                    List<Fleet> temp = new List<Fleet>();

                    foreach (Fleet ft in f.fleets)
                    {
                        if (ft.lost == 0)
                        {

                            foreach (Fleet fm in player.fleets)
                            {
                                if(fm.commander != player.leader)
                                {
                                    if (fm.lost == 0 && ft.point.Distance(fm.point) <= 8)
                                    {
                                        temp.Add(ft);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (temp.Count > 0)
                    {
                        assassinFactionTemp.Add(f.id);
                        assassinFleetTemp.Add(f.id, temp);
                    }
                }

                int targetFactionId2 = assassinFactionTemp[Random.Range(0, assassinFactionTemp.Count)];
                List<Fleet> assassinFleets = assassinFleetTemp[targetFactionId2];

                Fleet targetFleet2 = assassinFleets[Random.Range(0, assassinFleets.Count)];
                float tempDistance = 999;
                // The assassin is the player's non-leader fleet on the map that is nearest to the
                // chosen target. Because of <=, a later fleet at the same distance replaces an
                // earlier one. player.fleets[0] is only the start value before the search.
                Fleet assassinFleet2 = player.fleets[0];

                foreach (Fleet ff in player.fleets)
                {
                    if (ff.commander != player.leader)
                    {
                        if (ff.lost == 0 && targetFleet2.point.Distance(ff.point) <= tempDistance)
                        {
                            tempDistance = targetFleet2.point.Distance(ff.point);
                            assassinFleet2 = ff;
                        }
                    }
                }

                List<int> askerFactionTemp2 = askerFactionTemp[targetFactionId2];
                int askerFactionId2 = askerFactionTemp2[Random.Range(0, askerFactionTemp2.Count)];
                Faction askerFaction2 = Informations.Instance.GetFaction(askerFactionId2);

                // Payment type follows the same rule as case 1, with thresholds of 5000 gold and
                // 7000 supply.
                bool isGold2 = true;
                if (askerFaction2.gold > 5000 && askerFaction2.supply > 7000)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        isGold2 = false;
                    }
                }
                else if (askerFaction2.supply > 7000)
                {
                    isGold2 = false;
                }

                // The price is the target fleet's power plus 1000, rounded down to a hundred
                // through /200*100, kept between 2000 and 5000. For example, TotalPower 5000 gives
                // 6000 / 200 * 100 = 3000.
                int moneyCount2 = (targetFleet2.TotalPower + 1000) / 200 * 100;
                moneyCount2 = Mathf.Clamp(moneyCount2, 2000, 5000);
                Faction targetFaction2 = Informations.Instance.GetFaction(targetFactionId2);
                int assassinCommanderId2 = assassinFleet2.commander;
                int targetCommanderId2 = targetFleet2.commander;
                Commander targetCommander2 = Informations.Instance.GetCommander(targetCommanderId2);
                Commander assassinCommander2 = Informations.Instance.GetCommander(assassinCommanderId2);

                Commander askerCounsellor2 = Informations.Instance.GetCommander(askerFaction2.GetCounsellor());

                string targetFactionName2 = LanguageCollect.Instance.GetMenuName(targetFaction2.name);
                string askerFactionName2 = LanguageCollect.Instance.GetMenuName(askerFaction2.name);
                string targetCommanderName2 = LanguageCollect.Instance.GetMenuName(targetCommander2.name);
                string assassinCommanderName2 = LanguageCollect.Instance.GetMenuName(assassinCommander2.name);

                string askerCounsellorName2 = LanguageCollect.Instance.GetMenuName(askerCounsellor2.name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                // In this case the asker's counsellor, not its leader, is the guest in the scene
                // and does the talking.
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, askerCounsellor2.id);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2955, playerTitle, askerFactionName2, askerCounsellorName2)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2956)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerCounsellor2.id, LanguageCollect.Instance.GetMenuName(2957, playerTitle, targetFactionName2, targetFactionName2, targetCommanderName2)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2958)));

                if (isGold2)
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerCounsellor2.id, LanguageCollect.Instance.GetMenuName(2959, moneyCount2.ToString(), playerTitle)));
                else
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(askerCounsellor2.id, LanguageCollect.Instance.GetMenuName(2960, moneyCount2.ToString(), playerTitle)));

                owner.dialogueCtrl.eventShow.Speak(counsellor);
                if (isGold2)
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(2961, playerTitle, askerFactionName2, moneyCount2.ToString(), targetCommanderName2, assassinCommanderName2), 3175, 3176));
                else
                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(2962, playerTitle, askerFactionName2, moneyCount2.ToString(), targetCommanderName2, assassinCommanderName2), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2963)));

                    // The payment and +10 relation are applied as soon as the player accepts,
                    // before the attempt, and whatever the attempt's result.
                    if (isGold2)
                    {
                        askerFaction2.gold -= moneyCount2;
                        player.gold += moneyCount2;

                        Informations.Instance.eventGold += moneyCount2;
                    }
                    else
                    {
                        askerFaction2.supply -= moneyCount2;
                        player.supply += moneyCount2;

                        Informations.Instance.eventSupply += moneyCount2;
                    }

                    player.ModifyRelation(askerFactionId2, 10);
                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2964, askerCounsellorName2, assassinCommanderName2, targetCommanderName2, askerFactionName2, "10"), null, true));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(2965)));
                    player.ModifyRelation(askerFactionId2, -10);

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2966, askerCounsellorName2, askerFactionName2, "10"), null, true));
                }

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // The attempt runs only if the player accepted, after the scene is hidden.
                // Declining leaves answer at 0, so this block is skipped.
                if (answer > 0)
                {
                    yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(assassinFleet2.point)));
                    owner.dialogueCtrl.mask.SetActive(true);
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2967), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2968, targetCommanderName2),
                        1829, new List<int>() { 2969, 2970 }));

                    // answer is set to -1 before the listeners are added. The two option buttons
                    // only mark a choice through Select, and the check button copies selectOrder
                    // into answer.
                    answer = -1;
                    owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(0);
                    });

                    owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(1);
                    });

                    owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                    {
                        answer = owner.dialogueCtrl.selectOrder;
                    });

                    while (answer < 0)
                    {
                        yield return 0;
                    }

                    RemoveListeners();

                    bool success = false;
                    // First stage: option 0 succeeds with a chance of military*2+20 percent and
                    // option 1 with administer*2+20 percent. For example, military 25 gives 70. A
                    // failure skips the second stage and goes straight to the failure outcome.
                    if (answer == 0)
                    {
                        success = (Random.Range(0, 100) < assassinCommander2.military * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2971, assassinCommanderName2, targetCommanderName2), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2972, assassinCommanderName2, targetCommanderName2), null, false));
                        }

                    }
                    else if (answer == 1)
                    {
                        success = (Random.Range(0, 100) < assassinCommander2.administer * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2973, assassinCommanderName2, targetCommanderName2), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2974, assassinCommanderName2, targetCommanderName2, assassinCommanderName2), null, false));
                        }
                    }

                    if(success)
                    {
                        yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2975, targetCommanderName2),
                        1829, new List<int>() { 2976, 2977, 2978 }));

                        answer = -1;
                        owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(0);
                        });

                        owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(1);
                        });

                        owner.dialogueCtrl.selectOptionButtons[2].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(2);
                        });

                        owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                        {
                            answer = owner.dialogueCtrl.selectOrder;
                        });

                        while (answer < 0)
                        {
                            yield return 0;
                        }

                        RemoveListeners();

                        switch (answer)
                        {
                            // Method 0 starts at 60% and drops to 40% if the target is in the
                            // assassin table.
                            case 0:
                                int temp = 60;
                                if (Assassins.Contains(targetCommanderId2))
                                {
                                    temp -= 20;
                                }

                                success = (Random.Range(0, 100) < temp);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2979, assassinCommanderName2, targetCommanderName2), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2980, assassinCommanderName2, targetCommanderName2), null, false));
                                }
                                break;
                            // Method 1 starts at 55%. It gains 20 if the assassin is in the first
                            // id list and loses 20 if the target is in the second; for example, an
                            // assassin from the first list against a target outside the second
                            // list gets 75.
                            case 1:
                                int temp2 = 55;
                                List<int> tempI = new List<int>() { 28, 39, 51 };
                                List<int> tempII = new List<int>() { 28, 39, 51, 27, 14, 33, 50, 52 };
                                if (tempI.Contains(assassinCommanderId2))
                                {
                                    temp2 += 20;
                                }
                                if (tempII.Contains(targetCommanderId2))
                                {
                                    temp2 -= 20;
                                }

                                success = (Random.Range(0, 100) < temp2);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2981, assassinCommanderName2, targetCommanderName2, targetCommanderName2), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2982, assassinCommanderName2, targetCommanderName2, targetCommanderName2), null, false));
                                }
                                break;
                            // Method 2 follows the same pattern with two other id lists: 55%, +20
                            // for the assassin, -20 for the target.
                            case 2:
                                int temp3 = 55;
                                List<int> tempIII = new List<int>() { 31, 40 };
                                List<int> tempIV = new List<int>() { 31, 40, 48, 53, 58 };
                                if (tempIII.Contains(assassinCommanderId2))
                                {
                                    temp3 += 20;
                                }
                                if (tempIV.Contains(targetCommanderId2))
                                {
                                    temp3 -= 20;
                                }

                                success = (Random.Range(0, 100) < temp3);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2983, assassinCommanderName2, targetCommanderName2, targetCommanderName2), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId2, LanguageCollect.Instance.GetMenuName(2984, assassinCommanderName2, targetCommanderName2, targetCommanderName2), null, false));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    

                    // On success the target fleet is taken off the map in the same way as a
                    // starved fleet: lost = 3, deadPoint kept, cell cleared, governor post removed
                    // and marker destroyed. The assassin also gains 20 experience.
                    if (success)
                    {
                        targetFleet2.status = FleetStatement.NORMAL;
                        targetFleet2.lost = 3;
                        targetFleet2.deadPoint = targetFleet2.point;
                        owner.GetStrategyPoint(targetFleet2.point).fleet = null;
                        targetFleet2.point = new Point(-1, -1);
                        targetFaction2.RemoveGovernor(targetCommanderId2);
                        Destroy(targetFleet2.controller.gameObject);

                        assassinCommander2.GetCommanderExp(20);
                        owner.CreatePlanets();

                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2985, playerTitle, assassinCommanderName2, targetCommanderName2), null, true));
                    }
                    else
                    {
                        // On failure, 0–29 only shows a message, 30–69 costs 20 relation with the
                        // target's faction, and 70–99 also takes the assassin's own fleet off the
                        // map in the same way as a lost fleet.
                        int speakTemp = Random.Range(0, 100);
                        if (speakTemp < 30)
                        {
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2986, playerTitle, assassinCommanderName2), null, true));
                        }
                        else if (speakTemp < 70)
                        {
                            player.ModifyRelation(targetFactionId2, -20);
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2987, playerTitle, assassinCommanderName2, targetFactionName2, targetFactionName2, "20"), null, true));
                        }
                        else
                        {
                            assassinFleet2.status = FleetStatement.NORMAL;
                            assassinFleet2.lost = 3;
                            assassinFleet2.deadPoint = assassinFleet2.point;
                            owner.GetStrategyPoint(assassinFleet2.point).fleet = null;
                            assassinFleet2.point = new Point(-1, -1);
                            player.RemoveGovernor(assassinCommanderId2);
                            Destroy(assassinFleet2.controller.gameObject);

                            owner.CreatePlanets();
                            player.ModifyRelation(targetFactionId2, -20);
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2988, playerTitle, assassinCommanderName2, targetFactionName2, "20"), null, true));

                        }
                    }

                }

                answer = 0;

                // Event collection slot 1 belongs to this event.
                if (Controller.eventCollections[1] == false)
                {
                    RecordController.GainEventCollection(1);
                }
                #endregion
                break;
            // A player fleet offers to raid an enemy planet. Candidate planets belong to active
            // enemies holding more than 3000 gold or more than 5000 supply, and a non-leader
            // player fleet on the map must be within distance 8. The dictionary is keyed by planet
            // id.
            case 3:
                #region Type3
                

                List<int> raiderPlanetIdTemp = new List<int>();
                Dictionary<int, List<Fleet>> raiderFleetTemp = new Dictionary<int, List<Fleet>>();
                for(int i = player.Enemies.Count - 1; i >=0; i--)
                {
                    Faction f = Informations.Instance.GetFaction(player.Enemies[i]);
                    if(f.active == 1)
                    {
                        if (f.gold > 3000 || f.supply > 5000)
                        {
                            foreach (int id in f.planets)
                            {
                                List<Fleet> temp = new List<Fleet>();
                                Planet p = Informations.Instance.GetPlanet(id);
                                foreach (Fleet ff in player.fleets)
                                {
                                    if (ff.commander != player.leader)
                                    {
                                        if (ff.lost == 0 && ff.point.Distance(p.point) <= 8)
                                        {
                                            temp.Add(ff);
                                        }
                                    }
                                }
                                if (temp.Count > 0)
                                {
                                    raiderPlanetIdTemp.Add(id);
                                    raiderFleetTemp.Add(id, temp);
                                }
                            }
                        }
                    }
                }

                int targetPlanetId = raiderPlanetIdTemp[Random.Range(0, raiderPlanetIdTemp.Count)];
                List<Fleet> raiderFleets = raiderFleetTemp[targetPlanetId];
                Fleet raiderFleet = raiderFleets[Random.Range(0, raiderFleets.Count)];

                int raiderCommanderId3 = raiderFleet.commander;
                Commander raiderCommander3 = Informations.Instance.GetCommander(raiderCommanderId3);

                Planet targetPlanet = Informations.Instance.GetPlanet(targetPlanetId);
                int targetFactionId3 = targetPlanet.faction;
                Faction targetFaction3 = Informations.Instance.GetFaction(targetFactionId3);
                // The loot type is chosen like the payment in cases 1 and 2, but from the victim
                // faction, with thresholds of 3000 and 5000.
                bool isGold3 = true;
                if(targetFaction3.gold > 3000 && targetFaction3.supply > 5000)
                {
                    if(Random.Range(0, 2) == 0)
                    {
                        isGold3 = false;
                    }
                }
                else if(targetFaction3.supply > 5000)
                {
                    isGold3 = false;
                }

                // Loot is 2–5% of the planet's trade (or industry for supply), rounded down and
                // then multiplied by 100. For example, trade 800 at 3% gives 24 * 100 = 2400. It
                // is kept between 1000 and 3000.
                int moneyCount3 = (int)(targetPlanet.trade * Random.Range(0.02f, 0.05f)) * 100;
                if(!isGold3)
                    moneyCount3 = (int)(targetPlanet.industry * Random.Range(0.02f, 0.05f)) * 100;
                moneyCount3 = Mathf.Clamp(moneyCount3, 1000, 3000);

                string targetFactionName3 = LanguageCollect.Instance.GetMenuName(targetFaction3.name);
                string raiderName3 = LanguageCollect.Instance.GetMenuName(raiderCommander3.name);
                string targetPlanetName3 = LanguageCollect.Instance.GetMenuName(targetPlanet.name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                // Zeros for the counsellor and chief-of-staff slots leave only the leader and the
                // raider in this scene.
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, 0, 0, raiderCommanderId3);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(2999, playerTitle, targetPlanetName3)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3000)));
                owner.dialogueCtrl.eventShow.Speak(raiderCommanderId3);
                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3001, playerTitle), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3002, targetFactionName3)));

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3003, raiderName3, targetPlanetName3), null, false));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3004)));

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3005, raiderName3), null, false));
                }

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // Raid flow after acceptance: the first choice uses administer (option 0) or
                // military (option 1) at stat*2+20 percent. Passing it leads to a 40% chance of
                // looting straight away; otherwise a second choice follows.
                if (answer > 0)
                {
                    yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(raiderFleet.point)));
                    owner.dialogueCtrl.mask.SetActive(true);
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3010), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3011),
                        1829, new List<int>() { 3006, 3007 }));

                    answer = -1;
                    owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(0);
                    });

                    owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(1);
                    });

                    owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                    {
                        answer = owner.dialogueCtrl.selectOrder;
                    });

                    while (answer < 0)
                    {
                        yield return 0;
                    }

                    RemoveListeners();

                    bool success = false;
                    if (answer == 0)
                    {
                        success = (Random.Range(0, 100) < raiderCommander3.administer * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3012), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3013, raiderName3), null, false));
                        }

                    }
                    else
                    {
                        success = (Random.Range(0, 100) < raiderCommander3.military * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3014, targetPlanetName3), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3015, raiderName3), null, false));
                        }
                    }

                    if(success)
                    {
                        // success is overwritten by this roll, so if the 40% roll fails, the
                        // fight-or-retreat choice decides the outcome.
                        success = (Random.Range(0, 100) < 40);
                        if(success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3016,
                                targetFactionName3, playerFactionName), null, false));
                            // Gold loot is taken from the victim's stock and added to both the
                            // player and the event ledger; the supply branch does the same with
                            // supply.
                            if (isGold3)
                            {
                                targetFaction3.gold -= moneyCount3;
                                player.gold += moneyCount3;
                                Informations.Instance.eventGold += moneyCount3;
                                owner.upUICtrl.ShowResource();

                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3022, playerTitle, raiderName3, targetPlanetName3, moneyCount3.ToString()), null, true));
                            }
                            else
                            {
                                SoundController.Instance.PlaySound("Effect/UI/trick");

                                targetFaction3.supply -= moneyCount3;
                                player.supply += moneyCount3;
                                Informations.Instance.eventSupply += moneyCount3;
                                owner.upUICtrl.ShowResource();

                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3023, playerTitle, raiderName3, targetPlanetName3, moneyCount3.ToString()), null, true));
                            }
                            
                        }
                        else
                        {
                            yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3017),
                        1829, new List<int>() { 3008, 3009 }));

                            answer = -1;
                            owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                            {
                                owner.dialogueCtrl.Select(0);
                            });

                            owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                            {
                                owner.dialogueCtrl.Select(1);
                            });

                            owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                            {
                                answer = owner.dialogueCtrl.selectOrder;
                            });

                            while (answer < 0)
                            {
                                yield return 0;
                            }

                            RemoveListeners();

                            // Option 0 is a fight: every unit in the raiding fleet loses 10–30% of
                            // its maximum power, never dropping below 1. After that, a 50% roll
                            // decides whether the loot is taken.
                            if(answer == 0)
                            {
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3019, playerFactionName), null, false));
                                success = (Random.Range(0, 100) < 50);
                                foreach(Unit unit in raiderFleet.units)
                                {
                                    unit.power -= (int)(unit.PowerMax * Random.Range(0.1f, 0.3f));
                                    if(unit.power <= 0)
                                    {
                                        unit.power = 1;
                                    }
                                }

                                if(success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3020, raiderName3), null, false));
                                    if (isGold3)
                                    {
                                        targetFaction3.gold -= moneyCount3;
                                        player.gold += moneyCount3;
                                        Informations.Instance.eventGold += moneyCount3;
                                        owner.upUICtrl.ShowResource();

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3024, playerTitle, raiderName3, targetPlanetName3, moneyCount3.ToString(), raiderName3), null, true));
                                    }
                                    else
                                    {
                                        targetFaction3.supply -= moneyCount3;
                                        player.supply += moneyCount3;
                                        Informations.Instance.eventSupply += moneyCount3;
                                        owner.upUICtrl.ShowResource();

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3025, playerTitle, raiderName3, targetPlanetName3, moneyCount3.ToString(), raiderName3), null, true));
                                    }
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    // A lost fight already shows its own two messages, so success
                                    // is set to true to keep the general failure line from also
                                    // being shown.
                                    success = true;
                                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3021, raiderName3, raiderName3), null, false));
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3027, playerTitle, raiderName3), null, true));
                                }
                            }
                            else
                            {
                                // Option 1 is a retreat. success is still false, so the general
                                // failure line follows.
                                SoundController.Instance.PlaySound("Effect/UI/trick");
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(raiderCommanderId3, LanguageCollect.Instance.GetMenuName(3018), null, false));
                            }
                        }
                    }

                    if (!success)
                    {
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3026, playerTitle, raiderName3), null, true));
                    }

                    // Every accepted raid, successful or not, costs 10 relation with the victim's
                    // faction.
                    player.ModifyRelation(targetFactionId3, -10);
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2079, targetFactionName3, "10"), null, true));
                }

                // Event collection slot 2 belongs to this event.
                if (Controller.eventCollections[2] == false)
                {
                    RecordController.GainEventCollection(2);
                }
                #endregion
                break;
            // A merchant offers 2 or 3 trades, and the player may buy at most one. Each trade is
            // stored as a five-slot array that becomes player.tradeLog when bought.
            case 4:
                #region Type4
                int tradeCount = 2;
                if(Random.Range(0, 100) < 50)
                {
                    tradeCount = 3;
                }

                List<int[]> trades = new List<int[]>();
                List<int> typeTemp = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
                for(int i = 0; i < tradeCount; i++)
                {
                    int[] temp = new int[5];
                    // Slot 0 is the kind, 1 or 2, because the integer Random.Range never returns
                    // its upper bound.
                    temp[0] = Random.Range(1, 3);
                    // Slot 1 is a goods type from 1 to 7, removed from the pool, so the trades
                    // offered in one event always have different types.
                    temp[1] = typeTemp[Random.Range(0, typeTemp.Count)];
                    typeTemp.Remove(temp[1]);
                    // Slot 2 is the outcome tier, and its spread widens with higher goods types.
                    // Types 1–2 give tier 1/2/3 at 15/70/15%, types 3–4 at 20/60/20%, types 5–6 at
                    // 25/50/25% and type 7 at 30/40/30%. The tier is fixed when the offer is made,
                    // before the player chooses.
                    int temp2 = Random.Range(0, 100);
                    if(temp[1] <= 2)
                    {
                        if (temp2 < 15)
                        {
                            temp[2] = 1;
                        }
                        else if (temp2 < 85)
                        {
                            temp[2] = 2;
                        }
                        else
                        {
                            temp[2] = 3;
                        }
                    }
                    else if (temp[1] <= 4)
                    {
                        if (temp2 < 20)
                        {
                            temp[2] = 1;
                        }
                        else if (temp2 < 80)
                        {
                            temp[2] = 2;
                        }
                        else
                        {
                            temp[2] = 3;
                        }
                    }
                    else if (temp[1] <= 6)
                    {
                        if (temp2 < 25)
                        {
                            temp[2] = 1;
                        }
                        else if (temp2 < 75)
                        {
                            temp[2] = 2;
                        }
                        else
                        {
                            temp[2] = 3;
                        }
                    }
                    else
                    {
                        if (temp2 < 30)
                        {
                            temp[2] = 1;
                        }
                        else if (temp2 < 70)
                        {
                            temp[2] = 2;
                        }
                        else
                        {
                            temp[2] = 3;
                        }
                    }

                    // Slot 3 is the due month. Controller.month has already been increased in this
                    // TimePass, so a kind 1 trade settles at the very next MonthInit. A kind 2
                    // trade, due two months later, settles at the third month start from now.
                    if(temp[0] == 1)
                    {
                        temp[3] = Controller.month;
                    }
                    else
                    {
                        temp[3] = Controller.month + 2;
                    }
                    // Slot 4 is a random planet owned by the player, used only for the text.
                    temp[4] = player.planets[Random.Range(0, player.planets.Count)];

                    trades.Add(temp);
                }

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, 0);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                if (Controller.playFaction == 6)
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3034, tradeCount.ToString())));
                else
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3035, tradeCount.ToString())));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3036)));

                for(int i = 0; i < tradeCount; i++)
                {
                    int[] temp = trades[i];
                    string planetName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(temp[4]).name);
                    string typeName = LanguageCollect.Instance.GetMenuName(temp[1] + 3040);
                    // The displayed price depends only on the goods group: types 1–2 cost 2000,
                    // 3–4 cost 3000, 5–6 cost 4000 and 7 costs 5000. The same ladder is used where
                    // the price is charged and in CheckTradeResult.
                    string temp2 = "2000";
                    if(temp[1] <= 2)
                    {
                        temp2 = "2000";
                    }
                    else if(temp[1] <= 4)
                    {
                        temp2 = "3000";
                    }
                    else if (temp[1] <= 6)
                    {
                        temp2 = "4000";
                    }
                    else
                    {
                        temp2 = "5000";
                    }

                    string tempString = LanguageCollect.Instance.GetMenuName(3037, planetName, typeName, temp2);

                    if(temp[0] == 2)
                    {
                        tempString = LanguageCollect.Instance.GetMenuName(3038, planetName, typeName, temp2);
                    }

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, tempString));
                }

                string speak = "";
                for (int i = 0; i < tradeCount; i++)
                {
                    int[] temp = trades[i];
                    string typeName = LanguageCollect.Instance.GetMenuName(temp[1] + 3040);
                    string dayString = "1";
                    string timeString = "1";

                    if(temp[0] == 2)
                    {
                        dayString = "3";
                        timeString = "2";
                    }

                    string temp2 = "2000";
                    if (temp[1] <= 2)
                    {
                        temp2 = "2000";
                    }
                    else if (temp[1] <= 4)
                    {
                        temp2 = "3000";
                    }
                    else if (temp[1] <= 6)
                    {
                        temp2 = "4000";
                    }
                    else
                    {
                        temp2 = "5000";
                    }

                    speak += LanguageCollect.Instance.GetMenuName(3049, typeName, dayString, temp2, timeString);
                    speak += "\r\n";
                }
                speak += LanguageCollect.Instance.GetMenuName(3039, playerTitle);

                // Option 0 is the refusal entry. Options 1 to tradeCount are the goods names in
                // offer order, so a chosen index n refers to trades[n - 1].
                List<int> option = new List<int>();
                option.Add(3048);
                for (int i = 0; i < tradeCount; i++)
                {
                    int[] temp = trades[i];
                    option.Add(temp[1] + 3040);
                }

                owner.dialogueCtrl.eventShow.Speak(counsellor);
                yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(counsellor, speak, 1829, option));

                answer = -1;
                // The loop variable is copied into temp before it is captured. A C# for loop
                // shares one variable across iterations, so capturing i would make every button
                // select tradeCount + 1.
                for (int i = 0; i <= tradeCount; i++)
                {
                    int temp = i;
                    owner.dialogueCtrl.selectOptionButtons[i].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(temp);
                    });
                }

                owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                {
                    answer = owner.dialogueCtrl.selectOrder;
                });
                while (answer < 0)
                {
                    yield return 0;
                }
                RemoveListeners();

                SoundController.Instance.PlaySound("Effect/UI/buttonH");
                if (answer == 0)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3040)));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3050), null, false));
                }
                else
                {
                    // The chosen array itself becomes tradeLog, replacing any trade that was still
                    // pending. The price is taken from gold and recorded in the event ledger as a
                    // negative amount.
                    int[] trade = trades[answer - 1];
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3051)));
                    int temp = 2000;
                    if (trade[1] <= 2)
                    {
                        temp = 2000;
                    }
                    else if (trade[1] <= 4)
                    {
                        temp = 3000;
                    }
                    else if (trade[1] <= 6)
                    {
                        temp = 4000;
                    }
                    else
                    {
                        temp = 5000;
                    }
                    string temp2 = temp.ToString();
                    string temp3 = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(trade[4]).name);
                    string temp4 = LanguageCollect.Instance.GetMenuName(trade[1] + 3040);

                    string temp5 = LanguageCollect.Instance.GetMenuName(3052, temp2, temp3, temp4);

                    if (trade[0] == 2)
                    {
                        temp5 = LanguageCollect.Instance.GetMenuName(3053, temp2, temp3, temp4);
                    }

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, temp5));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3054, temp2, temp4), null, true));
                    player.tradeLog = trade;
                    player.gold -= temp;
                    Informations.Instance.eventGold -= temp;
                    owner.upUICtrl.ShowResource();
                }

                answer = 0;

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // Event collection slot 3 belongs to this event.
                if (Controller.eventCollections[3] == false)
                {
                    RecordController.GainEventCollection(3);
                }
                #endregion
                break;
            // The player may buy a unit design from an enemy faction. The candidates are units or
            // forts that an enemy can build, the player cannot, and that are not in the fixed
            // exclusion list.
            case 5:
                #region Type5
                List<int> exceptionList = new List<int> { 1, 2, 3, 4, 5, 6, 28, 29, 30, 31, 32, 42, 43, 44, 45, 46, 56, 57, 58, 59, 60, 70, 71, 72, 73, 75, 80, 85, 86, 87, 88, 90, 95 };
                Dictionary<int, List<int>> askerFactionTemp5 = new Dictionary<int, List<int>>();
                List<int> targetFactionIdTemp5 = new List<int>();
                foreach(int id in player.Enemies)
                {
                    Faction f = Informations.Instance.GetFaction(id);
                    List<int> temp = new List<int>();
                    foreach(int unitId in f.buildableUnits)
                    {
                        if(!exceptionList.Contains(unitId) && !player.buildableUnits.Contains(unitId))
                        {
                            temp.Add(unitId);
                        }
                    }
                    foreach (int unitId in f.buildableForts)
                    {
                        if (!exceptionList.Contains(unitId) && !player.buildableForts.Contains(unitId))
                        {
                            temp.Add(unitId);
                        }
                    }

                    if(temp.Count > 0)
                    {
                        targetFactionIdTemp5.Add(id);
                        askerFactionTemp5.Add(id, temp);
                    }
                }

                int targetFactionId5 = targetFactionIdTemp5[Random.Range(0, targetFactionIdTemp5.Count)];
                List<int> targetUnitIdTemp5 = askerFactionTemp5[targetFactionId5];
                int targetUnitId5 = targetUnitIdTemp5[Random.Range(0, targetUnitIdTemp5.Count)];

                Faction targetFaction5 = Informations.Instance.GetFaction(targetFactionId5);
                UnitTypeData targetUnit = Informations.Instance.GetUnitTypeData(targetUnitId5);

                // Each product is rounded down before the sum. For example, buildGold 1200 and
                // buildSupply 800 give 1800 + 1200 + 1000 = 4000. The price is kept between 4000
                // and 10000 and is always paid in gold.
                int needGold5 = (int)(targetUnit.buildGold * 1.5) + (int)(targetUnit.buildSupply * 1.5) + 1000;
                needGold5 = Mathf.Clamp(needGold5, 4000, 10000);

                string targetFactionName5 = LanguageCollect.Instance.GetMenuName(targetFaction5.name);
                string targetUnitName5 = LanguageCollect.Instance.GetMenuName(targetUnit.name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, 0);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3062, targetFactionName5, targetUnitName5, targetUnitName5)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3063)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3064, needGold5.ToString(), targetUnitName5)));

                owner.dialogueCtrl.eventShow.Speak(counsellor);
                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(3065, playerTitle, needGold5.ToString(), targetUnitName5), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3066, targetFactionName5, targetUnitName5)));

                    player.gold -= needGold5;
                    Informations.Instance.eventGold -= needGold5;
                    // Forts taken from buildableForts are also added through AddBuildableUnits.
                    player.AddBuildableUnits(targetUnitId5);

                    SoundController.Instance.PlaySound("Effect/UI/battleWin");
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3067, needGold5.ToString(), targetUnitName5), null, true));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3068)));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3069), null, true));
                }

                answer = 0;

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // Event collection slot 4 belongs to this event.
                if (Controller.eventCollections[4] == false)
                {
                    RecordController.GainEventCollection(4);
                }
                #endregion
                break;
            // Commander 4 offers a medal in one of three grades. Random.Range(1, 4) gives 1 to 3,
            // which selects the cost and the prestige range, and also the name through text id
            // 3082 + grade.
            case 6:
                #region Type6
                int temp6 = Random.Range(1, 4);
                int needGold6 = 2000;
                int getPrestige = 10;
                string medalNmae = LanguageCollect.Instance.GetMenuName(3082 + temp6);
                switch (temp6)
                {
                    case 1:
                        needGold6 = 2000;
                        // The integer ranges never include their upper bounds, so the prestige
                        // gained is 5–9, 11–19 or 21–29 for costs of 2000, 3000 or 5000.
                        getPrestige = Random.Range(5, 10);
                        break;
                    case 2:
                        needGold6 = 3000;
                        getPrestige = Random.Range(11, 20);
                        break;
                    case 3:
                        needGold6 = 5000;
                        getPrestige = Random.Range(21, 30);
                        break;
                }

                string marshalName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(4).name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, 4);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3072, playerTitle)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3073, playerFactionName, playerLeaderName)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(4, LanguageCollect.Instance.GetMenuName(3074, playerFactionName)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3075)));

                owner.dialogueCtrl.eventShow.Speak(4);
                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(4, LanguageCollect.Instance.GetMenuName(3076, medalNmae, needGold6.ToString()), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3077)));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(4, LanguageCollect.Instance.GetMenuName(3078, medalNmae)));

                    // Accepting takes the cost from gold and adds the rolled prestige.
                    player.gold -= needGold6;
                    player.ModifyPrestige(getPrestige);
                    owner.upUICtrl.ShowResource();
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3079, medalNmae, getPrestige.ToString()), null, true));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3080)));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(4, LanguageCollect.Instance.GetMenuName(3081)));
                    // Declining costs 20 relation with faction 1.
                    player.ModifyRelation(1, -20);
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3082, "20"), null, true));
                }

                answer = 0;

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                // Event collection slot 5 belongs to this event.
                if (Controller.eventCollections[5] == false)
                {
                    RecordController.GainEventCollection(5);
                }
                #endregion
                break;
            // A player fleet offers to stir up unrest on an enemy planet. Planets of active
            // enemies qualify when their loyalty is below 90, or when their owner holds more than
            // one planet; a non-leader player fleet on the map must also be within distance 8.
            case 7:
                #region Type7
                List<int> roitFleetTemp = new List<int>();
                Dictionary<int, List<Fleet>> roitFleetTemp2 = new Dictionary<int, List<Fleet>>();
                List<Planet> roitPlanetTemp = new List<Planet>();

                foreach (int id in player.Enemies)
                {
                    Faction f = Informations.Instance.GetFaction(id);
                    if (f.active == 1)
                    {
                        foreach (int planetId in f.planets)
                        {
                            Planet p = Informations.Instance.GetPlanet(planetId);
                            if (p.loyalty < 90 || f.planets.Count > 1)
                            {
                                roitPlanetTemp.Add(p);
                            }
                        }
                    }
                }

                foreach (Planet p in roitPlanetTemp)
                {
                    List<Fleet> temp = new List<Fleet>();
                    foreach (Fleet f in player.fleets)
                    {
                        if (f.commander != player.leader)
                        {
                            if (f.lost == 0 && f.point.Distance(p.point) <= 8)
                            {
                                temp.Add(f);
                            }
                        }
                    }
                    if (temp.Count > 0)
                    {
                        roitFleetTemp.Add(p.id);
                        roitFleetTemp2.Add(p.id, temp);
                    }
                }

                int targetPlanetId7 = roitFleetTemp[Random.Range(0, roitFleetTemp.Count)];
                List<Fleet> roitOdds = roitFleetTemp2[targetPlanetId7];
                Fleet roitFleet = roitOdds[Random.Range(0, roitOdds.Count)];
                int roitCommanderId7 = roitFleet.commander;

                Planet targetPlanet7 = Informations.Instance.GetPlanet(targetPlanetId7);
                Commander roitCommander7 = Informations.Instance.GetCommander(roitCommanderId7);
                // The cost rises with loyalty and defence and is kept between 1000 and 2500
                // supply. For example, loyalty 60 and defence 300 give 300 + 300 + 500 = 1100.
                int roitSpend = targetPlanet7.loyalty * 5 + targetPlanet7.defence + 500;
                roitSpend = Mathf.Clamp(roitSpend, 1000, 2500);
                Faction targetFaction7 = Informations.Instance.GetFaction(targetPlanet7.faction);

                string targetPlanetName7 = LanguageCollect.Instance.GetMenuName(targetPlanet7.name);
                string roitCommanderName7 = LanguageCollect.Instance.GetMenuName(roitCommander7.name);
                string targetFactionName7 = LanguageCollect.Instance.GetMenuName(targetFaction7.name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, 0, 0, roitCommanderId7);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(roitCommanderId7, LanguageCollect.Instance.GetMenuName(3088, targetPlanetName7)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3089)));

                owner.dialogueCtrl.eventShow.Speak(roitCommanderId7);
                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(roitCommanderId7, LanguageCollect.Instance.GetMenuName(3090, targetPlanetName7, roitSpend.ToString(), targetPlanetName7), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3091, roitCommanderName7, targetPlanetName7)));

                    player.supply -= roitSpend;
                    Informations.Instance.eventSupply -= roitSpend;
                    owner.upUICtrl.ShowResource();

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3092, roitSpend.ToString(), targetPlanetName7), null, false));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3093, roitCommanderName7)));

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3094, targetPlanetName7), null, false));
                }

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                if (answer > 0)
                {
                    yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(targetPlanet7.point)));
                    owner.dialogueCtrl.mask.SetActive(true);
                    // The planet defects to the player when the commander's administer plus 20
                    // reaches its loyalty and its owner would still keep another planet. For
                    // example, administer 45 against loyalty 60 passes because 65 >= 60. Both
                    // factions' fleets and the map are then rebuilt.
                    if (roitCommander7.administer + 20 >= targetPlanet7.loyalty && targetFaction7.planets.Count > 1)
                    {
                        SoundController.Instance.PlaySound("Effect/UI/battleWin");
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(roitCommanderId7, LanguageCollect.Instance.GetMenuName(3095, targetPlanetName7, targetPlanetName7), null, false));
                        targetFaction7.GiveUpPlanet(targetPlanetId7, Controller.playFaction);
                        
                        owner.FactionFleetOut(Controller.playFaction);
                        owner.FactionFleetOut(targetFaction7.id);
                        owner.CreatePlanets();
                        owner.CreateFleets();

                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3096, roitSpend.ToString(), targetPlanetName7), null, true));
                    }
                    else
                    {
                        // Otherwise a 50% roll damages the planet: trade, industry and defence are
                        // each scaled to 50–70%, and loyalty drops by administer + 5, clamped at
                        // 0. Failing the roll changes nothing.
                        if (Random.Range(0, 100) < 50)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(roitCommanderId7, LanguageCollect.Instance.GetMenuName(3097, targetPlanetName7, targetPlanetName7, targetFactionName7), null, false));
                            targetPlanet7.trade = (int)(targetPlanet7.trade * Random.Range(0.5f, 0.7f));
                            targetPlanet7.industry = (int)(targetPlanet7.industry * Random.Range(0.5f, 0.7f));
                            targetPlanet7.defence = (int)(targetPlanet7.defence * Random.Range(0.5f, 0.7f));

                            int tempSpeak = roitCommander7.administer + 5;
                            targetPlanet7.loyalty = Mathf.Clamp(targetPlanet7.loyalty - tempSpeak, 0, 100);

                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3098, targetPlanetName7), null, true));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(roitCommanderId7, LanguageCollect.Instance.GetMenuName(3099, targetPlanetName7), null, false));
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3100, targetPlanetName7, targetFactionName7), null, true));
                        }

                    }
                }

                // Event collection slot 6 belongs to this event.
                if (Controller.eventCollections[6] == false)
                {
                    RecordController.GainEventCollection(6);
                }
                #endregion
                break;
            // A player commander from the assassin table offers to kill an enemy commander. The
            // mini-game is the same as in case 2, but no faction pays. Candidate targets are enemy
            // fleets on the map within distance 8 of such a non-leader player fleet, keyed by the
            // target's commander id.
            case 11:
                #region Type11
                List<Fleet> assassinAbleTemp = new List<Fleet>();
                Dictionary<int, List<Fleet>> targetFleetTemp11 = new Dictionary<int, List<Fleet>>();
                foreach(int fi in player.Enemies)
                {
                    Faction f = Informations.Instance.GetFaction(fi);
                    for (int i = f.fleets.Count - 1; i >= 0; i--)
                    {
                        List<Fleet> temp = new List<Fleet>();
                        if(f.fleets[i].lost == 0)
                        {
                            foreach(Fleet fl in player.fleets)
                            {
                                if(fl.commander != player.leader)
                                {
                                    if(fl.lost == 0 && Assassins.Contains(fl.commander) && f.fleets[i].point.Distance(fl.point) <= 8)
                                    {
                                        temp.Add(fl);
                                    }
                                }
                            }
                        }
                        if(temp.Count > 0)
                        {
                            assassinAbleTemp.Add(f.fleets[i]);
                            targetFleetTemp11.Add(f.fleets[i].commander, temp);
                        }
                    }
                }

                Fleet targetFleet11 = assassinAbleTemp[Random.Range(0, assassinAbleTemp.Count)];
                List<Fleet> assassinTemp = targetFleetTemp11[targetFleet11.commander];
                Fleet assassinFleet11 = assassinTemp[Random.Range(0, assassinTemp.Count)];

                int targetCommanderId11 = targetFleet11.commander;
                int assassinCommanderId11 = assassinFleet11.commander;

                Commander targetCommander11 = Informations.Instance.GetCommander(targetCommanderId11);
                Commander assassinCommander11 = Informations.Instance.GetCommander(assassinCommanderId11);
                Faction targetFaction11 = Informations.Instance.GetFaction(targetFleet11.faction);

                string targetName11 = LanguageCollect.Instance.GetMenuName(targetCommander11.name);
                string assassinName11 = LanguageCollect.Instance.GetMenuName(assassinCommander11.name);
                string targetFactionName11 = LanguageCollect.Instance.GetMenuName(targetFaction11.name);

                owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
                owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, 0, 0, assassinCommanderId11);
                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(3167, playerTitle, targetFactionName11, targetName11)));
                yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3168, targetName11)));
                owner.dialogueCtrl.eventShow.Speak(assassinCommanderId11);
                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(3169, playerTitle), 3175, 3176));

                owner.dialogueCtrl.okButton.onClick.AddListener(delegate ()
                {
                    answer = 1;
                });
                owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate ()
                {
                    answer = 0;
                });

                answer = -1;
                while (answer < 0)
                {
                    yield return 0;
                }

                RemoveListeners();
                if (answer > 0)
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonH");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3170, targetName11)));

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3171, assassinName11, targetName11), null, false));
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(player.leader, LanguageCollect.Instance.GetMenuName(3172, targetFactionName11)));

                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3173, assassinName11), null, false));
                }

                owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);
                yield return new WaitForSeconds(0.2f);
                owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

                if (answer > 0)
                {
                    yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(assassinFleet11.point)));
                    owner.dialogueCtrl.mask.SetActive(true);
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2967), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2968, targetName11),
                        1829, new List<int>() { 2969, 2970 }));

                    answer = -1;
                    owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(0);
                    });

                    owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                    {
                        owner.dialogueCtrl.Select(1);
                    });

                    owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                    {
                        answer = owner.dialogueCtrl.selectOrder;
                    });

                    while (answer < 0)
                    {
                        yield return 0;
                    }

                    RemoveListeners();

                    bool success = false;
                    if (answer == 0)
                    {
                        // First stage: the same military or administer checks at stat*2+20 percent
                        // as in case 2.
                        success = (Random.Range(0, 100) < assassinCommander11.military * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2971, assassinName11, targetName11), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2972, assassinName11, targetName11), null, false));
                        }

                    }
                    else if (answer == 1)
                    {
                        success = (Random.Range(0, 100) < assassinCommander11.administer * 2 + 20);

                        if (success)
                        {
                            SoundController.Instance.PlaySound("Effect/UI/join");
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2973, assassinName11, targetName11), null, false));
                        }
                        else
                        {
                            SoundController.Instance.PlaySound("Effect/UI/trick");
                            yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2974, assassinName11, targetName11, assassinName11), null, false));
                        }
                    }

                    if (success)
                    {
                        yield return StartCoroutine(owner.dialogueCtrl.SelectOptionOneButton(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2975, targetName11),
                        1829, new List<int>() { 2976, 2977, 2978 }));

                        answer = -1;
                        owner.dialogueCtrl.selectOptionButtons[0].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(0);
                        });

                        owner.dialogueCtrl.selectOptionButtons[1].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(1);
                        });

                        owner.dialogueCtrl.selectOptionButtons[2].onClick.AddListener(delegate ()
                        {
                            owner.dialogueCtrl.Select(2);
                        });

                        owner.dialogueCtrl.checkButton.onClick.AddListener(delegate ()
                        {
                            answer = owner.dialogueCtrl.selectOrder;
                        });

                        while (answer < 0)
                        {
                            yield return 0;
                        }

                        RemoveListeners();

                        switch (answer)
                        {
                            case 0:
                                // The three methods use the same base chances and id lists as case
                                // 2.
                                int temp = 60;
                                if (Assassins.Contains(targetCommanderId11))
                                {
                                    temp -= 20;
                                }

                                success = (Random.Range(0, 100) < temp);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2979, assassinName11, targetName11), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2980, assassinName11, targetName11), null, false));
                                }
                                break;
                            case 1:
                                int temp2 = 55;
                                List<int> tempI = new List<int>() { 28, 39, 51 };
                                List<int> tempII = new List<int>() { 28, 39, 51, 27, 14, 33, 50, 52 };
                                if (tempI.Contains(assassinCommanderId11))
                                {
                                    temp2 += 20;
                                }
                                if (tempII.Contains(targetCommanderId11))
                                {
                                    temp2 -= 20;
                                }

                                success = (Random.Range(0, 100) < temp2);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2981, assassinName11, targetName11, targetName11), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2982, assassinName11, targetName11, targetName11), null, false));
                                }
                                break;
                            case 2:
                                int temp3 = 55;
                                List<int> tempIII = new List<int>() { 31, 40 };
                                List<int> tempIV = new List<int>() { 31, 40, 48, 53, 58 };
                                if (tempIII.Contains(assassinCommanderId11))
                                {
                                    temp3 += 20;
                                }
                                if (tempIV.Contains(targetCommanderId11))
                                {
                                    temp3 -= 20;
                                }

                                success = (Random.Range(0, 100) < temp3);
                                if (success)
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/join");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2983, assassinName11, targetName11, targetName11), null, false));
                                }
                                else
                                {
                                    SoundController.Instance.PlaySound("Effect/UI/trick");
                                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(assassinCommanderId11, LanguageCollect.Instance.GetMenuName(2984, assassinName11, targetName11, targetName11), null, false));
                                }
                                break;
                            default:
                                break;
                        }
                    }


                    // Success and failure have the same effects as in case 2; here the target's
                    // faction is taken from the target fleet.
                    if (success)
                    {
                        targetFleet11.status = FleetStatement.NORMAL;
                        targetFleet11.lost = 3;
                        targetFleet11.deadPoint = targetFleet11.point;
                        owner.GetStrategyPoint(targetFleet11.point).fleet = null;
                        targetFleet11.point = new Point(-1, -1);
                        targetFaction11.RemoveGovernor(targetCommanderId11);
                        Destroy(targetFleet11.controller.gameObject);

                        assassinCommander11.GetCommanderExp(20);
                        owner.CreatePlanets();

                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2985, playerTitle, assassinName11, targetName11), null, true));
                    }
                    else
                    {
                        int speakTemp = Random.Range(0, 100);
                        if (speakTemp < 30)
                        {
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2986, playerTitle, assassinName11), null, true));
                        }
                        else if (speakTemp < 70)
                        {
                            player.ModifyRelation(targetFleet11.faction, -20);
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2987, playerTitle, assassinName11, targetFactionName11, targetFactionName11, "20"), null, true));
                        }
                        else
                        {
                            assassinFleet11.status = FleetStatement.NORMAL;
                            assassinFleet11.lost = 3;
                            assassinFleet11.deadPoint = assassinFleet11.point;
                            owner.GetStrategyPoint(assassinFleet11.point).fleet = null;
                            assassinFleet11.point = new Point(-1, -1);
                            player.RemoveGovernor(assassinCommanderId11);
                            Destroy(assassinFleet11.controller.gameObject);

                            owner.CreatePlanets();
                            player.ModifyRelation(targetFleet11.faction, -20);
                            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(2988, playerTitle, assassinName11, targetFactionName11, "20"), null, true));

                        }
                    }

                }

                answer = 0;

                // This event is recorded in event collection slot 10.
                if (Controller.eventCollections[10] == false)
                {
                    RecordController.GainEventCollection(10);
                }
                #endregion
                break;
                
        }

        // Waits one frame after any event before switching to the main strategy state.
        yield return 0;
        owner.ChangeState<StrategyMainState>();
    }

    /// <summary>
    /// Settles a bought trade: the payout is added to gold and to the event ledger, the counsellor
    /// announces the result, and tradeLog is reset so MonthInit stops checking it.
    /// </summary>
    IEnumerator CheckTradeResult()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);


        // The base is the same price ladder used at purchase: goods types 1–2 2000, 3–4 3000, 5–6
        // 4000, 7 5000.
        int goldChange = 2000;
        if (player.tradeLog[1] <= 2)
        {
            goldChange = 2000;
        }
        else if (player.tradeLog[1] <= 4)
        {
            goldChange = 3000;
        }
        else if (player.tradeLog[1] <= 6)
        {
            goldChange = 4000;
        }
        else
        {
            goldChange = 5000;
        }

        // The kind sets the first factor: (1 + kind) * 0.5 gives 1.0 for kind 1 and 1.5 for kind
        // 2. The tier then multiplies it by 2.0–3.0, 1.5–2.0 or 0.3–0.5.
        float temp = (1 + player.tradeLog[0]) * 0.5f;
        switch (player.tradeLog[2])
        {
            case 1:
                temp *= Random.Range(2.0f, 3.0f);
                break;
            case 2:
                temp *= Random.Range(1.5f, 2.0f);
                break;
            case 3:
                temp *= Random.Range(0.3f, 0.5f);
                break;
        }

        // The result is rounded down to a hundred. For example, goods type 3 with kind 2 and tier
        // factor 2.4 gives 3000 * 3.6 = 10800. Goods type 1 with kind 1 and factor 0.4 returns 800
        // on a price of 2000.
        int tempChange2 = (int)(goldChange * temp * 0.01) * 100;
                
        player.gold += tempChange2;
        Informations.Instance.eventGold += tempChange2;
        owner.upUICtrl.ShowResource();

        string type = LanguageCollect.Instance.GetMenuName(player.tradeLog[1] + 3040);
        string name = LanguageCollect.Instance.GetMenuName(player.leaderTitle);

        // The announcement follows the tier. Tier 3 picks one of two texts at random.
        switch (player.tradeLog[2])
        {
            case 1:
                SoundController.Instance.PlaySound("Effect/UI/battleWin");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3055, name, type, tempChange2.ToString()), null, true));
                break;
            case 2:
                SoundController.Instance.PlaySound("Effect/UI/join");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3056, name, type, tempChange2.ToString()), null, true));
                break;
            case 3:
                SoundController.Instance.PlaySound("Effect/UI/trick");
                if(Random.Range(0, 100) < 50)
                {
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3057, name, type, tempChange2.ToString()), null, true));
                }
                else
                {
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), LanguageCollect.Instance.GetMenuName(3058, name, type, type, tempChange2.ToString()), null, true));
                }
                break;
        }


        // A fresh zero array sets slot 0 back to 0, which MonthInit reads as "no pending trade".
        player.tradeLog = new int[5];
    }
    #endregion
}
