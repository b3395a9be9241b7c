/*
 * Runs one AI faction's month as a coroutine that StartCoroutine drives, with the map state
 * reached through owner and shared data through Informations.Instance. Unless battleBack marks a
 * resumed turn, it first settles the month: peace timers, planet growth and taxes, flat income,
 * fleet experience, supply upkeep and attrition, policy progress, and the return of lost fleets,
 * then random events and diplomacy. It then picks a policy and runs each ready fleet through
 * IAIMoveToPoint, IAIRecruit, IAICheckCapture and IAICheckAttack. Fleets are told apart by their
 * actOver flags. Last, it spends gold above a reserve on planet actions and on forts.
 * AICheckRecruit and IAIRecruit use the same favoured-type matching, one to test and one to act.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class StrategyEnemyMonthState : StrategyState
{
	/// <summary>
	/// The body splits into a bookkeeping block, guarded by battleBack, and an action block that
	/// runs on every entry. While one fleet's coroutines run, the turn can pause and be entered
	/// again, so the bookkeeping must not repeat.
	/// </summary>
	private IEnumerator IAIMonth(int factionId)
	{
		Faction faction = Informations.Instance.GetFaction(factionId);
		// factionSide values 1 to 7 each pick one music track. Any other value leaves the current
		// music playing.
		switch (faction.factionSide)
		{
		case 1:
			SoundController.Instance.PlayBackgroundMusic("Music/04FactionSide1Strategy");
			break;
		case 2:
			SoundController.Instance.PlayBackgroundMusic("Music/05FactionSide2Strategy");
			break;
		case 3:
			SoundController.Instance.PlayBackgroundMusic("Music/06FactionSide3Strategy");
			break;
		case 4:
			SoundController.Instance.PlayBackgroundMusic("Music/07FactionSide4Strategy");
			break;
		case 5:
			SoundController.Instance.PlayBackgroundMusic("Music/08FactionSide5Strategy");
			break;
		case 6:
			SoundController.Instance.PlayBackgroundMusic("Music/09FactionSide6Strategy");
			break;
		case 7:
			SoundController.Instance.PlayBackgroundMusic("Music/10FactionSide7Strategy");
			break;
		}
		// When battleBack is true, income, upkeep and the rest of the monthly settlement are
		// skipped and the flag is cleared below. The next fresh entry runs them again.
		if (!battleBack)
		{
			for (int i = 0; i < Informations.factionNum; i++)
			{
				// Peace timers count down by one and stop at zero. The diplomacyOver flags are
				// cleared for every faction index each month.
				if (faction.peaceTime[i] > 0)
				{
					faction.peaceTime[i]--;
				}
				faction.diplomacyOver[i] = false;
			}
			faction.CheckPrestige(true);
			// A planet grows only when CheckSeige returns -1. Trade, industry and defence are
			// clamped to 0..their max, and loyalty to 0..100. Example: trade 90, change +15,
			// tradeMax 100 gives 100.
			for (int i = faction.planets.Count - 1; i >= 0; i--)
			{
				Planet planet = Informations.Instance.GetPlanet(faction.planets[i]);
				if (owner.CheckSeige(planet) == -1)
				{
					planet.trade = Mathf.Clamp(planet.trade + planet.GetTradeChange(), 0, planet.tradeMax);
					planet.industry = Mathf.Clamp(planet.industry + planet.GetIndustryChange(), 0, planet.industryMax);
					planet.defence = Mathf.Clamp(planet.defence + planet.GetDefenceChange(), 0, planet.defenceMax);
					planet.loyalty = Mathf.Clamp(planet.loyalty + planet.GetLoyaltyChange(), 0, 100);
					planet.controller.Show();
				}
				// The act flags are reset on every owned planet, besieged ones included, so each
				// can be acted on once in the spending loop below.
				planet.tradeActOver = false;
				planet.industryActOver = false;
				planet.discontentActOver = false;
				planet.defenceActOver = false;
				// CheckSeige is called again here, so taxes follow the same siege test as growth.
				if (owner.CheckSeige(planet) == -1)
				{
					planet.MonthGoldTax();
					planet.MonthSupplyTax();
				}
			}
			// The same flat amount is added to gold and to supply. Example: month 10 and
			// baseResouce 100 give 10*20 + 100*2 = 400 of each.
			int gold = Controller.month * 20 + Informations.baseResouce * 2;
			faction.gold += gold;
			faction.supply += gold;
			// busying is cleared for every fleet's commander, lost fleets included. Only fleets
			// with lost == 0 gain experience and pay upkeep.
			for (int i = faction.fleets.Count - 1; i >= 0; i--)
			{
				Fleet fleet = faction.fleets[i];
				Commander commander = Informations.Instance.GetCommander(fleet.commander);
				commander.busying = false;
				if (fleet.lost == 0)
				{
					foreach (Unit unit in fleet.units)
					{
						// Example: 3 years after beginYear with AIAutoUnitExp 40 gives 3*20 + 40 =
						// 100. The 0.5–1.5 random factor then gives 50 to 150 after truncation.
						int unitExp = (Controller.Year - Informations.beginYear) * 20 + Informations.AIAutoUnitExp;
						unit.AddExp((int)((float)unitExp * Random.Range(0.5f, 1.5f)));
					}
					int commanderExp = Controller.Year - Informations.beginYear + Informations.AIAutoCommanderExp;
					commander.GetCommanderExp((int)((float)commanderExp * Random.Range(0.5f, 1.5f)));
					// The star < 10 test keeps StarExpTable[commander.star] in range. At most one
					// level-up happens per month, even if the exp passes several thresholds.
					if (commander.star < 10 && commander.exp >= commander.StarExpTable[commander.star])
					{
						commander.AIGetLevelUp();
					}
					fleet.moveBackPoint = new Point(-1, -1);
					fleet.actOver = false;
					fleet.controller.Show();
					// Upkeep comes off one fleet at a time in reverse list order. So once supply
					// drops below zero, the fleet that caused it and every fleet after it in this
					// loop take attrition, while fleets handled earlier recover.
					faction.supply -= fleet.TotalUpKeep;
					if (faction.supply < 0)
					{
						// Each month spent in deficit raises status by one. At 3 the fleet keeps
						// only its flagship, its status is set back to NORMAL, and it leaves the
						// map with lost = 3.
						fleet.status++;
						if (fleet.status >= 3)
						{
							// The reverse loop keeps the indices valid while escorts are removed
							// from the same list.
							for (int j = fleet.units.Count - 1; j >= 0; j--)
							{
								Unit escort = fleet.units[j];
								if (!escort.flagShip)
								{
									fleet.units.Remove(escort);
								}
							}
							fleet.status = FleetStatement.NORMAL;
							fleet.lost = 3;
							// deadPoint keeps the map position so the return code below can
							// respawn the fleet near it. The map controller GameObject is
							// destroyed and a new one is made on return.
							fleet.deadPoint = fleet.point;
							faction.RemoveGovernor(fleet.commander);
							owner.GetStrategyPoint(fleet.point).fleet = null;
							fleet.point = new Point(-1, -1);
							Object.Destroy(fleet.controller.gameObject);
						}
					}
					else
					{
						// With supply at zero or more, status eases by one step. Power and energy
						// regain RecoveryRate percent of their max. Example: PowerMax 1000 and
						// RecoveryRate 10 give +100. Both values are then clamped to at least 1.
						if (fleet.status > 0)
						{
							fleet.status--;
						}
						foreach (Unit recovering in fleet.units)
						{
							recovering.power += (int)(recovering.PowerMax * fleet.RecoveryRate * 0.01);
							recovering.energy += (int)(recovering.EnergyMax * fleet.RecoveryRate * 0.01);
							recovering.power = Mathf.Clamp(recovering.power, 1, recovering.PowerMax);
							recovering.energy = Mathf.Clamp(recovering.energy, 1, recovering.EnergyMax);
						}
						fleet.controller.Show();
					}
				}
			}
			// The faction has 30 policy slots. learned == 1 marks one being learned and 2 marks
			// one done. The policy for slot i has id i + 1.
			for (int i = 0; i < 30; i++)
			{
				if (faction.policyStatus[i].learned == 1)
				{
					faction.policyStatus[i].learningTime--;
					if (faction.policyStatus[i].learningTime <= 0)
					{
						faction.policyStatus[i].learned = 2;
						faction.ModifyPrestige(5);
						Policy policy = Informations.Instance.GetPolicy(faction.policyId, i + 1);
						// A finished policy's unitPaper is added to the buildable units only when
						// it is positive and in neither buildableForts nor buildableUnits.
						if (policy.unitPaper > 0 && !faction.buildableForts.Contains(policy.unitPaper) && !faction.buildableUnits.Contains(policy.unitPaper))
						{
							faction.AddBuildableUnits(policy.unitPaper);
						}
					}
				}
			}
			// This pass runs after the upkeep pass, so a fleet that fell this month goes from 3 to
			// 2 at once. It returns two months later with power and energy full and can act in
			// that same month.
			for (int i = faction.fleets.Count - 1; i >= 0; i--)
			{
				Fleet lostFleet = faction.fleets[i];
				if (lostFleet.lost > 0)
				{
					lostFleet.lost--;
					if (lostFleet.lost == 0)
					{
						foreach (Unit revived in lostFleet.units)
						{
							revived.power = revived.PowerMax;
							revived.energy = revived.EnergyMax;
						}
						lostFleet.moveBackPoint = new Point(-1, -1);
						lostFleet.actOver = false;
						// If deadPoint passes CheckPoint, the fleet returns at the owned planet
						// nearest to it. If the faction has no planets, GetGreatestPlanet is the
						// fallback.
						if (owner.CheckPoint(lostFleet.deadPoint))
						{
							int nearestPlanetId = faction.GetGreatestPlanet();
							float nearestDistance = 999f;
							for (int k = faction.planets.Count - 1; k >= 0; k--)
							{
								Planet ownPlanet = Informations.Instance.GetPlanet(faction.planets[k]);
								if (lostFleet.deadPoint.Distance(ownPlanet.point) < nearestDistance)
								{
									nearestDistance = lostFleet.deadPoint.Distance(ownPlanet.point);
									nearestPlanetId = faction.planets[k];
								}
							}
							Point respawnPoint = Informations.Instance.GetPlanet(nearestPlanetId).point;
							if (owner.GetStrategyPoint(respawnPoint).fleet == null)
							{
								GameObject fleetObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
								fleetObject.transform.SetParent(owner.fleetList, false);
								fleetObject.GetComponent<MapFleetController>().fleet = lostFleet;
								lostFleet.controller = fleetObject.GetComponent<MapFleetController>();
								fleetObject.GetComponent<MapFleetController>().Show();
								lostFleet.point = respawnPoint;
								lostFleet.deadPoint = new Point(-1, -1);
								fleetObject.GetComponent<Transform>().localPosition = owner.PointtoPos(lostFleet.point);
								owner.GetStrategyPoint(lostFleet.point).fleet = lostFleet;
								fleetObject.GetComponent<MapFleetController>().SortingOrder();
							}
							else
							{
								// The ring search grows radius 1, 2, 3… around the respawn planet.
								// It takes the first point from GetCircle that has no fleet.
								Point freePoint = new Point(-1, -1);
								bool found = false;
								int radius = 0;
								while (!found)
								{
									radius++;
									foreach (Point item in owner.GetCircle(respawnPoint, radius, false))
									{
										if (owner.GetStrategyPoint(item).fleet == null)
										{
											freePoint = item;
											found = true;
											break;
										}
									}
								}
								if (owner.CheckPoint(freePoint))
								{
									GameObject fleetObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
									fleetObject.transform.SetParent(owner.fleetList, false);
									fleetObject.GetComponent<MapFleetController>().fleet = lostFleet;
									lostFleet.controller = fleetObject.GetComponent<MapFleetController>();
									fleetObject.GetComponent<MapFleetController>().Show();
									lostFleet.point = freePoint;
									lostFleet.deadPoint = new Point(-1, -1);
									fleetObject.GetComponent<Transform>().localPosition = owner.PointtoPos(lostFleet.point);
									owner.GetStrategyPoint(lostFleet.point).fleet = lostFleet;
									fleetObject.GetComponent<MapFleetController>().SortingOrder();
								}
							}
						}
						else
						{
							// If deadPoint fails CheckPoint, the fleet returns at a randomly
							// chosen owned planet that has no fleet on it.
							List<int> freePlanets = new List<int>();
							for (int l = faction.planets.Count - 1; l >= 0; l--)
							{
								Planet ownPlanet = Informations.Instance.GetPlanet(faction.planets[l]);
								if (owner.GetStrategyPoint(ownPlanet.point).fleet == null)
								{
									freePlanets.Add(faction.planets[l]);
								}
							}
							if (freePlanets.Count > 0)
							{
								int planetId = freePlanets[Random.Range(0, freePlanets.Count)];
								GameObject fleetObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
								fleetObject.transform.SetParent(owner.fleetList, false);
								fleetObject.GetComponent<MapFleetController>().fleet = lostFleet;
								lostFleet.controller = fleetObject.GetComponent<MapFleetController>();
								fleetObject.GetComponent<MapFleetController>().Show();
								lostFleet.point = Informations.Instance.GetPlanet(planetId).point;
								fleetObject.GetComponent<Transform>().localPosition = owner.PointtoPos(lostFleet.point);
								owner.GetStrategyPoint(lostFleet.point).fleet = lostFleet;
								fleetObject.GetComponent<MapFleetController>().SortingOrder();
							}
							else
							{
								// If every owned planet has a fleet, the same ring search runs
								// around the faction's greatest planet.
								Planet greatestPlanet = Informations.Instance.GetPlanet(faction.GetGreatestPlanet());
								Point freePoint = new Point(-1, -1);
								bool found = false;
								int radius = 0;
								while (!found)
								{
									radius++;
									foreach (Point item in owner.GetCircle(greatestPlanet.point, radius, false))
									{
										if (owner.GetStrategyPoint(item).fleet == null)
										{
											freePoint = item;
											found = true;
											break;
										}
									}
								}
								if (owner.CheckPoint(freePoint))
								{
									GameObject fleetObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Strategy/fleet"));
									fleetObject.transform.SetParent(owner.fleetList, false);
									fleetObject.GetComponent<MapFleetController>().fleet = lostFleet;
									lostFleet.controller = fleetObject.GetComponent<MapFleetController>();
									lostFleet.point = freePoint;
									fleetObject.GetComponent<Transform>().localPosition = owner.PointtoPos(lostFleet.point);
									owner.GetStrategyPoint(lostFleet.point).fleet = lostFleet;
									fleetObject.GetComponent<MapFleetController>().Show();
								}
							}
						}
					}
				}
			}
			// If courtDead is set when the random events finish, it is cleared and the turn ends
			// here, with no diplomacy and no fleet actions.
			yield return StartCoroutine(RandomEvent(factionId));
			if (courtDead)
			{
				courtDead = false;
				yield break;
			}
			// The turn stops if diplomacy ends the game.
			yield return StartCoroutine(ICheckAIDiplomacy(factionId));
			if (owner.gameOver)
			{
				yield break;
			}
		}
		if (battleBack)
		{
			battleBack = false;
		}
		// A policy is picked before fleets act only when TotalPower is above 20000 and no slot is
		// being learned. The same check runs again after the fleets have acted.
		bool learning = false;
		if (faction.TotalPower() > 20000)
		{
			for (int i = 0; i < 30; i++)
			{
				if (faction.policyStatus[i].learned == 1)
				{
					learning = true;
					break;
				}
			}
			if (!learning)
			{
				List<int> ablePolicies = faction.GetAblePolicy();
				if (ablePolicies.Count > 0)
				{
					List<int> affordablePolicies = new List<int>();
					// Only policies whose GetPolicyNeedGold fits in current gold are kept, and one
					// of them is started at random.
					for (int j = ablePolicies.Count - 1; j >= 0; j--)
					{
						if (faction.gold >= faction.GetPolicyNeedGold(ablePolicies[j]))
						{
							affordablePolicies.Add(ablePolicies[j]);
						}
					}
					if (affordablePolicies.Count > 0)
					{
						int index = Random.Range(0, affordablePolicies.Count);
						faction.StartPolicy(affordablePolicies[index]);
					}
				}
			}
		}
		// Each pass asks GetActFleet for the next fleet. Called coroutines, or AIRestFleet at the
		// bottom, mark it done so the next call moves on.
		while (faction.GetActFleet() != null)
		{
			Fleet actFleet = faction.GetActFleet();
			if (actFleet.lost != 0 || actFleet.actOver)
			{
				continue;
			}
			// With no enemies: a fleet on its own planet recruits if its TotalPower is under 5000
			// or a recruit is possible. A fleet on a neutral planet (faction 0) tries to capture
			// it. Otherwise the fleet goes home to recruit when the need-mode check passes, or
			// heads for the nearest normal planet.
			if (faction.Enemies.Count == 0)
			{
				if (owner.GetStrategyPoint(actFleet.point).planet != null && owner.GetStrategyPoint(actFleet.point).planet.faction == factionId && (actFleet.TotalPower < 5000 || AICheckRecruit(actFleet, false)))
				{
					yield return StartCoroutine(IAIRecruit(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
				else if (owner.GetStrategyPoint(actFleet.point).planet != null && owner.GetStrategyPoint(actFleet.point).planet.faction == 0)
				{
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
				else if (AICheckRecruit(actFleet, true))
				{
					Point ourPoint = NearestOurPlanet(actFleet);
					yield return StartCoroutine(IAIMoveToPoint(actFleet, ourPoint));
					yield return StartCoroutine(IAIRecruit(actFleet));
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
				else
				{
					Point normalPoint = NearestNormalPlanet(actFleet);
					yield return StartCoroutine(IAIMoveToPoint(actFleet, normalPoint));
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
			}
			else if (owner.GetStrategyPoint(actFleet.point).planet != null && owner.GetStrategyPoint(actFleet.point).planet.faction == factionId && (actFleet.TotalPower < 5000 || AICheckRecruit(actFleet, false)))
			{
				yield return StartCoroutine(IAIRecruit(actFleet));
				yield return StartCoroutine(IAICheckAttack(actFleet));
			}
			else if (owner.GetStrategyPoint(actFleet.point).planet != null && (faction.Enemies.Contains(owner.GetStrategyPoint(actFleet.point).planet.faction) || owner.GetStrategyPoint(actFleet.point).planet.faction == 0))
			{
				yield return StartCoroutine(IAICheckCapture(actFleet));
				yield return StartCoroutine(IAICheckAttack(actFleet));
			}
			else
			{
				// Example: TotalPower 6000 of 8000 is 0.75 and energy 7000 of 10000 is 0.7. Both
				// are above 0.66, so with power of at least 5000 and no need-mode recruit the
				// fleet moves on the nearest enemy.
				float powerRate = (float)actFleet.TotalPower / (float)actFleet.TotalPowerMax;
				float energyRate = (float)actFleet.TotalEnergy / (float)actFleet.TotalEnergyMax;
				if (actFleet.TotalPower >= 5000 && powerRate > 0.66 && energyRate > 0.66 && !AICheckRecruit(actFleet, true))
				{
					Point nearestEnemy = GetNearestEnemy(actFleet);
					yield return StartCoroutine(IAIMoveToPoint(actFleet, nearestEnemy));
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
				else if (AICheckRecruit(actFleet, false))
				{
					Point ourPoint = NearestOurPlanet(actFleet);
					yield return StartCoroutine(IAIMoveToPoint(actFleet, ourPoint));
					yield return StartCoroutine(IAIRecruit(actFleet));
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
				else
				{
					Point friendPoint = NearestFriendPlanet(actFleet);
					yield return StartCoroutine(IAIMoveToPoint(actFleet, friendPoint));
					yield return StartCoroutine(IAICheckCapture(actFleet));
					yield return StartCoroutine(IAICheckAttack(actFleet));
				}
			}
			// isBreak ends the fleet loop and the whole turn. Planet spending and fort building
			// are then skipped.
			if (isBreak)
			{
				break;
			}
			// A fleet whose coroutines left it ready is marked done here, so GetActFleet does not
			// return it again.
			if (actFleet.lost == 0 && !actFleet.actOver)
			{
				AIRestFleet(actFleet);
			}
		}
		if (isBreak)
		{
			yield break;
		}
		// learning still holds the result of the earlier check. It is false here when that check
		// was skipped because power was 20000 or less.
		for (int i = 0; i < 30; i++)
		{
			if (faction.policyStatus[i].learned == 1)
			{
				learning = true;
				break;
			}
		}
		if (!learning)
		{
			List<int> ablePolicies = faction.GetAblePolicy();
			if (ablePolicies.Count > 0)
			{
				List<int> affordablePolicies = new List<int>();
				for (int j = ablePolicies.Count - 1; j >= 0; j--)
				{
					if (faction.gold >= faction.GetPolicyNeedGold(ablePolicies[j]))
					{
						affordablePolicies.Add(ablePolicies[j]);
					}
				}
				if (affordablePolicies.Count > 0)
				{
					int index = Random.Range(0, affordablePolicies.Count);
					faction.StartPolicy(affordablePolicies[index]);
				}
			}
		}
		// The check runs again because a policy may have just started. That decides the gold
		// reserve below.
		for (int i = 0; i < 30; i++)
		{
			if (faction.policyStatus[i].learned == 1)
			{
				learning = true;
				break;
			}
		}
		// The reserve rises only when no policy is being learned and one is available, so gold is
		// kept for it. Example: month 10 gives 2000, month 3 gives 600 raised to 1000, and month
		// 100 gives 20000 cut to 15000.
		int goldReserve = 1000;
		if (!learning && faction.GetAblePolicy().Count > 0)
		{
			goldReserve = Mathf.Clamp(Controller.month * 200, 1000, 15000);
		}
		// Each pass can act on up to four planets, one per target getter. The loop ends when gold
		// reaches the reserve or all four getters return null.
		while (faction.gold > goldReserve)
		{
			if (faction.GetTradeTargetPlanet() == null && faction.GetIndustryTargetPlanet() == null && faction.GetDefenceTargetPlanet() == null && faction.GetLoyalTargetPlanet() == null)
			{
				break;
			}
			if (faction.GetTradeTargetPlanet() != null)
			{
				Planet tradeTargetPlanet = faction.GetTradeTargetPlanet();
				// The governor is replaced when there is none, or when the current one is not busy
				// and GetAdminsterestNoBusy returns a nonzero commander with higher administer.
				if (tradeTargetPlanet.governor == 0 || (tradeTargetPlanet.governor != 0 && !Informations.Instance.GetCommander(tradeTargetPlanet.governor).busying && faction.GetAdminsterestNoBusy() != 0 && Informations.Instance.GetCommander(tradeTargetPlanet.governor).administer < Informations.Instance.GetCommander(faction.GetAdminsterestNoBusy()).administer))
				{
					tradeTargetPlanet.AppointGovernor(faction.GetAdminsterestNoBusy());
				}
				tradeTargetPlanet.TradeAct();
			}
			if (faction.GetIndustryTargetPlanet() != null)
			{
				Planet industryTargetPlanet = faction.GetIndustryTargetPlanet();
				if (industryTargetPlanet.governor == 0 || (industryTargetPlanet.governor != 0 && !Informations.Instance.GetCommander(industryTargetPlanet.governor).busying && faction.GetAdminsterestNoBusy() != 0 && Informations.Instance.GetCommander(industryTargetPlanet.governor).administer < Informations.Instance.GetCommander(faction.GetAdminsterestNoBusy()).administer))
				{
					industryTargetPlanet.AppointGovernor(faction.GetAdminsterestNoBusy());
				}
				industryTargetPlanet.IndustryAct();
			}
			if (faction.GetDefenceTargetPlanet() != null)
			{
				Planet defenceTargetPlanet = faction.GetDefenceTargetPlanet();
				if (defenceTargetPlanet.governor == 0 || (defenceTargetPlanet.governor != 0 && !Informations.Instance.GetCommander(defenceTargetPlanet.governor).busying && faction.GetAdminsterestNoBusy() != 0 && Informations.Instance.GetCommander(defenceTargetPlanet.governor).administer < Informations.Instance.GetCommander(faction.GetAdminsterestNoBusy()).administer))
				{
					defenceTargetPlanet.AppointGovernor(faction.GetAdminsterestNoBusy());
				}
				defenceTargetPlanet.DefenceAct();
			}
			if (faction.GetLoyalTargetPlanet() != null)
			{
				Planet loyalTargetPlanet = faction.GetLoyalTargetPlanet();
				if (loyalTargetPlanet.governor == 0 || (loyalTargetPlanet.governor != 0 && !Informations.Instance.GetCommander(loyalTargetPlanet.governor).busying && faction.GetAdminsterestNoBusy() != 0 && Informations.Instance.GetCommander(loyalTargetPlanet.governor).administer < Informations.Instance.GetCommander(faction.GetAdminsterestNoBusy()).administer))
				{
					loyalTargetPlanet.AppointGovernor(faction.GetAdminsterestNoBusy());
				}
				loyalTargetPlanet.LoyaltyAct();
			}
		}
		// Yields one frame between spending on planet actions and fort building.
		yield return 0;
		faction.FillGovernor();
		// Forts are built only while gold is above 5000. Each pass picks a random unsieged planet
		// with fewer than five forts.
		while (faction.gold > 5000)
		{
			List<Planet> candidates = new List<Planet>();
			foreach (int planetId in faction.planets)
			{
				Planet candidate = Informations.Instance.GetPlanet(planetId);
				if (owner.CheckSeige(candidate) == -1 && candidate.FortCount() < 5)
				{
					candidates.Add(candidate);
				}
			}
			if (candidates.Count == 0)
			{
				foreach (int planetId in faction.planets)
				{
					Planet candidate = Informations.Instance.GetPlanet(planetId);
					if (owner.CheckSeige(candidate) == -1 && candidate.FortCount() < 5)
					{
						candidates.Add(candidate);
					}
				}
			}
			if (candidates.Count == 0)
			{
				break;
			}
			Planet target = candidates[Random.Range(0, candidates.Count)];
			bool built = false;
			// Every empty slot on the chosen planet gets a fort in this pass. The search runs from
			// the end of buildableForts, so later entries come first. Gold can drop under 5000
			// within the pass, since each slot checks only the fort's cost.
			for (int slot = 0; slot < 5; slot++)
			{
				if (target.forts[slot] != 0)
				{
					continue;
				}
				for (int fortIndex = faction.buildableForts.Count - 1; fortIndex >= 0; fortIndex--)
				{
					int fortId = faction.buildableForts[fortIndex];
					if (faction.gold >= faction.GetFortCost(fortId))
					{
						faction.gold -= faction.GetFortCost(fortId);
						target.forts[slot] = fortId;
						built = true;
						break;
					}
				}
			}
			// The planet display is refreshed whether or not a fort was built.
			target.controller.Show();
			// No fort the faction can afford: the gold stays for next month.
			if (!built)
			{
				break;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Returns true when the fleet has room and a favoured type that it lacks can be built now.
	/// With need set, it also returns false once TotalCost is above 66% of military. Example:
	/// military 30 and cost 21 is more than 19.8, so the result is false.
	/// </summary>
	public bool AICheckRecruit(Fleet fleet, bool need)
	{
		Commander commander = Informations.Instance.GetCommander(fleet.commander);
		Faction faction = Informations.Instance.GetFaction(fleet.faction);
		bool result = false;
		// Room means at least 3 military points left, fewer than 10 units, and CheckSupply
		// passing.
		if (commander.military - fleet.TotalCost >= 3 && fleet.units.Count < 10 && CheckSupply(fleet.faction))
		{
			List<Unit> escorts = new List<Unit>(fleet.units);
			for (int index = escorts.Count - 1; index >= 0; index--)
			{
				if (escorts[index].flagShip)
				{
					escorts.RemoveAt(index);
				}
			}
			List<int> missingTypes = new List<int>();
			// Each escort can match only one of the 9 favourUnits entries, because it is removed
			// from the list when it matches. Example: type 2 listed twice with one type-2 escort
			// leaves one type 2 missing.
			for (int i = 0; i < 9; i++)
			{
				int favourType = commander.favourUnits[i];
				bool missing = true;
				for (int index = escorts.Count - 1; index >= 0; index--)
				{
					if (escorts[index].Type == favourType)
					{
						escorts.RemoveAt(index);
						missing = false;
						break;
					}
				}
				if (missing)
				{
					missingTypes.Add(favourType);
				}
			}
			if (missingTypes.Count > 0)
			{
				for (int j = 0; j < missingTypes.Count; j++)
				{
					for (int k = 0; k < faction.buildableUnits.Count; k++)
					{
						UnitTypeData unitTypeData = Informations.Instance.GetUnitTypeData(faction.buildableUnits[k]);
						// A candidate needs the missing type, enough gold and supply for BuildGold
						// and BuildSupply, and a unit cost that fits the military limit.
						if (unitTypeData.type != missingTypes[j] || faction.gold < unitTypeData.BuildGold(fleet) || faction.supply < unitTypeData.BuildSupply(fleet) || fleet.TotalCost + unitTypeData.cost > commander.military)
						{
							continue;
						}
						// A positive limit caps how many units with this Mold one fleet may hold.
						// A limit of 0 means no cap.
						if (unitTypeData.limit > 0)
						{
							int count = 0;
							foreach (Unit unit in fleet.units)
							{
								if (unit.Mold == unitTypeData.id)
								{
									count++;
								}
							}
							if (count < unitTypeData.limit)
							{
								result = true;
							}
						}
						else
						{
							result = true;
						}
					}
				}
			}
		}
		if (need && result && commander.military * 0.66 < fleet.TotalCost)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Recruits for each missing favoured type, but only on the faction's own planet when supply
	/// allows. The fleet is then marked done even if nothing was recruited. Elsewhere it returns
	/// without a yield and leaves actOver unchanged.
	/// </summary>
	public IEnumerator IAIRecruit(Fleet fleet)
	{
		StrategyPoint strategyPoint = owner.GetStrategyPoint(fleet.point);
		Faction faction = Informations.Instance.GetFaction(fleet.faction);
		if (strategyPoint.planet != null && strategyPoint.planet.faction == fleet.faction && !fleet.actOver && CheckSupply(fleet.faction))
		{
			Commander commander = Informations.Instance.GetCommander(fleet.commander);
			if (commander.military - fleet.TotalCost >= 3 && fleet.units.Count < 10)
			{
				List<Unit> escorts = new List<Unit>(fleet.units);
				for (int index = escorts.Count - 1; index >= 0; index--)
				{
					if (escorts[index].flagShip)
					{
						escorts.RemoveAt(index);
					}
				}
				List<int> missingTypes = new List<int>();
				for (int i = 0; i < 9; i++)
				{
					int favourType = commander.favourUnits[i];
					bool missing = true;
					for (int index = escorts.Count - 1; index >= 0; index--)
					{
						if (escorts[index].Type == favourType)
						{
							escorts.RemoveAt(index);
							missing = false;
							break;
						}
					}
					if (missing)
					{
						missingTypes.Add(favourType);
					}
				}
				if (missingTypes.Count > 0)
				{
					for (int j = 0; j < missingTypes.Count; j++)
					{
						int bestValue = 0;
						int bestId = 0;
						for (int k = 0; k < faction.buildableUnits.Count; k++)
						{
							UnitTypeData unitTypeData = Informations.Instance.GetUnitTypeData(faction.buildableUnits[k]);
							// The room and supply checks run again for every candidate, because
							// each recruit changes TotalCost, unit count and stock.
							if (unitTypeData.type != missingTypes[j] || faction.gold < unitTypeData.BuildGold(fleet) || faction.supply < unitTypeData.BuildSupply(fleet) || fleet.TotalCost + unitTypeData.cost > commander.military || fleet.units.Count >= 10 || !CheckSupply(fleet.faction))
							{
								continue;
							}
							bool allowed = true;
							if (unitTypeData.limit > 0)
							{
								int count = 0;
								foreach (Unit unit in fleet.units)
								{
									if (unit.Mold == unitTypeData.id)
									{
										count++;
									}
								}
								if (count >= unitTypeData.limit)
								{
									allowed = false;
								}
							}
							if (allowed)
							{
								// The commander's most favoured unit is recruited at once and ends
								// the search for this type. Clearing bestId stops a second recruit
								// for the same type.
								if (commander.mostFaveourUnit > 0 && unitTypeData.id == commander.mostFaveourUnit)
								{
									fleet.RecruitUnit(commander.mostFaveourUnit, true);
									bestId = 0;
									break;
								}
								// Otherwise the eligible unit with the highest value wins, and
								// ties keep the earliest. No unit is recruited when every value is
								// 0.
								if (unitTypeData.value > bestValue)
								{
									bestValue = unitTypeData.value;
									bestId = unitTypeData.id;
								}
							}
						}
						// Stops going through missing types once the fleet is out of military room
						// or unit slots.
						if (commander.military - fleet.TotalCost < 3 || fleet.units.Count >= 10)
						{
							break;
						}
						if (bestId > 0)
						{
							fleet.RecruitUnit(bestId, true);
						}
					}
				}
			}
			fleet.moveBackPoint = new Point(-1, -1);
			fleet.actOver = true;
			fleet.controller.Show();
			yield return 0;
		}
	}

	/// <summary>
	/// Example: 5 planets and supply 4000 give 1500 + 2000 - 1500 = 2000. That passes when
	/// TotalUpkeep is under 2000, since supply is also above 2000.
	/// </summary>
	private bool CheckSupply(int fa)
	{
		Faction faction = Informations.Instance.GetFaction(fa);
		return faction.planets.Count * 300 + (int)(faction.supply * 0.5) - 1500 > faction.TotalUpkeep() && faction.supply > 2000;
	}

	/// <summary>
	/// Ends a fleet's turn where it stands: its moveBackPoint is cleared and it is marked done.
	/// </summary>
	public void AIRestFleet(Fleet fleet)
	{
		fleet.moveBackPoint = new Point(-1, -1);
		fleet.actOver = true;
		fleet.controller.Show();
	}

	/// <summary>
	/// Only a fleet that has not acted and stands on a planet may attack it. The planet must be
	/// neutral or an enemy's, and the player is warned first when it is theirs.
	/// </summary>
	public IEnumerator IAICheckCapture(Fleet fleet)
	{
		if (!fleet.actOver && owner.GetStrategyPoint(fleet.point).planet != null)
		{
			Planet planet = owner.GetStrategyPoint(fleet.point).planet;
			Faction faction = Informations.Instance.GetFaction(fleet.faction);
			Commander commander = Informations.Instance.GetCommander(fleet.commander);
			string planetName = LanguageCollect.Instance.GetMenuName(planet.name);
			string factionName = LanguageCollect.Instance.GetMenuName(faction.name);
			if (!faction.Enemies.Contains(planet.faction) && planet.faction != 0)
			{
				yield break;
			}
			if (planet.faction == Controller.playFaction)
			{
				Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
				string content = LanguageCollect.Instance.GetMenuName(2841, LanguageCollect.Instance.GetMenuName(playFaction.leaderTitle), factionName, LanguageCollect.Instance.GetMenuName(commander.name), planetName);
				yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(planet.point)));
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(playFaction.GetCounsellor(), content, null, true));
			}
			// Methods in order: assault if TotalAssault reaches defence, then bombing if
			// TotalBombing reaches it, then nuclear, then plague. If none apply, it assaults when
			// assault*2 is at least bombing. Example: defence 500, assault 300, bombing 400 gives
			// 600 >= 400, so assault.
			if (planet.defence <= fleet.TotalAssault)
			{
				yield return StartCoroutine(planet.Asault(fleet));
			}
			else if (planet.defence <= fleet.TotalBombing)
			{
				yield return StartCoroutine(planet.Bombing(fleet));
			}
			else if (fleet.Nuclear)
			{
				yield return StartCoroutine(planet.Nuclear(fleet));
				string content2 = LanguageCollect.Instance.GetMenuName(4389, factionName, planetName);
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(content2, null, true));
			}
			else if (fleet.Plague)
			{
				yield return StartCoroutine(planet.Plague(fleet));
				string content3 = LanguageCollect.Instance.GetMenuName(4390, factionName, planetName);
				yield return StartCoroutine(owner.dialogueCtrl.EventShort(content3, null, true));
			}
			else if (fleet.TotalAssault * 2 >= fleet.TotalBombing)
			{
				yield return StartCoroutine(planet.Asault(fleet));
			}
			else
			{
				yield return StartCoroutine(planet.Bombing(fleet));
			}
			planet.controller.Show();
			// The fleet is done whether or not the planet falls.
			fleet.actOver = true;
			fleet.controller.CheckActOver();
			// When defence is 0 or less, the planet moves from the old faction's list to the
			// attacker's and its governor is cleared.
			if (planet.defence <= 0)
			{
				int oldFaction = planet.faction;
				planet.governor = 0;
				Informations.Instance.GetFaction(oldFaction).planets.Remove(planet.id);
				faction.planets.Add(planet.id);
				planet.faction = fleet.faction;
				planet.CaptureDiscontent(fleet);
				planet.controller.Show();
				commander.GetCommanderExp(10);
				if (commander.star < 10 && commander.exp >= commander.StarExpTable[commander.star])
				{
					commander.AIGetLevelUp();
				}
				string content4 = LanguageCollect.Instance.GetMenuName(2151, LanguageCollect.Instance.GetMenuName(planet.name));
				yield return StartCoroutine(owner.dialogueCtrl.TalkShort(fleet.commander, content4, null, true));
				if (commander.talent == 29)
				{
					// Random.Range on ints leaves out the upper bound, so the bonus supply is 500
					// to 1999.
					int count = Random.Range(500, 2000);
					string text = LanguageCollect.Instance.GetMenuName(2585);
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(fleet.commander, text, null, true));
					faction.supply += count;
				}
				if (oldFaction == Controller.playFaction)
				{
					Faction playFaction2 = Informations.Instance.GetFaction(Controller.playFaction);
					string content5 = LanguageCollect.Instance.GetMenuName(2152, LanguageCollect.Instance.GetMenuName(playFaction2.leaderTitle), LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(planet.name));
					yield return StartCoroutine(owner.dialogueCtrl.TalkShort(playFaction2.GetCounsellor(), content5, null, true));
				}
				if (planet.id == 40)
				{
					yield return StartCoroutine(owner.ShenduFallEventCheck(fleet.faction));
				}
				// Runs after the planet transfer, so the old faction's planet count already
				// reflects the loss.
				yield return StartCoroutine(IFactionFallCheck(fleet.faction, oldFaction));
				owner.upUICtrl.Show();
			}
			else
			{
				planet.controller.Show();
			}
		}
	}

	/// <summary>
	/// Ends the fall only for a defeated faction that still has active == 1 and no planets left,
	/// then handles its prisoners.
	/// </summary>
	private IEnumerator IFactionFallCheck(int winFaction, int defeatFaction)
	{
		Faction def = Informations.Instance.GetFaction(defeatFaction);
		if (def.planets.Count != 0 || def.active != 1)
		{
			yield break;
		}
		yield return StartCoroutine(owner.IFactionFallResult(winFaction, defeatFaction, false));
		yield return StartCoroutine(IAIPrisonerDeal(Informations.Instance.GetFaction(winFaction)));
	}
}
