/*
 * Applies the outcome of an automatically resolved battle and supplies the movement and
 * target-picking helpers the AI uses for its fleets. AutoBattleCheckBattleReport reads the shared
 * battle report from Informations. When the player is involved it plays camera moves and dialogue.
 * It removes beaten fleets from the map, levels up commanders and adjusts prestige and mission
 * counters. It then clears the report and the BattleController fleet slots. IAIMoveToPoint moves a
 * fleet toward a target, and the Nearest* methods and GetNearestEnemy score planets and fleets by
 * distance plus penalties and return the lowest-scoring point, falling back to the fleet's own
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class StrategyEnemyMonthState : StrategyState
{
    /// <summary>
    /// Coroutine run after a battle. playerFight only decides whether the counsellor announces the
    /// outcome at the start; every map and data change happens either way. Does nothing when no
    /// report is pending.
    /// </summary>
    IEnumerator AutoBattleCheckBattleReport(bool playerFight)
    {		
	    if (Informations.Instance.battleReport != null)
		{
			BattleReport report = Informations.Instance.battleReport;
			// The player's faction supplies the counsellor who speaks and the prestige figures
			// shown in the messages below.
			Faction player = Informations.Instance.GetFaction(Controller.playFaction);
			
			//取得守方位置與國家
			Point defencePoint = new Point(-1,-1);
			// With a defending fleet, its position, faction and commander are used; with none, the
			// fight was over the planet alone, so position and faction come from the planet and
			// defenceCoId is set to Controller.playFaction + 100 for the dialogue lookup.
			int defenceFaction = 0;
			int defenceCoId = 0;
			if (report.defenceFleet != null)
			{
				defencePoint = report.defenceFleet.point;
				defenceFaction = report.defenceFleet.faction;
				defenceCoId = report.defenceFleet.commander; 
			}
			else
			{
				defencePoint = Informations.Instance.GetPlanet(report.planetId).point;
				defenceFaction = Informations.Instance.GetPlanet(report.planetId).faction;
				defenceCoId = Controller.playFaction + 100;
			}
			
			Commander co;
			
			// Result 0 removes the defending fleets and moves the attacker in. Result 1 removes
			// nobody. Result 2 removes the attacking fleets. Any other value skips all of this,
			// and only the clean-up after the switch runs.
			switch(report.result)
			{
				case 0: //AI攻下
					if (playerFight)
					{
						string text = LanguageCollect.Instance.GetMenuName(2270, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(report.attackFleet.faction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
					}
					report.attackFleet.controller.Show();
					
					if (defenceFaction == Controller.playFaction)
					{
						
						yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
						string text = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(defenceCoId).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
					}
					if (report.defenceFleet != null)
					{
						// Removal steps keep an order: deadPoint records the position before point
						// is reset to (-1,-1), and the map cell is cleared while point still holds
						// the real position. The GameObject is destroyed last.
						report.defenceFleet.status = FleetStatement.NORMAL;
						report.defenceFleet.lost = 3;
						report.defenceFleet.deadPoint = report.defenceFleet.point;
                        {
                            Faction fc24 = Informations.Instance.GetFaction(defenceFaction);
							fc24.RemoveGovernor(report.defenceFleet.commander);
                            // A fresh copy of the position is used to find the map cell, so the
                            // later reset of point does not affect the lookup.
                            var point = new Point(report.defenceFleet.point.x, report.defenceFleet.point.y);
                            owner.GetStrategyPoint(point).fleet = null;
                            report.defenceFleet.point = new Point(-1, -1);

                            Destroy(report.defenceFleet.controller.gameObject);
                        }
                    }
					if (report.defenceAidFleet != null)
					{
						if (report.defenceAidFleet.faction == Controller.playFaction)
						{
							
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.defenceAidFleet.commander).name));
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
						}
                        report.defenceAidFleet.status = FleetStatement.NORMAL;
                        report.defenceAidFleet.lost = 3;
						report.defenceAidFleet.deadPoint = report.defenceAidFleet.point;
						{
						    Faction fc24 = Informations.Instance.GetFaction(report.defenceAidFleet.faction);
							fc24.RemoveGovernor(report.defenceAidFleet.commander);
							owner.GetStrategyPoint(report.defenceAidFleet.point).fleet = null;
							report.defenceAidFleet.point = new Point(-1,-1);
							Destroy(report.defenceAidFleet.controller.gameObject);
						}
					}

					//升級
					co = Informations.Instance.GetCommander(report.attackFleet.commander);
					// The star < 10 test runs first, so StarExpTable is only indexed with star 0
					// to 9. For example, star 3 with exp at or above StarExpTable[3] triggers
					// AIGetLevelUp.
					if(co.star < 10 && co.exp >= co.StarExpTable[co.star] )
					{
						co.AIGetLevelUp();
					}
					
					if (report.attackAidFleet != null)
					{
						// A player-owned aid fleet gets a camera move and a line from its own
						// commander instead. The automatic level-up is applied only to aid fleets
						// of other factions.
						Commander co2 = Informations.Instance.GetCommander(report.attackAidFleet.commander);
						report.attackAidFleet.controller.Show();
						//升級
						if (report.attackAidFleet.faction == Controller.playFaction)
						{
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2273);
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, text));
						}
						else
						{
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
						}
					}

					//拔掉要塞
					if (report.planetId > 0 && Informations.Instance.GetPlanet(report.planetId).FortCount() >0)
					{
						// Only a battle tied to a planet (planetId > 0) that still has forts
						// clears them. All five fort slots are zeroed, and the planet's controller
						// is shown again to reflect this.
						Planet planet = Informations.Instance.GetPlanet(report.planetId);
						for (int i = 0 ; i <5 ;i++)
							planet.forts[i] = 0;
						planet.controller.Show();
					}
					//移動攻打領土
					yield return StartCoroutine(owner.RunPath(report.attackFleet, defencePoint));

					// The defending fleets were already removed from their cells above, so the
					// attacker's path ends on defencePoint after that cell was emptied.
					// AIRestFleet runs only once the move has finished.
					AIRestFleet(report.attackFleet);

					//輸贈獎勵
					if (defenceFaction == Controller.playFaction)
					{
						// The player's prestige figure is read here, before the
						// BattleModifyPrestige calls below change anything.
						string text = LanguageCollect.Instance.GetMenuName(2062,player.GetBattlePrestige(false).ToString());
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(text));
					}

					// The winning side gets BattleModifyPrestige(true) and the losing side false.
					// The other two cases use the same pattern with the sides swapped.
					Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(true);
					Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(false);
					// Each CheckWinBonus is awaited in turn, attacker first, so their dialogues do
					// not overlap.
					yield return StartCoroutine(owner.CheckWinBonus(report.attackFleet));
					if (report.attackAidFleet != null)
					{
						yield return StartCoroutine(owner.CheckWinBonus(report.attackAidFleet));
					}
					//攻方任務檢查
					if (report.attackAidFleet != null && report.attackAidFleet.faction == Controller.playFaction && Informations.Instance.strategyMission != null)
					{
						// Counted only when the player's faction is the attacking aid. Target 2
						// adds one per defending fleet removed, so a fleet plus an aid fleet adds
						// 2. Target 3 adds only for removed fleets whose faction equals
						// targetCount.
						if (Informations.Instance.strategyMission.target == 2)
						{
						    if (report.defenceFleet != null)
						    {
						        Informations.Instance.strategyMissionCurrentCount++;
						    }
						    if (report.defenceAidFleet != null)
						    {
						        Informations.Instance.strategyMissionCurrentCount++;
						    }
						}
						if (Informations.Instance.strategyMission.target == 3)
						{
							if (report.defenceFleet != null && report.defenceFleet.faction == Informations.Instance.strategyMission.targetCount)
						    {
						        Informations.Instance.strategyMissionCurrentCount++;
						    }
							if (report.defenceAidFleet != null && report.defenceAidFleet.faction == Informations.Instance.strategyMission.targetCount)
						    {
						        Informations.Instance.strategyMissionCurrentCount++;
						    }
						}
					}				
					break;
				case 1: //防衛勝利
					if (playerFight)
					{
						// In a defence win no fleet is removed. Every fleet involved is shown
						// again, non-player commanders may level up, and the attacker is rested
						// where it stands.
						string text = LanguageCollect.Instance.GetMenuName(2272, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(report.attackFleet.faction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
					}
					
					co = Informations.Instance.GetCommander(report.attackFleet.commander);
					report.attackFleet.controller.Show();
					//升級
					if(co.star < 10 && co.exp >= co.StarExpTable[co.star] )
					{
						co.AIGetLevelUp();
					}
					
					if (report.attackAidFleet != null)
					{
						report.attackAidFleet.controller.Show();
						
						Commander co2 = Informations.Instance.GetCommander(report.attackAidFleet.commander);
						//升級
						if (report.attackAidFleet.faction == Controller.playFaction)
						{
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2278);
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, text));
						}
						else
						{
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
						}
					}
					
					// When the player owns the defence, its fleet commander speaks instead of
					// levelling up automatically. A planet-only player defence just moves the
					// camera.
					if (defenceFaction == Controller.playFaction)
					{
						
						yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
						
						if (report.defenceFleet != null)
						{
							string text = LanguageCollect.Instance.GetMenuName(2279);
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceFleet.commander, text));
							report.defenceFleet.controller.Show();
						}
					}
					else
					{
						if (report.defenceFleet != null)
						{
							Commander co2 = Informations.Instance.GetCommander(report.defenceFleet.commander);
							//升級
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
							report.defenceFleet.controller.Show();
						}
					}
					if (report.defenceAidFleet != null)
					{
						report.defenceAidFleet.controller.Show();
						
						Commander co2 = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
						//升級
						if (report.defenceAidFleet.faction == Controller.playFaction)
						{
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2273);
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceAidFleet.commander, text));
						}
						else
						{
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
						}
					}
					
					// Unlike result 0, there is no RunPath, so the attacker rests at its own
					// position.
					AIRestFleet(report.attackFleet);

					if (defenceFaction == Controller.playFaction)
					{
						// GetBattlePrestige(true) is shown for a successful defence, as opposed to
						// false after a loss in result 0.
						string text = LanguageCollect.Instance.GetMenuName(2078,player.GetBattlePrestige(true).ToString());
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(text));
					}

					Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
					Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);
					
					if (report.defenceFleet != null)
					{
						// Win bonuses go only to defending fleets; a planet defended without a
						// fleet gets none.
						yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
					}

					
					if (report.defenceAidFleet != null)
					{
						yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));
					}
							
					break;
				case 2: //防衛失敗
					if (playerFight)
					{
						string text = LanguageCollect.Instance.GetMenuName(2270, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(defenceFaction).name));
						yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
					}
					// Result 2 removes the attacking fleet, and then any attacking aid fleet, with
					// the same steps as the defender in result 0. The defending side then gets the
					// same treatment as in result 1.
					report.attackFleet.status = FleetStatement.NORMAL;
					report.attackFleet.lost = 3;
					report.attackFleet.deadPoint = report.attackFleet.point;
					{
					    Faction fc24 = Informations.Instance.GetFaction(report.attackFleet.faction);
						fc24.RemoveGovernor(report.attackFleet.commander);
						owner.GetStrategyPoint(report.attackFleet.point).fleet = null;
						// Resetting point only after the map cell is cleared keeps the lookup on
						// the fleet's real cell.
						report.attackFleet.point = new Point(-1,-1);

						Destroy(report.attackFleet.controller.gameObject);
					}
					if (report.attackAidFleet != null)
					{
						if (report.attackAidFleet.faction == Controller.playFaction)
						{
							
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.attackAidFleet.commander).name));
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), text));
						}
						report.attackAidFleet.status = FleetStatement.NORMAL;
						report.attackAidFleet.lost = 3;
						report.attackAidFleet.deadPoint = report.attackAidFleet.point;
						{
						    Faction fc24 = Informations.Instance.GetFaction(report.attackAidFleet.faction);
							fc24.RemoveGovernor(report.attackAidFleet.commander);
							owner.GetStrategyPoint(report.attackAidFleet.point).fleet = null;
							report.attackAidFleet.point = new Point(-1,-1);
							Destroy(report.attackAidFleet.controller.gameObject);
						}
					}
					if (defenceFaction == Controller.playFaction)
					{
						
						yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));
						
						if (report.defenceFleet != null)
						{
							// The defending commander's line includes the player's faction name.
							string text = LanguageCollect.Instance.GetMenuName(2280, LanguageCollect.Instance.GetMenuName(player.name));
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceFleet.commander, text));
							report.defenceFleet.controller.Show();
						}
					}
					else
					{
						if (report.defenceFleet != null)
						{
							report.defenceFleet.controller.Show();
							Commander co2 = Informations.Instance.GetCommander(report.defenceFleet.commander);
							//升級
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
						}
					}
					if (report.defenceAidFleet != null)
					{
						report.defenceAidFleet.controller.Show();
						
						Commander co2 = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
						//升級
						if (report.defenceAidFleet.faction == Controller.playFaction)
						{
							yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.defenceAidFleet.point)));
							string text = LanguageCollect.Instance.GetMenuName(2273);
							yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.defenceAidFleet.commander, text));
						}
						else
						{
							if(co2.star < 10 && co2.exp >= co2.StarExpTable[co2.star] )
							{
								co2.AIGetLevelUp();
							}
						}
					}
					
					if (defenceFaction == Controller.playFaction)
					{
						// Same player message and prestige changes as a successful defence.
						string text = LanguageCollect.Instance.GetMenuName(2078,player.GetBattlePrestige(true).ToString());
						yield return StartCoroutine(owner.dialogueCtrl.EventShort(text));
					}

					Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
					Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);

					if (report.defenceFleet != null)
					{
						yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
					}

					
					if (report.defenceAidFleet != null)
					{
						yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));
					}
					//守方任務檢查
					if((report.defenceFleet != null && report.defenceFleet.faction == Controller.playFaction)
						||(report.defenceFleet == null && report.planetId >0 && Informations.Instance.GetPlanet(report.planetId).faction == Controller.playFaction)
                        ||(report.defenceAidFleet!=null&&report.defenceAidFleet.faction==Controller.playFaction))
					{
						// The condition above treats the player as defender if it owns the
						// defending fleet, owns the planet when no fleet defended, or owns the
						// defending aid fleet. Target 2 adds one for the attacker plus one for an
						// attacking aid fleet. Target 3 adds one per attacking fleet whose faction
						// equals targetCount.
						if (Informations.Instance.strategyMission != null)
						{
							if (Informations.Instance.strategyMission.target == 2)
							{
							    Informations.Instance.strategyMissionCurrentCount++;
							    if (report.attackAidFleet != null)
							    {
							        Informations.Instance.strategyMissionCurrentCount++;
							    }
							}
							if (Informations.Instance.strategyMission.target == 3)
							{
								if (report.attackFleet != null && report.attackFleet.faction == Informations.Instance.strategyMission.targetCount)
							    {
							        Informations.Instance.strategyMissionCurrentCount++;
							    }
								if (report.attackAidFleet != null && report.attackAidFleet.faction == Informations.Instance.strategyMission.targetCount)
							    {
							        Informations.Instance.strategyMissionCurrentCount++;
							    }
							}
						}
					}	
					break;
			}
			// Clearing the report and the four BattleController fleet slots means a later call
			// finds nothing to apply. This runs for every result value, including unhandled ones.
			Informations.Instance.battleReport = null;
            BattleController.attackFleet = null;
            BattleController.defenceFleet = null;
            BattleController.attackAidFleet = null;
            BattleController.defenceAidFleet = null;
		}
    }
    /// <summary>
    /// Coroutine that moves an AI fleet toward target within one turn's movement. Returns without
    /// moving if target is not a valid point or is the fleet's own position.
    /// </summary>
    public IEnumerator IAIMoveToPoint(Fleet fleet, Point target)
    {

        if (owner.CheckPoint(target) && target != fleet.point)
        {

            // A reachable target is moved to directly.
            if(owner.GetMovePoints(fleet, true).Contains(target))
            {
                yield return StartCoroutine(owner.IMovePath(fleet, target));
            }
  
            else if(target != fleet.point.Up  && target != fleet.point.Down && target != fleet.point.Left && target != fleet.point.Right)
            {
                // Reached only when target is neither reachable nor one of the four neighbours. An
                // unreachable neighbour, or an empty reachable list, leaves the fleet in place.
                // The loop keeps the reachable point with the smallest Distance to target, and the
                // strict comparison lets the earliest point win ties. For example, with points at
                // distances 7, 3 and 3, the second is chosen.
                List<Point> points = owner.GetMovePoints(fleet, true);
                if(points.Count>0)
                {
                    Point pointMax = points[0];
                    if(points.Count>1)
                    {
                       for (int i = 1; i < points.Count; i++)
                       {
                           if (points[i].Distance(target) < pointMax.Distance(target))
                           {
                               pointMax = points[i];
                           }
                       }
                    }
                    yield return StartCoroutine(owner.IMovePath(fleet, pointMax));
                }

            }
        }
    }

    /// <summary>
    /// Picks a planet for the fleet to head to, preferring its own faction's planets. Returns the
    /// current position immediately if the fleet already sits on one of them.
    /// </summary>
    public Point NearestOurPlanet(Fleet fleet)
    {
        Faction f = Informations.Instance.GetFaction(fleet.faction);
        Point returnPoint = fleet.point;
        StrategyPoint currentPoint = owner.GetStrategyPoint(returnPoint);
        if (currentPoint.planet != null && currentPoint.planet.faction == fleet.faction)
        {
            return returnPoint;
        }
        // 999 is both the starting best score and the score of planets that are neither own, enemy
        // nor neutral. Such planets can never be chosen, because selection needs a strictly lower
        // score.
        float defRange = 999;
        for (int i = 1; i <= Informations.planetNum; i++)
        {
            Planet planet = Informations.Instance.GetPlanet(i);
            float stepdis = 999;
            if (planet.faction == fleet.faction)
            {
                stepdis = fleet.point.Distance(planet.point);
            }
            else if (f.Enemies.Contains(planet.faction) || planet.faction == 0)
            {
                // Enemy and neutral planets cost 20 extra, so an own planet wins unless it is over
                // 20 further away. For example, an own planet at 35 loses to an empty enemy planet
                // at 10, which scores 30.
                stepdis = fleet.point.Distance(planet.point) + 20;
            }

            // An occupied planet adds 20 for an own or friendly fleet and 60 for any other fleet.
            // For example, an own planet at 5 holding an unfriendly fleet scores 65.
            if (owner.GetStrategyPoint(planet.point).fleet != null)
            {
                var fleetCheck = owner.GetStrategyPoint(planet.point).fleet;
                if (fleet.faction == fleetCheck.faction || f.CheckFriend(fleetCheck.faction))
                {
                    stepdis += 20;
                }
                else
                {
                    stepdis += 60;
                }
            }

            if (stepdis < defRange)
            {
                defRange = stepdis;
                returnPoint = planet.point;
            }

        }
        // If no planet scored below 999, the fleet's own position comes back.
        return returnPoint;
    }

    /// <summary>
    /// Like NearestOurPlanet, but friendly factions' planets also count. Returns the current
    /// position immediately when standing on an own or friendly planet.
    /// </summary>
    public Point NearestFriendPlanet(Fleet fleet)
    {
        Faction f = Informations.Instance.GetFaction(fleet.faction);
        Point returnPoint = fleet.point;
        if (owner.GetStrategyPoint(returnPoint).planet != null)
        {
            if (owner.GetStrategyPoint(returnPoint).planet.faction == fleet.faction ||
                f.CheckFriend(owner.GetStrategyPoint(returnPoint).planet.faction))
            {
                return returnPoint;
            }
        }
        float defRange = 999;
        for (int i = 1; i <= Informations.planetNum; i++)
        {

            float stepdis = 999;
            Planet planet = Informations.Instance.GetPlanet(i);
            // Base scores are distance for own planets, distance + 10 for friends and distance +
            // 20 for enemies or neutral. The friend check comes before the enemy check, so a
            // faction passing CheckFriend gets +10.
            if (fleet.faction == planet.faction)
            {
                stepdis = fleet.point.Distance(planet.point);
            }
            else if (f.CheckFriend(planet.faction))
            {
                stepdis = fleet.point.Distance(planet.point) + 10;
            }
            else if (f.Enemies.Contains(planet.faction) || planet.faction == 0)
            {
                stepdis = fleet.point.Distance(planet.point) + 20;
            }

            // Occupation penalties are the same as in NearestOurPlanet: +20 for own or friendly
            // fleets, +60 otherwise.
            if (owner.GetStrategyPoint(planet.point).fleet != null)
            {
                var fleetCheck = owner.GetStrategyPoint(planet.point).fleet;
                if (fleet.faction == fleetCheck.faction || f.CheckFriend(fleetCheck.faction))
                {
                    stepdis += 20;
                }
                else
                {
                    stepdis += 60;
                }
            }

            if (stepdis < defRange)
            {
                defRange = stepdis;
                returnPoint = planet.point;
            }


        }
        return returnPoint;
    }

    /// <summary>
    /// Looks for a neutral (faction 0) planet close by, and returns the current position at once if
    /// already on one.
    /// </summary>
    public Point NearestNormalPlanet(Fleet fleet)
    {
        Faction f = Informations.Instance.GetFaction(fleet.faction);
        Point returnPoint = fleet.point;
        StrategyPoint currentPoint = owner.GetStrategyPoint(returnPoint);
        if (currentPoint.planet != null && currentPoint.planet.faction == 0)
        {
            return returnPoint;
        }
        List<Point> pointlist = new List<Point>();

        for (int i = 1; i <= Informations.planetNum; i++)
        {
            Point point = Informations.Instance.GetPlanet(i).point;
            if (Informations.Instance.GetPlanet(i).faction == 0)
            {
                pointlist.Add(point);
            }
        }

        // Only neutral planets strictly closer than 40 qualify, and the closest one wins. A planet
        // exactly 40 away is ignored.
        float defRange = 40;
        if (pointlist.Count > 0)
        {
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (fleet.point.Distance(pointlist[i]) < defRange)
                {
                    defRange = fleet.point.Distance(pointlist[i]);
                    returnPoint = pointlist[i];
                }
            }
        }

        // defRange stays exactly 40 only if no neutral planet was closer, in which case the choice
        // falls back to NearestFriendPlanet.
        if (defRange == 40)
        {
            returnPoint = NearestFriendPlanet(fleet);
        }

        return returnPoint;

    }

    /// <summary>
    /// Chooses an attack target within a search radius that grows with the month. It returns the
    /// lowest weighted distance among enemy fleets and enemy or neutral planets, or the fleet's own
    /// position when nothing is in range or the faction has no enemies.
    /// </summary>
    public Point GetNearestEnemy(Fleet fleet)
    {
        Point target = fleet.point;
        // For example, at month 5 the radius is 24, and at month 40 it is 4 + 160 = 164, clamped
        // to 150.
        float nearesest = Mathf.Clamp(4 + 4 * Controller.month, 0, 150);	//攻擊範圍

        Faction f = Informations.Instance.GetFaction(fleet.faction);

        if (f.Enemies.Count > 0)
        {
            //尋找船隊
            for (int i = f.Enemies.Count - 1; i >= 0; i--)
            {
                Faction enemyFaction = Informations.Instance.GetFaction(f.Enemies[i]);
                for (int j = enemyFaction.fleets.Count - 1; j >= 0; j--)
                {
                    // Only enemy fleets with lost == 0 on a valid point are considered, which
                    // skips fleets already removed to (-1,-1) with lost = 3.
                    if (enemyFaction.fleets[j].lost == 0 && owner.CheckPoint(enemyFaction.fleets[j].point))
                    {
                        Point p = enemyFaction.fleets[j].point;
                        float stepdis = p.Distance(fleet.point) * 1.5f;	//敵方船隊距離為實際距離1.5倍
                        //駐軍在友軍時
                        if (owner.GetStrategyPoint(p).planet != null && owner.GetStrategyPoint(p).planet.faction == fleet.faction)
                        {
                            // An enemy fleet sitting on one of this fleet's own planets uses plain
                            // distance, so it is preferred over other fleets at 1.5 times
                            // distance. For example, at distance 12 it scores 12 instead of 18.
                            stepdis = p.Distance(fleet.point);
                        }
                        // The comparison is strict, and fleets are scanned before planets, so on
                        // equal scores the earlier candidate in the reverse scan order is kept.
                        if (stepdis < nearesest)
                        {
                            nearesest = stepdis;
                            target = p;
                        }
                    }
                }
            }

            //尋找地方駐守行星
            for (int i = Informations.planetNum; i >= 1; i--)
            {
                // Planets are scanned from the highest id down. An enemy planet holding a fleet of
                // a non-enemy faction is skipped.
                Planet planet = Informations.Instance.GetPlanet(i);
                Point p = planet.point;
                //敵對行星
                if (f.Enemies.Contains(planet.faction))
                {
                    //無艦隊
                    if (owner.GetStrategyPoint(p).fleet == null)
                    {
                        // An empty enemy planet scores 1.5 times distance. For example, at
                        // distance 10 it scores 15, which beats an enemy fleet scoring 18.
                        float stepdis = p.Distance(fleet.point) * 1.5f; //地方行星距離為實際距離1.5倍
                        if (stepdis < nearesest)
                        {
                            nearesest = stepdis;
                            target = p;
                        }
                    }
                    //有艦隊時
                    else if (f.Enemies.Contains(owner.GetStrategyPoint(p).fleet.faction))
                    {
                        // An enemy planet guarded by an enemy fleet scores twice the distance, so
                        // the same planet at distance 10 scores 20.
                        float stepdis = p.Distance(fleet.point) * 2f;   //地方行星距離為實際距離2倍
                        if (stepdis < nearesest)
                        {
                            nearesest = stepdis;
                            target = p;
                        }
                    }
                }
                //中立行星
                else if (planet.faction == 0)
                {
                    //中立行星駐有地方或敵方艦隊
                    if (owner.GetStrategyPoint(p).fleet == null || f.Enemies.Contains(owner.GetStrategyPoint(p).fleet.faction))
                    {
                        // A neutral planet counts only when empty or held by an enemy fleet, and
                        // it scores 1.5 times distance.
                        float stepdis = p.Distance(fleet.point) * 1.5f;
                        if (stepdis < nearesest)
                        {
                            nearesest = stepdis;
                            target = p;
                        }
                    }
                }
            }
        }

        // If nothing scored under the radius, target is still the fleet's own position.
        return target;

    }
}
