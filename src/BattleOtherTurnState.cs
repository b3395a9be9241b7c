/*
 * Runs the turn of one side that the computer plays in a grid battle. The side's commander tactic
 * is tried first. Then, while the side has troops that can still act, one act is chosen and
 * carried out, and at the end buffs tick and the turn passes on. CheckStart builds bigTroops and
 * picks currentAI. AIAct alternates GetBestAct, which rates each reachable tile through
 * GetTroopAct and GetPointAct, with ActTroopAI, which walks a path from GetPath or GetPathToward
 * and then fires, uses an ability or rests. The fight coroutines share attackTroop, defenceTroop
 * and attackWeapon, so AIFight or AIAttackPlayer must set them first. The waiting flag holds
 * AIAttackPlayer until AIAttackAct has played the player's counter choice, and isAmbush stops a
 * walk that runs into a diving enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A BattleState whose coroutines are started with its own StartCoroutine. owner comes from the
/// base state and supplies the map tiles, troop lists, turn order, camera and UI used throughout.
/// </summary>
public class BattleOtherTurnState : BattleState
{
    /// <summary>
    /// Merged from all five troop lists in CheckStart, once per AI turn. GetActroops and
    /// GetFriendVisionTarget read only this copy. A troop added to owner's lists later in the same
    /// turn is seen only once CheckStart runs again.
    /// </summary>
    List<Troop> bigTroops;

    Troop homeTroop;
    /// <summary>
    /// The fight in progress. AIFight and AIAttackPlayer set these three fields, and AttackCounter,
    /// AttackShield, AttackDodge and AIAmbush read them instead of taking parameters, so a fight
    /// must set all three before any of those coroutines runs.
    /// </summary>
    Troop attackTroop;
    Troop defenceTroop;
    Weapon attackWeapon;
    /// <summary>
    /// AI style of the side in turn, set in CheckStart. GetBestAct reads it only in its fallback,
    /// when no rated act scored above zero.
    /// </summary>
    AIType currentAI;
    /// <summary>
    /// Player's counter choice, copied from the dialog's counterOrder in AIAttackAct. Without the
    /// fight view, 1 counters with weapon slot 0, 2 counters with slot 1, 3 runs the shield
    /// reaction and 0 dodges.
    /// </summary>
    int playerAction;
    /// <summary>
    /// Set only by CheckBattleEnd, right where it changes to the ending state. CheckStart and AIAct
    /// stop as soon as they see it.
    /// </summary>
    bool battleEnd;

    /// <summary>
    /// AIAttackPlayer sets this to true and then parks on a WaitUntil. AIAttackAct sets it back to
    /// false as its last step, which releases the attack and lets AIAct go on.
    /// </summary>
    bool waiting;//等待玩家防御确认
    /// <summary>
    /// Set by AIMoveTo when a step lands on a diving enemy. AIMovePath and AIMovePathToward break
    /// their step loops on it, and ActTroopAI clears it and drops the planned act.
    /// </summary>
    bool isAmbush;

    /// <summary>
    /// Each entry resets the end flag and defers the real start to the CheckStart coroutine.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        // Cleared on every entry, so an earlier turn's flag cannot stop this one before
        // CheckBattleEnd has looked again.
        battleEnd = false;
        StartCoroutine(CheckStart());

    }

    /// <summary>
    /// Prepares the AI turn and starts AIAct, unless the battle is already decided.
    /// </summary>
    IEnumerator CheckStart()
    {
        // Yields one frame, so the checks below run after Enter has returned.
        yield return 0;

        // Turn 1 is never checked. CheckBattleEnd also does nothing before turn 2, so this guard
        // matches it.
        if (owner.turnCount > 1)
        {
            CheckBattleEnd();
        }
        if (!battleEnd)
        {
            waiting = false;
            owner.isCamControll = true;
            // Rebuilt at every turn start. The AddRange order only sets the order in which
            // GetActroops lists troops, because that method filters by side anyway.
            bigTroops = new List<Troop>();
            bigTroops.AddRange(owner.playerTroops);
            bigTroops.AddRange(owner.enemyTroops);
            bigTroops.AddRange(owner.enemyAidTroops);
            bigTroops.AddRange(owner.playerAidTroops);
            bigTroops.AddRange(owner.defenceForts);

            // Sides.Player has no case. If this state ever ran for it, currentAI would keep
            // whatever value it had before.
            switch (owner.sideTurn[owner.currentSide])
            {
                case Sides.PlayerAid:
                    currentAI = owner.playerAidAI;
                    break;
                case Sides.Enemy:
                    currentAI = owner.enemyAI;
                    break;
                case Sides.EnemyAid:
                    currentAI = owner.enemyAidAI;
                    break;
            }

            // Started rather than yielded, so CheckStart finishes while AIAct runs on by itself.
            StartCoroutine(AIAct());
        }

    }

    /// <summary>
    /// Plays the whole turn. Tactics are tried first, then one act at a time, re-reading which
    /// troops can still act after each act. Last comes the buff tick and owner.CheckSide. The
    /// coroutine stops early once battleEnd is set.
    /// </summary>
    IEnumerator AIAct()
    {
        //所有人使用技能
        List<Troop> actTroops = GetActroops();

        // Tried before the first act and again after every act, because a tactic can fire at any
        // point where the side's TP has reached TPMax.
        yield return StartCoroutine(CheckTacticSkill());
        while (actTroops.Count > 0)
        {
            // GetBestAct only receives a non-empty list here, so its null return never reaches
            // ActTroopAI.
            yield return ActTroopAI(GetBestAct(actTroops));

            // Checked right after each act, so a side wiped out by that act ends the battle before
            // another tactic or act starts.
            CheckBattleEnd();
            if (!battleEnd)
            {
                yield return StartCoroutine(CheckTacticSkill());
                // Re-read after each act. Acts call ActionOver, and tactics or ambushes may call
                // ReActive, so the set of troops that can act changes. The loop ends when
                // GetActroops returns none.
                actTroops = GetActroops();
            }
            else
            {
                // CheckBattleEnd has already switched state, so the coroutine only has to stop.
                yield break;
            }
        }

        CheckBattleEnd();
        if (!battleEnd)
        {
            // Each troop of the side gets BuffPass in reverse list order, and each finishes before
            // the next starts.
            List<Troop> ours = owner.GetOurSide(owner.sideTurn[owner.currentSide]);
            for (int i = ours.Count - 1; i >= 0; i--)
            {
                yield return StartCoroutine(ours[i].BuffPass());
            }

            // Hands the turn to the next side. It is the last thing the AI turn does.
            owner.CheckSide();
        }
    }

    /// <summary>
    /// Rates every troop that can act through GetTroopAct and passes each result to act.Check. If
    /// the resulting score is zero or less, it builds a fallback move for one random troop based on
    /// currentAI. Returns null only for an empty list.
    /// </summary>
    TroopAIAct GetBestAct(List<Troop> troops)
    {
        if (troops.Count == 0)
        {
            return null;
        }

        // Starts from an empty act with score 0, so a candidate must pass Check against that
        // baseline.
        TroopAIAct act = new TroopAIAct(0);

        foreach (Troop troop in troops)
        {
            act.Check(GetTroopAct(troop));
        }

        // No rated act came out positive, so the troop does not attack or use an ability. A
        // fallback move is built instead, always with score 1.
        if (act.score <= 0)
        {
            // A random troop from the list, not the one with the best position.
            Troop checkTroop = troops[Random.Range(0, troops.Count)];
            switch (currentAI)
            {
                case AIType.None:
                    {
                        // Stays on its own tile, with the point and target equal. The arguments
                        // are score, troop, move point, act type, slot, direction and target, in
                        // the same order GetPointAct uses.
                        act = new TroopAIAct(1, checkTroop, checkTroop.point, 0, 0, -1, checkTroop.point);
                    }
                    break;
                case AIType.NormalAttack:
                case AIType.ActiveDefence:
                    {
                        // Widens the search one radius at a time, from 1 until FindNearTarget
                        // finds a visible enemy or range passes owner.xMax. Example: the nearest
                        // enemy two columns away gives an empty list at range 1 and a hit at range
                        // 2, and range is 3 when the loop exits.
                        int range = 1;
                        List<Point> points = new List<Point>();
                        FindNearTarget(checkTroop, range);
                        while (points.Count == 0 && range <= owner.xMax)
                        {
                            points = FindNearTarget(checkTroop, range);
                            range++;
                        }
                        // No visible enemy within xMax, so the troop stays where it is.
                        if (points.Count == 0)
                        {
                            act = new TroopAIAct(1, checkTroop, checkTroop.point, 0, 0, -1, checkTroop.point);
                        }
                        else
                        {
                            // One of the found enemy tiles, chosen at random, becomes both the
                            // move point and the target. ActTroopAI then walks toward it through
                            // AIMovePathToward.
                            Point target = points[Random.Range(0, points.Count)];
                            act = new TroopAIAct(1, checkTroop, target, 0, 0, -1, target);
                        }

                    }
                    break;
                case AIType.NormalDefence:
                    {
                        // Heads for the nearest enemy that any non-enemy troop can see.
                        // GetFriendVisionTarget returns the troop's own tile when it finds none,
                        // and then the nearest orbit tile is used instead.
                        Point friendTarget = GetFriendVisionTarget(checkTroop);
                        if (friendTarget == checkTroop.point)
                        {
                            friendTarget = GetOrbitTarget(checkTroop);
                        }
                        act = new TroopAIAct(1, checkTroop, friendTarget, 0, 0, -1, friendTarget);
                    }
                    break;
            }
        }

        return act;
    }

    /// <summary>
    /// Executes one chosen act. The troop first moves if the act's point differs from its tile and
    /// lies on the map. Then actType decides the rest: 0 dives, focuses or rests; 1 fires weapon
    /// slot actOrder; 2 uses ability actOrder. A null troop does nothing.
    /// </summary>
    IEnumerator ActTroopAI(TroopAIAct ai)
    {
        if (ai.troop != null)
        {
            // A point equal to the troop's tile means the act happens in place with no move.
            if (ai.point != ai.troop.point && owner.CheckPoint(ai.point))
            {
                yield return StartCoroutine(AIMovePathToward(ai.troop, ai.point));
                // An ambush during the walk has already resolved this troop's turn, so the planned
                // act is dropped.
                if (isAmbush)
                {
                    isAmbush = false;
                    yield break;
                }
            }
            //如果不行动
            if (ai.actType == 0)
            {

                // Diving is chosen only for a unit with ability 1 that is not diving yet, and only
                // when no enemy on the radius-1 circle around it is itself out of the dive.
                bool isAttackDive = false;
                bool isFocus = false;
                if (ai.troop.unit.AblityIds.Contains(1) && !ai.troop.EffectListContain(TroopEffect.DIVING))
                {
                    isAttackDive = true;
                    foreach (Point circlePoint in owner.GetCircle(ai.troop.point, 1, false))
                    {
                        if (owner.GetTile(circlePoint).troop != null && ai.troop.CheckEnemy(owner.GetTile(circlePoint).troop) && !owner.GetTile(circlePoint).troop.EffectListContain(TroopEffect.DIVING))
                        {
                            isAttackDive = false;
                            break;
                        }
                    }
                }
                // Focus needs ability 8, no effect 18, and energy of at least a third of the
                // maximum. Example: MaxEnergy 90 needs currentEnergy 30, since 30 * 3 = 90 >= 90,
                // while 29 gives 87 and fails.
                if(ai.troop.unit.AblityIds.Contains(8) && !ai.troop.EffectListContain(18) && ai.troop.currentEnergy * 3 >= ai.troop.MaxEnergy)
                {
                    isFocus = true;
                }

                // Dive takes priority over Focus. Rest is the fallback when neither applies, and
                // the act always ends here.
                if (isAttackDive)
                {
                    yield return StartCoroutine(ai.troop.Dive());
                }
                else if (isFocus)
                {
                    yield return StartCoroutine(ai.troop.Focus());
                }
                else
                {
                    ai.troop.Rest();
                }
                yield break;
            }

            //是否进攻
            if (ai.actType == 1)
            {
                // actOrder is the weapon slot, 0 or 1, as set by GetPointAct or by the fallback.
                Weapon weapon = ai.troop.Weapons[ai.actOrder];

                // Only the weapon with ability id 2 is rated with a stored direction, which is
                // applied directly. Every other act carries -1, and the troop turns toward its
                // target when the target differs from the point and is on the map.
                if (ai.dir != -1)
                {
                    ai.troop.dir = (Directions)ai.dir;
                }
                else if (ai.target != ai.point && owner.CheckPoint(ai.target))
                {
                    ai.troop.dir = DirectionsExtensions.GetDirection(ai.troop.point, ai.target);

                }
                // The sprite is refreshed so the new facing shows before the attack plays.
                owner.SetTroopSprite(ai.troop);

                // ability.target picks the branch. 0 runs SelfDestruct for id 5; 1 fights the
                // troop on ai.target; 2 runs NuclearBomb or BlackHole at ai.target for ids 3 and
                // 4; 3 runs StarKiller for id 2. Other ids in branches 0, 2 and 3 do nothing here.
                switch (weapon.ability.target)
                {
                    case 0:
                        {
                            switch (weapon.ability.id)
                            {
                                case 5:
                                    {
                                        yield return StartCoroutine(SelfDestruct(ai.troop));
                                    }
                                    break;
                            }
                        }
                        break;
                    case 1:
                        {
                            // The target tile has to hold a troop at this point. A Player-side
                            // target goes through the counter dialog in AIAttackPlayer, and any
                            // other troop through AIFight's automatic reaction.
                            Troop target = owner.GetTile(ai.target).troop;
                            if (target.Side == Sides.Player)
                            {
                                yield return StartCoroutine(AIAttackPlayer(ai.troop, weapon, target));
                            }
                            else
                            {
                                yield return StartCoroutine(AIFight(ai.troop, weapon, target));
                            }
                        }
                        break;
                    case 2:
                        {
                            switch (weapon.ability.id)
                            {
                                case 3:
                                    {
                                    
                                        yield return StartCoroutine(NuclearBomb(ai.troop, ai.target));
                                    }
                                    break;
                                case 4:
                                    {
                                        yield return StartCoroutine(BlackHole(ai.troop, ai.target));
                                    }
                                    break;

                            }
                        }
                        break;
                    case 3:
                        {
                            switch (weapon.ability.id)
                            {
                                case 2:
                                    {
                                        yield return StartCoroutine(StarKiller(ai.troop));
                                    }
                                    break;
                            }
                        }
                        break;

                }
            }

            //使用特技
            if (ai.actType == 2)
            {
                // Same facing rule as for weapons. Every ability candidate from GetPointAct
                // carries dir -1, so the target alone decides the facing.
                if (ai.dir != -1)
                {
                    ai.troop.dir = (Directions)ai.dir;
                }
                else if (ai.target != ai.point && owner.CheckPoint(ai.target))
                {
                    ai.troop.dir = DirectionsExtensions.GetDirection(ai.troop.point, ai.target);

                }
                // Redrawn so the new facing shows before the ability animation starts.
                owner.SetTroopSprite(ai.troop);

                // Here actOrder indexes troop.Ablitys, not Weapons. Only the listed ability ids do
                // anything. The ones that take a target read the troop standing on ai.target,
                // which GetPointAct set to a troop's tile for those ids.
                switch (ai.troop.Ablitys[ai.actOrder].id)
                {
                    //补给
                    case 2:
                        {
                            // ai.target is a tile that held a non-enemy, non-Organism troop when
                            // the act was rated.
                            yield return StartCoroutine(ai.troop.Supply(owner.GetTile(ai.target).troop));
                        }
                        break;
                    //修复
                    case 3:
                        {
                            yield return StartCoroutine(ai.troop.Repair(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 7:
                        {
                            // Rated by the number of diving enemies within radius 3. It needs no
                            // target, because the candidate's target is the troop's own point.
                            yield return StartCoroutine(ai.troop.Radar());
                        }
                        break;
                    case 8:
                        {
                            yield return StartCoroutine(ai.troop.Focus());
                        }
                        break;
                    case 12:
                        {
                            // Rated through GetAssassinRate against a visible enemy on the
                            // radius-1 circle around the chosen point.
                            yield return StartCoroutine(ai.troop.Assassinate(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 14:
                        {
                            yield return StartCoroutine(ai.troop.Tempt(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 16:
                        {
                            // Scheduled only when the rating was done from the troop's own tile.
                            // From any other tile, GetPointAct records an actType 0 move instead.
                            yield return StartCoroutine(ai.troop.Devour(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 19:
                        {
                            yield return StartCoroutine(ai.troop.Virus(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 21:
                        {
                            yield return StartCoroutine(ai.troop.Overhaul());
                        }
                        break;
                    case 22:
                        {
                            // Used only on Organism non-enemies next to the healer, rated by the
                            // power that can be restored.
                            yield return StartCoroutine(ai.troop.Heal(owner.GetTile(ai.target).troop));
                        }
                        break;
                    case 24:
                        {
                            // Target is a visible enemy within radius 3 that carries no Tag-type
                            // effect.
                            yield return StartCoroutine(ai.troop.Lock(owner.GetTile(ai.target).troop));
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Moves a troop toward point. When point is inside the no-troop move area it walks straight
    /// there with AIMovePath; otherwise it walks the trimmed path from GetPathToward. If the move
    /// area is empty, or point is the troop's own tile, nothing happens.
    /// </summary>
    IEnumerator AIMovePathToward(Troop troop, Point point)
    {
        if (point == troop.point)
        {
            yield break;
        }
        // Tiles the troop can reach that are free of troops. When point is among them, the full
        // path from GetPath is walked.
        List<Point> moveArea = owner.GetMoveAreaNoTroop(troop);

        if (moveArea.Count > 0)
        {
            MapTile toward = owner.GetTile(point);

            if (moveArea.Contains(point))
            {
                yield return StartCoroutine(AIMovePath(troop, point));
            }
            else
            {
                Point beginPoint = troop.point;
                MapTile beginTile = owner.GetTile(beginPoint);
                // This path already stops at the last affordable step, and its trailing steps onto
                // troop-held tiles have been removed.
                List<Point> path = GetPathToward(troop, point);
                for (int i = 0; i < path.Count; i++)
                {
                    // Each step runs as its own coroutine, so AIMoveTo can end the walk by raising
                    // isAmbush.
                    yield return StartCoroutine(AIMoveTo(troop, path[i], beginPoint));
                    if (isAmbush)
                    {
                        break;
                    }
                }

                // Only after the walk does tile ownership move from the start to the final tile,
                // because AIMoveTo changes troop.point but not tile.troop. After an ambush this
                // sets the same two tiles that AIMoveTo already set.
                if (!troop.isDestory && !troop.isRetreat)
                {

                    beginTile.troop = null;
                    owner.GetTile(troop.point).troop = troop;
                }
            }
        }
    }

    /// <summary>
    /// Builds a walkable path toward a point that may lie outside reach. It finds the nearest key
    /// of AIMapMoveArea to the point, follows the previous links back to the start, keeps steps
    /// only while they are affordable, then trims troop-held tiles from the end. A map move area
    /// with at most one entry yields an empty path.
    /// </summary>
    List<Point> GetPathToward(Troop troop, Point point)
    {
        // Uses AIMapMoveArea rather than GetAIMoveArea, which GetPath and AIMoveTo use.
        Dictionary<Point, MoveRange> moveArea = owner.AIMapMoveArea(troop);
        List<Point> path = new List<Point>();
        // A single entry can only be the start tile, so there is nothing to walk.
        if (moveArea.Count > 1)
        {
            List<Point> intermediate = new List<Point>();
            Point beginPoint = troop.point;
            Point targetPoint = point;

            if (!moveArea.ContainsKey(targetPoint))
            {
                // Replaces an unreachable target with the nearest move-area key found by a ring
                // search. A fresh checks list is passed, so no earlier search carries over.
                targetPoint = CheckInList(moveArea, new List<Point>() { targetPoint }, new List<Point>());
            }

            // Follows previous links back from the target until the next link is the start
            // tile. The start tile itself is never added, so the path holds only the steps to
            // walk.
            while (targetPoint != beginPoint && moveArea[targetPoint].previous != beginPoint)
            {
                // Steps are collected from the target backward.
                intermediate.Add(targetPoint);
                targetPoint = moveArea[targetPoint].previous;
            }
            // When the loop ends, targetPoint is the step next to the start, or the start itself
            // when the target was the start. Either way it is added exactly once.
            intermediate.Add(targetPoint);

            // Reversed so that index 0 is the first step away from the start.
            intermediate.Reverse();

            //计算移动力
            for (int i = 0; i < intermediate.Count; i++)
            {
                // moveLeft appears to be stored offset by 10000, so adding currentMove gives
                // what the troop would still have after reaching this step; the walk stops at the
                // first step it cannot afford. Example: moveLeft 9997 and currentMove 2 gives
                // -1, so that step and every later one are dropped.
                if (moveArea[intermediate[i]].moveLeft - 10000 + troop.currentMove < 0)
                {
                    // Every step after the first one that cannot be afforded is left out too,
                    // because the loop stops here.
                    break;
                }
                // Steps that pass the check are kept in walking order.
                path.Add(intermediate[i]);
            }

            //去除无效目标点
            for (int i = path.Count - 1; i >= 0; i--)
            {
                // Walks from the last step back toward the first.
                MapTile tile = owner.GetTile(path[i]);
                // A step ends the trimming if its tile is empty or holds a diving enemy. A diving
                // enemy's tile stays in the path, and AIMoveTo turns stepping onto it into an
                // ambush.
                if (tile.troop == null || (tile.troop.CheckEnemy(troop) && tile.troop.EffectListContain(TroopEffect.DIVING)))
                {
                    break;
                }

                // A trailing tile held by any other troop is removed. Example: steps A (empty)
                // then B (held by a friend) leave the path as just A.
                path.RemoveAt(i);
            }
        }

        return path;
    }

    /// <summary>
    /// Ring search for the first point that is a key of dic. Any key among targets is returned at
    /// once, in list order. Otherwise every target is moved into checks, its unchecked on-map
    /// neighbours form the next ring, and the search recurses on that ring.
    /// </summary>
    Point CheckInList(Dictionary<Point, MoveRange> dic, List<Point> targets, List<Point> checks)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            if (dic.ContainsKey(targets[i]))
            {
                return targets[i];
            }
        }

        List<Point> nexts = new List<Point>();
        for (int i = targets.Count - 1; i >= 0; i--)
        {

            // Only the four orthogonal neighbours are used, so distance here grows in steps along
            // rows and columns.
            Point[] points = new Point[] { targets[i].Up, targets[i].Down, targets[i].Left, targets[i].Right };

            //随机排序
            for (int a = points.Length - 1; a > 0; a--)
            {

                // The int overload of Random.Range excludes its upper bound, so randomIndex runs
                // from 0 to a-1. Each pass therefore swaps two different slots. This order breaks
                // ties between neighbours that lie equally near.
                int randomIndex = Random.Range(0, a);
                Point temp = points[randomIndex];
                points[randomIndex] = points[a];
                points[a] = temp;
            }

            for (int j = 0; j < 4; j++)
            {
                // A neighbour joins the next ring only if it is on the map and is not in this ring
                // or any earlier one. Two targets that share a neighbour can both add it, so a
                // point may appear twice in nexts.
                if (!targets.Contains(points[j]) && !checks.Contains(points[j]) && owner.CheckPoint(points[j]))
                {
                    nexts.Add(points[j]);
                }
            }

            // Each target moves into checks as soon as it is handled. Walking i downward keeps
            // RemoveAt from shifting entries that have not been visited yet.
            checks.Add(targets[i]);
            targets.RemoveAt(i);
        }

        // The next ring replaces the current one. The first key met on the closest ring wins.
        return CheckInList(dic, nexts, checks);
    }

    /// <summary>
    /// Walks the full GetPath route one AIMoveTo step at a time. If no ambush stopped the walk, it
    /// then moves tile ownership from the start to the tile the troop ends on.
    /// </summary>
    IEnumerator AIMovePath(Troop troop, Point point)
    {
        if (point == troop.point)
        {
            yield break;
        }
        Point beginPoint = troop.point;
        MapTile beginTile = owner.GetTile(beginPoint);
        // Built from GetAIMoveArea, with no cost trimming. The caller has already checked that
        // point is in the no-troop move area.
        List<Point> path = GetPath(troop, point);

        for (int i = 0; i < path.Count; i++)
        {
            yield return StartCoroutine(AIMoveTo(troop, path[i], beginPoint));
            if (isAmbush)
            {
                break;
            }
        }

        // After an ambush, AIMoveTo has already freed the start tile and claimed the tile where
        // the troop stopped, so nothing is repeated here.
        if (!isAmbush)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                beginTile.troop = null;
                owner.GetTile(troop.point).troop = troop;
            }
        }
    }

    /// <summary>
    /// Moves a troop one tile. If the next tile holds a diving enemy, the step becomes an ambush.
    /// The troop stops and claims the tile it stands on, both sides lose the dive, the hidden troop
    /// counters if it can, and the mover's action ends. Otherwise the troop slides or fades onto
    /// the tile, and its remaining move and visibility are updated.
    /// </summary>
    IEnumerator AIMoveTo(Troop troop, Point point, Point beginPoint)
    {
        if (point != troop.point)
        {
            troop.dir = DirectionsExtensions.GetDirection(troop.point, point);
            owner.SetTroopSprite(troop);

            //地雷
            MapTile newTile = owner.GetTile(point);
            // Only a diving enemy on the next tile leads into the ambush branch.
            if (newTile.troop != null && newTile.troop.CheckEnemy(troop) && newTile.troop.EffectListContain(TroopEffect.DIVING))
            {

                // The walk ends here, so the start tile is freed and the current tile claimed
                // right away.
                owner.GetTile(beginPoint).troop = null;
                owner.GetTile(troop.point).troop = troop;

                // The camera moves only when the tile where the troop stopped is discovered.
                if (owner.GetTile(troop.point).discover)
                {
                    yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(point)));

                }

                // The hidden troop turns to face the mover, and its sprite is redrawn.
                newTile.troop.dir = DirectionsExtensions.GetDirection(point, troop.point);
                owner.SetTroopSprite(newTile.troop);

                // Raised before the animations, so the calling step loop breaks once this
                // coroutine returns.
                isAmbush = true;
                // A mover that was itself diving loses the dive too. That reveal is started
                // without waiting, so it plays alongside the hidden troop's reveal.
                if (troop.EffectListContain(TroopEffect.DIVING))
                {
                    StartCoroutine(troop.RemoveDive());
                }
                // The hidden troop's dive is removed before any counter, so it fights in the open.
                yield return StartCoroutine(newTile.troop.RemoveDive());
                //如果目标有武器可以攻击到这个部队，则触发反击
                if (newTile.troop.Weapons[0] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(TroopEffect.STUN)
                    && !newTile.troop.EffectListContain(TroopEffect.GIDDY) && !newTile.troop.EffectListContain(6) && newTile.troop.Weapons[0].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[0].Energy
                    || newTile.troop.Weapons[1] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(TroopEffect.STUN)
                    && !newTile.troop.EffectListContain(TroopEffect.GIDDY) && !newTile.troop.EffectListContain(7) && newTile.troop.Weapons[1].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[1].Energy)
                {
                    // A counter needs a weapon in slot 0 or 1 that targets a single troop and is
                    // paid for, and the troop must be free of DISARM, STUN, GIDDY and the slot's
                    // blocking effect 6 or 7. When both slots qualify, slot 0 is used.
                    int order = 0;

                    if (newTile.troop.Weapons[0] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(TroopEffect.STUN)
                    && !newTile.troop.EffectListContain(TroopEffect.GIDDY) && !newTile.troop.EffectListContain(6) && newTile.troop.Weapons[0].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[0].Energy)
                    {
                        order = 0;
                    }
                    else
                    {
                        order = 1;
                    }
                    // The selection marker slides from the hidden troop to the mover over 0.3 s,
                    // and the coroutine waits for the same time.
                    owner.enemySelect.localPosition = BattleController.PointToPostion(point);
                    owner.enemySelect.gameObject.SetActive(true);
                    owner.enemySelect.MoveToLocal(BattleController.PointToPostion(troop.point), 0.3f);
                    yield return new WaitForSeconds(0.3f);

                    //如果玩家在战斗界面
                    if (newTile.troop.Side == Sides.Player && Informations.Instance.isfightView)
                    {
                        // A Player-side hidden troop, with the fight view on, counters through
                        // fightCtrl with the chosen slot. Every other case is rolled on the map
                        // below.
                        owner.UIMask.SetActive(true);

                        yield return StartCoroutine(owner.fightCtrl.PlayerAmbushAI(newTile.troop, troop, order));
                    }
                    else
                    {
                        // Each of the weapon's count shots hits when Random.Range(0, 101), a value
                        // from 0 to 100, is at most CheckHit. Example: count 3 and CheckHit 60
                        // with rolls 12, 75 and 60 give hit 2.
                        int hit = 0;
                        for (int i = 0; i < newTile.troop.Weapons[order].count; i++)
                        {
                            if (Random.Range(0, 101) <= newTile.troop.CheckHit(troop, newTile.troop.Weapons[order]))
                            {
                                hit++;
                            }
                        }
                        // Zero hits play the miss animation instead of Ambush.
                        if (hit == 0)
                        {
                            yield return StartCoroutine(newTile.troop.AttackMiss(troop, newTile.troop.Weapons[order]));
                        }
                        else
                        {
                            yield return StartCoroutine(newTile.troop.Ambush(troop, newTile.troop.Weapons[order], hit));
                        }
                    }

                    // The marker is hidden once the counter is over.
                    owner.enemySelect.gameObject.SetActive(false);
                }
                else
                {
                    // With no counter possible, only a text animation plays on the revealed troop.
                    yield return StartCoroutine(newTile.troop.TextAnim(2758));
                }

                // A mover that survived has its action ended here. ActTroopAI then sees isAmbush
                // and skips the planned act.
                if (!troop.isDestory && !troop.isRetreat)
                {
                    troop.ActionOver();
                }

                // Ambush damage can decide the battle in the middle of a move.
                CheckBattleEnd();
            }
            else
            {
                // Positions in local space for the animated move.
                Vector3 begin = BattleController.PointToPostion(troop.point);
                Vector3 target = BattleController.PointToPostion(point);

                // The move is animated only when the start or end tile is discovered. Moves on
                // tiles that are not discovered snap into place and take no time.
                if (owner.GetTile(troop.point).discover || owner.GetTile(point).discover)
                {
                    // A unit with ability 17 fades out, jumps and fades back in. Any other troop
                    // slides.
                    if (troop.unit.AblityIds.Contains(17))
                    {
                        // Alpha steps 0.9 down to 0.0, one per 0.001 s wait.
                        for (int i = 9; i >= 0; i--)
                        {
                            troop.sr.color = new Color(troop.sr.color.r, troop.sr.color.g, troop.sr.color.b, i * 0.1f);
                            yield return new WaitForSeconds(0.001f);
                        }

                        // Short pause while invisible, then the jump to the target.
                        yield return new WaitForSeconds(0.03f);
                        troop.transform.localPosition = target;

                        // Alpha climbs back from 0.1 to 1.0 in ten steps.
                        for (int i = 1; i <= 10; i++)
                        {
                            troop.sr.color = new Color(troop.sr.color.r, troop.sr.color.g, troop.sr.color.b, i * 0.1f);
                            yield return new WaitForSeconds(0.001f);
                        }
                    }
                    else
                    {
                        // Ten MoveTowards steps of distance * 0.1 cover the whole distance.
                        // MoveTowards never passes the target, so rounding cannot overshoot.
                        float distance = Vector3.Distance(begin, target);
                        for (int i = 0; i < 10; i++)
                        {
                            troop.transform.localPosition = Vector3.MoveTowards(troop.transform.localPosition, target, distance * 0.1f);
                            yield return new WaitForSeconds(0.005f);
                        }
                    }

                }
                else
                {
                    // Moves on undiscovered tiles snap straight to the target.
                    troop.transform.localPosition = target;
                }
                // troop.point changes every step, but tile.troop does not. The callers fix tile
                // ownership after the walk.
                troop.point = point;
                // A fresh AI move area is computed with the troop already on the new point, and
                // currentMove becomes that area's moveLeft at the point. The point must therefore
                // be a key of it.
                Dictionary<Point, MoveRange> m = owner.GetAIMoveArea(troop);
                troop.currentMove = m[point].moveLeft;
                owner.SetTroopSprite(troop);

                // Visibility is checked again after every step, so enemies come into view as the
                // troop advances.
                troop.CheckEnemyVisible();

            }
        }
    }

    /// <summary>
    /// Builds the start-to-target path from previous links. It expects the target to be a key
    /// of the move area, which AIMovePathToward makes sure of by checking moveArea first.
    /// </summary>
    List<Point> GetPath(Troop troop, Point point)
    {
        // Built fresh from GetAIMoveArea. Unlike GetPathToward, no step is dropped for cost or for
        // occupied tiles.
        Dictionary<Point, MoveRange> moveArea = owner.GetAIMoveArea(troop);
        List<Point> path = new List<Point>();
        // Moving to the own tile needs no steps.
        if (point == troop.point)
        {
            return path;
        }
        if (moveArea.Count > 0)
        {
            Point beginPoint = troop.point;
            Point targetPoint = point;
            // The loop stops once a step's previous link is the start, so the start tile itself is
            // never part of the path.
            while (moveArea[targetPoint].previous != beginPoint)
            {
                path.Add(targetPoint);
                targetPoint = moveArea[targetPoint].previous;
            }
            // Adds the step that sits next to the start.
            path.Add(targetPoint);

            // Reversed, so path[0] is the first tile to step onto.
            path.Reverse();
        }

        return path;
    }

    /// <summary>
    /// True when any tile on the radius-1 circle around point holds an enemy of troop that has
    /// ability 16, the ability whose act runs Devour. GetPointAct uses it as a danger mark for a
    /// tile.
    /// </summary>
    bool hasDevourEnemy(Troop troop, Point point)
    {
        bool isHavaDevour = false;
        foreach (Point near in owner.GetCircle(point, 1, false))
        {
            if (owner.GetTile(near).troop != null && troop.CheckEnemy(owner.GetTile(near).troop) && owner.GetTile(near).troop.unit.AblityIds.Contains(16))
            {
                isHavaDevour = true;
                break;
            }
        }
        return isHavaDevour;
    }

    /// <summary>
    /// Rates every weapon and ability use as if troop stood on point, passing each candidate to
    /// act.Check. To do this, it temporarily moves the troop there, updating troop.point and both
    /// tiles' troop fields, so range and facing helpers see the trial position. Everything is
    /// restored before returning. A troop that has finished its action, is destroyed or has
    /// retreated gets an empty act with score 0.
    /// </summary>
    TroopAIAct GetPointAct(Troop troop, Point point)
    {
        TroopAIAct act = new TroopAIAct(0);

        if (!troop.actionOver && !troop.isDestory && !troop.isRetreat)
        {
            // acts is never filled; every candidate goes straight into act.Check.
            List<TroopAIAct> acts = new List<TroopAIAct>();
            //保存原先的点的数据
            Point oldPoint = troop.point;
            // Energy is saved together with the position and restored with it at the end.
            int oldEnergy = troop.currentEnergy;

            //保存点上的部队信息
            if (troop.point != point)
            {
                // From here on, range and circle helpers work from the trial tile.
                troop.point = point;
            }

            // Whatever stands on point is remembered and put back later. When point is the troop's
            // own tile, this is the troop itself.
            Troop overTroop = owner.GetTile(point).troop;
            // The old tile is cleared first and point claimed second. When point equals oldPoint,
            // the troop therefore still ends up on its own tile.
            owner.GetTile(oldPoint).troop = null;
            owner.GetTile(point).troop = troop;


            // Applied to every candidate from this tile, as well as to the empty act.
            int baseScore = 0;//该地是否太危险

            // A tile next to a devour-capable enemy costs 10, unless the unit's Mold is 76.
            if(hasDevourEnemy(troop,point)&& troop.unit.Mold != 76)
            {
                baseScore -= 10;
            }

            // The empty act also carries the penalty, so on a dangerous tile with no options the
            // returned act is negative.
            act.score += baseScore;

            //判断进攻目标
            for (int i = 0; i < 2; i++)
            {
                // Becomes the act's slot, so ActTroopAI fires troop.Weapons[weaponOrder].
                int weaponOrder = i;

                // A weapon is rated only if it can be paid for now and is not blocked; effect 6
                // blocks the first weapon slot and effect 7 the second.
                if (troop.Weapons[i] != null && troop.currentEnergy >= troop.Weapons[i].Energy && !troop.EffectListContain(TroopEffect.DISARM) && !troop.EffectListContain(TroopEffect.STUN)
                    && !troop.EffectListContain(TroopEffect.GIDDY) && !troop.EffectListContain(i == 0 ? 6 : 7))
                {
                    // Filled per weapon type below. Each type scores its own candidates.
                    List<Point> eAreas = new List<Point>();
                    // ability.id groups weapons by how targets are found and scored. An id with no
                    // case adds no candidate.
                    switch (troop.Weapons[i].ability.id)
                    {
                        //单体攻击
                        case 1:
                        case 10:
                            {
                                //混乱时不能用单攻
                                if (troop.EffectListContain(11))
                                {
                                    break;
                                }
                                // Every tile in weapon range is a possible target. The list is
                                // walked from its end.
                                eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability, true);

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    // Only visible enemies, meaning those not diving, in range are
                                    // candidates.
                                    if (tile.troop != null && tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Expected damage, scaled down: damage times shot count
                                        // times hit chance, times 0.0001. Example: damage 200,
                                        // count 3 and hit 80 give 48000 * 0.0001 = 4.8, cast to 4.
                                        int score = (int)((troop.GetDamage(tile.troop,troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);

                                        //侧面
                                        if ((FacingsExtensions.GetFacing(troop, tile.troop) == Facings.Back && !tile.troop.unit.AblityIds.Contains(18)) 
                                        || ((tile.troop.Weapons[0] == null || tile.troop.currentEnergy < tile.troop.Weapons[0].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[0].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(6))
                                        && (tile.troop.Weapons[1] == null || tile.troop.currentEnergy < tile.troop.Weapons[1].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[1].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(7))
                                        ))
                                        {
                                            // Plus 10 when the attacker is behind a target that
                                            // lacks ability 18, or when neither of the target's
                                            // slots could answer. A slot cannot answer when its
                                            // weapon is missing, energy is short, the attacker is
                                            // out of its range, or it is disabled by DISARM, STUN,
                                            // GIDDY or its slot effect.
                                            score += 10;
                                        }
                                        //有防御
                                        if (tile.troop.Shield != null && tile.troop.Shield.id == 22 && tile.troop.currentEnergy >= tile.troop.Shield.energy && !tile.troop.EffectListContain(TroopEffect.BEEM_FIELD))
                                        {
                                            // Minus 10 when the target's shield id 22 is ready,
                                            // with enough energy and no BEEM_FIELD. This weapon
                                            // group does not weigh other shield ids.
                                            score -= 10;
                                        }
                                        //boss
                                        if (tile.troop.unit.flagShip)
                                        {
                                            // A flagship target adds 3.
                                            score += 3;
                                        }
                                        //虚弱
                                        if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                        {
                                            // Below half power adds 2. Example: 49 of MaxPower 100
                                            // gives 98 < 100 and adds 2; 50 gives 100 and does
                                            // not.
                                            score += 2;
                                        }

                                        // The candidate moves to point and fires slot weaponOrder
                                        // at the enemy's tile, with the tile's danger penalty
                                        // folded in.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                        //线性攻击
                        case 2:
                            {
                                // Facing matters for this weapon. All four directions are tried by
                                // setting troop.dir to 0 to 3, and the original facing is put back
                                // afterward.
                                Directions oldDir = troop.dir;
                                for(int k = 0; k < 4; k++)
                                {
                                    troop.dir = (Directions)k;
                                    // Range comes from the current trial facing. Unlike the other
                                    // types, the third argument is left at its default.
                                    eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability);

                                    // Summed over every troop in the line. Visible enemies add
                                    // expected damage plus the flagship and weak-target bonuses.
                                    // Any non-enemy subtracts at double weight. Diving enemies are
                                    // skipped, and the flank and shield terms are not used.
                                    int score = 0;
                                    for (int j = eAreas.Count - 1; j >= 0; j--)
                                    {
                                        MapTile tile = owner.GetTile(eAreas[j]);
                                        if (tile.troop != null)
                                        {
                                            if (!tile.troop.CheckEnemy(troop) || (tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING)))
                                            {
                                                if (tile.troop.CheckEnemy(troop))
                                                {
                                                    score += (int)((troop.GetDamage(tile.troop, troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);
                                                    if (tile.troop.unit.flagShip)
                                                    {
                                                        score += 3;
                                                    }
                                                    if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                                    {
                                                        score += 2;
                                                    }
                                                }
                                                else
                                                {
                                                    // The penalty for hitting a non-enemy uses 0.0002.
                                                    // Example: damage 100, count 2 and hit 50 give 10000
                                                    // * 0.0002 = 2 taken off.
                                                    score -= (int)((troop.GetDamage(tile.troop,troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0002f);
                                                }
                                            }
                                        }
                                    }

                                    // One candidate per direction, with the direction stored and
                                    // target equal to point, so ActTroopAI faces by dir before
                                    // firing.
                                    act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, ((int)troop.dir), point));
                                }

                                // Restored so the trial leaves no facing change behind.
                                troop.dir = oldDir;

                            }
                            break;
                        //群体攻击（点）
                        case 3:
                        case 4:
                            {
                                // Area weapons try every tile in range as an impact centre. Every
                                // troop within effectRange of that centre is scored the same way
                                // as for the line weapon.
                                eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability, true);

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    // The third argument is true here, as in NuclearBomb and
                                    // BlackHole, which use the same area when they fire.
                                    List<Point> effectAreas = owner.GetCircle(eAreas[j], troop.Weapons[i].ability.effectRange, true);

                                    int score = 0;
                                    foreach (Point effectPoint in effectAreas)
                                    {
                                        MapTile tile = owner.GetTile(effectPoint);
                                        if (tile.troop != null)
                                        {
                                            if (!tile.troop.CheckEnemy(troop) || (tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING)))
                                            {
                                                if (tile.troop.CheckEnemy(troop))
                                                {
                                                    score += (int)((troop.GetDamage(tile.troop, troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);
                                                    if (tile.troop.unit.flagShip)
                                                    {
                                                        score += 3;
                                                    }
                                                    if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                                    {
                                                        score += 2;
                                                    }
                                                }
                                                else
                                                {
                                                    score -= (int)((troop.GetDamage(tile.troop, troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0002f);
                                                }
                                            }
                                        }
                                    }

                                    // The impact tile becomes the target, whether or not a troop
                                    // stands on it.
                                    Point point2 = eAreas[j];

                                    // One candidate per impact tile.
                                    act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, point2));
                                }
                            }
                            break;
                        //自爆
                        case 5:
                            {
                                // Blast area around the trial point, with the base score set to
                                // -5.
                                eAreas = owner.GetCircle(troop.point, troop.Weapons[i].ability.effectRange, false);
                                int score = -5;

                                // Raised back to 0 when the troop itself is below half power.
                                // Example: power 40 of 100 starts the score at 0.
                                if (troop.currentPower * 2 < troop.MaxPower)
                                {
                                    score += 5;
                                }

                                // Troops in the blast add or subtract just like area weapons do.
                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null)
                                    {
                                        if (!tile.troop.CheckEnemy(troop) || (tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING)))
                                        {
                                            if (tile.troop.CheckEnemy(troop))
                                            {
                                                score += (int)((troop.GetDamage(tile.troop, troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);
                                                if (tile.troop.unit.flagShip)
                                                {
                                                    score += 3;
                                                }
                                                if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                                {
                                                    score += 2;
                                                }
                                            }
                                            else
                                            {
                                                score -= (int)((troop.GetDamage(tile.troop, troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0002f);
                                            }
                                        }
                                    }
                                }

                                // Only one candidate per trial point, with the point itself as
                                // target.
                                act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, point));
                            }
                            break;
                        //抽枪
                        case 6:
                        //穿透
                        case 7:
                        case 8:
                        case 9:
                            {
                                //混乱时不能用单攻
                                if (troop.EffectListContain(11))
                                {
                                    break;
                                }
                                // Same as the first single-target group, except that the ready
                                // shield checked is id 23 and ability 13 costs 5 more.
                                eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability, true);

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Same expected-damage scale as the first single-target
                                        // group.
                                        int score = (int)((troop.GetDamage(tile.troop,troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);

                                        //侧面
                                        if (FacingsExtensions.GetFacing(troop, tile.troop) == Facings.Back && !tile.troop.unit.AblityIds.Contains(18)
                                        || ((tile.troop.Weapons[0] == null || tile.troop.currentEnergy < tile.troop.Weapons[0].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[0].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(6))
                                        && (tile.troop.Weapons[1] == null || tile.troop.currentEnergy < tile.troop.Weapons[1].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[1].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(7))
                                        ))
                                        {
                                            // Same flank and no-answer bonus as the first
                                            // single-target group.
                                            score += 10;
                                        }
                                        //有防御
                                        if (tile.troop.Shield != null && tile.troop.Shield.id == 23 && tile.troop.currentEnergy >= tile.troop.Shield.energy && !tile.troop.EffectListContain(TroopEffect.MAGNETIC_FIELD))
                                        {
                                            // Minus 10 for a ready shield id 23 with no
                                            // MAGNETIC_FIELD, the counterpart of the id 22 check
                                            // above.
                                            score -= 10;
                                        }
                                        //反贯通
                                        if (tile.troop.unit.AblityIds.Contains(13))
                                        {
                                            // Minus 5 when the target has ability 13.
                                            score -= 5;
                                        }
                                        //boss
                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }
                                        //虚弱
                                        if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                        {
                                            score += 2;
                                        }

                                        // Target is the enemy's tile; the slot is weaponOrder.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                        //子弹类
                        case 11://加攻穿透
                        case 12://加攻			
                        case 13://反贯穿
                        case 14://动摇
                        case 15://武器损伤
                        case 16://武器变化
                        case 17://隐身
                            {
                                //混乱时不能用单攻
                                if (troop.EffectListContain(11))
                                {
                                    break;
                                }
                                // Same scoring as ids 6 to 9, but the shield term is replaced by
                                // -5 against targets with ability 9.
                                eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability, true);

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Same expected-damage scale as the other single-target
                                        // groups.
                                        int score = (int)((troop.GetDamage(tile.troop,troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);

                                        //侧面
                                        if (FacingsExtensions.GetFacing(troop, tile.troop) == Facings.Back && !tile.troop.unit.AblityIds.Contains(18)
                                        || ((tile.troop.Weapons[0] == null || tile.troop.currentEnergy < tile.troop.Weapons[0].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[0].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(6))
                                        && (tile.troop.Weapons[1] == null || tile.troop.currentEnergy < tile.troop.Weapons[1].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[1].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(7))
                                        ))
                                        {
                                            score += 10;
                                        }
                                        //隐身
                                        if (tile.troop.unit.AblityIds.Contains(9))
                                        {
                                            // Minus 5 when the target has ability 9.
                                            score -= 5;
                                        }
                                        //boss
                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }
                                        //虚弱
                                        if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                        {
                                            score += 2;
                                        }

                                        // Target is the enemy's tile; the slot is weaponOrder.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                        case 19://ap减缩
                        case 20://疲惫
                            {
                                //混乱时不能用单攻
                                if (troop.EffectListContain(11))
                                {
                                    break;
                                }
                                // Only the base damage, flank, flagship and weak-target terms
                                // apply, with no shield or ability penalty.
                                eAreas = owner.GetWeaponRange(troop, troop.Weapons[i].ability, true);

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        int score = (int)((troop.GetDamage(tile.troop,troop.Weapons[i]) * troop.Weapons[i].count * troop.CheckHit(tile.troop, troop.Weapons[i])) * 0.0001f);

                                        //侧面
                                        if (FacingsExtensions.GetFacing(troop, tile.troop) == Facings.Back && !tile.troop.unit.AblityIds.Contains(18)
                                        || ((tile.troop.Weapons[0] == null || tile.troop.currentEnergy < tile.troop.Weapons[0].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[0].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(6))
                                        && (tile.troop.Weapons[1] == null || tile.troop.currentEnergy < tile.troop.Weapons[1].Energy || !owner.GetWeaponRange(tile.troop, tile.troop.Weapons[1].ability, true).Contains(troop.point) || tile.troop.EffectListContain(TroopEffect.DISARM) || tile.troop.EffectListContain(TroopEffect.STUN) || tile.troop.EffectListContain(TroopEffect.GIDDY) || tile.troop.EffectListContain(7))
                                        ))
                                        {
                                            score += 10;
                                        }
                                        //boss
                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }
                                        //虚弱
                                        if (tile.troop.currentPower * 2 < tile.troop.MaxPower)
                                        {
                                            score += 2;
                                        }

                                        // Target is the enemy's tile; the slot is weaponOrder.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 1, weaponOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            //是否使用特技
            for (int i = 0; i < troop.Ablitys.Count; i++)
            {
                // An ability is rated only if it is active, affordable, and the troop is free of
                // DISARM and STUN. Unlike weapons, GIDDY does not block abilities here.
                if (troop.Ablitys[i].isAct && !troop.EffectListContain(TroopEffect.DISARM) && !troop.EffectListContain(TroopEffect.STUN) && troop.currentEnergy >= troop.Ablitys[i].energy)
                {
                    // Becomes the act's slot, so ActTroopAI reads troop.Ablitys[ablityOrder].
                    int ablityOrder = i;
                    List<Point> eAreas = new List<Point>();

                    switch (troop.Ablitys[i].id)
                    {
                        //HP AP 回复
                        case 2:
                        case 3:
                            {
                                // Neighbours on the radius-1 circle around the trial point. The
                                // third argument is true only for id 3.
                                eAreas = owner.GetCircle(point, 1, troop.Ablitys[i].id == 3 ? true : false);

                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    // Only non-enemy, non-Organism troops are candidates for ids 2
                                    // and 3.
                                    if (tile.troop != null && !troop.CheckEnemy(tile.troop) && !tile.troop.unit.Organism)
                                    {
                                        switch (troop.Ablitys[i].id)
                                        {
                                            case 2:
                                                {
                                                    // Energy that can be moved: the smaller of the
                                                    // friend's missing energy and the supplier's own
                                                    // energy. Example: a friend missing 150 and a
                                                    // supplier holding 100 give 100.
                                                    int num = tile.troop.MaxEnergy - tile.troop.currentEnergy;
                                                    num = num < troop.currentEnergy ? num : troop.currentEnergy;
                                                    // Scored at a twentieth, so 100 energy gives 5.
                                                    act.Check(new TroopAIAct(num / 20 + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                                }
                                                break;
                                            case 3:
                                                {
                                                    // Set when any effect on the friend is marked as
                                                    // bad.
                                                    bool haveStatus = false;
                                                    for (int k = tile.troop.effectList.Count - 1; k >= 0; k--)
                                                    {
                                                        if (tile.troop.effectList[k].effect.badEffect)
                                                        {
                                                            haveStatus = true;
                                                        }
                                                    }

                                                    if (haveStatus)
                                                    {
                                                        // A friend with a bad effect scores 25, or 28 as a
                                                        // flagship. A friend without one adds no candidate.
                                                        int num = 25;
                                                        if (tile.troop.unit.flagShip)
                                                        {
                                                            num += 3;
                                                        }
                                                        act.Check(new TroopAIAct(num + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                                    }

                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        //拖拽
                        case 7:
                            {
                                // Counts diving enemies within radius 3.
                                eAreas = owner.GetCircle(point, 3, false);
                                int num = 0;

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        num++;
                                    }
                                }

                                if (num > 0)
                                {
                                    // 6 points per diving enemy. With none, no candidate is added.
                                    act.Check(new TroopAIAct(num * 6 + baseScore, troop, point, 2, ablityOrder, -1, point));
                                }
                            }
                            break;

                        //技巧暗杀
                        case 12:
                            {
                                // Candidates are visible enemies on the radius-1 circle around the
                                // trial point.
                                eAreas = owner.GetCircle(point, 1, false);
                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Success rate times (500 + MaxPower), scaled by 0.0003.
                                        // Example: rate 50 and MaxPower 1500 give 50 * 2000 *
                                        // 0.0003, about 30.
                                        int score = (int)(troop.GetAssassinRate(tile.troop) * (500 + tile.troop.MaxPower) * 0.0003f);

                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }

                                        // Target is the enemy's tile, so Assassinate receives that
                                        // troop.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;

                        //诱惑
                        case 14:
                            {
                                // Candidates are visible enemies on the radius-1 circle around the
                                // trial point.
                                eAreas = owner.GetCircle(point, 1, false);
                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Same form as the assassination score, with 0.0002.
                                        // Example: rate 40 and MaxPower 500 give 40 * 1000 *
                                        // 0.0002, about 8.
                                        int score = (int)(troop.GetTemptRate(tile.troop) * (500 + tile.troop.MaxPower) * 0.0002f);

                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }

                                        // Target is the enemy's tile, so Tempt receives that
                                        // troop.
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;

                        //吞噬
                        case 16:
                            {
                                // Candidates are visible enemies on the radius-1 circle around the
                                // trial point.
                                eAreas = owner.GetCircle(point, 1, false);
                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Depends only on the target's size. Example: MaxPower
                                        // 1000 gives 1500 * 0.01 = 15.
                                        int score = (int)((500 + tile.troop.MaxPower) * 0.01f);

                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }

                                        // The ability itself is scheduled only from the troop's
                                        // own tile. From any other tile the candidate is an
                                        // actType 0 move next to the enemy, so ActTroopAI dives,
                                        // focuses or rests there.
                                        if (point == oldPoint)
                                        {
                                            act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                        }
                                        else
                                        {
                                            act.Check(new TroopAIAct(score + baseScore, troop, point, 0, 0, -1, point));
                                        }
                                    }
                                }

                            }
                            break;

                        //毒素生产
                        case 19:
                            {
                                eAreas = owner.GetCircle(point, 1, false);
                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && !tile.troop.unit.Organism && !tile.troop.EffectListContain(TroopEffect.DIVING))
                                    {
                                        // Organism enemies are excluded. Example: MaxPower 1000
                                        // gives 1500 * 0.012 = 18.
                                        int score = (int)((500 + tile.troop.MaxPower) * 0.012f);

                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }

                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;

                        //修复
                        case 21:
                            {
                                // Friends within radius 2 of the trial point.
                                eAreas = owner.GetCircle(point, 2, true);
                                int num = 0;

                                for (int j = eAreas.Count - 1; j >= 0; j--)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    // Only non-Organism friends count.
                                    if (tile.troop != null && !troop.CheckEnemy(tile.troop) && !tile.troop.unit.Organism)
                                    {
                                        bool haveStatus = false;
                                        for (int k = tile.troop.effectList.Count - 1; k >= 0; k--)
                                        {
                                            if (tile.troop.effectList[k].effect.badEffect)
                                            {
                                                haveStatus = true;
                                            }
                                        }

                                        if (haveStatus)
                                        {
                                            // 7 points per friend with a bad effect, plus 3 if
                                            // that friend is a flagship.
                                            num += 7;
                                            if (tile.troop.unit.flagShip)
                                            {
                                                num += 3;
                                            }
                                        }

                                    }
                                }
                                // Added even with num 0. A zero-score candidate then competes with
                                // the others through Check.
                                act.Check(new TroopAIAct(num + baseScore, troop, point, 2, ablityOrder, -1, point));
                            }
                            break;
                        //修理
                        case 22:
                            {
                                // Neighbours on the radius-1 circle around the trial point, with
                                // the third argument set to true.
                                eAreas = owner.GetCircle(point, 1, true);

                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    // Only Organism non-enemies are candidates.
                                    if (tile.troop != null && !troop.CheckEnemy(tile.troop) && tile.troop.unit.Organism)
                                    {
                                        // Healing amount: 30% of the healer's MaxPower plus 50,
                                        // capped at what the friend has lost. Example: a healer
                                        // with MaxPower 500 gives 200; a friend missing 120 caps
                                        // it at 120.
                                        int num = (int)(troop.MaxPower * 0.3f) + 50;
                                        int lost = tile.troop.MaxPower - tile.troop.currentPower;
                                        num = lost > num ? num : lost;

                                        // 2% of the amount, so 120 gives 2.
                                        int score = (int)(num * 0.02f);

                                        bool haveStatus = false;
                                        for (int k = tile.troop.effectList.Count - 1; k >= 0; k--)
                                        {
                                            if (tile.troop.effectList[k].effect.badEffect)
                                            {
                                                haveStatus = true;
                                            }
                                        }

                                        if (haveStatus)
                                        {
                                            score += 5;
                                        }

                                        // The flagship bonus is added only when there is already
                                        // something to gain.
                                        if (score > 0 && tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }

                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                        case 24:
                            {
                                // Enemies within radius 3 of the trial point.
                                eAreas = owner.GetCircle(point, 3, false);

                                for (int j = 0; j < eAreas.Count; j++)
                                {
                                    MapTile tile = owner.GetTile(eAreas[j]);
                                    // Visible enemies that do not already carry a Tag-type effect.
                                    if (tile.troop != null && troop.CheckEnemy(tile.troop) && !tile.troop.EffectListContain(TroopEffect.DIVING) && !tile.troop.EffectListContain(TroopEffectType.Tag))
                                    {
                                        // Half the target's Agile, using integer division, so 31
                                        // gives 15.
                                        int score = tile.troop.Agile / 2;
                                        if (tile.troop.unit.flagShip)
                                        {
                                            score += 3;
                                        }
                                        act.Check(new TroopAIAct(score + baseScore, troop, point, 2, ablityOrder, -1, tile.point));
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // Undoes the trial in reverse order. overTroop goes back on point first, and the troop
            // back on oldPoint last. When point was the own tile, that last line puts the troop
            // back in place.
            troop.point = oldPoint;
            troop.currentEnergy = oldEnergy;
            owner.GetTile(point).troop = overTroop;
            owner.GetTile(oldPoint).troop = troop;
        }


        return act;
    }

    /// <summary>
    /// Finds the best act for one troop over its current tile and every tile of its no-troop move
    /// area. A unit with ability 16 that has an enemy on the radius-1 circle around it is rated
    /// only where it stands, so it stays beside that enemy.
    /// </summary>
    TroopAIAct GetTroopAct(Troop troop)
    {
        TroopAIAct act = new TroopAIAct(0);
        // The own tile always comes first, so acting in place is always rated.
        List<Point> nears = new List<Point>() { troop.point };

        bool haveDevour = false;

        // The adjacency test runs only for units with ability 16.
        if (troop.unit.AblityIds.Contains(16))
        {
            foreach (Point near in owner.GetCircle(troop.point, 1, false))
            {
                if (owner.GetTile(near).troop != null && troop.CheckEnemy(owner.GetTile(near).troop))
                {
                    haveDevour = true;
                    break;
                }
            }
        }

        if (!haveDevour)
        {
            // Adds every troop-free tile the troop can reach.
            nears.AddRange(owner.GetMoveAreaNoTroop(troop));
        }

        // Each tile is rated by GetPointAct, and the result goes through Check.
        for (int i = 0; i < nears.Count; i++)
        {
            act.Check(GetPointAct(troop, nears[i]));
        }

        return act;
    }

    //进攻方法

    IEnumerator AIFight(Troop attack, Weapon weapon, Troop defence)
    {
        // Resolves an AI attack on a troop that is not on the Player side, with no dialog. The
        // defender's reaction is picked in a fixed order: ambush if the attacker is hidden, else a
        // ready matching shield, else a counter from slot 0 or slot 1, else a dodge. A second
        // volley follows under the quick-shoot effects. The fields are set first because every
        // reaction coroutine reads them.
        attackWeapon = weapon;
        attackTroop = attack;
        defenceTroop = defence;

        // The attacker turns toward the defender, and the sprite is redrawn before the pause.
        attack.dir = DirectionsExtensions.GetDirection(attack.point, defence.point);
        owner.SetTroopSprite(attack);
        yield return new WaitForSeconds(0.3f);

        // The marker slides from attacker to defender over 0.5 s, and the coroutine waits the same
        // time.
        owner.enemySelect.localPosition = BattleController.PointToPostion(attack.point);
        owner.enemySelect.gameObject.SetActive(true);
        owner.enemySelect.MoveToLocal(BattleController.PointToPostion(defence.point), 0.5f);
        yield return new WaitForSeconds(0.5f);


        // Facing is computed once and reused for both counter checks.
        Facings facings = attack.GetFacing(defence);

        // An attacker that is diving, or under LANDMINE with a single-target weapon of range above
        // 1, strikes as an ambush and the defender gets no reaction.
        if (attack.EffectListContain(TroopEffect.DIVING) || (attack.EffectListContain(TroopEffect.LANDMINE) && weapon.ability.target == 1 && weapon.ability.range > 1))
        {

            yield return StartCoroutine(AIAmbush());
        }
        else
        {
            // Shield 22 answers damageType 3 and shield 23 answers damageType 4; shield 21, below,
            // answers any type. Each needs the defender's energy and the absence of its field
            // effect. Shields are checked before counters.
            if (attackWeapon.ability.damageType == 3 && defence.Shield != null && defence.Shield.id == 22 && !defence.EffectListContain(TroopEffect.BEEM_FIELD) && defence.currentEnergy >= defence.Shield.energy)
            {
                //光束防御
                yield return StartCoroutine(AttackShield());
            }
            else if (attackWeapon.ability.damageType == 4 && defence.Shield != null && defence.Shield.id == 23 && !defence.EffectListContain(TroopEffect.MAGNETIC_FIELD) && defence.currentEnergy >= defence.Shield.energy)
            {
                //磁场防御
                yield return StartCoroutine(AttackShield());
            }

            else if (defence.Shield != null && defence.Shield.id == 21 && !defence.EffectListContain(TroopEffect.BARRIER) && defence.currentEnergy >= defence.Shield.energy)
            {
                //完全防御
                yield return StartCoroutine(AttackShield());
            }

            else if (defence.Weapons[0] != null && defence.currentEnergy >= defence.Weapons[0].Energy && !defence.EffectListContain(TroopEffect.DISARM) && !defence.EffectListContain(TroopEffect.STUN) && !defence.EffectListContain(TroopEffect.GIDDY) && !defence.EffectListContain(6)
                && !(facings == Facings.Back && defence.unit.Type < 5) && owner.GetWeaponRange(defence, defence.Weapons[0].ability, true).Contains(attack.point))
            {
                //武器0反击
                yield return StartCoroutine(AttackCounter(0));
            }
            else if (defence.Weapons[1] != null && defence.currentEnergy >= defence.Weapons[1].Energy && !defence.EffectListContain(TroopEffect.DISARM) && !defence.EffectListContain(TroopEffect.STUN) && !defence.EffectListContain(TroopEffect.GIDDY) && !defence.EffectListContain(7)
                && !(facings == Facings.Back && defence.unit.Type < 5) && owner.GetWeaponRange(defence, defence.Weapons[1].ability, true).Contains(attack.point))
            {
                //武器1反击
                yield return StartCoroutine(AttackCounter(1));
            }
            else
            {
                //闪避
                yield return StartCoroutine(AttackDodge());
            }
        }

        // The second volley needs both troops still on the field and the attacker's currentEnergy
        // still at least the weapon's Energy.
        if (!attack.isDestory && !attack.isRetreat && !defence.isDestory && !defence.isRetreat && attack.currentEnergy >= attackWeapon.Energy)
        {
            //连射  注意实弹、光束为连射   
            if ((attack.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && attackWeapon.ability.damageType == 4) || (attack.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && attackWeapon.ability.damageType == 1))
            {
                // The marker runs again from attacker to defender for the repeat.
                owner.enemySelect.localPosition = BattleController.PointToPostion(attack.point);
                owner.enemySelect.MoveToLocal(BattleController.PointToPostion(defence.point), 0.5f);
                yield return new WaitForSeconds(0.5f);

                // A hidden attacker ambushes again on the repeat.
                if (attack.EffectListContain(TroopEffect.DIVING) || (attack.EffectListContain(TroopEffect.LANDMINE) && weapon.ability.target == 1 && weapon.ability.range > 1))
                {
                    yield return StartCoroutine(AIAmbush());
                }
                else
                {
                    // The repeat allows only shield 23, shield 21 or a dodge. Shield 22 and
                    // counters are not checked again.
                    if (attackWeapon.ability.damageType == 4 && defence.Shield != null && defence.Shield.id == 23 && !defence.EffectListContain(TroopEffect.MAGNETIC_FIELD) && defence.currentEnergy >= defence.Shield.energy)
                    {
                        //磁场防御
                        yield return StartCoroutine(AttackShield());
                    }
                    else if (defence.Shield != null && defence.Shield.id == 21 && !defence.EffectListContain(TroopEffect.BARRIER) && defence.currentEnergy >= defence.Shield.energy)
                    {
                        //完全防御
                        yield return StartCoroutine(AttackShield());
                    }

                    else
                    {
                        //闪避
                        yield return StartCoroutine(AttackDodge());
                    }
                }
            }
        }

        // The marker is hidden after one or two volleys.
        owner.enemySelect.gameObject.SetActive(false);

    }

    /// <summary>
    /// Fills the counter dialog for this attack and slides both panels from their side positions to
    /// the centre over 0.2 s. It then wires the counter button to AIAttackAct. Listeners are
    /// cleared first, so handlers from earlier attacks do not stack.
    /// </summary>
    IEnumerator CounterUIIn(Troop enemyTroop, Troop playerTroop, Weapon enemyWeapon, bool isAmbush)
    {
        // The panels start at their side positions every time, so the slide always plays the same
        // way.
        owner.fightCheckCtrl.leftPanel.anchoredPosition = owner.menuTransformLeft;
        owner.fightCheckCtrl.rightPanel.anchoredPosition = owner.menuTransformRight;
        owner.fightCheckCtrl.gameObject.SetActive(true);
        owner.fightCheckCtrl.CounterShow(enemyTroop, playerTroop, enemyWeapon, 0, isAmbush);

        // Both panels travel to the centre at the same time.
        owner.fightCheckCtrl.leftPanel.AnchorTo(owner.menuTransformCenter, 0.2f);
        owner.fightCheckCtrl.rightPanel.AnchorTo(owner.menuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);

        owner.fightCheckCtrl.counterFightButton.onClick.RemoveAllListeners();
        // The click starts AIAttackAct as a coroutine on this state.
        owner.fightCheckCtrl.counterFightButton.onClick.AddListener(delegate { StartCoroutine(AIAttackAct()); });
    }

    /// <summary>
    /// Handles an AI attack on a Player troop. The camera pans to the attacker and then the target,
    /// the marker slides between them, and the counter dialog opens. The coroutine then blocks
    /// until AIAttackAct, started by the player's click, has resolved the fight.
    /// </summary>
    IEnumerator AIAttackPlayer(Troop attack, Weapon weapon, Troop targetTroop)
    {
        // The camera shows the attacker first.
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(attack.point)));

        owner.enemySelect.localPosition = BattleController.PointToPostion(attack.point);
        owner.enemySelect.gameObject.SetActive(true);
        owner.enemySelect.MoveToLocal(BattleController.PointToPostion(targetTroop.point), 0.5f);

        // The marker slide was started with 0.5 s, but only 0.3 s is waited before the camera
        // moves to the target.
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(targetTroop.point)));

        // A local flag separate from the isAmbush field. It only tells the dialog that the attack
        // is an ambush.
        bool isAmbush = false;
        if (attack.EffectListContain(TroopEffect.DIVING) || (attack.EffectListContain(TroopEffect.LANDMINE) && weapon.ability.target == 1 && weapon.ability.range > 1))
        {

            isAmbush = true;
        }
        // The panel is filled from the parameters, not from the fields.
        yield return StartCoroutine(CounterUIIn(attack, targetTroop, weapon, isAmbush));

        // AIAttackAct reads these fields, so they hold this attack's troops and weapon when the
        // button fires.
        attackTroop = attack;
        attackWeapon = weapon;
        defenceTroop = targetTroop;

        // The flag goes up and the coroutine parks. AIAttackAct lowers it as its last step.
        waiting = true;
        yield return new WaitUntil(() => waiting == false);
    }

    /// <summary>
    /// Click handler for the counter button. It removes itself, slides the panels out, and plays
    /// the player's choice through fightCtrl when the fight view is on, or with the map coroutines
    /// when it is off. Finally it checks for battle end and releases waiting.
    /// </summary>
    IEnumerator AIAttackAct()
    {
        // Removed right away, so a second click cannot start another fight.
        owner.fightCheckCtrl.counterFightButton.onClick.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");

        // The choice is read before the panels leave.
        playerAction = owner.fightCheckCtrl.counterOrder;

        // Panels slide back out over 0.2 s and are then switched off.
        owner.fightCheckCtrl.leftPanel.AnchorTo(owner.menuTransformLeft, 0.2f);
        owner.fightCheckCtrl.rightPanel.AnchorTo(owner.menuTransformRight, 0.2f);
        yield return new WaitForSeconds(0.2f);

        owner.fightCheckCtrl.gameObject.SetActive(false);
        // The attacker is turned toward the defender again before the fight plays.
        attackTroop.dir = DirectionsExtensions.GetDirection(attackTroop.point, defenceTroop.point);
        owner.SetTroopSprite(attackTroop);

        if (Informations.Instance.isfightView)
        {
            // fightCtrl gets slot 0 or 1 for a counter and -1 otherwise. The two flags mark the
            // shield choice (3) and the dodge choice (0).
            switch (playerAction)
            {
                //反击
                case 1:
                    {
                        yield return StartCoroutine(owner.fightCtrl.AIAttacPlayer(attackTroop, defenceTroop, attackWeapon, 0, false, false));
                    }
                    break;
                //反击副武器
                case 2:
                    {
                        yield return StartCoroutine(owner.fightCtrl.AIAttacPlayer(attackTroop, defenceTroop, attackWeapon, 1, false, false));
                    }
                    break;
                case 3:
                    {
                        yield return StartCoroutine(owner.fightCtrl.AIAttacPlayer(attackTroop, defenceTroop, attackWeapon, -1, true, false));
                    }
                    break;
                case 0:
                    {
                        yield return StartCoroutine(owner.fightCtrl.AIAttacPlayer(attackTroop, defenceTroop, attackWeapon, -1, false, true));
                    }
                    break;
            }
        }
        else
        {
            // Without the fight view, the same choices map onto AttackCounter, AttackShield and
            // AttackDodge.
            switch (playerAction)
            {
                //反击
                case 1:
                    {
                        yield return StartCoroutine(AttackCounter(0));
                    }
                    break;
                //反击副武器
                case 2:
                    {
                        yield return StartCoroutine(AttackCounter(1));
                    }
                    break;
                case 3:
                    {
                        yield return StartCoroutine(AttackShield());
                    }
                    break;
                case 0:
                    {
                        yield return StartCoroutine(AttackDodge());
                    }
                    break;
            }

            // Only the map branch repeats a volley for quick-shoot. The fight-view branch has no
            // repeat here.
            if (!attackTroop.isDestory && !attackTroop.isRetreat && !defenceTroop.isDestory && !defenceTroop.isRetreat && attackTroop.currentEnergy >= attackWeapon.Energy)
            {
                //连射  注意实弹、光束为连射   
                if ((attackTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && attackWeapon.ability.damageType == 4) || (attackTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && attackWeapon.ability.damageType == 1))
                {
                    // The marker runs again for the repeat.
                    owner.enemySelect.localPosition = BattleController.PointToPostion(attackTroop.point);
                    owner.enemySelect.MoveToLocal(BattleController.PointToPostion(defenceTroop.point), 0.5f);
                    yield return new WaitForSeconds(0.5f);

                    // A player who chose the shield gets shield 23 or shield 21 again when ready,
                    // and otherwise dodges. Any other choice dodges the repeat.
                    if (playerAction == 3)
                    {
                        if (attackWeapon.ability.damageType == 4 && defenceTroop.Shield != null && defenceTroop.Shield.id == 23 && !defenceTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) && defenceTroop.currentEnergy >= defenceTroop.Shield.energy)
                        {
                            //磁场防御
                            yield return StartCoroutine(AttackShield());
                        }
                        else if (defenceTroop.Shield != null && defenceTroop.Shield.id == 21 && !defenceTroop.EffectListContain(TroopEffect.BARRIER) && defenceTroop.currentEnergy >= defenceTroop.Shield.energy)
                        {
                            //完全防御
                            yield return StartCoroutine(AttackShield());
                        }

                        else
                        {
                            //闪避
                            yield return StartCoroutine(AttackDodge());
                        }
                    }
                    else
                    {
                        //闪避
                        yield return StartCoroutine(AttackDodge());
                    }
                }
            }
        }
        // The marker is hidden in both branches.
        owner.enemySelect.gameObject.SetActive(false);

        // Battle end is checked before waiting is released, so AIAct finds battleEnd already set
        // when it resumes.
        CheckBattleEnd();
        // Releases the WaitUntil in AIAttackPlayer.
        waiting = false;
    }

    /// <summary>
    /// Attacker fires first. If the defender is still on the field, it turns, the camera and marker
    /// swing back, and it fires slot num at the attacker. The counter uses the defender's own count
    /// and CheckHit.
    /// </summary>
    IEnumerator AttackCounter(int num)
    {
        //凸战+单攻
        int hit = 0;
        // One roll per shot, from 0 to 100 against CheckHit, as in the other attack coroutines.
        // Example: count 2 with CheckHit 100 always gives 2 hits.
        for (int i = 0; i < attackWeapon.count; i++)
        {
            if (Random.Range(0, 101) <= attackTroop.CheckHit(defenceTroop, attackWeapon))
            {
                hit++;
            }
        }
        // Zero hits play a miss instead of damage.
        if (hit == 0)
        {
            yield return StartCoroutine(attackTroop.AttackMiss(defenceTroop, attackWeapon));
        }
        else
        {
            // The third argument is false for the opening strike and true for the counter below.
            yield return StartCoroutine(attackTroop.AttackNormal(defenceTroop, attackWeapon, false, hit));
        }

        // A destroyed or retreated defender does not counter.
        if (!defenceTroop.isDestory && !defenceTroop.isRetreat)
        {
            // The camera moves to the defender before it turns.
            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(defenceTroop.point)));
            //反击
            defenceTroop.dir = DirectionsExtensions.GetDirection(defenceTroop.point, attackTroop.point);
            owner.SetTroopSprite(defenceTroop);

            // The marker slides back onto the attacker.
            owner.enemySelect.MoveToLocal(BattleController.PointToPostion(attackTroop.point), 0.5f);
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(attackTroop.point)));

            // Hit count is reset and rolled again for the defender's weapon.
            hit = 0;
            for (int i = 0; i < defenceTroop.Weapons[num].count; i++)
            {
                if (Random.Range(0, 101) <= defenceTroop.CheckHit(attackTroop, defenceTroop.Weapons[num]))
                {
                    hit++;
                }
            }
            if (hit == 0)
            {
                yield return StartCoroutine(defenceTroop.AttackMiss(attackTroop, defenceTroop.Weapons[num]));
            }
            else
            {
                yield return StartCoroutine(defenceTroop.AttackNormal(attackTroop, defenceTroop.Weapons[num], true, hit));
            }
        }
    }
    /// <summary>
    /// Rolls hits as usual, then picks by shield id: the beam-field call for 22, the magnetic-field
    /// call for 23, or the generic shield call for anything else. Only the generic call takes the
    /// hit count. A hit needs defenceTroop.Shield to be set.
    /// </summary>
    IEnumerator AttackShield()
    {
        //光束or磁场防御
        int hit = 0;
        // Hit rolls are the same as in AttackCounter.
        for (int i = 0; i < attackWeapon.count; i++)
        {
            if (Random.Range(0, 101) <= attackTroop.CheckHit(defenceTroop, attackWeapon))
            {
                hit++;
            }
        }
        if (hit == 0)
        {
            yield return StartCoroutine(attackTroop.AttackMiss(defenceTroop, attackWeapon));
        }
        else
        {
            // Shield 22 plays AttackBeemField; the hit count is not passed on.
            if (defenceTroop.Shield.id == 22)
            {
                yield return StartCoroutine(attackTroop.AttackBeemField(defenceTroop, attackWeapon));
            }
            else if (defenceTroop.Shield.id == 23)
            {
                yield return StartCoroutine(attackTroop.AttackMagneticField(defenceTroop, attackWeapon));
            }
            else
            {
                // Any other shield id passes the hit count to the generic call.
                yield return StartCoroutine(attackTroop.AttackShield(defenceTroop, attackWeapon, hit));
            }
        }
    }

    /// <summary>
    /// A plain strike with no answer from the defender: a miss on zero hits, otherwise AttackNormal
    /// with the count.
    /// </summary>
    IEnumerator AttackDodge()
    {
        //闪避
        int hit = 0;
        for (int i = 0; i < attackWeapon.count; i++)
        {
            if (Random.Range(0, 101) <= attackTroop.CheckHit(defenceTroop, attackWeapon))
            {
                hit++;
            }
        }
        if (hit == 0)
        {
            yield return StartCoroutine(attackTroop.AttackMiss(defenceTroop, attackWeapon));
        }
        else
        {
            yield return StartCoroutine(attackTroop.AttackNormal(defenceTroop, attackWeapon, false, hit));
        }
    }

    /// <summary>
    /// Same hit roll as AttackDodge, but hits are played through Ambush instead of AttackNormal.
    /// </summary>
    IEnumerator AIAmbush()
    {
        int hit = 0;
        for (int i = 0; i < attackWeapon.count; i++)
        {
            // UnityEngine.Random is named in full here, the same generator as elsewhere.
            if (UnityEngine.Random.Range(0, 101) <= attackTroop.CheckHit(defenceTroop, attackWeapon))
            {
                hit++;
            }
        }
        if (hit == 0)
        {
            yield return StartCoroutine(attackTroop.AttackMiss(defenceTroop, attackWeapon));
        }
        else
        {
            yield return StartCoroutine(attackTroop.Ambush(defenceTroop, attackWeapon, hit));
        }
    }

    //斯塔克
    public IEnumerator StarKiller(Troop troop)
    {
        // Fires the weapon with ability id 2: slot 1 if it holds that id, otherwise slot 0. It
        // covers the range from GetWeaponRange at the troop's current facing. Targets are
        // collected first, energy is paid, the effect rotates with dir, and each target that is
        // still standing takes BeStarKiller. With ability 11, a target that ends up destroyed or
        // retreated earns the troop another action.
        int beginEn = troop.currentEnergy;
        int num = 0;
        if (troop.Weapons[1] != null && troop.Weapons[1].ability.id == 2)
        {
            num = 1;
        }
        // The range follows troop.dir, which ActTroopAI has already set from the act's target or
        // direction.
        List<Point> eAreas = owner.GetWeaponRange(troop, troop.Weapons[num].ability);

        // The target list is built before anything happens. Every troop in range is hit, whatever
        // its side.
        List<Troop> targetTroops = new List<Troop>();
        foreach (Point point in eAreas)
        {
            MapTile tile = owner.GetTile(point);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        // Energy is paid up front. beginEn keeps the old value for the energy animation.
        troop.currentEnergy -= troop.Weapons[num].Energy;
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
        // The energy display runs alongside the effect and is not waited on.
        StartCoroutine(troop.EnergyAnim(beginEn, troop.currentEnergy, troop.Weapons[num].ability.name));

        // The effect is parented under effectRoof at the troop's tile.
        GameObject obj = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/starKillerEffect")) as GameObject;
        obj.transform.SetParent(owner.effectRoof, false);
        obj.transform.localPosition = BattleController.PointToPostion(troop.point);

        // The Z rotation follows troop.dir. A facing with no case keeps the prefab's own rotation.
        switch (troop.dir)
        {
            case Directions.South:
                obj.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case Directions.East:
                obj.transform.localEulerAngles = new Vector3(0, 0, 307);
                break;
            case Directions.North:
                obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case Directions.West:
                obj.transform.localEulerAngles = new Vector3(0, 0, 128);
                break;
        }

        // effectRange 5 plays the "long" clip; anything else plays "normal".
        if (troop.Weapons[num].ability.effectRange == 5)
        {
            obj.GetComponent<Animator>().Play("long");
        }
        else
        {
            obj.GetComponent<Animator>().Play("normal");
        }

        SoundController.Instance.PlaySound("Effect/Map/starKiller");

        // The effect plays for 0.6 s before it is destroyed and the damage applies.
        yield return new WaitForSeconds(0.6f);

        Destroy(obj);

        // Set when any target ends destroyed or retreated, including one already gone before its
        // turn came.
        bool isOver = false;
        if (targetTroops.Count > 0)
        {
            // Targets are handled in reverse collection order, each awaited.
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop target = targetTroops[i];
                if (!target.isDestory && !target.isRetreat)
                {
                    yield return StartCoroutine(target.BeStarKiller(troop));

                    if (target.isDestory || target.isRetreat)
                    {
                        isOver = true;
                    }
                }
                else
                {
                    isOver = true;
                }
            }
        }

        // With ability 11 and isOver set, the action ends, a text plays, and ReActive lets the
        // troop act again. Otherwise the action simply ends.
        if (troop.unit.AblityIds.Contains(11) && isOver)
        {
            troop.ActionOver();
            yield return StartCoroutine(troop.TextAnim(499));
            troop.ReActive();
        }
        else
        {
            troop.ActionOver();
        }
    }

    //自爆
    public IEnumerator SelfDestruct(Troop troop)
    {
        // Blows up the troop itself. It uses the slot holding id 5, covers the area of effectRange
        // around its own tile, pays and shows the energy, plays DeadShow, shows the blast at the
        // saved tile, and then every other troop in the area takes BeNucleared. ActionOver is not
        // called here.
        int beginEn = troop.currentEnergy;
        int num = 0;
        // Slot 1 is used if it holds id 5; otherwise slot 0.
        if (troop.Weapons[1] != null && troop.Weapons[1].ability.id == 5)
        {
            num = 1;
        }
        // The area includes the troop's own tile, so the troop is in its own target list. It is
        // skipped below.
        var eAreas = owner.GetCircle(troop.point, troop.Weapons[num].ability.effectRange, true);

        List<Troop> targetTroops = new List<Troop>();
        foreach (Point point in eAreas)
        {
            MapTile tile = owner.GetTile(point);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        // Energy is paid before the animation. beginEn feeds the display.
        troop.currentEnergy -= troop.Weapons[num].Energy;
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
        // Here the energy display is waited on, unlike the other map weapons.
        yield return StartCoroutine(troop.EnergyAnim(beginEn, troop.currentEnergy, troop.Weapons[num].ability.name));
        // The tile is saved before DeadShow, and the blast is placed there.
        Point point2 = troop.point;
        yield return StartCoroutine(troop.DeadShow());

        GameObject obj = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/nuclearBomb")) as GameObject;
        obj.transform.SetParent(owner.effectRoof, false);
        obj.transform.localPosition = BattleController.PointToPostion(point2);

        // effectRange 3 plays the "big" clip; any other range plays "blust".
        if (troop.Weapons[num].ability.effectRange == 3)
        {
            obj.GetComponent<Animator>().Play("big");
        }
        else
        {
            obj.GetComponent<Animator>().Play("blust");
        }

        SoundController.Instance.PlaySound("Effect/Map/nuclearBomb");

        // The blast plays for 0.8 s before the damage applies.
        yield return new WaitForSeconds(0.8f);

        Destroy(obj);

        if (targetTroops.Count != 0)
        {

            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop target = targetTroops[i];
                // The troop itself is skipped, and so are targets already gone.
                if (target != troop && !target.isDestory && !target.isRetreat)
                {
                    yield return StartCoroutine(target.BeNucleared(troop));
                }
            }

        }

    }

    //核弹

    IEnumerator NuclearBomb(Troop troop, Point target)
    {
        // Area attack at target, using the slot that holds id 3. Targets inside effectRange of
        // target are collected first, energy is paid, the projectile flies, and the camera jumps
        // to target. Each standing target then takes BeNucleared. The reactivation rule is the
        // same as StarKiller's, but applies only if the shooter is still on the field.
        int beginEn = troop.currentEnergy;
        int num = 0;
        if (troop.Weapons[1] != null && troop.Weapons[1].ability.id == 3)
        {
            num = 1;
        }
        // Same circle as the one GetPointAct scored around the impact tile.
        var eAreas = owner.GetCircle(target, troop.Weapons[num].ability.effectRange, true);

        List<Troop> targetTroops = new List<Troop>();
        foreach (Point point in eAreas)
        {
            MapTile tile = owner.GetTile(point);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        troop.currentEnergy -= troop.Weapons[num].Energy;
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
        // The energy display runs unawaited while the projectile flies.
        StartCoroutine(troop.EnergyAnim(beginEn, troop.currentEnergy, troop.Weapons[num].ability.name));
        yield return StartCoroutine(NuclearFlyAnim(troop, target));
        // SetCam jumps to the impact tile without the MoveCam pan.
        owner.SetCam(target);

        // Set when any target ends destroyed or retreated.
        bool isOver = false;
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];
                if (!t.isDestory && !t.isRetreat)
                {
                    yield return StartCoroutine(t.BeNucleared(troop));

                    if (t.isDestory || t.isRetreat)
                    {
                        isOver = true;
                    }
                }
                else
                {
                    isOver = true;
                }
            }
        }
        // A shooter that was destroyed or retreated during the blast gets no ActionOver or
        // reactivation.
        if (!troop.isDestory && !troop.isRetreat)
        {
            if (troop.unit.AblityIds.Contains(11) && isOver)
            {
                troop.ActionOver();
                yield return StartCoroutine(troop.TextAnim(499));
                troop.ReActive();
            }
            else
            {
                troop.ActionOver();
            }
        }
    }

    /// <summary>
    /// Flies the projectile from the shooter to target in ten steps 0.02 s apart. Each step moves
    /// along the straight line plus an arc of |dy| * 0.05 * (10 - |2i - 10|). Example: dy 100 lifts
    /// it 10 at i = 1, 50 at i = 5 and 0 at i = 10. A purely horizontal shot has no arc.
    /// </summary>
    IEnumerator NuclearFlyAnim(Troop troop, Point target)
    {
        Vector3 begin = BattleController.PointToPostion(troop.point);
        Vector3 end = BattleController.PointToPostion(target);
        // x and y are the full offsets; each step adds a tenth of them.
        float x = end.x - begin.x;
        float y = end.y - begin.y;

        GameObject obj = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/nuclearBomb")) as GameObject;
        obj.transform.SetParent(owner.effectRoof, false);
        obj.transform.localPosition = begin;

        obj.GetComponent<Animator>().Play("fly");

        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.02f);
            // The arc height peaks at i = 5 and is zero at both ends, so the projectile lands
            // exactly on the end tile.
            float addY = Mathf.Abs(y) * 0.05f * (10 - Mathf.Abs((2 * i - 10)));

            // Z is forced to 0 for every step.
            obj.transform.localPosition = new Vector3(begin.x + x * i * 0.1f, begin.y + y * i * 0.1f + addY, 0);
        }

        // The slot is picked again with NuclearBomb's rule, to choose the blast clip.
        int num = 0;
        if (troop.Weapons[1] != null && troop.Weapons[1].ability.id == 3)
        {
            num = 1;
        }

        // effectRange 3 plays "big"; any other range plays "blust".
        if (troop.Weapons[num].ability.effectRange == 3)
        {
            obj.GetComponent<Animator>().Play("big");
        }
        else
        {
            obj.GetComponent<Animator>().Play("blust");
        }

        // The blast plays for 0.8 s before the object is destroyed.
        yield return new WaitForSeconds(0.8f);

        Destroy(obj);
    }

    //黑洞

    public IEnumerator BlackHole(Troop troop, Point target)
    {
        // Like NuclearBomb, but for the slot holding id 4. The marker slides from the shooter to
        // target instead of a flight, the effect lasts 1 s, and each target takes BeBlackHole. The
        // same reactivation rule applies.
        int beginEn = troop.currentEnergy;
        int num = 0;
        // Slot 1 is used if it holds id 4; otherwise slot 0.
        if (troop.Weapons[1] != null && troop.Weapons[1].ability.id == 4)
        {
            num = 1;
        }
        var eAreas = owner.GetCircle(target, troop.Weapons[num].ability.effectRange, true);

        List<Troop> targetTroops = new List<Troop>();
        foreach (Point point in eAreas)
        {
            MapTile tile = owner.GetTile(point);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        // Energy is paid and its display started before the camera moves.
        troop.currentEnergy -= troop.Weapons[num].Energy;
        StartCoroutine(troop.EnergyAnim(beginEn, troop.currentEnergy, troop.Weapons[num].ability.name));
        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(troop.point)));
        // The marker slides from the shooter to target over 0.5 s and is then hidden.
        owner.enemySelect.localPosition = BattleController.PointToPostion(troop.point);
        owner.enemySelect.gameObject.SetActive(true);
        owner.enemySelect.MoveToLocal(BattleController.PointToPostion(target), 0.5f);
        yield return new WaitForSeconds(0.5f);
        owner.enemySelect.gameObject.SetActive(false);

        // The effect sits on the target tile.
        GameObject obj = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/blackHole")) as GameObject;
        obj.transform.SetParent(owner.effectRoof, false);
        obj.transform.localPosition = BattleController.PointToPostion(target);

        // effectRange 3 plays "big"; any other range plays "normal".
        if (troop.Weapons[num].ability.effectRange == 3)
        {
            obj.GetComponent<Animator>().Play("big");
        }
        else
        {
            obj.GetComponent<Animator>().Play("normal");
        }

        SoundController.Instance.PlaySound("Effect/Map/blackHole");

        // The effect plays for 1 s before it is destroyed and the damage applies.
        yield return new WaitForSeconds(1f);

        Destroy(obj);

        // Set when any target ends destroyed or retreated.
        bool isOver = false;
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];
                if (!t.isDestory && !t.isRetreat)
                {
                    yield return StartCoroutine(t.BeBlackHole(troop));

                    if (t.isDestory || t.isRetreat)
                    {
                        isOver = true;
                    }
                }
                else
                {
                    isOver = true;
                }
            }
        }
        // Only a shooter still on the field gets ActionOver or reactivation.
        if (!troop.isDestory && !troop.isRetreat)
        {
            if (troop.unit.AblityIds.Contains(11) && isOver)
            {
                troop.ActionOver();
                yield return StartCoroutine(troop.TextAnim(499));
                troop.ReActive();
            }
            else
            {
                troop.ActionOver();
            }
        }
    }

    //找点

    List<Point> FindNearTarget(Troop troop, int radius)
    {
        // Collects tiles that hold a visible enemy of troop near its point. Columns x-radius up to
        // x-1 use y offsets 0 to radius-1; columns x up to x+radius use offsets 0 to radius. Each
        // offset is tried above and below. Example: radius 1 covers (x-1,y), (x,y), (x,y±1),
        // (x+1,y) and (x+1,y±1). Inner tiles are always included, so a larger radius finds
        // everything a smaller one found.
        Point pos = troop.point;
        List<Point> points = new List<Point>();

        // Columns left of the troop.
        for (int i = -radius; i < 0; i++)
        {
            for (int j = 0; j < radius; j++)
            {
                Point tmpPoint = new Point(pos.x + i, pos.y + j);
                // The tile must be on the map and hold a non-diving enemy.
                if (owner.CheckPoint(tmpPoint) && owner.GetTile(tmpPoint).troop != null && owner.GetTile(tmpPoint).troop.CheckEnemy(troop) && !owner.GetTile(tmpPoint).troop.EffectListContain(TroopEffect.DIVING))
                {
                    points.Add(tmpPoint);
                }
                // The mirror tile below. With j = 0 it equals tmpPoint and is skipped, so no tile
                // is added twice.
                Point tmpPoint2 = new Point(pos.x + i, pos.y - j);
                if (tmpPoint != tmpPoint2 && owner.CheckPoint(tmpPoint2) && owner.GetTile(tmpPoint2).troop != null && owner.GetTile(tmpPoint2).troop.CheckEnemy(troop) && !owner.GetTile(tmpPoint2).troop.EffectListContain(TroopEffect.DIVING))
                {
                    points.Add(tmpPoint2);
                }
            }
        }

        // The troop's own column and the columns to its right, with one more row offset than the
        // left side.
        for (int i = 0; i <= radius; i++)
        {
            for (int j = radius; j >= 0; j--)
            {
                Point tmpPoint = new Point(pos.x + i, pos.y + j);
                if (owner.CheckPoint(tmpPoint) && owner.GetTile(tmpPoint).troop != null && owner.GetTile(tmpPoint).troop.CheckEnemy(troop) && !owner.GetTile(tmpPoint).troop.EffectListContain(TroopEffect.DIVING))
                {
                    points.Add(tmpPoint);
                }
                Point tmpPoint2 = new Point(pos.x + i, pos.y - j);
                if (tmpPoint != tmpPoint2 && owner.CheckPoint(tmpPoint2) && owner.GetTile(tmpPoint2).troop != null && owner.GetTile(tmpPoint2).troop.CheckEnemy(troop) && !owner.GetTile(tmpPoint2).troop.EffectListContain(TroopEffect.DIVING))
                {
                    points.Add(tmpPoint2);
                }
            }
        }

        return points;
    }





    //寻找N队行动部队
    List<Troop> GetActroops()
    {
        // Troops of the side in turn that are still on the field and have not finished their
        // action, in bigTroops order. An empty result ends AIAct's act loop.
        List<Troop> actTroops = new List<Troop>();

        foreach (Troop troop in bigTroops)
        {
            // Compared against sideTurn[currentSide], the same index AIAct and CheckTacticSkill
            // use.
            if (!troop.isDestory && !troop.isRetreat && !troop.actionOver && troop.Side == owner.sideTurn[owner.currentSide])
            {
                actTroops.Add(troop);
            }
        }

        return actTroops;
    }

    /// <summary>
    /// Finds the tile holding an enemy that is nearest to checkTroop among all tiles inside the
    /// vision circle of any non-enemy troop, checkTroop itself included. It returns checkTroop's
    /// own point when no such tile exists. Diving enemies are not filtered out here.
    /// </summary>
    Point GetFriendVisionTarget(Troop checkTroop)
    {
        Point target = checkTroop.point;
        // Starts at 999, so any enemy tile closer than that can win.
        float minDis = 999;

        List<Point> eAreas = new List<Point>();
        List<Troop> targetTroops = new List<Troop>();
        // Only non-enemy troops still on the field lend their vision.
        foreach (Troop troops in bigTroops)
        {
            if (!troops.isDestory && !troops.isRetreat && !checkTroop.CheckEnemy(troops))
            {
                targetTroops.Add(troops);
            }
        }


        foreach (Troop troop in targetTroops)
        {
            foreach (Point point in owner.GetCircle(troop.point, troop.Vision, false))
            {
                MapTile tile = owner.GetTile(point);
                // Strictly closer only, so among equal distances the first tile found is kept.
                if (tile.troop != null && checkTroop.CheckEnemy(tile.troop) && checkTroop.point.Distance(point) < minDis)
                {
                    minDis = checkTroop.point.Distance(point);
                    target = point;
                }
            }

        }

        return target;
    }

    /// <summary>
    /// Finds the nearest orbit tile, preferring empty ones. If every orbit tile is taken, all of
    /// them count. With no orbit tiles at all, the troop's own point is returned.
    /// </summary>
    Point GetOrbitTarget(Troop checkTroop)
    {
        Point target = checkTroop.point;

        List<Point> pointAll = new List<Point>();
        List<Point> pointForce = new List<Point>();
        // Scans every map tile once.
        foreach (Point p in owner.tiles.Keys)
        {
            if (owner.tiles[p].orbit)
            {
                pointAll.Add(p);
                if (owner.tiles[p].troop == null)
                {
                    pointForce.Add(p);
                }
            }
        }

        // No empty orbit tile, so occupied ones are used as well.
        if (pointForce.Count == 0)
        {
            pointForce = pointAll;
        }

        // Distances of 999 or more are never chosen.
        float minDis = 999;

        foreach (Point point in pointForce)
        {
            // Strictly closer only, so the first of equal distances is kept.
            if (checkTroop.point.Distance(point) < minDis)
            {
                minDis = checkTroop.point.Distance(point);
                target = point;
            }
        }

        return target;
    }

    /// <summary>
    /// From turn 2 on, checks whether either camp is wiped out. If every troop on the Player's side
    /// is destroyed or retreated, the report is attackFailed when the player attacked, otherwise
    /// defenceFailed. If every troop hostile to the Player is gone, the report is the reverse.
    /// Either way battleEnd is set and the state changes to BattleEndingState.
    /// </summary>
    void CheckBattleEnd()
    {

        if (owner.turnCount > 1)
        {
            // Starts true, so an empty side list counts as wiped out.
            bool allDead = true;
            // Troops on the Player's side, from GetFriendSide.
            List<Troop> playerTroop = owner.GetFriendSide(Sides.Player);
            foreach (Troop troop in playerTroop)
            {
                if (!troop.isDestory && !troop.isRetreat)
                {
                    allDead = false;
                    break;
                }
            }

            if (allDead)
            {
                battleEnd = true;
                // With the player attacking, losing the player's side means the attack failed.
                if (owner.playerAttack)
                {
                    owner.DoBattleReport((int)battleEnding.attackFailed);
                }
                else
                {
                    owner.DoBattleReport((int)battleEnding.defenceFailed);
                }
                // The state change happens after battleEnd is set, so callers that check the flag
                // stop.
                owner.ChangeState<BattleEndingState>();
                // Returns so the second check cannot report another ending.
                return;
            }

            {
                bool allDead2 = true;
                // Troops hostile to the Player, from GetEnemySide.
                List<Troop> enemyTroop = owner.GetEnemySide(Sides.Player);
                foreach (Troop troop in enemyTroop)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        allDead2 = false;
                        break;
                    }
                }

                // Checked only when the Player's side is still alive.
                if (allDead2)
                {
                    battleEnd = true;
                    if (owner.playerAttack)
                    {
                        owner.DoBattleReport((int)battleEnding.defenceFailed);
                    }
                    else
                    {
                        owner.DoBattleReport((int)battleEnding.attackFailed);
                    }
                    owner.ChangeState<BattleEndingState>();
                }
            }
        }

    }


    //战斗

    /// <summary>
    /// 部队冲向目标地点
    /// </summary>
    /// <param name="troop"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    IEnumerator AIMoveAgainst(Troop troop, Point point)
    {

        // Picks one of eight direction labels from the signs of point minus troop.point and moves
        // toward the tile CheckMoveDirect returns for that label, if the tile is on the map.
        // Negative x with zero y maps to "east", positive x with zero y to "west". An offset of
        // zero matches no label and leaves target at (-1,-1).
        Point move = point - troop.point;
        // (-1,-1) is returned when no label applies; CheckPoint then gates the move.
        Point target = new Point(-1, -1);

        //东西南北四方和东南西北
        if (move.x < 0 && move.y == 0)
        {
            target = CheckMoveDirect(troop, "east");
        }
        else if (move.x < 0 && move.y > 0)
        {
            target = CheckMoveDirect(troop, "southeast");
        }
        else if (move.x == 0 && move.y > 0)
        {
            target = CheckMoveDirect(troop, "south");
        }
        else if (move.x > 0 && move.y > 0)
        {
            target = CheckMoveDirect(troop, "southwest");
        }
        else if (move.x > 0 && move.y == 0)
        {
            target = CheckMoveDirect(troop, "west");
        }
        else if (move.x > 0 && move.y < 0)
        {
            target = CheckMoveDirect(troop, "northwest");
        }
        else if (move.x == 0 && move.y < 0)
        {
            target = CheckMoveDirect(troop, "north");
        }
        else if (move.x < 0 && move.y < 0)
        {
            target = CheckMoveDirect(troop, "northeast");
        }

        // Moves only when a tile was found and it is on the map.
        if (owner.CheckPoint(target))
        {
            yield return StartCoroutine(AIMovePathToward(troop, target));
        }

    }

    /// <summary>
    /// 检测部队移动方向靠近目标点最远的可及点
    /// </summary>
    /// <param name="troop"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    Point CheckMoveDirect(Troop troop, string dir)
    {
        // Scans the troop's no-troop move area and returns the extreme point for the label. "east"
        // and "west" take the largest and smallest x, "north" and "south" the largest and smallest
        // y, and the diagonals the largest |x| + |y| among points with the matching signs.
        // Comparison starts at 0, so a point must beat zero to win; otherwise (-1,-1) is returned.
        // Example: for "east", points (3,5) and (7,2) give (7,2).
        List<Point> points = owner.GetMoveAreaNoTroop(troop);

        // Returned unchanged when no point beats the start value.
        Point target = new Point(-1, -1);
        // Reset to 0 in every case before the scan.
        float len = 0;

        //东西南北四方和东南西北

        switch (dir)
        {
            case "east":
                {
                    len = 0;

                    // Strictly greater, so the first point found with the largest x wins.
                    foreach (Point p in points)
                    {
                        if (p.x > len)
                        {
                            len = p.x;
                            target = p;
                        }
                    }
                }
                break;
            case "southeast":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Only points with x >= 0 and y <= 0 qualify for this label.
                        if (p.x >= 0 && p.y <= 0)
                        {
                            // Distance from the origin in steps along rows and columns.
                            float tLen = Mathf.Abs(p.x) + Mathf.Abs(p.y);
                            if (tLen > len)
                            {
                                len = tLen;
                                target = p;
                            }
                        }
                    }
                }
                break;
            case "south":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Smallest y below zero wins.
                        if (p.y < len)
                        {
                            len = p.y;
                            target = p;
                        }
                    }
                }
                break;
            case "southwest":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Only points with x <= 0 and y <= 0 qualify.
                        if (p.x <= 0 && p.y <= 0)
                        {
                            float tLen = Mathf.Abs(p.x) + Mathf.Abs(p.y);
                            if (tLen > len)
                            {
                                len = tLen;
                                target = p;
                            }
                        }
                    }
                }
                break;
            case "west":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Smallest x below zero wins.
                        if (p.x < len)
                        {
                            len = p.x;
                            target = p;
                        }
                    }
                }
                break;
            case "northwest":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Only points with x <= 0 and y >= 0 qualify.
                        if (p.x <= 0 && p.y >= 0)
                        {
                            float tLen = Mathf.Abs(p.x) + Mathf.Abs(p.y);
                            if (tLen > len)
                            {
                                len = tLen;
                                target = p;
                            }
                        }
                    }
                }
                break;
            case "north":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Largest y above zero wins.
                        if (p.y > len)
                        {
                            len = p.y;
                            target = p;
                        }
                    }
                }
                break;
            case "northeast":
                {
                    len = 0;

                    foreach (Point p in points)
                    {
                        // Only points with x >= 0 and y >= 0 qualify.
                        if (p.x >= 0 && p.y >= 0)
                        {
                            float tLen = Mathf.Abs(p.x) + Mathf.Abs(p.y);
                            if (tLen > len)
                            {
                                len = tLen;
                                target = p;
                            }
                        }
                    }
                }
                break;

        }

        return target;
    }

    //指挥
    IEnumerator CheckTacticSkill()
    {
        // Fires the commander tactic of the side in turn once that side's TP has reached TPMax and
        // its commander has a tactic. Most tactics first count the troops that qualify and fire
        // only past a threshold, often when troops that have not acted are at least 70% of them.
        // Others fire unconditionally. ITacticNameShow spends the TP, and a battle-end check
        // follows the switch.
        int TP = 0;
        int TPMax = 0;
        int commander = 0;

        // A side with no case keeps TP, TPMax and commander at 0, which passes the TP test but
        // then stops at commander > 0.
        switch (owner.sideTurn[owner.currentSide])
        {
            case Sides.PlayerAid:
                {
                    TP = owner.playerAidTP;
                    TPMax = owner.playerAidTPMax;
                    // Without a fleet, the commander stays 0.
                    if (owner.playerAidFleet != null)
                    {
                        commander = owner.playerAidFleet.commander;
                    }

                }
                break;
            case Sides.Enemy:
                {
                    TP = owner.enemyTP;
                    TPMax = owner.enemyTPMax;
                    if (owner.enemyFleet != null)
                    {
                        commander = owner.enemyFleet.commander;
                    }
                }
                break;
            case Sides.EnemyAid:
                {
                    TP = owner.enemyAidTP;
                    TPMax = owner.enemyAidTPMax;
                    if (owner.enemyAidFleet != null)
                    {
                        commander = owner.enemyAidFleet.commander;
                    }
                }
                break;
        }

        //  判断是否能发动技能
        if (TP >= TPMax)
        {
            // A commander with tactics 0 has no tactic to fire.
            if (commander > 0 && Informations.Instance.GetCommander(commander).tactics > 0)
            {
                Commander c = Informations.Instance.GetCommander(commander);
                CommanderTactics tactic = Informations.Instance.GetCommanderTactics(c.tactics);

                // Own troops, hostile troops and the friend side of the acting side. These three
                // lists set the scope of each tactic below.
                List<Troop> our = owner.GetOurSide(owner.sideTurn[owner.currentSide]);
                List<Troop> enemys = owner.GetEnemySide(owner.sideTurn[owner.currentSide]);
                List<Troop> friends = owner.GetFriendSide(owner.sideTurn[owner.currentSide]);


                // Scratch counters reused by every case; their meaning differs per tactic.
                int num = 0;
                int num2 = 0;
                int num3 = 0;
                int num4 = 0;
                Point target = new Point(-1, -1);

                switch (c.tactics)
                {
                    case 1://亲切
                        {

                            // Fires unconditionally: every hostile troop gets effect 5 for 1 turn,
                            // and the ones on discovered tiles show the tactic name in turn.
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                enemys[i].AddEffect(new TroopEffect(5, 1));
                                if (owner.GetTile(enemys[i].point).discover)
                                {
                                    // A troop is shown only if its tile is discovered and it is
                                    // not a diving Enemy or EnemyAid unit, so the camera never
                                    // reveals a hidden enemy. The same test guards the display in
                                    // the tactics below.
                                    if ((enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid) || !enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                                    }
                                }
                            }
                            // A short pause after the last display, as in every tactic.
                            yield return new WaitForSeconds(0.3f);
                        }

                        break;

                    case 2://热血
                        {
                            // Counts troops at or below 70% power and troops at or below 20%.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (our[i].MaxPower * 0.7 >= our[i].currentPower)
                                {
                                    num2++;
                                }
                                if (our[i].MaxPower * 0.2 >= our[i].currentPower)
                                {
                                    num3++;
                                }
                            }

                            // Fires when the 70% group is at least 30% of the side, or when any
                            // troop is at or below 20%. Example: 10 troops with 3 at 65% give 3 >=
                            // 3.0 and fire.
                            if ((num2 > 0 && num * 0.3f <= num2) || num3 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // ChangePow(0.3) is started without waiting, so the recoveries
                                    // overlap the camera and name displays.
                                    StartCoroutine(our[i].ChangePow(0.3));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 3://直觉
                        {
                            // Counts troops that have not acted.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            // Fires when troops that have not acted are at least 70% of the side.
                            // Example: 7 of 10 give 7 >= 7.0 and fire; 6 do not.
                            if (num2 > 0 && (num * 0.7f) <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.READY_ACTION, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 4://奋起
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Same shape as the power check above, applied to energy.
                                if (our[i].MaxEnergy * 0.7 >= our[i].currentEnergy)
                                {
                                    num2++;
                                }
                                if (our[i].MaxEnergy * 0.2 >= our[i].currentEnergy)
                                {
                                    num3++;
                                }
                            }

                            // Fires when the 70%-energy group is at least half the side, or when
                            // any troop is at or below 20% energy.
                            if ((num2 > 0 && num * 0.5f <= num2) || num3 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // ChangeEn(1) starts unawaited for every troop.
                                    StartCoroutine(our[i].ChangeEn(1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 5://神速
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            // Fires only when no troop of the side has acted yet, and the side is
                            // not empty.
                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.MORE_ACTION, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 6://疾行
                        {

                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            // Same trigger: every troop still has to act.
                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // currentMove is set to twice MaxMove, replacing whatever
                                    // remained. Example: MaxMove 4 gives 8.
                                    our[i].currentMove = our[i].MaxMove * 2;
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 7://专心
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            // 70% of the side still to act.
                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.CONCENTRATE, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 8://疾速攻击
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only troops with a weapon of ability id 1 in either slot count,
                                // and only they get QUICKSHOOT.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 1) || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 1))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            // 70% of those troops still to act.
                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 1) || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 1))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 9://集合
                        {
                            // Scans every map tile for the radius-1 area where friends lack the
                            // most power and energy combined. It fires there if that total exceeds
                            // 500.
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                int gainPow = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && friends.Contains(owner.GetTile(aroundPoint).troop))
                                    {
                                        // Missing power and missing energy are simply added
                                        // together. Example: two friends missing 300 and 250 in
                                        // total give 550, enough to fire.
                                        gainPow += owner.GetTile(aroundPoint).troop.MaxPower - owner.GetTile(aroundPoint).troop.currentPower;
                                        gainPow += owner.GetTile(aroundPoint).troop.MaxEnergy - owner.GetTile(aroundPoint).troop.currentEnergy;
                                    }
                                }

                                // Strictly greater, so the first tile with the top total is kept.
                                if (gainPow > num3)
                                {
                                    num3 = gainPow;
                                    target = point;
                                }
                            }

                            if (num3 > 500 && owner.CheckPoint(target))
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));


                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && friends.Contains(owner.GetTile(aroundPoint).troop))
                                    {
                                        Troop t = owner.GetTile(aroundPoint).troop;

                                        // Power and energy recovery both start unawaited for every
                                        // friend in the area.
                                        StartCoroutine(t.ChangePow(0.5));
                                        StartCoroutine(t.ChangeEn(0.5));

                                        if (owner.GetTile(aroundPoint).discover)
                                        {
                                            if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(aroundPoint)));
                                                yield return StartCoroutine(t.TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 10://安心
                        {
                            // num4 counts bad effects on non-Organism troops, num2 troops at or
                            // below 80% power.
                            num2 = 0;

                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (our[i].MaxPower * 0.8 >= our[i].currentPower)
                                {
                                    num2++;
                                }

                                if (!our[i].unit.Organism)
                                {
                                    for (int j = our[i].effectList.Count - 1; j >= 0; j--)
                                    {
                                        if (our[i].effectList[j].effect.badEffect)
                                        {
                                            num4++;
                                        }
                                    }

                                }
                            }

                            // Fires when the 80% group is at least 30% of the side, or when any
                            // bad effect is found. Each troop then recovers 0.2 power and, if
                            // non-Organism, loses all of its bad effects.
                            if ((num2 > 0 && num * 0.3f <= num2) || num4 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));

                                            // The name text is not awaited here, so it plays with
                                            // the recovery.
                                            StartCoroutine(our[i].TextAnim(tactic.name));

                                        }
                                    }
                                    SoundController.Instance.PlaySound("Effect/Map/supply");

                                    // Recovery is awaited troop by troop.
                                    yield return StartCoroutine(our[i].ChangePow(0.2));

                                    if (!our[i].unit.Organism)
                                    {
                                        bool changed = false;
                                        // Effects are removed while walking backward, so Remove
                                        // does not skip entries.
                                        for (int j = our[i].effectList.Count - 1; j >= 0; j--)
                                        {
                                            TroopEffect e = our[i].effectList[j];
                                            if (e.effect.badEffect)
                                            {
                                                our[i].effectList.Remove(e);
                                                changed = true;
                                            }
                                        }
                                        // CheckBadBuff runs only when something was actually
                                        // removed.
                                        if (changed)
                                        {
                                            our[i].CheckBadBuff();
                                        }
                                    }


                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 11://一起
                        {
                            // Counts troops that have acted and troops at or below 10% power.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (our[i].actionOver)
                                {
                                    num2++;
                                }
                                if (our[i].MaxPower * 0.1 >= our[i].currentPower)
                                {
                                    num3++;
                                }
                            }

                            // Fires only when every troop has acted and none is at or below 10%
                            // power. Each troop then pays ChangePow(-0.1) and is reactivated if it
                            // survived.
                            if (num2 > 0 && num == num2 && num3 == 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));

                                            StartCoroutine(our[i].TextAnim(tactic.name));

                                        }
                                    }
                                    // The cost is awaited, so isDestory is up to date before the
                                    // reactivation check.
                                    yield return StartCoroutine(our[i].ChangePow(-0.1));
                                    if (!our[i].isDestory)
                                    {
                                        our[i].ReActive();
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 12://毒蛇
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 1 troops count, and only they get ASSASSIN_FLY.
                                if (our[i].unit.Type == 1)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }
                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 1)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.ASSASSIN_FLY, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));

                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 13://沙尘
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops whose Type is not 5 count, and only they are affected.
                                if (our[i].unit.Type != 5)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }
                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type != 5)
                                    {
                                        // currentMove becomes MaxMove + 4. Example: MaxMove 3
                                        // gives 7.
                                        our[i].currentMove = our[i].MaxMove + 4;
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 14://幻惑
                        {
                            // Fires unconditionally: every hostile troop takes ChangePow(-0.15),
                            // each awaited in turn.
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                if (owner.GetTile(enemys[i].point).discover)
                                {
                                    if ((enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid) || !enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));

                                        StartCoroutine(enemys[i].TextAnim(tactic.name));
                                    }
                                }

                                // The loss is applied even to troops that were not shown.
                                yield return StartCoroutine(enemys[i].ChangePow(-0.15));
                            }

                            yield return new WaitForSeconds(0.3f);
                        }
                        break;
                    case 15://线性守护
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Counts troops with a single-target weapon of range above 1 in
                                // either slot.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.target == 1 && our[i].Weapons[0].ability.range > 1)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.target == 1 && our[i].Weapons[1].ability.range > 1))
                                {
                                    num++;

                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                // LANDMINE goes to every troop of the side, not only the ones
                                // counted.
                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.LANDMINE, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 16://细胞生产
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 1 troops count, and only they get CELL_PRODUCTION.
                                if (our[i].unit.Type == 1)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 1)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.CELL_PRODUCTION, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 17://扩散
                        {
                            // Finds the radius-1 area with the highest weighted count of
                            // non-Organism hostile troops, 1 each and 2 if armed. The count must
                            // stay below the number of hostile troops. Every such troop in that
                            // area then betrays for 1 turn.
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                int num5 = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && !owner.GetTile(aroundPoint).troop.unit.Organism)
                                    {
                                        num5++;

                                        // Example: three armed hostile troops score 6, which is
                                        // accepted only when there are more than 6 hostile troops.
                                        if (owner.GetTile(aroundPoint).troop.Weapons[0] != null || owner.GetTile(aroundPoint).troop.Weapons[1] != null)
                                        {
                                            num5++;
                                        }
                                    }
                                }

                                if (num5 > num3 && num5 < enemys.Count)
                                {
                                    num3 = num5;
                                    target = point;
                                }
                            }

                            if (num3 > 0 && owner.CheckPoint(target))
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && !owner.GetTile(aroundPoint).troop.unit.Organism)
                                    {
                                        Troop t = owner.GetTile(aroundPoint).troop;
                                        // Betray runs before the name display for that troop.
                                        Betray(t, 1);
                                        if (owner.GetTile(aroundPoint).discover)
                                        {
                                            if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                            {
                                                SoundController.Instance.PlaySound("Effect/UI/join");
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(aroundPoint)));
                                                yield return StartCoroutine(t.TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 18://分散
                        {
                            // 70% of the side still to act; effect 43 goes to everyone.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(43, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 19://辅助
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 2 troops count. All of them must have acted.
                                if (our[i].unit.Type == 2)
                                {
                                    num++;
                                    if (our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 2)
                                    {
                                        // Each Type 2 troop still on the field is reactivated.
                                        if (!our[i].isDestory)
                                        {
                                            our[i].ReActive();
                                        }
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 20://电子战
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.EW, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 21://改造
                        {
                            // Picks the hostile troop, excluding flagships and Organism units,
                            // with the highest current power plus damage times count of each
                            // weapon. That troop betrays for 3 turns.
                            num3 = 0;
                            target = new Point(-1, -1);

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                if (!enemys[i].unit.flagShip && !enemys[i].unit.Organism)
                                {
                                    // Example: power 300 and one weapon of damage 40 with count 2
                                    // give 380.
                                    int num5 = enemys[i].currentPower;
                                    if (enemys[i].Weapons[0] != null)
                                    {
                                        num5 += enemys[i].Weapons[0].ability.damage * enemys[i].Weapons[0].count;
                                    }
                                    if (enemys[i].Weapons[1] != null)
                                    {
                                        num5 += enemys[i].Weapons[1].ability.damage * enemys[i].Weapons[1].count;
                                    }

                                    if (num5 > num3)
                                    {
                                        num3 = num5;
                                        target = enemys[i].point;
                                    }
                                }
                            }

                            // The chosen tile must still hold a troop when the tactic fires.
                            if (num3 > 0 && owner.CheckPoint(target) && owner.GetTile(target).troop != null)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));


                                Troop t = owner.GetTile(target).troop;
                                Betray(t, 3);
                                if (owner.GetTile(target).discover)
                                {
                                    if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                    {
                                        SoundController.Instance.PlaySound("Effect/UI/join");
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(target)));
                                        yield return StartCoroutine(t.TextAnim(tactic.name));
                                    }
                                }


                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 22://防卫
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.DEFEND, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 23://登场
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 2 troops count, and only they get BACKSTAGE.
                                if (our[i].unit.Type == 2)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 2)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.BACKSTAGE, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 24://节能
                        {
                            // Counts troops that have acted and troops below 30% energy.
                            num3 = 0;

                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (our[i].actionOver)
                                {
                                    num2++;
                                }
                                if (our[i].MaxEnergy * 0.3f > our[i].currentEnergy)
                                {
                                    num3++;
                                }
                            }

                            // Fires only when every troop has acted and none is below 30% energy.
                            // Each troop then pays ChangeEn(-0.2) and is reactivated.
                            if (num2 > 0 && num == num2 && num3 == 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));

                                            StartCoroutine(our[i].TextAnim(tactic.name));

                                        }
                                    }
                                    yield return StartCoroutine(our[i].ChangeEn(-0.2));
                                    our[i].ReActive();
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 25://隐蔽战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 3 troops count, and only they get HIDE_TACTIC.
                                if (our[i].unit.Type == 3)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 3)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.HIDE_TACTIC, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 26://光能战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops with a damageType 4 weapon count. The QUICKSHOOT_BEEM
                                // they receive is the effect that AIFight's second volley checks
                                // together with damageType 4.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 4)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 4))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 4)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 4))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT_BEEM, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 27://武器战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops with a damageType 1 weapon count. The QUICKSHOOT_PHY they
                                // receive pairs with damageType 1 in AIFight's second volley.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 1)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 1))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 1)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 1))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.QUICKSHOOT_PHY, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 28://攻击战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only troops with ability 12 count. All of them must still have
                                // to act.
                                if (our[i].unit.AblityIds.Contains(12))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.AblityIds.Contains(12))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.KEYENCHER, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 29://扰乱战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Types 2 to 4 count, and only they get SWING.
                                if (our[i].unit.Type > 1 && our[i].unit.Type < 5)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type > 1 && our[i].unit.Type < 5)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.SWING, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 30://控制战术
                        {
                            num3 = 0;
                            target = new Point(-1, -1);

                            // Picks the friend with the largest missing power, with flagships
                            // counted 200 higher, and applies ChangePow(1) to it.
                            for (int i = friends.Count - 1; i >= 0; i--)
                            {
                                // Example: a flagship missing 50 scores 250 and beats a
                                // non-flagship missing 240.
                                int num5 = friends[i].MaxPower - friends[i].currentPower;
                                if (friends[i].unit.flagShip)
                                {
                                    num5 += 200;
                                }

                                if (num5 > num3)
                                {
                                    num3 = num5;
                                    target = friends[i].point;
                                }
                            }

                            if (num3 > 0 && owner.CheckPoint(target) && owner.GetTile(target).troop != null)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                Troop t = owner.GetTile(target).troop;


                                // Started unawaited before the camera moves.
                                StartCoroutine(t.ChangePow(1));

                                if (owner.GetTile(target).discover)
                                {
                                    if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(target)));
                                        yield return StartCoroutine(t.TextAnim(tactic.name));
                                    }
                                }


                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 31://动员战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only troops with ability 14 count. All of them must still have
                                // to act.
                                if (our[i].unit.AblityIds.Contains(14))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.AblityIds.Contains(14))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.MOBILIZE, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                SoundController.Instance.PlaySound("Effect/UI/join");
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 32://挫志
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Counts troops at or below 85% power and troops with morale at or
                                // below 30.
                                if (our[i].MaxPower * 0.85 >= our[i].currentPower)
                                {
                                    num2++;
                                }
                                if (our[i].currentMorale <= 30)
                                {
                                    num3++;
                                }
                            }

                            // Fires when the 85% group is at least 30% of the side, or when any
                            // morale is at or below 30.
                            if ((num2 > 0 && num * 0.3f <= num2) || num3 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                int tempMorale;
                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    StartCoroutine(our[i].ChangePow(0.15));
                                    tempMorale = our[i].currentMorale;
                                    // Morale rises by 30, capped at MaxMorale. Example: 80 of 100
                                    // becomes 100.
                                    our[i].currentMorale = Mathf.Clamp(our[i].currentMorale + 30, 0, our[i].MaxMorale);
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].MoraleAnim(tempMorale, our[i].currentMorale, tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 33://反击
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 1 troops count. They get RETALIATION and one extra
                                // point of currentMove.
                                if (our[i].unit.Type == 1)
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 1)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.RETALIATION, 1));
                                        our[i].currentMove += 1;
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 34://电磁炮
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops with a damageType 2 weapon count, and only they get
                                // RAILGUN.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 2)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 2))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 2)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 2))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.RAILGUN, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 35://集中护卫
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && (num * 0.7f) <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.CONVERGING_GUARD, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 36://安心坚守
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Counts troops with morale at or below 50 and at or below 20.
                                if (our[i].currentMorale <= 50)
                                {
                                    num2++;
                                }
                                if (our[i].currentMorale <= 20)
                                {
                                    num3++;
                                }
                            }
                            // Fires when the 50 group is at least 30% of the side, or when any
                            // troop is at or below 20. Every troop's morale is then set to its
                            // maximum.
                            if ((num2 > 0 && num * 0.3f <= num2) || num3 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                int tempMorale;
                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    tempMorale = our[i].currentMorale;
                                    our[i].currentMorale = our[i].MaxMorale;
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].MoraleAnim(tempMorale, our[i].currentMorale, tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 37://重装战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 3 troops count. All of them must have acted, and each
                                // is then reactivated.
                                if (our[i].unit.Type == 3)
                                {
                                    num++;
                                    if (our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 3)
                                    {
                                        our[i].ReActive();
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 38://强力修复
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Counts troops that are not diving; the trigger is 70% of the
                                // side.
                                if (!our[i].EffectListContain(TroopEffect.DIVING))
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // Only Type 3 troops are restored to full power and sent into
                                    // a dive.
                                    if (our[i].unit.Type == 3)
                                    {
                                        num3 = our[i].currentPower;
                                        our[i].currentPower = our[i].MaxPower;
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                // The sound plays only for troops about to start
                                                // diving.
                                                if (!our[i].EffectListContain(TroopEffect.DIVING))
                                                {
                                                    SoundController.Instance.PlaySound("Effect/Map/stealth");
                                                }
                                                yield return StartCoroutine(our[i].PowerAnim(num3, our[i].currentPower, tactic.name));
                                            }
                                        }

                                        if (!our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            // DIVING with argument 100 is added only if not
                                            // already present.
                                            our[i].AddEffect(new TroopEffect(TroopEffect.DIVING, 100));

                                            // PlayerAid troops keep a visible dive display. Other
                                            // sides have their sprite and canvas switched off.
                                            if (our[i].Side == Sides.PlayerAid)
                                            {
                                                our[i].diveShow = true;
                                                our[i].diveTime = 0;

                                            }
                                            else
                                            {
                                                our[i].sr.enabled = false;
                                                our[i].canvas.enabled = false;
                                            }
                                        }

                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 39://黎明战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Counts troops still to act and troops at or below 10% power.
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                                if (our[i].MaxPower * 0.1 >= our[i].currentPower)
                                {
                                    num3++;
                                }
                            }

                            // Fires only when no troop has acted and none is at or below 10%
                            // power. Each troop then pays ChangePow(-0.1) and, if it survived,
                            // gets DAWN.
                            if (num2 > 0 && num == num2 && num3 == 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));

                                            StartCoroutine(our[i].TextAnim(tactic.name));

                                        }
                                    }
                                    yield return StartCoroutine(our[i].ChangePow(-0.1));
                                    if (!our[i].isDestory)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.DAWN, 1));
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 40://破甲
                        {
                            // Fires unconditionally: effect 11 for 1 turn on every hostile troop.
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                enemys[i].AddEffect(new TroopEffect(11, 1));
                                if (owner.GetTile(enemys[i].point).discover)
                                {
                                    if ((enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid) || !enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                                    }
                                }
                            }

                            yield return new WaitForSeconds(0.3f);

                        }
                        break;
                    case 41://压制
                        {
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                int tempMorale = enemys[i].currentMorale;
                                // Every hostile troop loses 30 morale, floored at 0. Example: 25
                                // becomes 0.
                                enemys[i].currentMorale -= 30;
                                if (enemys[i].currentMorale < 0)
                                {
                                    enemys[i].currentMorale = 0;
                                }
                                if (owner.GetTile(enemys[i].point).discover)
                                {
                                    if ((enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid) || !enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        yield return StartCoroutine(enemys[i].MoraleAnim(tempMorale, enemys[i].currentMorale, tactic.name));
                                    }
                                }
                                if (enemys[i].currentMorale <= 0)
                                {
                                    // At 0 morale, a unit with ability 20 only shows a text; any
                                    // other unit plays DisapearShow.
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
                        }
                        break;
                    case 42://反叛
                        {
                            // Scores each radius-1 area: visible hostile troops add 1, or 2 for
                            // Type 5; friends subtract 1, or 2 for Type 5. The best area must
                            // score above 0 and below the hostile count.
                            int max = 0;
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                // Reset for each tile, so every area is scored on its own.
                                num3 = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null)
                                    {
                                        if (enemys.Contains(owner.GetTile(aroundPoint).troop))
                                        {
                                            if (!owner.GetTile(aroundPoint).troop.EffectListContain(TroopEffect.DIVING))
                                            {
                                                num3++;
                                                if (owner.GetTile(aroundPoint).troop.unit.Type == 5)
                                                {
                                                    num3++;
                                                }
                                            }
                                        }
                                        else if (friends.Contains(owner.GetTile(aroundPoint).troop))
                                        {
                                            num3--;
                                            if (owner.GetTile(aroundPoint).troop.unit.Type == 5)
                                            {
                                                num3--;
                                            }
                                        }
                                    }
                                }
                                if (num3 > max && num3 < enemys.Count)
                                {
                                    max = num3;
                                    target = point;
                                }
                            }

                            if (max > 0 && owner.CheckPoint(target))
                            {

                                // Empty tiles are listed once in advance. Each destination used is
                                // removed from both lists, so two troops never land on the same
                                // tile.
                                List<Point> randomPointA = new List<Point>();
                                List<Point> randomPointB = new List<Point>();
                                foreach (KeyValuePair<Point, MapTile> point in owner.tiles)
                                {
                                    if (point.Value.troop == null)
                                    {
                                        randomPointA.Add(point.Key);
                                    }
                                    // B also excludes reef tiles.
                                    if (point.Value.troop == null && !point.Value.isReef)
                                    {
                                        randomPointB.Add(point.Key);
                                    }
                                }

                                yield return StartCoroutine(ITacticNameShow(commander));


                                // Every troop in the chosen area is affected, whatever its side.
                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null)
                                    {

                                        Troop t = owner.GetTile(aroundPoint).troop;
                                        yield return StartCoroutine(t.TextAnim(tactic.name));
                                        // Divers are brought out before anything else happens to
                                        // them.
                                        if (t.EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(t.RemoveDive());
                                        }
                                        if (t.unit.Type == 5)
                                        {
                                            // Type 5 units are not moved; they take ChangePow(-2)
                                            // instead.
                                            yield return StartCoroutine(t.ChangePow(-2));

                                        }
                                        else if (t.unit.AblityIds.Contains(4))
                                        {
                                            // Units with ability 4 can land on any empty tile,
                                            // reef included.
                                            Point dest = randomPointA[Random.Range(0, randomPointA.Count)];
                                            randomPointA.Remove(dest);
                                            randomPointB.Remove(dest);
                                            yield return StartCoroutine(t.TroopTransfer(dest));

                                        }
                                        else
                                        {
                                            // Other units land only on empty tiles that are not
                                            // reef.
                                            Point dest = randomPointB[Random.Range(0, randomPointB.Count)];
                                            randomPointA.Remove(dest);
                                            randomPointB.Remove(dest);
                                            yield return StartCoroutine(t.TroopTransfer(dest));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 43://制导战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops with a weapon of ability id 4 count, and only they get
                                // GUIDE.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 4)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 4))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 4)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 4))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.GUIDE, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 44://使能
                        {
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                // Fires unconditionally: ChangeEn(-0.3) is started on every
                                // hostile troop without waiting.
                                StartCoroutine(enemys[i].ChangeEn(-0.3));
                                if (owner.GetTile(enemys[i].point).discover)
                                {
                                    if ((enemys[i].Side != Sides.Enemy && enemys[i].Side != Sides.EnemyAid) || !enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                                    }
                                }
                            }

                            yield return new WaitForSeconds(0.3f);
                        }
                        break;
                    case 45://陷阱战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Troops with a weapon of ability id 10 count, and only they get
                                // LANDMINE_TACTICS.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 10)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 10))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.id == 10)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.id == 10))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.LANDMINE_TACTICS, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 46://魔术
                        {
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                int num5 = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    // Counts non-Organism hostile troops in each radius-1 area.
                                    // The best count must stay below the hostile total.
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && !owner.GetTile(aroundPoint).troop.unit.Organism)
                                    {
                                        num5++;
                                    }
                                }

                                if (num5 > num3 && num5 < enemys.Count)
                                {
                                    num3 = num5;
                                    target = point;
                                }
                            }

                            if (num3 > 0 && owner.CheckPoint(target))
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));


                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && !owner.GetTile(aroundPoint).troop.unit.Organism)
                                    {
                                        Troop t = owner.GetTile(aroundPoint).troop;
                                        // Each of them is disarmed for 3 turns.
                                        t.AddEffect(new TroopEffect(TroopEffect.DISARM, 3));
                                        if (owner.GetTile(aroundPoint).discover)
                                        {
                                            if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(aroundPoint)));
                                                yield return StartCoroutine(t.TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 47://统治
                        {
                            // Counts non-Organism hostile troops around the side's own troops,
                            // armed ones twice, and stops scanning once the count reaches 2.
                            num3 = 0;
                            foreach (Troop troop in our)
                            {
                                List<Point> around = owner.GetCircle(troop.point, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && !owner.GetTile(aroundPoint).troop.unit.Organism && enemys.Contains(owner.GetTile(aroundPoint).troop))
                                    {
                                        num3++;
                                        if (owner.GetTile(aroundPoint).troop.Weapons[0] != null || owner.GetTile(aroundPoint).troop.Weapons[1] != null)
                                        {
                                            num3++;
                                        }
                                    }
                                }

                                if (num3 >= 2)
                                {
                                    break;
                                }
                            }

                            // Once triggered, every non-Organism enemy on the four orthogonal
                            // neighbours of each own troop betrays for 1 turn.
                            if (num3 >= 2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    Point p;

                                    // Each direction is checked on its own. Bounds, occupancy,
                                    // Organism and CheckEnemy must all pass.
                                    if (owner.CheckPoint(our[i].point.Up) && owner.GetTile(our[i].point.Up).troop != null && !owner.GetTile(our[i].point.Up).troop.unit.Organism && our[i].CheckEnemy(owner.GetTile(our[i].point.Up).troop))
                                    {
                                        p = our[i].point.Up;
                                        Betray(owner.GetTile(p).troop, 1);
                                        if (owner.GetTile(p).discover)
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(p)));
                                            SoundController.Instance.PlaySound("Effect/UI/join");
                                            yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                                        }
                                    }
                                    if (owner.CheckPoint(our[i].point.Down) && owner.GetTile(our[i].point.Down).troop != null && !owner.GetTile(our[i].point.Down).troop.unit.Organism && our[i].CheckEnemy(owner.GetTile(our[i].point.Down).troop))
                                    {
                                        p = our[i].point.Down;
                                        Betray(owner.GetTile(p).troop, 1);
                                        if (owner.GetTile(p).discover)
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(p)));
                                            SoundController.Instance.PlaySound("Effect/UI/join");
                                            yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                                        }
                                    }
                                    if (owner.CheckPoint(our[i].point.Left) && owner.GetTile(our[i].point.Left).troop != null && !owner.GetTile(our[i].point.Left).troop.unit.Organism && our[i].CheckEnemy(owner.GetTile(our[i].point.Left).troop))
                                    {
                                        p = our[i].point.Left;
                                        Betray(owner.GetTile(p).troop, 1);
                                        if (owner.GetTile(p).discover)
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(p)));
                                            SoundController.Instance.PlaySound("Effect/UI/join");
                                            yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                                        }
                                    }
                                    if (owner.CheckPoint(our[i].point.Right) && owner.GetTile(our[i].point.Right).troop != null && !owner.GetTile(our[i].point.Right).troop.unit.Organism && our[i].CheckEnemy(owner.GetTile(our[i].point.Right).troop))
                                    {
                                        p = our[i].point.Right;
                                        Betray(owner.GetTile(p).troop, 1);
                                        if (owner.GetTile(p).discover)
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(p)));
                                            SoundController.Instance.PlaySound("Effect/UI/join");
                                            yield return StartCoroutine(owner.GetTile(p).troop.TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 48://声纳战术
                        {
                            // Fires if any hostile troop is diving. Every diving hostile troop
                            // then loses its dive, and the camera visits only those on discovered
                            // tiles.
                            num2 = 0;

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                // One diver is enough; the scan stops at the first.
                                if (enemys[i].EffectListContain(TroopEffect.DIVING))
                                {
                                    num2++;
                                    break;
                                }
                            }

                            if (num2 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = enemys.Count - 1; i >= 0; i--)
                                {
                                    if (enemys[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        if (owner.GetTile(enemys[i].point).discover)
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        }
                                        yield return StartCoroutine(enemys[i].RemoveDive());
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 49://三联电磁炮
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.RAILGUN_EX, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 50://指挥旗舰
                        {
                            // Fires if any flagship of the side has not acted yet.
                            num2 = 0;

                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                if (our[i].unit.flagShip && !our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // Every flagship, acted or not, gets FLAGSHIP_GUIDE for 3
                                    // turns.
                                    if (our[i].unit.flagShip)
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.FLAGSHIP_GUIDE, 3));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 51://火炮战术
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Same filter as the QUICKSHOOT_PHY tactic: a damageType 1 weapon
                                // in either slot.
                                if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 1)
                                    || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 1))
                                {
                                    num++;
                                    if (!our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && (num * 0.7f) <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if ((our[i].Weapons[0] != null && our[i].Weapons[0].ability.damageType == 1)
                                        || (our[i].Weapons[1] != null && our[i].Weapons[1].ability.damageType == 1))
                                    {
                                        our[i].AddEffect(new TroopEffect(TroopEffect.FIRE, 1));
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }

                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 52://无感情
                        {
                            // Fires unconditionally: AUTISM for 1 turn on every troop of the own
                            // side.
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                our[i].AddEffect(new TroopEffect(TroopEffect.AUTISM, 1));
                                if (owner.GetTile(our[i].point).discover)
                                {
                                    if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                        yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                    }
                                }
                            }

                            yield return new WaitForSeconds(0.3f);

                        }
                        break;
                    case 53://寄生
                        {
                            // Like the area conversion tactic, but over Organism hostile troops
                            // that are not flagships. Those troops get PARASITIC for 3 turns and
                            // switch tempSide and tempFaction to the acting side, the same steps
                            // Betray applies with BETRAY.
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                int num5 = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    // Armed troops count twice here as well.
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && owner.GetTile(aroundPoint).troop.unit.Organism && !owner.GetTile(aroundPoint).troop.unit.flagShip)
                                    {
                                        num5++;
                                        if (owner.GetTile(aroundPoint).troop.Weapons[0] != null || owner.GetTile(aroundPoint).troop.Weapons[1] != null)
                                        {
                                            num5++;
                                        }
                                    }
                                }

                                // The weighted count must stay below the hostile total.
                                if (num5 > num3 && num5 < enemys.Count)
                                {
                                    num3 = num5;
                                    target = point;
                                }
                            }

                            if (num3 > 0 && owner.CheckPoint(target))
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));


                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && enemys.Contains(owner.GetTile(aroundPoint).troop) && owner.GetTile(aroundPoint).troop.unit.Organism && !owner.GetTile(aroundPoint).troop.unit.flagShip)
                                    {
                                        Troop t = owner.GetTile(aroundPoint).troop;

                                        if (owner.GetTile(aroundPoint).discover)
                                        {
                                            if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                            {
                                                SoundController.Instance.PlaySound("Effect/UI/join");
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(aroundPoint)));
                                                yield return StartCoroutine(t.TextAnim(tactic.name));
                                            }
                                        }

                                        t.AddEffect(new TroopEffect(TroopEffect.PARASITIC, 3));

                                        // tempSide is taken from the acting side, and tempFaction
                                        // follows it.
                                        t.tempSide = owner.sideTurn[owner.currentSide];
                                        switch (t.tempSide)
                                        {
                                            case Sides.Player:
                                                t.tempFaction = owner.playerFactionId;
                                                break;
                                            case Sides.PlayerAid:
                                                t.tempFaction = owner.playerAidFactionId;
                                                break;
                                            case Sides.Enemy:
                                                t.tempFaction = owner.enemyFactionId;
                                                break;
                                            case Sides.EnemyAid:
                                                t.tempFaction = owner.enemyAidFactionId;
                                                break;
                                        }
                                        // Reactivated and redrawn, as Betray does.
                                        t.ReActive();
                                        owner.SetTroopSprite(t);
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 54://精神力
                        {
                            // Area score over friends: 1 each, plus 1 if it has not acted, plus 1
                            // if it is a flagship.
                            num3 = 0;
                            target = new Point(-1, -1);

                            foreach (Point point in owner.tiles.Keys)
                            {
                                List<Point> around = owner.GetCircle(point, 1, true);
                                int num5 = 0;
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && friends.Contains(owner.GetTile(aroundPoint).troop))
                                    {
                                        num5++;
                                        if (!owner.GetTile(aroundPoint).troop.actionOver)
                                        {
                                            num5++;
                                        }
                                        if (owner.GetTile(aroundPoint).troop.unit.flagShip)
                                        {
                                            num5++;
                                        }
                                    }
                                }

                                if (num5 > num3)
                                {
                                    num3 = num5;
                                    target = point;
                                }
                            }

                            // Fires when the best area scores above 2. Example: two friends that
                            // have not acted score 4.
                            if (num3 > 2 && owner.CheckPoint(target))
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));


                                List<Point> around = owner.GetCircle(target, 1, true);
                                foreach (Point aroundPoint in around)
                                {
                                    if (owner.GetTile(aroundPoint).troop != null && friends.Contains(owner.GetTile(aroundPoint).troop))
                                    {
                                        Troop t = owner.GetTile(aroundPoint).troop;
                                        // Every friend in the area gets MENTALLY_POWER for 1 turn.
                                        t.AddEffect(new TroopEffect(TroopEffect.MENTALLY_POWER, 1));
                                        if (owner.GetTile(aroundPoint).discover)
                                        {
                                            if ((t.Side != Sides.Enemy && t.Side != Sides.EnemyAid) || !t.EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(aroundPoint)));
                                                yield return StartCoroutine(t.TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }

                        }
                        break;
                    case 55://宇宙士兵
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Only Type 4 troops count. All of them must have acted, and each
                                // is then reactivated.
                                if (our[i].unit.Type == 4)
                                {
                                    num++;
                                    if (our[i].actionOver)
                                    {
                                        num2++;
                                    }
                                }
                            }

                            if (num2 > 0 && num == num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    if (our[i].unit.Type == 4)
                                    {
                                        our[i].ReActive();
                                        if (owner.GetTile(our[i].point).discover)
                                        {
                                            if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                            {
                                                yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                                yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                            }
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 56://死亡预告
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                // Only troops that have not acted and have morale above 30 count
                                // toward the trigger.
                                if (!our[i].actionOver && our[i].currentMorale > 30)
                                {
                                    num2++;
                                }
                            }

                            // At 70% of the side, every troop gets DOOM.
                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.DOOM, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);

                            }
                        }
                        break;
                    case 57://毒素卸载
                        {
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                // Any troop at or below 50 morale triggers the tactic.
                                if (our[i].currentMorale <= 50)
                                {
                                    num4++;
                                }
                            }

                            if (num4 > 0)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                int tempMorale;
                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // Each troop gets ChangePow(0.1) unawaited.
                                    StartCoroutine(our[i].ChangePow(0.1));
                                    tempMorale = our[i].currentMorale;
                                    // Morale rises by 50, capped at MaxMorale.
                                    our[i].currentMorale = Mathf.Clamp(our[i].currentMorale + 50, 0, our[i].MaxMorale);
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].MoraleAnim(tempMorale, our[i].currentMorale, tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 58://指导
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    our[i].AddEffect(new TroopEffect(TroopEffect.LOMBARDY, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 59://化解危机
                        {
                            yield return StartCoroutine(ITacticNameShow(commander));

                            // Fires unconditionally. When the acting side is PlayerAid, the two
                            // enemy pools drop to 0; otherwise the two player pools do.
                            if (owner.sideTurn[owner.currentSide] == Sides.PlayerAid)
                            {
                                owner.enemyTP = 0;
                                owner.enemyAidTP = 0;
                            }
                            else
                            {
                                owner.playerTP = 0;
                                owner.playerAidTP = 0;
                            }

                            yield return new WaitForSeconds(0.3f);

                        }
                        break;
                    case 60://全速前进
                        {
                            // 70% of the side still to act.
                            for (int i = our.Count - 1; i >= 0; i--)
                            {
                                num++;
                                if (!our[i].actionOver)
                                {
                                    num2++;
                                }
                            }

                            if (num2 > 0 && num * 0.7f <= num2)
                            {
                                yield return StartCoroutine(ITacticNameShow(commander));

                                for (int i = our.Count - 1; i >= 0; i--)
                                {
                                    // currentMove becomes MaxMove + 2, and ALLSPEED_BOOST is added
                                    // too.
                                    our[i].currentMove = our[i].MaxMove + 2;
                                    our[i].AddEffect(new TroopEffect(TroopEffect.ALLSPEED_BOOST, 1));
                                    if (owner.GetTile(our[i].point).discover)
                                    {
                                        if ((our[i].Side != Sides.Enemy && our[i].Side != Sides.EnemyAid) || !our[i].EffectListContain(TroopEffect.DIVING))
                                        {
                                            yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(our[i].point)));
                                            yield return StartCoroutine(our[i].TextAnim(tactic.name));
                                        }
                                    }
                                }

                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                        break;
                    case 61://激活机器人
                        {
                            // Fires unconditionally: every non-Organism, non-diving hostile troop
                            // betrays for 1 turn.
                            yield return StartCoroutine(ITacticNameShow(commander));

                            for (int i = enemys.Count - 1; i >= 0; i--)
                            {
                                if (!enemys[i].unit.Organism && !enemys[i].EffectListContain(TroopEffect.DIVING))
                                {
                                    if (owner.GetTile(enemys[i].point).discover)
                                    {
                                        yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(enemys[i].point)));
                                        SoundController.Instance.PlaySound("Effect/UI/join");
                                        yield return StartCoroutine(enemys[i].TextAnim(tactic.name));
                                    }
                                    // Betray runs after the name display for each troop.
                                    Betray(enemys[i], 1);
                                }
                            }

                            yield return new WaitForSeconds(0.3f);

                        }
                        break;
                }

                // Runs whether or not a tactic fired, since several tactics damage, remove or
                // convert troops.
                CheckBattleEnd();
            }
        }

    }

    /// <summary>
    /// Spends the side's TP through TPClear, then shows the tactic banner. The banner opens over
    /// 0.1 s, holds for 2 s, closes over 0.1 s, and the commander's short line follows. Every
    /// tactic that fires calls this first.
    /// </summary>
    IEnumerator ITacticNameShow(int commander)
    {
        Commander c = Informations.Instance.GetCommander(commander);

        // TP is cleared before the banner, so the TP test at the start of CheckTacticSkill fails
        // again until TP builds back up.
        owner.TPClear(owner.sideTurn[owner.currentSide]);

        owner.UIMask.SetActive(true);
        // A scale of (1,0,1) collapses the banner vertically, so ScaleTo opens it.
        owner.tacticsShow.GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
        owner.tacticsShow.gameObject.SetActive(true);
        owner.tacticsShow.Show(c.tactics);

        owner.tacticsShow.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
        // The banner stays fully open for 2 s.
        yield return new WaitForSeconds(2f);
        owner.tacticsShow.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 0, 1), 0.1f);

        yield return new WaitForSeconds(0.1f);
        owner.tacticsShow.gameObject.SetActive(false);
        // The speaking text is looked up from the tactic's speaking entry and shown by the
        // commander.
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(commander, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(c.tactics).speaking)));
    }

    //设置倒戈
    void Betray(Troop target, int time)
    {
        // Adds BETRAY for time turns to target, then sets its temporary side and faction to the
        // side whose turn it is. It then reactivates the troop and redraws its sprite.
        target.AddEffect(new TroopEffect(TroopEffect.BETRAY, time));

        // Taken from the side in turn. Player has a case too, so any side can convert troops.
        target.tempSide = owner.sideTurn[owner.currentSide];
        switch (target.tempSide)
        {
            case Sides.Player:
                target.tempFaction = owner.playerFactionId;
                break;
            case Sides.PlayerAid:
                target.tempFaction = owner.playerAidFactionId;
                break;
            case Sides.Enemy:
                target.tempFaction = owner.enemyFactionId;
                break;
            case Sides.EnemyAid:
                target.tempFaction = owner.enemyAidFactionId;
                break;
        }
        // Reactivated after the side change and redrawn with the new side.
        target.ReActive();
        owner.SetTroopSprite(target);
    }
}
