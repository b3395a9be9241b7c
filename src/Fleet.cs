/*
 * A fleet on the strategy map: an owning faction, a commander id, a list of units and a map point,
 * plus fleet-wide figures derived from them. There are three ways to build one: a copy, a
 * commander-led fleet that can be filled from the commander's military budget, or a fort fleet
 * with no position. The Total* properties sum per-unit values. RecoveryRate, Move, LeadRange and
 * LeadRecover start from a base and add bonuses for faction policies whose learned value is 2 and
 * for commander talents or skills. Recruiting, discarding and training change the faction's gold
 * and supply, and for the player's faction they also change counters on Informations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class Fleet
{
    public int commander;
    public int faction;
    public List<Unit> units;
    public int lost;

    public Point point;
    public int status;
    /// <summary>
    /// Set to true by Train after training is paid for, and then the controller is told to check
    /// whether acting is over.
    /// </summary>
    public bool actOver;
    /// <summary>
    /// Holds (-1,-1) while no point is set, and Train resets it to that value.
    /// </summary>
    public Point moveBackPoint;
    public MapFleetController controller;
    /// <summary>
    /// A fort fleet gets no experience bonuses when it recruits, and it is built without a map
    /// point.
    /// </summary>
    public bool isFort;
    public Point deadPoint;
    /// <summary>
    /// Copies every field. The units list is new, so adding or removing units does not touch the
    /// source fleet, but the Unit entries are not re-created here, and the controller reference is
    /// shared.
    /// </summary>
    public Fleet(Fleet fleet)
    {
        commander = fleet.commander;
        faction = fleet.faction;
        units = new List<Unit>(fleet.units);
        lost = fleet.lost;
        point = fleet.point;
        status = fleet.status;
        actOver = fleet.actOver;
        controller = fleet.controller;
        moveBackPoint = fleet.moveBackPoint;
        isFort = fleet.isFort;
        deadPoint = fleet.deadPoint;
    }
    /// <summary>
    /// The flagship comes from the faction unless the commander's own flagShip is above 0. With
    /// fullCost, the budget is the commander's military minus the flagship cost, and each of the 9
    /// favourUnits slots can add one unit. For example, military 50 and a flagship costing 10 give
    /// a budget of 40. If a slot's candidates cost 15 (value 5) and 30 (value 8), the value-8 unit
    /// is added and 10 is left.
    /// </summary>
    public Fleet(int fa, int co, Point po, bool fullCost = false)
    {
        commander = co;
        faction = fa;
        point = po;

        // The (-1,-1) value marks both points as unset.
        moveBackPoint = new Point(-1,-1);
        deadPoint = new Point(-1, -1);
        Commander com = Informations.Instance.GetCommander(co);

        isFort = false;
        units = new List<Unit>();
        int flagShip = Informations.Instance.GetFaction(faction).flagShip;
        if(com.flagShip>0)
        {
            flagShip = com.flagShip;
        }
        units.Add(new Unit(flagShip, 0,this, true));

        if (fullCost)
        {
            int cost = com.military - Informations.Instance.GetUnitTypeData(flagShip).cost;
            for (int i = 0; i < 9; i++)
            {
                // A budget below 3 ends filling early, even if favourite slots remain.
                if (cost < 3)
                {
                    break;
                }
                int favourtype = com.favourUnits[i];
                // This local list hides the field of the same name, so the fleet's own list has to
                // be reached through this.units.
                List<int> units = Informations.Instance.GetFaction(faction).buildableUnits;
                List<int> buildable = new List<int>();
                for (int j = 0; j < units.Count; j++)
                {
                    UnitTypeData tData = Informations.Instance.GetUnitTypeData(units[j]);
                    int tCount = 0;
                    // Counts units of this type already in the fleet so the type's limit can be
                    // checked, including units added by earlier slots.
                    for (int k = 0; k < this.units.Count; k++)
                    {
                        if (this.units[k].Mold == units[j])
                        {
                            tCount++;
                        }
                    }
                    if (tData.type == favourtype && tData.cost <= cost)
                    {
                        // A limit of 0 means no cap, and a positive limit caps the count. A
                        // negative limit never passes this check.
                        if (tData.limit == 0 || (tData.limit>0 && tCount < tData.limit))
                        {
                            buildable.Add(units[j]);
                        }
                    }
                }
                if (buildable.Count > 0)
                {
                    // The commander's most-favoured unit wins whenever it is among this slot's
                    // candidates, even over units of higher value.
                    if (com.mostFaveourUnit > 0 && buildable.Contains(com.mostFaveourUnit))
                    {
                        this.units.Add(new Unit(com.mostFaveourUnit, 0, this, false));
                        cost -= Informations.Instance.GetUnitTypeData(com.mostFaveourUnit).cost;
                    }
                    else
                    {
                        // Sorts by value in ascending order, so the last entry has the highest
                        // value. The order among units of equal value is not fixed by List.Sort.
                        buildable.Sort((x, y) => Informations.Instance.GetUnitTypeData(x).value.CompareTo(Informations.Instance.GetUnitTypeData(y).value));
                        int unit = buildable[buildable.Count - 1];
                        this.units.Add(new Unit(unit, 0,this, false));
                        cost -= Informations.Instance.GetUnitTypeData(unit).cost;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds a fort fleet. Its commander id is 100 plus the faction's colorStyle, it has no units
    /// and no point, and controller stays unset.
    /// </summary>
    public Fleet(int fa)
    {
        faction = fa;
        Faction f = Informations.Instance.GetFaction(fa);
        commander = 100 + f.colorStyle;
        
        units = new List<Unit>();
        point = new Point(-1, -1);
        moveBackPoint = new Point(-1, -1);
        
        deadPoint = new Point(-1, -1);
        isFort = true;
    }
    /// <summary>
    /// Leaves every field at its default, including units as null, so units must be assigned before
    /// any Total* property or recruiting is used.
    /// </summary>
    public Fleet() { }
    /// <summary>
    /// The rate starts at 20 away from a friendly planet. It becomes 50 when the fleet's point
    /// holds a planet owned by its own faction or a friend. Bonuses are then added and the result
    /// is capped at 100. For example, faction 3 with policy 5 learned and a commander with skill 34
    /// gets 50 + 20 + 20 = 90.
    /// </summary>
    public int RecoveryRate
    {
        get
        {
            int rate = 20;
            Faction f = Informations.Instance.GetFaction(faction);
            Commander com = Informations.Instance.GetCommander(commander);
            bool isBeside = false;
            // CheckPoint is asked before the strategy point is read. With no controller, the fleet
            // counts as not beside a friendly planet.
            if (controller != null && controller.sCtrl.CheckPoint(point)
                && controller.sCtrl.GetStrategyPoint(point).planet != null)
            {
                Planet p = controller.sCtrl.GetStrategyPoint(point).planet;
                if (faction == p.faction || f.CheckFriend(p.faction))
                {
                    isBeside = true;
                }
            }
            if (isBeside)
            {
                rate = 50;
                if (faction == 3 && f.policyStatus[5].learned == 2)
                {
                    rate += 20;
                }
                if (com != null && com.SkillsContain(34))
                {
                    rate += 20;
                }
            }
            else
            {
                if (faction == 5 && f.policyStatus[12].learned == 2)
                {
                    rate += 10;
                }
                if (faction == 6 && f.policyStatus[29].learned == 2)
                {
                    rate += 15;
                }
                if (faction == 7 && f.policyStatus[10].learned == 2)
                {
                    rate += 10;
                }
                if (faction == 10 && f.policyStatus[4].learned == 2)
                {
                    rate += 10;
                }
                if (faction == 11 && f.policyStatus[18].learned == 2)
                {
                    rate += 20;
                }
                if (com != null && com.SkillsContain(35))
                {
                    rate += 10;
                }
                if (com != null && com.talent == 56)
                {
                    rate += 20;
                }
            }
            if (rate > 100)
            {
                rate = 100;
            }
            return rate;
        }
    }
    /// <summary>
    /// Each Total* property walks units and adds one per-unit figure. An empty list gives 0.
    /// </summary>
    public int TotalUpKeep
    {
        get
        {
            int total = 0;
            for(int i=0;i<units.Count;i++)
            {
                total += units[i].Upkeep;
            }
            return total;
        }
    }
    public int TotalCost
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].Cost;
            }
            return total;
        }
    }
    public int TotalPowerMax
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].PowerMax;
            }
            return total;
        }
    }
    /// <summary>
    /// The current values use the units' power and energy fields, while the Max totals use their
    /// PowerMax and EnergyMax properties.
    /// </summary>
    public int TotalPower
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].power;
            }
            return total;
        }
    }
    public int TotalEnergyMax
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].EnergyMax;
            }
            return total;
        }
    }
    public int TotalEnergy
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].energy;
            }
            return total;
        }
    }
    public int TotalAssault
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].Assault;
            }
            return total;
        }
    }
    public int TotalBombing
    {
        get
        {
            int total = 0;
            for (int i = 0; i < units.Count; i++)
            {
                total += units[i].Bombing;
            }
            return total;
        }
    }
    /// <summary>
    /// True when any unit lists ability id 5.
    /// </summary>
    public bool Nuclear
    {
        get
        {
            bool nclear = false;
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].AblityIds.Contains(5))
                {
                    nclear = true;
                }
            }
            return nclear;
        }
    }
    /// <summary>
    /// Depends only on faction 15 having policy 25 learned, not on any unit.
    /// </summary>
    public bool Plague
    {
        get
        {
            bool plaue = false;
            if (faction == 15 && Informations.Instance.GetFaction(faction).policyStatus[25].learned == 2)
            {
                plaue = true;
            }
            return plaue;
        }
    }
    /// <summary>
    /// Starts from Informations.fleetMoveBase and adds 1 for each matching faction policy, 1 for
    /// talent 11 or 24, and 1 for skill 9.
    /// </summary>
    public int Move
    {
        get
        {
            int move = Informations.fleetMoveBase;
            Faction f = Informations.Instance.GetFaction(faction);
            if (faction == 2 && f.policyStatus[25].learned==2)
            {
                move++;
            }
            if (faction == 3 && f.policyStatus[26].learned == 2)
            {
                move++;
            }
            if (faction == 6 && f.policyStatus[23].learned == 2)
            {
                move++;
            }
            if (faction == 7 && f.policyStatus[25].learned == 2)
            {
                move++;
            }
            if (faction == 10 && f.policyStatus[11].learned == 2)
            {
                move++;
            }
            // A commander id of 0 skips the commander lookup and its bonuses.
            if (commander > 0)
            {
                Commander com = Informations.Instance.GetCommander(commander);
                if (com.talent == 11)
                {
                    move++;
                }
                else if (com.talent == 24)
                {
                    move++;
                }
                if (com.SkillsContain(9))
                {
                    move++;
                }
            }

            return move;
        }
    }
    /// <summary>
    /// The starting experience is chosen by counting bonuses: each matching policy, skill 25, and
    /// the first matching planet-feature branch. The bonus count minus 1 indexes UnitExpTable. For
    /// example, faction 2 with policy 0 learned recruiting type 2 on a feature-5 planet gets bonus
    /// 2, which reads UnitExpTable[1]. Fort fleets and a bonus of 0 give 0 experience.
    /// </summary>
    public Unit GetRecruitUnit(int unitType)
    {
        Faction f = Informations.Instance.GetFaction(faction);
        UnitTypeData type = Informations.Instance.GetUnitTypeData(unitType);
        int exp = 0;
        int bonus = 0;
        if (!isFort)
        {
            if (type.type == 2 && faction == 2 && f.policyStatus[0].learned == 2)
            {
                bonus++;
            }
            if (type.type == 1 && faction == 6 && f.policyStatus[21].learned == 2)
            {
                bonus++;
            }
            if (faction == 10 && f.policyStatus[18].learned == 2)
            {
                bonus++;
            }
            if (type.type == 1 && faction == 11 && f.policyStatus[27].learned == 2)
            {
                bonus++;
            }
            if (faction == 15 && f.policyStatus[18].learned == 2)
            {
                bonus++;
            }
            if (commander > 0 &&
                Informations.Instance.GetCommander(commander).SkillsContain(25))
            {
                bonus++;
            }
            // For non-fort fleets, controller must be set here, because it is used without a null
            // check.
            StrategyPoint p = controller.sCtrl.GetStrategyPoint(point);
            if (p != null && p.planet != null)
            {
                if (p.planet.feature == 5 && type.type == 2)
                {
                    bonus++;
                }
                else if (p.planet.feature == 6 && type.type == 1)
                {
                    bonus++;
                }
                else if (p.planet.feature == 7 && type.type == 4)
                {
                    bonus++;
                }
                else if (p.planet.feature == 8 && type.type == 3)
                {
                    bonus++;
                }
                else if (p.planet.feature == 15 && type.id == 77)
                {
                    bonus += 2;
                }
                else if (p.planet.feature == 16 && type.id == 83)
                {
                    bonus += 2;
                }
                else if (p.planet.feature == 20)
                {
                    bonus++;
                }
            }
            if (bonus > 0)
            {
                // UnitExpTable must have at least as many entries as the largest bonus that can be
                // reached, or indexing fails.
                exp = type.UnitExpTable[bonus - 1];
            }
        }
        return new Unit(unitType, exp, this, false);
    }
    /// <summary>
    /// With spend, BuildGold and BuildSupply are worked out for this fleet and taken from the
    /// faction. The player's faction also lowers the recruit counters. The unit is added either
    /// way.
    /// </summary>
    public void RecruitUnit(int id, bool spend)
    {
        Faction f = Informations.Instance.GetFaction(faction);
        UnitTypeData type = Informations.Instance.GetUnitTypeData(id);
        if (spend)
        {
            f.gold -= type.BuildGold(this);
            f.supply -= type.BuildSupply(this);
            if(faction==Controller.playFaction)
            {
                Informations.Instance.recruitGold -= type.BuildGold(this);
                Informations.Instance.recruitSupply -= type.BuildSupply(this);
            }
        }
        units.Add(GetRecruitUnit(id));
    }
    /// <summary>
    /// Returns 0 when the point has no planet. The strategy point itself is read without a null
    /// check, so point must be a valid map point.
    /// </summary>
    public int GetPlanetFeature()
    {
        int feature = 0;
        StrategyPoint p = controller.sCtrl.GetStrategyPoint(point);
        if (p.planet != null)
        {
            feature = p.planet.feature;
        }
        return feature;
    }
    /// <summary>
    /// The id is a list index, not a unit type. The refund is read before RemoveAt, because after
    /// removal that index points to a different unit or is out of range.
    /// </summary>
    public void DiscardUnit(int id)
    {
        Informations.Instance.GetFaction(faction).supply += units[id].DisbandSupply;
        if (faction == Controller.playFaction)
        {
            Informations.Instance.disbandSupply += units[id].DisbandSupply;
        }
        units.RemoveAt(id);
    }
    /// <summary>
    /// Starts from Informations.leadRange. Talent 44 adds 2; each matching policy and skill 17 add
    /// 1.
    /// </summary>
    public int LeadRange
    {
        get
        {
            int range = Informations.leadRange;
            Faction f = Informations.Instance.GetFaction(faction);
            if (faction == 13 && f.policyStatus[17].learned == 2)
            {
                range++;
            }
            if (faction == 15 && f.policyStatus[10].learned == 2)
            {
                range++;
            }
            if (commander > 0)
            {
                Commander com = Informations.Instance.GetCommander(commander);
                if (com.talent == 44)
                {
                    range+=2;
                }
                if (com.SkillsContain(17))
                {
                    range++;
                }
            }
            return range;
        }
    }
    /// <summary>
    /// Starts from Informations.leadRecover and adds 5 for each matching policy, for talent 34 and
    /// for skill 18.
    /// </summary>
    public int LeadRecover
    {
        get
        {
            int recover = Informations.leadRecover;
            Faction f = Informations.Instance.GetFaction(faction);
            if (faction == 10 && f.policyStatus[0].learned == 2)
            {
                recover += 5;
            }
            if (faction == 13 && f.policyStatus[24].learned == 2)
            {
                recover += 5;
            }
            if (commander > 0)
            {
                Commander com = Informations.Instance.GetCommander(commander);
                if (com.talent == 34)
                {
                    recover+=5;
                }
                if (com.SkillsContain(18))
                {
                    recover += 5;
                }
            }
            return recover;
        }
    }
    /// <summary>
    /// The cost is 100 plus total upkeep, multiplied by a rate that talent 35 lowers by 0.3 and
    /// skill 40 lowers by 0.2, then truncated. For example, upkeep totalling 100 with skill 40
    /// gives 200 × 0.8 = 160.
    /// </summary>
    public int GetTrainCost()
    {
        int cost = 100;
        foreach(Unit u in units)
        {
            cost += u.Upkeep;
        }

        double rate = 1;
        Commander com = Informations.Instance.GetCommander(commander);
        if (com.talent == 35)
        {
            rate -= 0.3;
        }
        if (com.SkillsContain(40))
        {
            rate -= 0.2;
        }

        cost = (int)(cost * rate);
        return cost;
    }
    /// <summary>
    /// Does nothing when supply is below the training cost, so actOver and moveBackPoint are then
    /// left unchanged.
    /// </summary>
    public void Train()
    {
        Faction f = Informations.Instance.GetFaction(faction);

        if (f.supply >= GetTrainCost())
        {
            f.supply -= GetTrainCost();

            // The experience multiplier starts at 1 and is raised by commander talent 7, skill 8,
            // and the listed faction policies.
            double rate = 1;
            Commander com = Informations.Instance.GetCommander(commander);
            if (com.talent == 7)
            {
                rate += 0.5;
            }
            if (com.SkillsContain(8))
            {
                rate += 0.3;
            }
            if (faction == 11 && f.policyStatus[4].learned == 2)
            {
                rate += 0.2;
            }
            if (faction == 15 && f.policyStatus[11].learned == 2)
            {
                rate += 0.3;
            }

            foreach (Unit u in units)
            {
                double lrate = rate;
                if (u.Type == 1 && faction == 12 && f.policyStatus[3].learned == 2)
                {
                    lrate += 0.3;
                }
                // Each unit gains its DestoryExp times the rate times a random factor between 0.5
                // and 1, truncated. Faction 12 type-1 units add a further 0.3 to the rate.
                u.AddExp((int)(u.DestoryExp * lrate * UnityEngine.Random.Range(0.5f, 1f)));
            }

            // The fleet is marked as done acting before the controller checks, so that check can
            // see this fleet has finished.
            actOver = true;
            controller.CheckActOver();

            moveBackPoint = new Point(-1, -1);
        }
    }
}
