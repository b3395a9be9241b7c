/*
 * Handles two jobs on the strategy map: working out and animating fleet movement, and settling the
 * result when one faction falls to another. Movement starts with GetMoveRange, a flood fill over
 * grid points that uses PointMoveCost for step costs and stores back-pointers; GetMovePoints lists
 * its cells and IMovePath follows its back-pointers. The grid helpers spawn or destroy marker
 * objects under four parent transforms, and ClearGrid empties all of them. IFactionFallResult
 * removes the defeated faction's fleets, hands the winner a new buildable type from GetOtherUnit,
 * and plays the fall dialogue before awaiting FactionFallEventCheck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyController : StateMachine
{
    /// <summary>
    /// Redraws the ally markers around selectPoint: one marker on each on-map cell one step away,
    /// plus a fleet tag for each fleet standing on those cells. The move and select parents are not
    /// cleared here.
    /// </summary>
    public void CreateFriendGrid()
    {
        // Unity's Destroy only takes effect at the end of the frame, so the old children stay in
        // the hierarchy until then.
        for (int i = targetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(targetGridBack.GetChild(i).gameObject);
        }
        for (int i = fleetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(fleetGridBack.GetChild(i).gameObject);
        }

        // Radius 1 without the centre gives the up to four orthogonal neighbours that pass
        // CheckPoint.
        List<Point> list = GetCircle(selectPoint, 1, false);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleetTarget/fleetTagetAlly"));
            gameObject.transform.SetParent(targetGridBack, false);
            gameObject.GetComponent<Transform>().localPosition = PointtoPos(list[i]);
            if (GetStrategyPoint(list[i]).fleet != null)
            {
                CreateFleetTag(GetStrategyPoint(list[i]).fleet);
            }
        }
        CreateSelectGrid();
    }

    /// <summary>
    /// Empties all four marker parents. IMovePath calls this once a move has been committed.
    /// </summary>
    public void ClearGrid()
    {
        for (int i = moveGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(moveGridBack.GetChild(i).gameObject);
        }
        for (int i = fleetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(fleetGridBack.GetChild(i).gameObject);
        }
        for (int i = targetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(targetGridBack.GetChild(i).gameObject);
        }
        for (int i = selectGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(selectGridBack.GetChild(i).gameObject);
        }
    }
    
    /// <summary>
    /// Returns the on-map points within a Manhattan (diamond) distance of radius from origin.
    /// Off-map points are dropped by CheckPoint.
    /// </summary>
    public List<Point> GetCircle(Point origin, int radius, bool hasCenter)
    {
        List<Point> points = new List<Point>();
        for (int i = -radius; i <= radius; i++)
        {
            // Each column i spans radius - |i| above and below, so radius 1 gives (−1,0), (0,−1),
            // (0,0), (0,1), (1,0): five points, or four without the centre.
            for (int j = -(radius - Mathf.Abs(i)); j <= (radius - Mathf.Abs(i)); j++)
            {
                Point point = new Point(origin.x + i, origin.y + j);
                if (CheckPoint(point))
                {
                    points.Add(point);
                }
            }
        }
        // Uses Point equality to find the centre. If origin was off the map it was never added,
        // and Remove does nothing.
        if (!hasCenter)
        {
            points.Remove(origin);
        }
        return points;
    }

    /// <summary>
    /// Flood fill from the fleet's cell. Each entry holds the best movement left on arrival and the
    /// cell it was reached from, so the map gives both the reachable set and a path back to the
    /// start. The start cell itself is included.
    /// </summary>
    public Dictionary<Point, MoveRange> GetMoveRange(Fleet fleet)
    {
        Dictionary<Point, MoveRange> boundaryPoints = new Dictionary<Point, MoveRange>();
        Dictionary<Point, MoveRange> moveRange = new Dictionary<Point, MoveRange>();

        // Player fleets get an empty range once actOver is set or moveBackPoint is on the map
        // (IMovePath sets it when a move begins). Other factions skip this check.
        if (fleet.actOver || CheckPoint(fleet.moveBackPoint))
        {
            if (fleet.faction == Controller.playFaction)
            {
                return moveRange;
            }
        }

        // The start cell has no predecessor, which (−1,−1) marks, and begins with the fleet's full
        // Move.
        MoveRange fleetRange = new MoveRange(new Point(-1, -1), fleet.Move);
        boundaryPoints.Add(fleet.point, fleetRange);
        while (boundaryPoints.Count > 0)
        {
            // The keys are copied first because the loop adds to and removes from boundaryPoints.
            // Cells found in this pass are expanded in the next pass.
            List<Point> pointList = new List<Point>(boundaryPoints.Keys);
            for (int i = pointList.Count - 1; i >= 0; i--)
            {
                Point[] dir = new Point[] { pointList[i].Up, pointList[i].Down, pointList[i].Left, pointList[i].Right }; 
                for (int d = 0; d < 4; d++)
                {
                    if (!moveRange.ContainsKey(dir[d]))
                    {
                        // A step costs 1, or 100 for a blocked cell, so with Move 2 in open space
                        // the values run 2, 1, 0 and the next step gives −1 and is rejected.
                        int moveCost = boundaryPoints[pointList[i]].moveLeft - PointMoveCost(fleet, dir[d]);
                        if(moveCost>=0)
                        {
                            if (boundaryPoints.ContainsKey(dir[d]))
                            {
                                // If a cell is already waiting on the boundary, it keeps whichever
                                // route leaves more movement, along with that route's predecessor.
                                if(moveCost > boundaryPoints[dir[d]].moveLeft)
                                {
                                    boundaryPoints[dir[d]] = new MoveRange(pointList[i], moveCost);
                                }                                    
                            }
                            else
                            {
                                boundaryPoints.Add(dir[d], new MoveRange(pointList[i], moveCost));
                            }
                        }
                    }
                }
                // Once expanded, a cell is final. The ContainsKey check above stops it from being
                // re-added, so Add cannot see a duplicate key.
                moveRange.Add(pointList[i], boundaryPoints[pointList[i]]);
                boundaryPoints.Remove(pointList[i]);
            }
        }
        return moveRange;
    }

    /// <summary>
    /// Lists the reachable cells. With target set, cells holding any fleet are removed, including
    /// the moving fleet's own start cell.
    /// </summary>
    public List<Point> GetMovePoints(Fleet fleet, bool target)
    {
        List<Point> listPoint = new List<Point>(GetMoveRange(fleet).Keys);

        if (listPoint.Count > 0 & target)
        {
            for (int i = listPoint.Count - 1; i >= 0; i--)
            {
                if (GetStrategyPoint(listPoint[i]).fleet != null)
                {
                    listPoint.Remove(listPoint[i]);
                }
            }
        }
        return listPoint;
    }

    /// <summary>
    /// Step cost into a cell. It is 100 for cells off the map, cells holding a fleet of another
    /// faction that isn't friendly, and cells with a non-friendly planet that still has forts;
    /// otherwise it is 1. Because 100 is far above the usual movement left, such cells block the
    /// flood fill and are never entered.
    /// </summary>
    public int PointMoveCost(Fleet fleet, Point point)
    {
        if (!CheckPoint(point))
        {
            return 100;
        }
        StrategyPoint strategyPoint = GetStrategyPoint(point);
        if (strategyPoint.fleet != null && strategyPoint.fleet.faction != fleet.faction && !Informations.Instance.GetFaction(fleet.faction).CheckFriend(strategyPoint.fleet.faction))
        {
            return 100;
        }
        if (strategyPoint.planet != null && strategyPoint.planet.faction != fleet.faction && !Informations.Instance.GetFaction(fleet.faction).CheckFriend(strategyPoint.planet.faction) && strategyPoint.planet.FortCount()>0)
        {
            return 100;
        }
        return 1;
    }

    /// <summary>
    /// Moves a fleet to point along the route stored by GetMoveRange, animating each cell in turn.
    /// The point must be in that range, or the dictionary lookup throws.
    /// </summary>
    public IEnumerator IMovePath(Fleet fleet, Point point)
    {
        if (fleet.point != point)
        {
            // The range is computed before moveBackPoint is set. Setting it first would make a
            // player fleet's range empty and the lookup would fail.
            Dictionary<Point, MoveRange> moveRange = GetMoveRange(fleet);
            fleet.moveBackPoint = new Point(fleet.point.x, fleet.point.y);

            List<Point> path = new List<Point>();
            Point beginPoint = fleet.point;
            Point endPoint = point;
            // Walks back-pointers from the goal until it reaches a cell whose predecessor is the
            // start. With start A, B reached from A and C from B, this collects C then B, and the
            // reverse gives [B, C]; an adjacent goal gives just [goal].
            while (moveRange[endPoint].previous != beginPoint)
            {
                path.Add(endPoint);
                endPoint = moveRange[endPoint].previous;
            }
            path.Add(endPoint);
            path.Reverse();

            // The start cell is emptied before the animation, so the fleet sits on no cell until
            // it is committed below. Show refreshes the planet that may have been hidden under the
            // fleet.
            GetStrategyPoint(beginPoint).fleet = null;
            if (GetStrategyPoint(beginPoint).planet != null)
            {
                GetStrategyPoint(beginPoint).planet.controller.Show();
            }

            // Each path cell is reached in ten MoveTowards steps. MoveTowards never overshoots its
            // target.
            for (int i = 0; i < path.Count; i++)
            {
                Vector3 begin = PointtoPos(fleet.point);
                Vector3 target = PointtoPos(path[i]);
                float distance = Vector3.Distance(begin, target);
                for (int j = 0; j < 10; j++)
                {
                    fleet.controller.transform.localPosition = Vector3.MoveTowards(fleet.controller.transform.localPosition, target, distance * 0.1f);
                    if (fleet.faction == Controller.playFaction)
                    {
                        yield return new WaitForSeconds(0.002f);                        
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.001f);
                    }
                }                
            }
            // Only player fleets wait for the camera to follow.
            if(fleet.faction==Controller.playFaction)
            {
                yield return StartCoroutine(MoveCam(fleet.controller.transform.position));
            }

            // The logical position and cell occupancy change only after the animation and camera
            // move finish.
            fleet.point = point;
            GetStrategyPoint(point).fleet = fleet;
            if (GetStrategyPoint(point).planet != null)
            {
                GetStrategyPoint(point).planet.controller.Show();
            }
            fleet.controller.SortingOrder();
            ClearGrid();
        }
    }

    /// <summary>
    /// Slides a fleet straight to target without pathfinding and then updates its cell. Unlike
    /// IMovePath, it neither sets moveBackPoint nor clears the grids.
    /// </summary>
    public IEnumerator RunPath(Fleet fleet, Point target)
    {
        if (fleet.point != target)
        {
            int distance = (int)fleet.point.Distance(target);
            // Ten ticks per unit of distance. For a distance of 3 there are 30 ticks, each
            // covering 1/30 of the screen-space gap.
            int timeCount = 10 * distance;

            Vector3 begin = PointtoPos(fleet.point);
            Vector3 end = PointtoPos(target);
            Point beginPoint = fleet.point;

            float moveCount = Vector3.Distance(begin, end) / timeCount;
            for (int j = 0; j < timeCount; j++)
            {
                fleet.controller.transform.localPosition = Vector3.MoveTowards(fleet.controller.transform.localPosition, end, moveCount);
                yield return new WaitForSeconds(0.003f);
            }
            if (fleet.faction == Controller.playFaction)
            {
                yield return StartCoroutine(MoveCam(fleet.controller.transform.position));
            }

            GetStrategyPoint(beginPoint).fleet = null;
            if (GetStrategyPoint(beginPoint).planet != null)
            {
                GetStrategyPoint(beginPoint).planet.controller.Show();
            }

            fleet.point = target;
            GetStrategyPoint(target).fleet = fleet;
            if (GetStrategyPoint(target).planet != null)
            {
                GetStrategyPoint(target).planet.controller.Show();
            }
            fleet.controller.SortingOrder();
        }
    }           

    /// <summary>
    /// Settles a faction's fall. With diplomacy set, the winner takes the loser's planets at a
    /// prestige cost of 50 and the loser's commanders become rogues. Otherwise those commanders
    /// become the winner's prisoners. Both paths remove every defeated fleet, may grant a new
    /// buildable type, play dialogue, and then run FactionFallEventCheck.
    /// </summary>
    public IEnumerator IFactionFallResult(int winFaction, int defeatFaction, bool diplomacy)
    {
        Faction winner = Informations.Instance.GetFaction(winFaction);
        Faction defeat = Informations.Instance.GetFaction(defeatFaction);
        int found;
        if (diplomacy)
        {
            // If the bottom menu is showing, it is slid off over 0.2 seconds and disabled only
            // after that wait, so the slide is seen first.
            if (strategyDownUI.gameObject.activeSelf)
            {
                strategyDownUI.AnchorTo(downMenuTransformDown, 0.2f);
                yield return new WaitForSeconds(0.2f);
                strategyDownUI.gameObject.SetActive(false);
            }
            // Each planet changes owner with its governor reset to 0.
            foreach (int i in defeat.planets)
            {
                Informations.Instance.GetPlanet(i).governor = 0;
                Informations.Instance.GetPlanet(i).faction = winFaction;
                winner.planets.Add(i);
            }
            winner.ModifyPrestige(-50);
            defeat.active = 2;
            // Runs from the end of the list, which is cleared after the loop. Every fleet is
            // marked lost with its last cell kept in deadPoint, freed from the grid, and has its
            // scene object destroyed.
            for (int i = defeat.fleets.Count - 1; i >= 0; i--)
            {
                Fleet fleet = defeat.fleets[i];
                fleet.status = FleetStatement.NORMAL;
                fleet.lost = 3;
                fleet.deadPoint = fleet.point;
                if (CheckPoint(fleet.point))
                {
                    StrategyPoint strategyPoint = GetStrategyPoint(fleet.point);
                    strategyPoint.fleet = null;
                    if (strategyPoint.planet != null)
                    {
                        // The planet on the freed cell rechecks its siege state now that the fleet
                        // has left.
                        strategyPoint.planet.controller.CheckSeige();
                    }
                    // In this branch the point is reset only for fleets that were on the map. The
                    // battle branch resets it for every fleet.
                    fleet.point = new Point(-1, -1);
                }
                if (fleet.controller)
                {
                    Destroy(fleet.controller.gameObject);
                }
                // The defeated leader is left out of the rogue list. The battle branch likewise
                // leaves the leader out of the prisoners.
                if(fleet.commander != defeat.leader)
                {
                    Informations.Instance.RougeList.Add(fleet.commander);
                }
            }
            defeat.fleets.Clear();
            defeat.DiplomacyDie();
            // Called only in the diplomacy branch.
            FactionFleetOut(winFaction);
            // A return of 0 means there is no new type to add.
            found = GetOtherUnit(winner, defeat);
            if (found > 0)
            {
                winner.AddBuildableUnits(found);
            }
            // If leader 61 doesn't apply and defeatFaction has no case (16, for one), the talk
            // line stays empty.
            string shortDialogue = ""; 
            if(defeat.leader == 61)
            {
                shortDialogue = LanguageCollect.Instance.GetMenuName(3214, LanguageCollect.Instance.GetMenuName(winner.leaderTitle), LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
            }
            else
            {
                switch (defeatFaction)
                {
                    case 1:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2705, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 2:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2706);
                        break;
                    case 3:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2707, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 4:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2708);
                        break;
                    case 5:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2709, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 6:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2710, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 7:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2711, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 8:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2712, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 9:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2713, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 10:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2714, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 11:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2715, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 12:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2716);
                        break;
                    case 13:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2717);
                        break;
                    case 14:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2718, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                    case 15:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(2719);
                        break;
                    case 17:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(3212);
                        break;
                    case 18:
                        shortDialogue = LanguageCollect.Instance.GetMenuName(3213, LanguageCollect.Instance.GetMenuName(winner.leaderTitle));
                        break;
                }
            }
            // The mask stays up for the whole dialogue sequence and comes down after the last
            // line.
            dialogueCtrl.mask.SetActive(true);
            yield return StartCoroutine(dialogueCtrl.TalkShort(defeat.leader, shortDialogue, null, false));
            string commanderName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(defeat.leader).name);
            string eventText = LanguageCollect.Instance.GetMenuName(2736, LanguageCollect.Instance.GetMenuName(defeat.name), LanguageCollect.Instance.GetMenuName(winner.name), LanguageCollect.Instance.GetMenuName(winner.name), commanderName);
            yield return StartCoroutine(dialogueCtrl.EventShort(eventText, null, false));
            // Only a player winner hears the counsellor name the newly buildable type.
            if (found > 0 && winFaction == Controller.playFaction)
            {
                string newUnitDialogue = LanguageCollect.Instance.GetMenuName(2201, LanguageCollect.Instance.GetMenuName(winner.leaderTitle), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(found).name));
                yield return StartCoroutine(dialogueCtrl.TalkShort(winner.GetCounsellor(), newUnitDialogue, null, false));
            }
            dialogueCtrl.mask.SetActive(false);
        }
        else
        {   
            if (strategyDownUI.gameObject.activeSelf)
            {
                strategyDownUI.AnchorTo(downMenuTransformDown, 0.2f);
                yield return new WaitForSeconds(0.2f);
                strategyDownUI.gameObject.SetActive(false);
            }
            // The battle branch transfers no planets and does not change prestige.
            defeat.active = 2;
            for (int i = defeat.fleets.Count - 1; i >= 0; i--)
            {
                Fleet fleet = defeat.fleets[i];
                fleet.status = FleetStatement.NORMAL;
                fleet.lost = 3;
                fleet.deadPoint = fleet.point;
                if (CheckPoint(fleet.point))
                {
                    StrategyPoint strategyPoint = GetStrategyPoint(fleet.point);
                    strategyPoint.fleet = null;
                    if (strategyPoint.planet != null)
                    {
                        strategyPoint.planet.controller.CheckSeige();
                    }
                }
                fleet.point = new Point(-1, -1);
                if (fleet.controller)
                {
                    Destroy(fleet.controller.gameObject);
                }
                if(fleet.commander != defeat.leader)
                {
                    winner.prisoners.Add(fleet.commander);
                }
            }
            defeat.fleets.Clear();
            defeat.DiplomacyDie();
            
            found = GetOtherUnit(winner, defeat);
            if (found > 0)
            {
                winner.AddBuildableUnits(found);
            }
            dialogueCtrl.mask.SetActive(true);
            // A faction plays its scripted fall dialogue only when it has a positive id; otherwise
            // only the event text is shown.
            if (defeat.battleFallDialogue > 0)
            {
                yield return StartCoroutine(dialogueCtrl.Dialogue(defeat.battleFallDialogue, null, false));
            }
            string eventText = LanguageCollect.Instance.GetMenuName(2200, LanguageCollect.Instance.GetMenuName(winner.name), LanguageCollect.Instance.GetMenuName(defeat.name), LanguageCollect.Instance.GetMenuName(defeat.name));
            yield return StartCoroutine(dialogueCtrl.EventShort(eventText, null, false));
            if (found > 0 && winFaction == Controller.playFaction)
            {                    
                string newUnitDialogue = LanguageCollect.Instance.GetMenuName(2201, LanguageCollect.Instance.GetMenuName(winner.leaderTitle), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(found).name));
                yield return StartCoroutine(dialogueCtrl.TalkShort(winner.GetCounsellor(), newUnitDialogue, null, false));
            }
            dialogueCtrl.mask.SetActive(false);
        }
        // A player victory over faction 1, 18 or 17 unlocks collection entry 0, 1 or 6, and only
        // if it isn't held already.
        if (winFaction == Controller.playFaction)
        {
            if (defeatFaction == 1 && !Controller.commanderCollections[0])
            {
                RecordController.GainCommanderCollection(0);
            }
            if (defeatFaction == 18 && !Controller.commanderCollections[1])
            {
                RecordController.GainCommanderCollection(1);
            }
            if (defeatFaction == 17 && !Controller.commanderCollections[6])
            {
                RecordController.GainCommanderCollection(6);
            }
        }
        // Awaited last, so any follow-up events run after all of the dialogue above.
        yield return StartCoroutine(FactionFallEventCheck(winFaction, defeatFaction));
    }

    /// <summary>
    /// Looks through the defeated faction's buildable forts and then its units for types the winner
    /// lacks, keeping two candidates by value from GetUnitTypeData. Returns one of them, or 0 if
    /// there is none.
    /// </summary>
    int GetOtherUnit(Faction winner, Faction defeat)
    {
        int found = 0;
        // Slot 0 holds the highest value seen so far. Slot 1 takes only a candidate that doesn't
        // beat slot 0 but beats the current slot-1 value. An id of 0 reads as an empty slot.
        int[] list2 = new int[2];
        int value0 = 0;
        int value1 = 0;
        for (int i = defeat.buildableForts.Count - 1; i >= 0; i--)
        {
            int temp = defeat.buildableForts[i];
            if (!winner.buildableForts.Contains(temp))
            {
                // A new best overwrites slot 0 without moving the old best down. With values seen
                // in the order 5, 8, 3, slot 0 goes 5 then 8 and slot 1 gets 3.
                if (Informations.Instance.GetUnitTypeData(temp).value > value0)
                {
                    list2[0] = temp;
                    value0 = Informations.Instance.GetUnitTypeData(temp).value;
                }
                else if (Informations.Instance.GetUnitTypeData(temp).value > value1)
                {
                    list2[1] = temp;
                    value1 = Informations.Instance.GetUnitTypeData(temp).value;
                }
            }
        }
        for (int i = defeat.buildableUnits.Count - 1; i >= 0; i--)
        {
            int temp = defeat.buildableUnits[i];
            if (!winner.buildableUnits.Contains(temp))
            {
                if (Informations.Instance.GetUnitTypeData(temp).value > value0)
                {
                    list2[0] = temp;
                    value0 = Informations.Instance.GetUnitTypeData(temp).value;
                }
                else if (Informations.Instance.GetUnitTypeData(temp).value > value1)
                {
                    list2[1] = temp;
                    value1 = Informations.Instance.GetUnitTypeData(temp).value;
                }
            }
        }
        // With both slots filled, each has a 50% chance. With only slot 0 filled, it is returned.
        // A type whose value is not above 0 can never be picked.
        if (list2[0] > 0 && list2[1] > 0)
        {
            if(UnityEngine.Random.Range(0, 100) < 50)
            {
                found = list2[0];
            }
            else
            {
                found = list2[1];
            }
        }
        else if(list2[0]>0)
        {
            found = list2[0];
        }
        return found;
    }
}
