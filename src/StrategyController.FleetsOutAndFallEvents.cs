/*
 * Moves fleets out of planets they may not hold and plays one-time story events when factions fall
 * on the strategy map. Fleet placement is read and written through GetStrategyPoint, whose
 * per-cell fleet slot is kept in step with each Fleet's point field. SetFleetOut moves one fleet
 * to a random nearby allowed cell, and FactionFleetOut decides which fleets on or of a faction's
 * planets must move, recursing into vassals. CheckSeige and GetSystem are lookups over planets and
 * map cells. CheckWinBonus and FactionFallEventCheck are coroutines run through StartCoroutine;
 * the latter plays scripted dialogue, then changes wars, faction data or fleets, and sets a
 * history flag so each event fires once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class StrategyController : StateMachine
{
    /// <summary>
    /// 城市遭到舰队围攻
    /// </summary>
    /// <param name="planet"></param>
    /// <returns></returns>
    public int CheckSeige(Planet planet)
    {
        // Only a fleet occupying the planet's exact cell counts; fleets on neighbouring cells do
        // not besiege the planet.
        if (GetStrategyPoint(planet.point).fleet != null)
        {
           Faction faction = Informations.Instance.GetFaction(GetStrategyPoint(planet.point).fleet.faction);
            // An unowned planet (faction 0) is besieged by any fleet on it, whatever its faction;
            // an owned one only by a fleet whose faction lists the owner among its Enemies.
            // Example: a faction-3 fleet on a faction-5 planet returns 3 when faction 3's Enemies
            // contains 5, otherwise -1.
            if (faction.Enemies.Contains(planet.faction) || planet.faction == 0)
            {
                return faction.id;
            }
        }
        // -1 means no siege: either no fleet on the cell or a fleet whose faction is not hostile
        // to the owner.
        return -1;
    }

    /// <summary>
    /// 通过据点获取星系
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public int GetSystem(Point point)
    {
        // Nearest-planet search that starts with planet 1 as the best guess and then scans ids 2
        // to planetNum inclusive.
        int returnValue = 1; float distance = point.Distance(Informations.Instance.GetPlanet(1).point);
        for (int i = 2; i <= Informations.planetNum; i++)
        {
            Planet planet = Informations.Instance.GetPlanet(i);
            // Strict less-than keeps the lowest id among equally near planets: if planets 2 and 5
            // are both 3.0 away and nothing is closer, 2 is returned.
            if (point.Distance(planet.point) < distance)
            {
                returnValue = i; distance = point.Distance(planet.point);
            }
        }
        return returnValue;
    }

    /// <summary>
    /// 势力出兵
    /// </summary>
    /// <param name="fa"></param>
    public void FactionFleetOut(int fa)
    {
        // Runs two passes for faction fa, then repeats for each vassal. The first pass moves
        // foreign fleets off fa's planets; the second moves fa's own fleets off other factions'
        // planets. In both, a fleet is moved when the other side is neither fa, a friend of fa nor
        // an enemy of fa, or when it is an enemy and the planet has at least one fort.
        Faction faction = Informations.Instance.GetFaction(fa);
        foreach (int p in faction.planets)
        {
            Point point = Informations.Instance.GetPlanet(p).point;
            if (GetStrategyPoint(point).fleet != null)
            {
                Fleet fleet = GetStrategyPoint(point).fleet;
                // Fleets whose lost value is not 0, or that stand on a point CheckPoint rejects,
                // are left where they are.
                if (fleet.lost == 0 && CheckPoint(fleet.point))
                {
                    // Friendly fleets match neither branch and stay; an enemy fleet also stays on
                    // a planet whose FortCount is 0.
                    if (fleet.faction !=fa && !faction.CheckFriend(fleet.faction) && !faction.Enemies.Contains(fleet.faction))
                        SetFleetOut(fleet);
                    else if (faction.Enemies.Contains(fleet.faction) && Informations.Instance.GetPlanet(p).FortCount() > 0)
                        SetFleetOut(fleet);
                }
            }
        }
      
        // Second pass looks from the fleet's side: only planets owned by a faction id above 0 are
        // considered, so fa's fleets on unowned planets are never moved here.
        foreach(Fleet fleet in faction.fleets)
        {
            if (fleet.lost == 0 && CheckPoint(fleet.point))
            {
                StrategyPoint strategyPoint = GetStrategyPoint(fleet.point);
                if (strategyPoint.planet!= null && strategyPoint.planet.faction>0)
                {
                    // Same rule as the first pass with the planet's owner in place of the fleet's
                    // faction: a neutral owner always forces the move, an enemy owner only when
                    // the planet has forts.
                    if (strategyPoint.planet.faction != fa && !faction.CheckFriend(strategyPoint.planet.faction) && !faction.Enemies.Contains(strategyPoint.planet.faction))
                        SetFleetOut(fleet);
                    else if (faction.Enemies.Contains(strategyPoint.planet.faction) && strategyPoint.planet.FortCount() > 0)
                        SetFleetOut(fleet);
                }
            }
        }
        // Each vassal is processed through recursion with its own planets, fleets and diplomacy,
        // not fa's.
        if (faction.vassals.Count > 0)
        {
            foreach (int v in faction.vassals)
            {
                FactionFleetOut(v);
            }
        }
    }

    /// <summary>
    /// 舰队开出
    /// </summary>
    /// <param name="fleet"></param>
    private void SetFleetOut(Fleet fleet)
    {
        // Moves the fleet to a randomly chosen acceptable cell found at the smallest search size i
        // that yields one, keeping the cell slots and fleet.point consistent.
        Point point = fleet.point;
        Faction faction = Informations.Instance.GetFaction(fleet.faction);
        int i = 0;
        List<Point> points = new List<Point>();
        // Each round rescans the whole area for the current i from scratch and stops after the
        // first round with at least one candidate, so candidates may lie at any distance up to i,
        // not only on the outer edge.
        while (points.Count == 0)
        {
            ++i;
            // Left part of the area: columns x-i to x-1 and rows y-(i-1) to y+(i-1). At i=1 this
            // is only (x-1, y); the diagonal cells (x-1, y±1) first appear at i=2.
            for (int n = -i; n < 0; n++)
            {
                for (int m = 0; m < i; m++)
                {
                    Point point1 = new Point(point.x + n, point.y + m);
                    // A cell is acceptable when CheckPoint allows it, no fleet occupies it, and it
                    // has no planet or holds a planet of the fleet's faction, of a friend, or with
                    // no forts.
                    if (CheckPoint(point1))
                    {
                        StrategyPoint strategyPoint = GetStrategyPoint(point1);
                        if (strategyPoint.fleet == null)
                        {
                            if (strategyPoint.planet == null || fleet.faction == strategyPoint.planet.faction || faction.CheckFriend(strategyPoint.planet.faction) ||
                                strategyPoint.planet.FortCount() == 0)
                                points.Add(point1);
                        }
                    }
                    Point point2 = new Point(point.x + n, point.y - m);
                    // point2 mirrors point1 across the fleet's row and is checked with the same
                    // acceptance rule.
                    if (point1 != point2 && CheckPoint(point2))
                    {
                        StrategyPoint strategyPoint = GetStrategyPoint(point2);
                        if (strategyPoint.fleet == null)
                        {
                            if (strategyPoint.planet == null || fleet.faction == strategyPoint.planet.faction || faction.CheckFriend(strategyPoint.planet.faction) ||
                                strategyPoint.planet.FortCount() == 0)
                                points.Add(point2);
                        }
                    }
                }
            }
            // Right part of the area: columns x to x+i and rows y-i to y+i. At i=1 it covers (x,
            // y±1), (x, y), (x+1, y±1) and (x+1, y); the fleet's own cell at n=0, m=0 is rejected
            // while its strategy point still records a fleet.
            for (int n = 0; n <= i; n++)
            {
                for (int m = i; m >= 0; m--)
                {
                    Point point1 = new Point(point.x + n, point.y + m);
                    if (CheckPoint(point1))
                    {
                        StrategyPoint strategyPoint = GetStrategyPoint(point1);
                        if (strategyPoint.fleet == null)
                        {
                            if (strategyPoint.planet == null || fleet.faction == strategyPoint.planet.faction || faction.CheckFriend(strategyPoint.planet.faction) ||
                                strategyPoint.planet.FortCount() == 0)
                                points.Add(point1);
                        }
                    }
                    Point point2 = new Point(point.x + n, point.y - m);
                    if (point1 != point2 && CheckPoint(point2))
                    {
                        StrategyPoint strategyPoint = GetStrategyPoint(point2);
                        if (strategyPoint.fleet == null)
                        {
                            if (strategyPoint.planet == null || fleet.faction == strategyPoint.planet.faction || faction.CheckFriend(strategyPoint.planet.faction) ||
                                strategyPoint.planet.FortCount() == 0)
                                points.Add(point2);
                        }
                    }

                }
            }
        }
        // Integer Random.Range excludes the upper bound, so any index from 0 to points.Count-1 can
        // be picked.
        Point outPoint = points[Random.Range(0, points.Count)];
        // The old cell is cleared before the new one is set, then fleet.point is updated so the
        // fleet and the new cell's slot agree.
        GetStrategyPoint(point).fleet = null;
        GetStrategyPoint(outPoint).fleet = fleet;
        fleet.point = outPoint;
        // SortingOrder is called on the fleet's view after the move, so fleet.controller must be
        // set for any fleet passed here.
        fleet.controller.SortingOrder();
    }

    /// <summary>
    /// 检测指挥官特殊胜利奖励
    /// </summary>
    /// <param name="fleet"></param>
    /// <returns></returns>
    public IEnumerator CheckWinBonus(Fleet fleet)
    {
        // Only fleets with a commander id above 0 can earn a bonus, and the commander's talent
        // selects at most one branch; other talents give nothing.
        if (fleet.commander > 0)
        {
            Commander commander = Informations.Instance.GetCommander(fleet.commander);
            Faction faction = Informations.Instance.GetFaction(fleet.faction);
            if (commander.talent == 22)
            {
                foreach (Unit unit in fleet.units)
                {
                    // Every unit's energy is refilled to EnergyMax before the commander's line is
                    // shown.
                    unit.energy = unit.EnergyMax;
                }
                yield return StartCoroutine(dialogueCtrl.TalkShort(fleet.commander, LanguageCollect.Instance.GetMenuName(2583), null, true));
            }
            else if (commander.talent == 26)
            {
                // Integer Random.Range excludes its upper bound, so the supply gain is 500 to
                // 1999; it is added after the commander's line, e.g. a roll of 1200 raises the
                // faction's supply by 1200.
                int count = Random.Range(500, 2000);
                yield return StartCoroutine(dialogueCtrl.TalkShort(fleet.commander, LanguageCollect.Instance.GetMenuName(2584), null, true));
                faction.supply += count;
                // Only the player's faction gets the extra event line with the amount and the
                // resource refresh; other factions receive the supply without a message.
                if (fleet.faction == Controller.playFaction)
                {
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2586, count.ToString()), null, true));
                    upUICtrl.ShowResource();
                }
            }
            else if (commander.talent == 43)
            {
                foreach (Unit unit in fleet.units)
                {
                    // Every unit's power is restored to PowerMax, and fleet.controller.Show is
                    // called after the dialogue.
                    unit.power = unit.PowerMax;
                }
                yield return StartCoroutine(dialogueCtrl.TalkShort(fleet.commander, LanguageCollect.Instance.GetMenuName(2588), null, true));
                fleet.controller.Show();
            }
        }
    }

    /// <summary>
    /// 势力被灭事件检测
    /// </summary>
    /// <param name="winFaction"></param>
    /// <param name="defeatFaction"></param>
    /// <returns></returns>
    private IEnumerator FactionFallEventCheck(int winFaction, int defeatFaction)
    {
        //西部王国灭亡
        if (defeatFaction == 14 && Informations.Instance.GetFaction(15).active == 1 && Controller.historyEvents[0] == false)
        {
            // Each block below needs its own defeated faction id and an unset history flag; the
            // ids differ, so one call triggers at most one block. Shared pattern: event music, the
            // panel slides from menuTransformUp to the centre, a 0.5 s wait, a scripted talk
            // sequence, then the panel slides back and is hidden with the mask after 0.2 s, before
            // any game state changes.
            SoundController.Instance.PlayBackgroundMusic("Music/02Event");
            Faction faction = Informations.Instance.GetFaction(15);
            int chiefCouncillor = faction.leader;
            int chiefChamberlain = faction.GetCounsellor();
            int copperKeeper = faction.GetChiefStaff();
            // The panel is placed at the upper anchor first so the AnchorTo call animates it from
            // there into the centre.
            this.dialogueCtrl.eventShowUI.anchoredPosition = this.dialogueCtrl.menuTransformUp;
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(true); 
            this.dialogueCtrl.eventShow.Show(15, chiefCouncillor, chiefChamberlain, copperKeeper, 0);
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformCenter, 0.2f);
            // The 0.5 s wait outlasts the 0.2 s slide-in, so the first line starts after the panel
            // has arrived.
            yield return new WaitForSeconds(0.5f);
            // Each talk is yielded, so lines play strictly one after another; speaker ids are
            // faction 15's roles read above.
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(copperKeeper, LanguageCollect.Instance.GetMenuName(3215), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3216), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefChamberlain, LanguageCollect.Instance.GetMenuName(3217), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3218), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3219), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(copperKeeper, LanguageCollect.Instance.GetMenuName(3220), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3221), null, false));
            yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3222), null, false));
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformUp, 0.2f);
            // The wait matches the 0.2 s slide-out, so the panel is deactivated only after it has
            // left the centre.
            yield return new WaitForSeconds(0.2f);
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
            this.dialogueCtrl.mask.gameObject.SetActive(false);
            // Faction 15 declares war on every active faction that has no suzerain. Fleets are then
            // re-evaluated for every visited faction, because new wars change which planets each
            // fleet may hold.
            for (int i = 1; i < Informations.factionNum; i++)
            {
                int f = i;
                Faction faction1 = Informations.Instance.GetFaction(f);
                // The war condition excludes faction 15 itself, inactive factions and any faction
                // whose suzerain is above 0; the loop visits ids 1 to factionNum-1.
                if (f != 15 && faction1.active == 1 && faction1.suzerain <= 0)
                {
                    faction.DeclareWar(f);
                }
                this.FactionFleetOut(f);
            }
           
            // Faction 15's fleets are re-evaluated a second time.
            this.FactionFleetOut(15);
            // CreatePlanets and CreateFleets are called only after every war declaration and fleet
            // move of this block.
            this.CreatePlanets();
            this.CreateFleets();
            // Setting the flag keeps the event from replaying; collection entry 11 is granted only
            // if it is not already held.
            Controller.historyEvents[0] = true;
            if (Controller.eventCollections[11] == false)
            {
                RecordController.GainEventCollection(11);
            }
        }
        //凤冢帝国灭亡事件
        if (defeatFaction == 7 && Informations.Instance.GetFaction(1).active == 1 && Informations.Instance.GetFaction(6).active == 1
            && Informations.Instance.GetFaction(1).Enemies.Contains(6) == false && Controller.historyEvents[1] == false)
        {
            // Runs when faction 7 falls while factions 1 and 6 are both active and faction 1's
            // Enemies does not yet contain 6; faction 6's roles and commander 2 are the speakers.
            SoundController.Instance.PlayBackgroundMusic("Music/02Event");
            Faction faction = Informations.Instance.GetFaction(6);
            int chiefCouncillor = faction.leader;
            int chiefChamberlain = faction.GetCounsellor();
            int copperKeeper = faction.GetChiefStaff();
            this.dialogueCtrl.eventShowUI.anchoredPosition = this.dialogueCtrl.menuTransformUp;
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(true); 
            // The fifth Show argument is 2, the same commander id that speaks in this scene.
            this.dialogueCtrl.eventShow.Show(6, chiefCouncillor, chiefChamberlain, copperKeeper, 2);
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3223), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefChamberlain, LanguageCollect.Instance.GetMenuName(3224), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3225), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3226), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3227), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3228), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3229), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3230), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3231), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3232), null, false));
            yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3233), null, false));
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
            this.dialogueCtrl.mask.gameObject.SetActive(false);

            // Faction 6 declares war on faction 1, then fleets of both sides are re-evaluated, 1
            // first and then 6, so fleets now standing on the new enemy's fortified planets are
            // pushed to nearby cells.
            faction.DeclareWar(1);
            this.FactionFleetOut(1);
            this.FactionFleetOut(6);
            this.CreatePlanets();
            this.CreateFleets();
            // Flag 1 and collection entry 12 mark this event as done.
            Controller.historyEvents[1] = true;
            if (Controller.eventCollections[12] == false)
            {
                RecordController.GainEventCollection(12);
            }
        }
        //细节氏族灭亡事件
        if (defeatFaction == 6 && Informations.Instance.GetFaction(1).active == 1 && Informations.Instance.GetFaction(7).active == 1
            && Informations.Instance.GetFaction(1).Enemies.Contains(7) == false && Controller.historyEvents[2] == false)
        {
            // Counterpart of the previous event with factions 6 and 7 swapped: it fires when 6
            // falls while 1 and 7 are active and faction 1 has not listed 7 as an enemy.
            SoundController.Instance.PlayBackgroundMusic("Music/02Event");
            Faction faction = Informations.Instance.GetFaction(7);
            int chiefCouncillor = faction.leader;
            int chiefChamberlain = faction.GetCounsellor();
            int copperKeeper = faction.GetChiefStaff();
            this.dialogueCtrl.eventShowUI.anchoredPosition = this.dialogueCtrl.menuTransformUp;
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(true);
            this.dialogueCtrl.eventShow.Show(7, chiefCouncillor, chiefChamberlain, copperKeeper, 2);
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3234), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefChamberlain, LanguageCollect.Instance.GetMenuName(3235), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3236), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3237), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3238), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3239), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3240), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3241), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(2, LanguageCollect.Instance.GetMenuName(3242), null, false));
            yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3243), null, false));
            yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3244), null, false));
            this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
            this.dialogueCtrl.mask.gameObject.SetActive(false);

            // Faction 7 declares war on faction 1; both are re-evaluated, 1 then 7, before
            // CreatePlanets and CreateFleets run.
            faction.DeclareWar(1);
            this.FactionFleetOut(1);
            this.FactionFleetOut(7);
            this.CreatePlanets();
            this.CreateFleets();
            Controller.historyEvents[2] = true;
            if (Controller.eventCollections[13] == false)
            {
                RecordController.GainEventCollection(13);
            }
        }
        //联盟灭亡
        if (defeatFaction == 18 && Informations.Instance.GetFaction(17).active == 1)
        {
            // Needs faction 17 active and the victor to be faction 17 or one of its friends; any
            // other victor leaves flag 5 unset, so a later call meeting these conditions can still
            // trigger the event.
            if (winFaction == 17 || Informations.Instance.GetFaction(17).CheckFriend(winFaction))
            {
                if (Controller.historyEvents[5] == false)
                {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    Faction faction = Informations.Instance.GetFaction(17);
                    int leader = faction.leader;
                    int counsellor = faction.GetCounsellor();
                    int chiefStaff = faction.GetChiefStaff();
                    this.dialogueCtrl.eventShowUI.anchoredPosition = this.dialogueCtrl.menuTransformUp;
                    this.dialogueCtrl.eventShowUI.gameObject.SetActive(true); 
                    // Commander 61 is the fifth Show argument and speaks alongside faction 17's
                    // roles.
                    this.dialogueCtrl.eventShow.Show(17, leader, counsellor, chiefStaff, 61);
                    this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3282), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3283), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3284), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3285), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3286), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3287), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3288), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3289), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3290), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3291), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3292), null, false));
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3293), null, false));
                    this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    this.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    this.dialogueCtrl.mask.gameObject.SetActive(false);
                    // The only state change is a loss of 100 prestige for faction 17; no wars or
                    // fleets change, so CreatePlanets and CreateFleets are not called.
                    Informations.Instance.GetFaction(17).ModifyPrestige(-100);
                    Controller.historyEvents[5] = true;
                    if (Controller.eventCollections[16] == false)
                    {
                        RecordController.GainEventCollection(16);
                    }
                }
            }
        }
        //塞西尔帝国灭亡
        if (defeatFaction == 17 && Informations.Instance.GetFaction(18).active == 1)
        {
            // Counterpart of the previous block: faction 17 falls while 18 is active and the
            // victor is 18 or one of its friends.
            if (winFaction == 18 || Informations.Instance.GetFaction(18).CheckFriend(winFaction))
            {
                if (Controller.historyEvents[6] == false)
                {
                    SoundController.Instance.PlayBackgroundMusic("Music/02Event");
                    Faction faction = Informations.Instance.GetFaction(18);
                    int chiefCouncillor = faction.leader;
                    int chiefChamberlain = faction.GetCounsellor();
                    // The local named leader holds GetChiefStaff's result; it is the fourth Show
                    // argument and the first speaker.
                    int leader = faction.GetChiefStaff();
                    this.dialogueCtrl.eventShowUI.anchoredPosition = this.dialogueCtrl.menuTransformUp;
                    this.dialogueCtrl.eventShowUI.gameObject.SetActive(true); 
                    this.dialogueCtrl.eventShow.Show(18, chiefCouncillor, chiefChamberlain, leader, 61);
                    this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformCenter, 0.2f);
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3294), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3295), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3296), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3297), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3298), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3299), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3300), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3301), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3302), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3303), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3304), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(chiefCouncillor, LanguageCollect.Instance.GetMenuName(3305), null, false));
                    yield return StartCoroutine(dialogueCtrl.RoomTalkShort(61, LanguageCollect.Instance.GetMenuName(3306), null, false));
                    yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3307), null, false));
                    this.dialogueCtrl.eventShowUI.AnchorTo(this.dialogueCtrl.menuTransformUp, 0.2f);
                    yield return new WaitForSeconds(0.2f);
                    this.dialogueCtrl.eventShowUI.gameObject.SetActive(false);
                    this.dialogueCtrl.mask.gameObject.SetActive(false);
                    // After the scene faction 18 receives new name and leader-title text ids, 100
                    // prestige and colour style 19, and upUICtrl.Show is called afterwards.
                    Faction faction1 = Informations.Instance.GetFaction(18);
                    faction1.name = 3184;
                    faction1.leaderTitle = 3195;
                    faction1.ModifyPrestige(100);
                    faction1.colorStyle = 19;
                    this.upUICtrl.Show();
                    // A new faction-18 fleet under commander 61 starts at (-1, -1) with lost set
                    // to 0 and joins the faction's fleet list before any cell is found for it.
                    Fleet fleet = new Fleet(18, 61, new Point(-1, -1), false);
                    fleet.lost = 0;
                    faction1.fleets.Add(fleet);
                    List<int> planetList = new List<int>();
                    // Spawn candidates are faction 18's planets whose cell holds no fleet; the
                    // backward scan only changes list order, which the random pick ignores.
                    for (int p = faction1.planets.Count - 1; p >= 0; p--)
                    {
                        Planet planet = Informations.Instance.GetPlanet(faction1.planets[p]);
                        if (GetStrategyPoint(planet.point).fleet == null)
                        {
                            planetList.Add(faction1.planets[p]);
                        }
                    }
                    if (planetList.Count > 0)
                    {
                        int pId = planetList[Random.Range(0, planetList.Count)];
                        // The view is created from the fleet prefab under fleetList and linked
                        // both ways (view.fleet and fleet.controller) before Show; fleet.point is
                        // set before PointtoPos places the view, and the cell slot is filled so
                        // later occupancy checks see the fleet.
                        GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                        prefab.transform.SetParent(this.fleetList, false);
                        prefab.GetComponent<MapFleetController>().fleet = fleet;
                        fleet.controller = prefab.GetComponent<MapFleetController>();
                        prefab.GetComponent<MapFleetController>().Show();
                        fleet.point = Informations.Instance.GetPlanet(pId).point;
                        prefab.GetComponent<Transform>().localPosition = PointtoPos(fleet.point);
                        GetStrategyPoint(fleet.point).fleet = fleet;
                        prefab.GetComponent<MapFleetController>().SortingOrder();
                    }
                    else
                    {
                        // With every owned planet occupied, the search centres on the planet from
                        // GetGreatestPlanet and grows the GetCircle radius j by 1 each round until
                        // a cell with no fleet appears, taking the first such cell in GetCircle's
                        // order.
                        Planet planet = Informations.Instance.GetPlanet(faction1.GetGreatestPlanet());
                        Point point1 = new Point(-1, -1);
                        bool b = false;
                        int j = 0;
                        while (b == false)
                        {
                            j++;
                            List<Point> points = GetCircle(planet.point, j, false);
                            foreach (Point p1 in points)
                            {
                                if (GetStrategyPoint(p1).fleet == null)
                                {
                                    b = true;
                                    point1 = p1;
                                    break;
                                }
                            }
                        }
                        // The view is created only when CheckPoint accepts the found cell;
                        // otherwise the fleet stays in faction 18's list at (-1, -1) with no
                        // controller.
                        if (CheckPoint(point1))
                        {
                            GameObject prefab = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
                            prefab.transform.SetParent(this.fleetList, false);
                            prefab.GetComponent<MapFleetController>().fleet = fleet;
                            fleet.controller = prefab.GetComponent<MapFleetController>();
                            prefab.GetComponent<MapFleetController>().Show();
                            fleet.point = point1;
                            prefab.GetComponent<Transform>().localPosition = PointtoPos(fleet.point);
                            GetStrategyPoint(fleet.point).fleet = fleet;
                            prefab.GetComponent<MapFleetController>().SortingOrder();
                        }
                    }

                    // Commander 61 becomes faction 18's leader whether or not the new fleet was
                    // placed; then flag 6 and collection entry 17 are recorded.
                    faction1.leader = 61;
                    Controller.historyEvents[6] = true;
                    if (Controller.eventCollections[17] == false)
                    {
                        RecordController.GainEventCollection(17);
                    }
                }
            }
        }
    }
}
