/*
 * Resolves a fight between an attacking fleet, optional allied fleets and a planet's forts without
 * a battle scene, then writes the outcome back into the fleets and the planet. AutoBattle wraps
 * each unit in a TroopAuto and gives it an integer id whose tens digit names its group. Per-side
 * lists of alive and still-to-act ids are resolved back to wrappers through GetTroopAuto. Each
 * loop pass either opens a round (upkeep, refilling the acting lists) or lets one side spend one
 * unit's action, with the sides alternating. When the loop ends it copies power and energy back,
 * removes lost units, awards commander experience and clears destroyed fort slots, returning 0, 1
 * or 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoBattleController : MonoBehaviour 
{
	/// <summary>
	/// Ids of units still in the fight (alive) and of those that have not yet acted in the current
	/// round (acting). An id can leave an acting list early when jammed, killed or routed, and
	/// tempting can add an enemy id to it.
	/// </summary>
	List<int> attackAlive;
	List<int> attackActing;
	List<int> defenceAlive;
	List<int> defenceActing;
	/// <summary>
	/// TroopAuto wrappers per group, indexed by the id minus the group's offset. They are rebuilt
	/// on each AutoBattle call and hold the battle-time power, energy, morale, effects and kills.
	/// </summary>
	List<TroopAuto> attackTroops;
	List<TroopAuto> attackAidTroops;
	List<TroopAuto> defenceTroops;
	List<TroopAuto> defenceAidTroops;
	List<TroopAuto> defenceForts;

	/// <summary>
	/// Maps an id back to its wrapper by tens: 0–9 attack, 10–19 attack aid, 20–29 defence, 30–39
	/// defence aid, 40 and up forts. For example, id 23 is defenceTroops[3]. For the first four
	/// groups the mapping only holds while a group's index stays below 10, since larger indices
	/// fall into the next range.
	/// </summary>
	TroopAuto GetTroopAuto(int id)
	{
		if(id < 10)
		{
			return attackTroops[id];
		}
		else if(id < 20)
		{
			id -= 10;
			return attackAidTroops[id];
		}
		else if(id < 30)
		{
			id -= 20;
			return defenceTroops[id];
		}
		else if(id < 40)
		{
			id -= 30;
			return defenceAidTroops[id];
		}
		else
		{
			id -= 40;
			return defenceForts[id];
		}
	}

	/// <summary>
	/// Returns 0 when the defenders have no units left in the fight and 2 when the attackers have
	/// none. The attack check comes first, so 2 wins if both sides are empty. Returns 1 when the
	/// round limit is passed with both sides standing. attack is dereferenced without a check and
	/// must be non-null; the other fleets and planet may be null. Units leave the fight at power 0
	/// or at morale 0, but only power 0 removes them from their fleet.
	/// </summary>
	public int AutoBattle(Fleet attack, Fleet defence, Fleet attackAid, Fleet defenceAid, Planet planet)
	{
		int result = 0;

		attackAlive = new List<int>();
		attackActing = new List<int>();
		defenceAlive = new List<int>();
		defenceActing = new List<int>();

		attackTroops = new List<TroopAuto>();
		attackAidTroops = new List<TroopAuto>();
		defenceTroops = new List<TroopAuto>();
		defenceAidTroops = new List<TroopAuto>();
		defenceForts = new List<TroopAuto>();

		// Attack units take ids equal to their index; the aid and defence groups add 10, 20 and
		// 30, so GetTroopAuto can decode each id.
		for(int i=0; i<attack.units.Count; i++)
		{
			int si = i;
			// Every wrapper gets Sides.None; a unit's side is known here only by which id list its
			// id sits in.
			TroopAuto ta = new TroopAuto(attack.units[i],Sides.None);
			attackAlive.Add(si);
			attackTroops.Add(ta);
		}
		if(attackAid != null)
		{
			for(int i=0; i<attackAid.units.Count; i++)
			{
				int si = i+10;
				TroopAuto ta = new TroopAuto(attackAid.units[i],Sides.None);
				attackAlive.Add(si);
				attackAidTroops.Add(ta);
			}
		}
		if(defence != null)
		{
			for(int i=0; i<defence.units.Count; i++)
			{
				int si = i+20;
				TroopAuto ta = new TroopAuto(defence.units[i],Sides.None);
				defenceAlive.Add(si);
				defenceTroops.Add(ta);
			}
		}
		if(defenceAid != null)
		{
			for(int i=0; i<defenceAid.units.Count; i++)
			{
				int si = i+30;
				TroopAuto ta = new TroopAuto(defenceAid.units[i],Sides.None);
				defenceAlive.Add(si);
				defenceAidTroops.Add(ta);
			}
		}
        // Each non-zero fort slot becomes a unit owned by a throwaway fleet of the planet's
        // faction. Fort ids count up from 40 by forts built, not by slot, so with slots 0 and 2
        // filled and slot 1 empty the forts get ids 40 and 41.
        if(planet != null && planet.FortCount() > 0)
        {
            Fleet tmpFleet = new Fleet(planet.faction);
            for(int i=0;i<5;i++)
            {
                if(planet.forts[i] > 0)
                {
                    int si = defenceForts.Count+40;
                    // The slot value becomes the unit's first constructor argument; the cleanup at
                    // the end matches slots against unit.Mold to find which slot a destroyed fort
                    // came from.
                    TroopAuto ta = new TroopAuto(new Unit(planet.forts[i],0,tmpFleet,false),Sides.None);
                    defenceAlive.Add(si);
                    defenceForts.Add(ta);
                }
            }
        }

		// t is the turn flag: true means the attackers move on the next pass. The side with fewer
		// units moves first and ties go to the attackers, so 6 attackers against 4 defenders sets
		// t false and the defence opens.
		bool t = true;
		if(attackAlive.Count > defenceAlive.Count)
		{
			t = false;
		}
		// loopCount counts rounds opened and is tested before every single action, not only at
		// round starts. Result 1 requires it to exceed 10, which happens when an eleventh round is
		// opened with both sides still in the fight.
		int loopCount = 0;
		while(loopCount <= 10 && attackAlive.Count > 0 && defenceAlive.Count>0)
		{
			// A round opens only once both acting lists are empty, meaning every unit on both
			// sides has acted, been jammed, left the fight, or had its side pass.
			if(attackActing.Count == 0 && defenceActing.Count == 0)
			{
				loopCount++;
				// Upkeep walks backwards so RemoveAt(i) does not shift ids not yet visited. Per
				// unit the order is regeneration (ability 23, 10% of MaxPower truncated, capped),
				// then damage over time, then effect timers, then removal at power 0. Example:
				// MaxPower 300 at 280 regains 30 and is capped at 300, then a NuclearHit takes it
				// to 200.
				for(int i=attackAlive.Count-1; i>=0; i--)
				{
					TroopAuto ta = GetTroopAuto(attackAlive[i]);
					if(ta.unit.AblityIds.Contains(23))
					{
						ta.currentPower += (int)(ta.MaxPower*0.1f);
						if(ta.currentPower > ta.MaxPower)
						{
							ta.currentPower = ta.MaxPower;
						}
					}
					// A NuclearHit drains a flat 100 per round start. The drain runs before the
					// timer drops, so an effect added with time 3 drains three times, 300 in
					// total, before it expires.
					if(ta.EffectListContain(TroopEffectType.NuclearHit))
					{
						ta.currentPower -= 100;
						if(ta.currentPower < 0)
						{
							ta.currentPower = 0;
						}
					}
					// Corrosion drains 10% of MaxPower, truncated, so MaxPower 250 loses 25 at
					// each round start while the effect lasts.
					if(ta.EffectListContain(TroopEffectType.Corrosion))
					{
						ta.currentPower -= (int)(ta.MaxPower*0.1);
						if(ta.currentPower < 0)
						{
							ta.currentPower = 0;
						}
					}
					// Timers count down once per round start and effects reaching 0 are dropped,
					// so a Tag added with time 1 lasts until the next round opens.
					for(int j=ta.effectList.Count-1;j>=0;j--)
					{
						TroopEffect te = ta.effectList[j];
						te.time -=1;
						if(te.time <= 0)
						{
							ta.effectList.RemoveAt(j);
						}
					}
					// Power is clamped at 0 everywhere, so exactly 0 marks a unit as destroyed. It
					// leaves the alive list, but its wrapper stays, so its final power is still
					// written back.
					if(ta.currentPower == 0)
					{
						attackAlive.RemoveAt(i);
					}
				}
				// Same upkeep for the defending side, forts included.
				for(int i=defenceAlive.Count-1; i>=0; i--)
				{
					TroopAuto ta = GetTroopAuto(defenceAlive[i]);
					if(ta.unit.AblityIds.Contains(23))
					{
						ta.currentPower += (int)(ta.MaxPower*0.1f);
						if(ta.currentPower > ta.MaxPower)
						{
							ta.currentPower = ta.MaxPower;
						}
					}
					if(ta.EffectListContain(TroopEffectType.NuclearHit))
					{
						ta.currentPower -= 100;
						if(ta.currentPower < 0)
						{
							ta.currentPower = 0;
						}
					}
					if(ta.EffectListContain(TroopEffectType.Corrosion))
					{
						ta.currentPower -= (int)(ta.MaxPower*0.1);
						if(ta.currentPower < 0)
						{
							ta.currentPower = 0;
						}
					}
					for(int j=ta.effectList.Count-1;j>=0;j--)
					{
						TroopEffect te = ta.effectList[j];
						te.time -=1;
						if(te.time <= 0)
						{
							ta.effectList.RemoveAt(j);
						}
					}
					if(ta.currentPower == 0)
					{
						defenceAlive.RemoveAt(i);
					}
				}
				// The acting lists are fresh copies of the alive lists, so removing an id from
				// acting when a unit uses its action leaves it alive.
				attackActing = new List<int>();
				defenceActing = new List<int>();
				foreach(int i in attackAlive)
				{
					attackActing.Add(i);
				}
				foreach(int i in defenceAlive)
				{
					defenceActing.Add(i);
				}
			}
			// Each pass gives exactly one side one action and flips t; a side with no one left to
			// act simply loses its pass to the other.
			if(t)
			{
				t = false;
				if(attackActing.Count > 0)
				{
					// sk records whether an action was taken, and each option below runs only
					// while it is false. This gives a fixed priority: repair, refuel or tag,
					// jamming, ability 16, ability 12, ability 14, area weapon, direct attack,
					// then pass.
					bool sk = false;

					// Repair: a random acting unit with ability 22 heals the Organism ally with
					// the largest missing power, at no energy cost. Units at full power are never
					// picked because miss starts at 0, and ties keep the first one found.
					List<int> lastRapair = new List<int>();
					foreach(int i in attackActing)
					{
						if(GetTroopAuto(i).unit.AblityIds.Contains(22))
						{
							lastRapair.Add(i);
						}
					}
					if(lastRapair.Count > 0)
					{
						int ia = lastRapair[UnityEngine.Random.Range(0,lastRapair.Count)];
						TroopAuto sat = GetTroopAuto(ia);
						// The heal is 30% of the repairer's own MaxPower plus 50, cut to what the
						// target is missing. MaxPower 400 gives 170; a target missing 100 gets
						// 100, which is also the experience awarded.
						int says = (int)(sat.MaxPower*0.3)+50;
						int miss = 0;
						TroopAuto lowPower = null;
						foreach(int i in attackAlive)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.Organism)
							{
								if(ta.MaxPower-ta.currentPower > miss)
								{
									miss = ta.MaxPower-ta.currentPower;
									lowPower = ta;
								}
							}
						}
						// With no damaged Organism ally, the repairer keeps its action and the
						// chain moves on to the next option.
						if(lowPower != null)
						{
							says = Mathf.Clamp(says,0,lowPower.MaxPower-lowPower.currentPower);
							lowPower.currentPower += says;
							sk = true;
							sat.unit.GetHealExp(says);
							attackActing.Remove(ia);
						}
					}
					if(!sk)
					{
						// Refuel: a Type 4 unit holding at least ability 24's energy cost either
						// tops up a non-Organism ally or, when none needs it, tags an enemy.
						List<int> refuel = new List<int>();
						foreach(int i in attackActing)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.Type == 4 && ta.currentEnergy >= Informations.Instance.GetUnitAbility(24).energy)
							{
								refuel.Add(i);
							}
						}
						if(refuel.Count > 0)
						{
							int ia = refuel[UnityEngine.Random.Range(0,refuel.Count)];
							TroopAuto sat = GetTroopAuto(ia);
							TroopAuto target = null;
							// A target needs energy strictly below 70% of MaxEnergy (with
							// MaxEnergy 100, 69 qualifies and 70 does not). The loop has no break,
							// so the last qualifying ally in list order is chosen.
							foreach(int i in attackAlive)
							{
								TroopAuto ta = GetTroopAuto(i);
								if(!ta.unit.Organism && ta.MaxEnergy*0.7 > ta.currentEnergy )
								{
									target = ta;
								}
							}
							if(target != null)
							{
								// The transfer fills the target's gap but never with more than the
								// supplier holds: a gap of 100 from a supplier with 60 moves 60
								// and leaves it empty. Only the transferred amount is spent, not
								// ability 24's cost.
								int add = target.MaxEnergy-target.currentEnergy;
								if(sat.currentEnergy < add)
								{
									add = sat.currentEnergy;
								}
								sat.currentEnergy -= add;
								target.currentEnergy += add;
								sk = true;
								sat.unit.GetSupplyExp(add);
								attackActing.Remove(ia);
							}
							else
							{
								// Tagging only picks enemies not already tagged; it costs ability
								// 24's energy and the tag lasts until the next round start.
								List<TroopAuto> targets = new List<TroopAuto>();
								foreach(int i in defenceAlive)
								{
									TroopAuto ta = GetTroopAuto(i);
									if(!ta.EffectListContain(TroopEffectType.Tag))
									{
										targets.Add(ta);
									}
								}
								if(targets.Count > 0)
								{
									target = targets[UnityEngine.Random.Range(0,targets.Count)];
									target.AddEffect(new TroopEffect(TroopEffectType.Tag,1));
									sat.currentEnergy -= Informations.Instance.GetUnitAbility(24).energy;
									sat.unit.GetActionExp(Informations.Instance.GetUnitAbility(24).energy);
									sk = true;
									attackActing.Remove(ia);
								}
							}
						}
					}
					if(!sk)
					{
						// Jamming: a unit with ability 19 and enough energy removes a random
						// non-Organism enemy from the enemy's acting list. That enemy loses its
						// action for the rest of this round but stays in the fight.
						List<int> jamming1 = new List<int>();
						foreach(int i in attackActing)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.AblityIds.Contains(19) && ta.currentEnergy >= Informations.Instance.GetUnitAbility(19).energy)
							{
								jamming1.Add(i);
							}
						}
						if(jamming1.Count > 0)
						{
							int ia = jamming1[UnityEngine.Random.Range(0,jamming1.Count)];
							TroopAuto sat = GetTroopAuto(ia);
							List<int> targets = new List<int>();
							foreach(int i in defenceAlive)
							{
								if(!GetTroopAuto(i).unit.Organism)
								{
									targets.Add(i);
								}
							}
							if(targets.Count > 0)
							{
								int target = targets[UnityEngine.Random.Range(0,targets.Count)];
								TroopAuto tasat = GetTroopAuto(target);
								// Remove does nothing if the target has already acted, but the
								// energy is spent and the action used either way.
								defenceActing.Remove(target);
								sat.currentEnergy -= Informations.Instance.GetUnitAbility(19).energy;
								sat.unit.GetActionExp(Informations.Instance.GetUnitAbility(19).energy);
								sk = true;
								attackActing.Remove(ia);
							}
						}
					}
					if(!sk)
					{
						// Ability 16 needs no energy. The chosen unit has a 30% chance to destroy
						// a random enemy outright, forts included, and uses its action whether or
						// not the roll succeeds.
						List<int> a1 = new List<int>();
						foreach(int i in attackActing)
						{
							if(GetTroopAuto(i).unit.AblityIds.Contains(16))
							{
								a1.Add(i);
							}
						}
						if(a1.Count>0)
						{
							int t1 = a1[UnityEngine.Random.Range(0,a1.Count)];
							TroopAuto st1 = GetTroopAuto(t1);

							if(UnityEngine.Random.Range(0,100) < 30 && defenceAlive.Count > 0)
							{
								int st = defenceAlive[UnityEngine.Random.Range(0,defenceAlive.Count)];
								TroopAuto st2 = GetTroopAuto(st);
								st2.currentPower = 0;
								st1.killTroops.Add(st2);
								defenceActing.Remove(st);
								defenceAlive.Remove(st);
								st1.unit.GetKillExp(st2);
							}
							sk = true;
							attackActing.Remove(t1);
						}
						if(!sk)
						{
							List<int> a2 = new List<int>();
							foreach(int i in attackActing)
							{
								TroopAuto its = GetTroopAuto(i);
								// Ability 12: the energy is paid before the roll, so a failed
								// attempt still costs it. GetAssassinRate yields a percentage;
								// Random.Range(0,100) returns 0–99, so a rate of 25 succeeds on 25
								// of the 100 values.
								if(its.unit.AblityIds.Contains(12) && its.currentEnergy >= Informations.Instance.GetUnitAbility(12).energy)
								{
									a2.Add(i);
								}
							}
							if(a2.Count>0 && defenceAlive.Count > 0)
							{
								int t1 = a2[UnityEngine.Random.Range(0,a2.Count)];
								int t2 = defenceAlive[UnityEngine.Random.Range(0,defenceAlive.Count)];
								TroopAuto st1 = GetTroopAuto(t1);
								TroopAuto st2 = GetTroopAuto(t2);
								int asd = st1.GetAssassinRate(st2);
								st1.currentEnergy -= Informations.Instance.GetUnitAbility(12).energy;
								st1.unit.GetActionExp(Informations.Instance.GetUnitAbility(12).energy);
								if(UnityEngine.Random.Range(0,100) < asd)
								{
									st2.currentPower = 0;
									defenceAlive.Remove(t2);
									st1.killTroops.Add(st2);
									defenceActing.Remove(t2);
									st1.unit.GetKillExp(st2);
								}
								sk = true;
								attackActing.Remove(t1);
							}
							if(!sk)
							{
								// Ability 14: on success the enemy's id joins this side's acting
								// list and leaves its own, so this side can pick it to act. It
								// stays in the enemy's alive list and can still be targeted there.
								List<int> a3 = new List<int>();
								foreach(int i in attackActing)
								{
									TroopAuto its = GetTroopAuto(i);
									if(its.unit.AblityIds.Contains(14) && its.currentEnergy >= Informations.Instance.GetUnitAbility(14).energy)
									{
										a3.Add(i);
									}
								}
								if(a3.Count>0 && defenceAlive.Count > 0)
								{
									int t1 = a3[UnityEngine.Random.Range(0,a3.Count)];
									int t2 = defenceAlive[UnityEngine.Random.Range(0,defenceAlive.Count)];
									TroopAuto st1 = GetTroopAuto(t1);
									TroopAuto st2 = GetTroopAuto(t2);
									int asd = st1.GetTemptRate(st2);
									st1.currentEnergy -= Informations.Instance.GetUnitAbility(14).energy;
									st1.unit.GetActionExp(Informations.Instance.GetUnitAbility(14).energy);
									if(UnityEngine.Random.Range(0,100) < asd)
									{
										attackActing.Add(t2);
										if(defenceActing.Contains(t2))
										{
											defenceActing.Remove(t2);
										}
										st1.unit.GetTemptExp(st2);
									}
									sk = true;
									attackActing.Remove(t1);
								}
								if(!sk)
								{
									List<int> attackers = new List<int>();
									foreach(int i in attackActing)
									{
										TroopAuto its = GetTroopAuto(i);
										// Area weapons: slot 0 weapons whose ability id is 2 to 5,
										// where the unit has enough energy for that weapon.
										if(its.Weapons[0] != null && its.Weapons[0].ability.id >=2 && its.Weapons[0].ability.id < 6 && its.currentEnergy >= its.Weapons[0].Energy)
										{
											attackers.Add(i);
										}
									}
									if(attackers.Count>0)
									{
										sk = true;
										int t1 = attackers[UnityEngine.Random.Range(0,attackers.Count)];
										TroopAuto st1 = GetTroopAuto(t1);
										int attackNumber = 1;
										
										st1.currentEnergy -= st1.Weapons[0].Energy;
										// The number of hits is drawn below attackNumber.
										// rangeType 4 uses range directly, rangeType 1 uses 1 plus
										// 2 to the power effectRange, and other types use 2 to
										// that power. For rangeType 1 with effectRange 2 this
										// gives 5, so 0 to 4 hits, capped at the enemies in the
										// fight. A draw of 0 still uses the action and the energy.
										if(st1.Weapons[0].ability.rangeType == 4)
										{
											attackNumber = st1.Weapons[0].ability.range;
										}
										else if(st1.Weapons[0].ability.rangeType == 1)
										{
											attackNumber = 1+(int)Mathf.Pow(2,st1.Weapons[0].ability.effectRange);
										}
										else
										{
											attackNumber = (int)Mathf.Pow(2,st1.Weapons[0].ability.effectRange);
										}
										int attackCount = Mathf.Clamp(UnityEngine.Random.Range(0,attackNumber),0,defenceAlive.Count);
										List<int> attackObjects = new List<int>();
										foreach(int i in defenceAlive)
										{
											attackObjects.Add(i);
										}
										for(int i=0;i<attackCount;i++)
										{
											// Each hit picks a different enemy because hit ids are
											// removed from attackObjects, so attackCount never
											// exceeds its size.
											int obj = attackObjects[UnityEngine.Random.Range(0,attackObjects.Count)];	
											TroopAuto st2 = GetTroopAuto(obj);

											// Area damage ignores shields and hit rate: the
											// ability's base damage times a factor from 0.8 to
											// 1.2, truncated, so a base of 100 lands between 80
											// and 120.
											int dmg = st1.Weapons[0].ability.damage;
											dmg = (int)(dmg*UnityEngine.Random.Range(0.8f,1.2f));
											st2.currentPower -= dmg;
											st1.unit.GetDamageExp(dmg);
											if(st2.currentPower <= 0)
											{
												st2.currentPower = 0;
											}
											// Morale loss depends on the weapon id. Targets of
											// faction 15 whose first policy status has learned
											// value 2 lose no morale from area weapons.
											if(!(st2.Faction == 15 && Informations.Instance.GetFaction(st2.Faction).policyStatus[0].learned == 2))
											{
												if(st1.Weapons[0].ability.id == 2)
												{
													st2.currentMorale -= Informations.StarKillerHitMorale;
												}
												else if(st1.Weapons[0].ability.id == 3 || st1.Weapons[0].ability.id == 5)
												{
													st2.currentMorale -= Informations.nuclearHitMorale;
												}
												else if(st1.Weapons[0].ability.id == 4)
												{
													st2.currentMorale -= Informations.blackHoleHitMorale;
												}
											}
											if(st2.currentMorale <= 0)
											{
												st2.currentMorale = 0;
											}
											// A destroyed target counts as a kill. A target at
											// morale 0 only routs: it leaves the fight with its
											// remaining power and gives no kill credit. Survivors
											// of ability ids 3 and 5 receive a NuclearHit for 3
											// rounds.
											if(st2.currentPower == 0)
											{
												defenceAlive.Remove(obj);
												defenceActing.Remove(obj);
												st1.unit.GetKillExp(st2);
												st1.killTroops.Add(st2);
											}
											else if(st2.currentMorale == 0)
											{
												defenceAlive.Remove(obj);
												defenceActing.Remove(obj);
											}
											else if(st1.Weapons[0].ability.id==3 || st1.Weapons[0].ability.id == 5)
											{
												st2.AddEffect(new TroopEffect(TroopEffectType.NuclearHit,3));
											}
											attackObjects.Remove(obj);
										}
										// Ability id 5 also destroys its user: its power is set to
										// 0 and it is removed from both lists, so its fleet loses
										// it at the end.
										if(st1.Weapons[0].ability.id == 5)
										{
											st1.currentPower = 0;
											attackAlive.Remove(t1);
											attackActing.Remove(t1);
										}
										else
										{
											attackActing.Remove(t1);
										}
									}
									if(!sk)
									{
										List<int> attack1 = new List<int>();
										
										foreach(int i in attackActing)
										{
											TroopAuto its = GetTroopAuto(i);
											// Direct attack: any acting unit with a slot 0 or slot
											// 1 weapon whose target is 1 and that it has energy
											// for; when both slots qualify, one is picked at
											// random.
											if(its.Weapons[0] != null && its.Weapons[0].ability.target == 1 && its.currentEnergy >= its.Weapons[0].Energy ||
												its.Weapons[1] != null && its.Weapons[1].ability.target == 1 && its.currentEnergy >= its.Weapons[1].Energy)
											{
												attack1.Add(i);
											}
										}
										if(attack1.Count > 0)
										{
											int t1 = attack1[UnityEngine.Random.Range(0,attack1.Count)];
											TroopAuto st1 = GetTroopAuto(t1);
											List <int> validWeapon = new List<int>();
											if(st1.Weapons[0] != null && st1.Weapons[0].ability.target == 1 && st1.currentEnergy >= st1.Weapons[0].Energy)
											{
												validWeapon.Add(0);
											}
											if(st1.Weapons[1] != null && st1.Weapons[1].ability.target == 1 && st1.currentEnergy >= st1.Weapons[1].Energy)
											{
												validWeapon.Add(1);
											}
											
											int valid = validWeapon[0];
											if(validWeapon.Count == 2)
											{
												valid = validWeapon[UnityEngine.Random.Range(0,2)];
											}
											
											if(defenceAlive.Count > 0)
											{
												// The target is a random enemy in the fight. The
												// shield step below spends the target's shield
												// energy on a matching shield (22 against damageType
												// 3, 23 against damageType 4), or on shield 21
												// against anything, if the target has that energy.
												// The shield object is then passed into GetDamage.
												int attackObject = defenceAlive[UnityEngine.Random.Range(0,defenceAlive.Count)];
												TroopAuto st2 = GetTroopAuto(attackObject);
												//shield
												if(st1.Weapons[valid].ability.damageType == 3 && st2.Shield!=null && st2.Shield.id == 22 && st2.currentEnergy >= st2.Shield.energy ||
													st1.Weapons[valid].ability.damageType == 4 && st2.Shield!=null && st2.Shield.id == 23 && st2.currentEnergy >= st2.Shield.energy)
												{
													st2.currentEnergy -= st2.Shield.energy;
												}
												else if(st2.Shield!=null && st2.Shield.id == 21 && st2.currentEnergy >= st2.Shield.energy)
												{
													st2.currentEnergy -= st2.Shield.energy;
												}
												st1.currentEnergy -= st1.Weapons[valid].ability.energy;
												//shield
												bool backSide = false;
												// Type 3 units have a 33% chance (rolls 0–32) to
												// flag the strike as coming from the back side for
												// GetDamage.
												if(st1.unit.Type == 3 && UnityEngine.Random.Range(0,100) <33)
												{
													backSide = true;
												}
												
												int hit = 0;
												// Hit direction: rolls 0–19 (20%) give hit 2 and the
												// back-hit morale loss, 20–59 (40%) give hit 1 and
												// the side-hit loss, and 60–99 (40%) give 0 and no
												// loss. This loss does not use the faction 15
												// exemption that area weapons have.
												int rd = UnityEngine.Random.Range(0,100);
												if(rd < 20)
												{
													hit = 2;
													st2.currentMorale -= Informations.backHitMorale;
												}
												else if(rd < 60)
												{
													hit = 1;
													st2.currentMorale -= Informations.sideHitMorale;
												}
												// Damage is GetDamage times the weapon count, scaled
												// by the hit rate as a percentage and then by
												// 0.8–1.2, truncating at each step. For example, 50
												// per weapon with count 3 is 150, 120 at an 80% hit
												// rate, and 132 with factor 1.1.
												int damage = st1.GetDamage(st2,st1.Weapons[valid],st2.Shield,false,backSide,hit) * st1.Weapons[valid].count;
												int hitRate = st1.CheckHit(st2,st1.Weapons[valid],false,true);
												damage = (int)(damage*hitRate*0.01);
												damage = (int)(damage * UnityEngine.Random.Range(0.8f,1.2f));
												st2.currentPower -= damage;
												// Damage experience is granted only for a positive
												// amount, whereas area weapons grant it on every
												// hit.
												if(damage > 0)
												{
													st1.unit.GetDamageExp(damage);
												}
												if(st2.currentPower <= 0)
												{
													st2.currentPower = 0;
												}
												if(st2.currentMorale <= 0)
												{
													st2.currentMorale = 0;
												}
												// Same outcome rules as area weapons: power 0 counts
												// as a kill, and morale 0 removes the target without
												// one.
												if(st2.currentPower == 0)
												{
													defenceAlive.Remove(attackObject);
													defenceActing.Remove(attackObject);
													st1.unit.GetKillExp(st2);
													st1.killTroops.Add(st2);
												}
												else if(st2.currentMorale == 0)
												{
													defenceAlive.Remove(attackObject);
													defenceActing.Remove(attackObject);
												}
												attackActing.Remove(t1);
												sk = true;
											}
										}
										// No option applied, so the whole side passes for the rest
										// of the round. Clearing the list is what lets a round
										// end; without it the acting list would stay non-empty, no
										// new round would open, and the loop would not finish.
										if(!sk)
										{
											attackActing.Clear();
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Defence turn: the same priority chain as the attack turn with the lists swapped;
				// forts act here like any other defending unit.
				t = true;
				//防守方行动
				if(defenceActing.Count > 0)
				{
					bool sk = false;
					List<int> lastRapair = new List<int>();
					foreach(int i in defenceActing)
					{
						if(GetTroopAuto(i).unit.AblityIds.Contains(22))
						{
							lastRapair.Add(i);
						}
					}
					if(lastRapair.Count > 0)
					{
						int ia = lastRapair[UnityEngine.Random.Range(0,lastRapair.Count)];
						TroopAuto sat = GetTroopAuto(ia);
						int says = (int)(sat.MaxPower*0.3)+50;
						int miss = 0;
						TroopAuto lowPower = null;
						foreach(int i in defenceAlive)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.Organism)
							{
								if(ta.MaxPower-ta.currentPower > miss)
								{
									miss = ta.MaxPower-ta.currentPower;
									lowPower = ta;
								}
							}
						}
						if(lowPower != null)
						{
							says = Mathf.Clamp(says,0,lowPower.MaxPower-lowPower.currentPower);
							lowPower.currentPower += says;
							sk = true;
							sat.unit.GetHealExp(says);
							defenceActing.Remove(ia);
						}
					}
					if(!sk)
					{
						List<int> refuel = new List<int>();
						foreach(int i in defenceActing)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.Type == 4 && ta.currentEnergy >= Informations.Instance.GetUnitAbility(24).energy)
							{
								refuel.Add(i);
							}
						}
						if(refuel.Count > 0)
						{
							int ia = refuel[UnityEngine.Random.Range(0,refuel.Count)];
							TroopAuto sat = GetTroopAuto(ia);
							TroopAuto target = null;
							foreach(int i in defenceAlive)
							{
								TroopAuto ta = GetTroopAuto(i);
								if(!ta.unit.Organism && ta.MaxEnergy*0.7 > ta.currentEnergy )
								{
									target = ta;
								}
							}
							if(target != null)
							{
								int add = target.MaxEnergy-target.currentEnergy;
								if(sat.currentEnergy < add)
								{
									add = sat.currentEnergy;
								}
								sat.currentEnergy -= add;
								target.currentEnergy += add;
								sk = true;
								sat.unit.GetSupplyExp(add);
								defenceActing.Remove(ia);
							}
							else
							{
								List<TroopAuto> targets = new List<TroopAuto>();
								foreach(int i in attackAlive)
								{
									TroopAuto ta = GetTroopAuto(i);
									if(!ta.EffectListContain(TroopEffectType.Tag))
									{
										targets.Add(ta);
									}
								}
								if(targets.Count > 0)
								{
									target = targets[UnityEngine.Random.Range(0,targets.Count)];
									target.AddEffect(new TroopEffect(TroopEffectType.Tag,1));
									sat.currentEnergy -= Informations.Instance.GetUnitAbility(24).energy;
									sat.unit.GetActionExp(Informations.Instance.GetUnitAbility(24).energy);
									sk = true;
									defenceActing.Remove(ia);
								}
							}
						}
					}
					if(!sk)
					{
						List<int> jamming1 = new List<int>();
						foreach(int i in defenceActing)
						{
							TroopAuto ta = GetTroopAuto(i);
							if(ta.unit.AblityIds.Contains(19) && ta.currentEnergy >= Informations.Instance.GetUnitAbility(19).energy)
							{
								jamming1.Add(i);
							}
						}
						if(jamming1.Count > 0)
						{
							int ia = jamming1[UnityEngine.Random.Range(0,jamming1.Count)];
							TroopAuto sat = GetTroopAuto(ia);
							List<int> targets = new List<int>();
							foreach(int i in attackAlive)
							{
								if(!GetTroopAuto(i).unit.Organism)
								{
									targets.Add(i);
								}
							}
							if(targets.Count > 0)
							{
								int target = targets[UnityEngine.Random.Range(0,targets.Count)];
								TroopAuto tasat = GetTroopAuto(target);
								attackActing.Remove(target);
								sat.currentEnergy -= Informations.Instance.GetUnitAbility(19).energy;
								sat.unit.GetActionExp(Informations.Instance.GetUnitAbility(19).energy);
								sk = true;
								defenceActing.Remove(ia);
							}
						}
					}
					if(!sk)
					{
						List<int> a1 = new List<int>();
						foreach(int i in defenceActing)
						{
							if(GetTroopAuto(i).unit.AblityIds.Contains(16))
							{
								a1.Add(i);
							}
						}
						if(a1.Count>0)
						{
							int t1 = a1[UnityEngine.Random.Range(0,a1.Count)];
							TroopAuto st1 = GetTroopAuto(t1);
							
							
							if(UnityEngine.Random.Range(0,100) < 30 && attackAlive.Count > 0)
							{
								int st = attackAlive[UnityEngine.Random.Range(0,attackAlive.Count)];
								TroopAuto st2 = GetTroopAuto(st);
								st2.currentPower = 0;
								st1.killTroops.Add(st2);
								attackActing.Remove(st);
								attackAlive.Remove(st);
								st1.unit.GetKillExp(st2);
							}
							sk = true;
							defenceActing.Remove(t1);
						}
						if(!sk)
						{
							List<int> a2 = new List<int>();
							foreach(int i in defenceActing)
							{
								TroopAuto its = GetTroopAuto(i);
								if(its.unit.AblityIds.Contains(12) && its.currentEnergy >= Informations.Instance.GetUnitAbility(12).energy)
								{
									a2.Add(i);
								}
							}
							if(a2.Count>0 && attackAlive.Count > 0)
							{
								int t1 = a2[UnityEngine.Random.Range(0,a2.Count)];
								int t2 = attackAlive[UnityEngine.Random.Range(0,attackAlive.Count)];
								TroopAuto st1 = GetTroopAuto(t1);
								TroopAuto st2 = GetTroopAuto(t2);
								int asd = st1.GetAssassinRate(st2);
								st1.currentEnergy -= Informations.Instance.GetUnitAbility(12).energy;
								st1.unit.GetActionExp(Informations.Instance.GetUnitAbility(12).energy);
								if(UnityEngine.Random.Range(0,100) < asd)
								{
									st2.currentPower = 0;
									attackAlive.Remove(t2);
									st1.killTroops.Add(st2);
									attackActing.Remove(t2);
									st1.unit.GetKillExp(st2);
								}
								sk = true;
								defenceActing.Remove(t1);
							}
							if(!sk)
							{
								List<int> a3 = new List<int>();
								foreach(int i in defenceActing)
								{
									TroopAuto its = GetTroopAuto(i);
									if(its.unit.AblityIds.Contains(14) && its.currentEnergy >= Informations.Instance.GetUnitAbility(14).energy)
									{
										a3.Add(i);
									}
								}
								if(a3.Count>0 && attackAlive.Count > 0)
								{
									int t1 = a3[UnityEngine.Random.Range(0,a3.Count)];
									int t2 = attackAlive[UnityEngine.Random.Range(0,attackAlive.Count)];
									TroopAuto st1 = GetTroopAuto(t1);
									TroopAuto st2 = GetTroopAuto(t2);
									int asd = st1.GetTemptRate(st2);
									st1.currentEnergy -= Informations.Instance.GetUnitAbility(14).energy;
									st1.unit.GetActionExp(Informations.Instance.GetUnitAbility(14).energy);
									if(UnityEngine.Random.Range(0,100) < asd)
									{
										defenceActing.Add(t2);
										if(attackActing.Contains(t2))
										{
											attackActing.Remove(t2);
										}
										st1.unit.GetTemptExp(st2);
									}
									sk = true;
									defenceActing.Remove(t1);
								}
								if(!sk)
								{
									List<int> attackers = new List<int>();
									foreach(int i in defenceActing)
									{
										TroopAuto its = GetTroopAuto(i);
										if(its.Weapons[0] != null && its.Weapons[0].ability.id >=2 && its.Weapons[0].ability.id < 6 && its.currentEnergy >= its.Weapons[0].Energy)
										{
											attackers.Add(i);
										}
									}
									if(attackers.Count>0)
									{
										sk = true;
										int t1 = attackers[UnityEngine.Random.Range(0,attackers.Count)];
										TroopAuto st1 = GetTroopAuto(t1);
										int attackNumber = 1;
										
										if(st1.Weapons[0].ability.rangeType == 4)
										{
											attackNumber = st1.Weapons[0].ability.range;
										}
										else if(st1.Weapons[0].ability.rangeType == 1)
										{
											attackNumber = 1+(int)Mathf.Pow(2,st1.Weapons[0].ability.effectRange);
										}
										else
										{
											attackNumber = (int)Mathf.Pow(2,st1.Weapons[0].ability.effectRange);
										}
										int attackCount = Mathf.Clamp(UnityEngine.Random.Range(0,attackNumber),0,attackAlive.Count);
										List<int> attackObjects = new List<int>();
										foreach(int i in attackAlive)
										{
											attackObjects.Add(i);
										}
										for(int i=0;i<attackCount;i++)
										{
											int obj = attackObjects[UnityEngine.Random.Range(0,attackObjects.Count)];	
											TroopAuto st2 = GetTroopAuto(obj);

											int dmg = st1.Weapons[0].ability.damage;
											dmg = (int)(dmg*UnityEngine.Random.Range(0.8f,1.2f));
											st2.currentPower -= dmg;
											st1.unit.GetDamageExp(dmg);
											if(st2.currentPower <= 0)
											{
												st2.currentPower = 0;
											}
											if(!(st2.Faction == 15 && Informations.Instance.GetFaction(st2.Faction).policyStatus[0].learned == 2))
											{
												if(st1.Weapons[0].ability.id == 2)
												{
													st2.currentMorale -= Informations.StarKillerHitMorale;
												}
												else if(st1.Weapons[0].ability.id == 3 || st1.Weapons[0].ability.id == 5)
												{
													st2.currentMorale -= Informations.nuclearHitMorale;
												}
												else if(st1.Weapons[0].ability.id == 4)
												{
													st2.currentMorale -= Informations.blackHoleHitMorale;
												}
											}
											if(st2.currentMorale <= 0)
											{
												st2.currentMorale = 0;
											}
											if(st2.currentPower == 0)
											{
												attackAlive.Remove(obj);
												attackActing.Remove(obj);
												st1.unit.GetKillExp(st2);
												st1.killTroops.Add(st2);
											}
											else if(st2.currentMorale == 0)
											{
												attackAlive.Remove(obj);
												attackActing.Remove(obj);
											}
											else if(st1.Weapons[0].ability.id==3 || st1.Weapons[0].ability.id == 5)
											{
												st2.AddEffect(new TroopEffect(TroopEffectType.NuclearHit,3));
											}
											attackObjects.Remove(obj);
										}
										// Here the area weapon's energy is deducted after the hits
										// instead of before; nothing in the hit loop reads the
										// user's energy, so the amount spent is the same.
										st1.currentEnergy -= st1.Weapons[0].Energy;
										if(st1.Weapons[0].ability.id == 5)
										{
											st1.currentPower = 0;
											defenceAlive.Remove(t1);
											defenceActing.Remove(t1);
										}
										else
										{
											defenceActing.Remove(t1);
										}
									}
									if(!sk)
									{
										List<int> attack1 = new List<int>();
										
										foreach(int i in defenceActing)
										{
											TroopAuto its = GetTroopAuto(i);
											if(its.Weapons[0] != null && its.Weapons[0].ability.target == 1 && its.currentEnergy >= its.Weapons[0].Energy ||
												its.Weapons[1] != null && its.Weapons[1].ability.target == 1 && its.currentEnergy >= its.Weapons[1].Energy)
											{
												attack1.Add(i);
											}
										}
										if(attack1.Count > 0)
										{
											int t1 = attack1[UnityEngine.Random.Range(0,attack1.Count)];
											TroopAuto st1 = GetTroopAuto(t1);
											List <int> validWeapon = new List<int>();
											if(st1.Weapons[0] != null && st1.Weapons[0].ability.target == 1 && st1.currentEnergy >= st1.Weapons[0].Energy)
											{
												validWeapon.Add(0);
											}
											if(st1.Weapons[1] != null && st1.Weapons[1].ability.target == 1 && st1.currentEnergy >= st1.Weapons[1].Energy)
											{
												validWeapon.Add(1);
											}
											
											int valid = validWeapon[0];
											if(validWeapon.Count == 2)
											{
												valid = validWeapon[UnityEngine.Random.Range(0,2)];
											}
											
											if(attackAlive.Count > 0)
											{
												int attackObject = attackAlive[UnityEngine.Random.Range(0,attackAlive.Count)];
												TroopAuto st2 = GetTroopAuto(attackObject);
												//shield
												if(st1.Weapons[valid].ability.damageType == 3 && st2.Shield!=null && st2.Shield.id == 22 && st2.currentEnergy >= st2.Shield.energy ||
													st1.Weapons[valid].ability.damageType == 4 && st2.Shield!=null && st2.Shield.id == 23 && st2.currentEnergy >= st2.Shield.energy)
												{
													st2.currentEnergy -= st2.Shield.energy;
												}
												else if(st2.Shield!=null && st2.Shield.id == 21 && st2.currentEnergy >= st2.Shield.energy)
												{
													st2.currentEnergy -= st2.Shield.energy;
												}
												st1.currentEnergy -= st1.Weapons[valid].ability.energy;
												//shield
												bool backSide = false;
												if(st1.unit.Type == 3 && UnityEngine.Random.Range(0,100) <33)
												{
													backSide = true;
												}
												
												int hit = 0;
												int rd = UnityEngine.Random.Range(0,100);
												if(rd < 20)
												{
													hit = 2;
													st2.currentMorale -= Informations.backHitMorale;
												}
												else if(rd < 60)
												{
													hit = 1;
													st2.currentMorale -= Informations.sideHitMorale;
												}
												int damage = st1.GetDamage(st2,st1.Weapons[valid],st2.Shield,false,backSide,hit) * st1.Weapons[valid].count;
												int hitRate = st1.CheckHit(st2,st1.Weapons[valid],false,true);
												damage = (int)(damage*hitRate*0.01);
												damage = (int)(damage * UnityEngine.Random.Range(0.8f,1.2f));
												st2.currentPower -= damage;
												if(damage > 0)
												{
													st1.unit.GetDamageExp(damage);
												}
												if(st2.currentPower <= 0)
												{
													st2.currentPower = 0;
												}
												if(st2.currentMorale <= 0)
												{
													st2.currentMorale = 0;
												}
												if(st2.currentPower == 0)
												{
													attackAlive.Remove(attackObject);
													attackActing.Remove(attackObject);
													st1.unit.GetKillExp(st2);
													st1.killTroops.Add(st2);
												}
												else if(st2.currentMorale == 0)
												{
													attackAlive.Remove(attackObject);
													attackActing.Remove(attackObject);
												}
												defenceActing.Remove(t1);
												sk = true;
											}
										}
										if(!sk)
										{
											// Passing clears the defence's acting list for the
											// same reason as on the attack side.
											defenceActing.Clear();
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Both sides can empty at once, for example through round start damage; the attack check
		// comes first, so that case returns 2.
		if(attackAlive.Count == 0)
		{
			result = 2;
		}
		else if(defenceAlive.Count == 0)
		{
			result = 0;
		}
		else if(loopCount > 10)
		{
			// Reaching this branch means both sides are still in the fight, so passing the round
			// limit is the only other way the loop ends.
			result = 1;
		}
		// Write-back walks backwards so RemoveAt(i) does not shift units still to be matched with
		// attackTroops[i]; both lists were built in the same order.
		for(int i = attack.units.Count-1; i >= 0; i--)
		{
			attack.units[i].power = attackTroops[i].currentPower;
			attack.units[i].energy = attackTroops[i].currentEnergy;
			// A flagship is never removed: its power is raised from 0 to 1 before the removal
			// test. Its wrapper still reads 0, so the experience below treats it as lost.
			if(attackTroops[i].unit.flagShip && attack.units[i].power == 0)
			{
				attack.units[i].power = 1;
			}
			// Commanders with ids 1–99 gain experience per unit: DestoryExp/200 for each enemy it
			// destroyed, plus DestoryExp/500 if it was destroyed itself. With integer division, a
			// kill worth 450 gives 2 and a loss worth 450 gives 0.
			if(attack.commander > 0 && attack.commander < 100)
			{
				int exp = 0;
				if(attackTroops[i].killTroops.Count > 0)
				{
					foreach(TroopAuto ta in attackTroops[i].killTroops)
					{
						exp += ta.unit.DestoryExp/200;
					}
				}
				if(attackTroops[i].currentPower == 0)
				{
					exp += attackTroops[i].unit.DestoryExp/500;
				}
				if(exp > 0)
				{
					Informations.Instance.GetCommander(attack.commander).GetCommanderExp(exp);
				}
			}
			// Units at 0 power leave the fleet; routed units keep their remaining power and stay.
			if(attack.units[i].power == 0)
			{
				attack.units.RemoveAt(i);
			}
		}
		// A win gives the attacking commander a flat 20 experience, as at the end of a fought battle.
		if(result == 0)
		{
			Informations.Instance.GetCommander(attack.commander).GetCommanderExp(20);
		}
		// Attack aid mirrors the attack write-back and also earns the flat 20 experience on a win.
		if(attackAid != null)
		{
			for(int i = attackAid.units.Count-1; i >= 0; i--)
			{
				attackAid.units[i].power = attackAidTroops[i].currentPower;
				attackAid.units[i].energy = attackAidTroops[i].currentEnergy;
				if(attackAidTroops[i].unit.flagShip && attackAid.units[i].power == 0)
				{
					attackAid.units[i].power = 1;
				}

				if(attackAid.commander > 0 && attackAid.commander < 100)
				{
					int exp = 0;
					if(attackAidTroops[i].killTroops.Count > 0)
					{
						foreach(TroopAuto ta in attackAidTroops[i].killTroops)
						{
							exp += ta.unit.DestoryExp/200;
						}
					}
					if(attackAidTroops[i].currentPower == 0)
					{
						exp += attackAidTroops[i].unit.DestoryExp/500;
					}
					if(exp > 0)
					{
						Informations.Instance.GetCommander(attackAid.commander).GetCommanderExp(exp);
					}
				}
				if(attackAid.units[i].power == 0)
				{
					attackAid.units.RemoveAt(i);
				}
			}
			if(result == 0)
			{
				Informations.Instance.GetCommander(attackAid.commander).GetCommanderExp(20);
			}
		}
		// Defence fleets write back the same way; routed defenders also remain with their power.
		if(defence != null)
		{
			for(int i = defence.units.Count-1; i >= 0; i--)
			{
				defence.units[i].power = defenceTroops[i].currentPower;
				defence.units[i].energy = defenceTroops[i].currentEnergy;
				if(defenceTroops[i].unit.flagShip && defence.units[i].power == 0)
				{
					defence.units[i].power = 1;
				}
				if(defence.commander > 0 && defence.commander < 100)
				{
					int exp = 0;
					if(defenceTroops[i].killTroops.Count > 0)
					{
						foreach(TroopAuto ta in defenceTroops[i].killTroops)
						{
							exp += ta.unit.DestoryExp/200;
						}
					}
					if(defenceTroops[i].currentPower == 0)
					{
						exp += defenceTroops[i].unit.DestoryExp/500;
					}
					if(exp > 0)
					{
						Informations.Instance.GetCommander(defence.commander).GetCommanderExp(exp);
					}
				}
				if(defence.units[i].power == 0)
				{
					defence.units.RemoveAt(i);
				}
			}
			// A held defence (rounds run out or attackers wiped out) gives the defending commander a flat 20 experience.
			if(result != 0)
			{
				Informations.Instance.GetCommander(defence.commander).GetCommanderExp(20);
			}
		}
		// Defence aid gets the same write-back and the flat 20 on a held defence.
		if(defenceAid != null)
		{
			for(int i = defenceAid.units.Count-1; i >= 0; i--)
			{
				defenceAid.units[i].power = defenceAidTroops[i].currentPower;
				defenceAid.units[i].energy = defenceAidTroops[i].currentEnergy;
				if(defenceAidTroops[i].unit.flagShip && defenceAid.units[i].power == 0)
				{
					defenceAid.units[i].power = 1;
				}
				if(defenceAid.commander > 0 && defenceAid.commander < 100)
				{
					int exp = 0;
					if(defenceAidTroops[i].killTroops.Count > 0)
					{
						foreach(TroopAuto ta in defenceAidTroops[i].killTroops)
						{
							exp += ta.unit.DestoryExp/200;
						}
					}
					if(defenceAidTroops[i].currentPower == 0)
					{
						exp += defenceAidTroops[i].unit.DestoryExp/500;
					}
					if(exp > 0)
					{
						Informations.Instance.GetCommander(defenceAid.commander).GetCommanderExp(exp);
					}
				}
				if(defenceAid.units[i].power == 0)
				{
					defenceAid.units.RemoveAt(i);
				}
			}
			if(result != 0)
			{
				Informations.Instance.GetCommander(defenceAid.commander).GetCommanderExp(20);
			}
		}
		// Forts are only built when planet is non-null, so this block reads planet only in that
		// case.
		if(defenceForts.Count > 0)
		{
			foreach(TroopAuto ta in defenceForts)
			{
				if(ta.currentPower == 0)
				{
					for(int i=4;i>=0;i--)
					{
						// Each destroyed fort clears the highest slot whose value equals its Mold,
						// then stops. Because that slot is zeroed, a second destroyed fort with
						// the same Mold clears a different slot. Forts that only routed keep their
						// slot.
						if(planet.forts[i] == ta.unit.Mold)
						{
							planet.forts[i] = 0;
							break;
						}
					}
				}
			}
		}
		
		
		return result;
	}
}
