/*
 * Stores one unit type's static statistics and computes its gold build cost, supply build cost and
 * upkeep for a given fleet. Each cost method starts from the stored base and builds a multiplier
 * from 1.0. Discounts come from the fleet's faction number, learned policies (learned == 2), unit
 * type, commander talents and skills, and the fleet's planet feature. The result is base ×
 * multiplier, truncated. UnitExpTable derives six experience thresholds from value.
 */
using UnityEngine;

public class UnitTypeData
{
    public int id;
    public int name;

    public int type;
    public bool organism;
    public bool team;
    public int cost;
    public int limit;

    public int power;
    public int energy;

    public int agile;
    public int vision;
    public int move;

    /// <summary>
    /// Fixed 2×2 weapon table and three ability slots, allocated per instance.
    /// </summary>
    public int[,] weapons = new int[2, 2];
    public int[] ablitys = new int[3];

    public int assault;
    public int bombardment;

    public int value;

    public int buildGold;
    public int buildSupply;
    public int maintenance;
    public int disbandSupply;

    public int shield;

    /// <summary>
    /// Discounts add up rather than compound. For example, buildGold 1000 with a talent 2 commander
    /// (−0.3) and one faction fleet whose commander has talent 30 (−0.1) gives 1000 × 0.6 = 600.
    /// </summary>
    public int BuildGold(Fleet fleet) 
    {
        int cost = this.buildGold;
        double modifyamount = 1.0;

        var faction = Informations.Instance.GetFaction(fleet.faction);
        if (this.type==2 && fleet.faction==2 && faction.policyStatus[13].learned == 2)
            modifyamount -= 0.15;
        // Some discounts apply only to types 2 to 4 and others only to type 1.
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 3 && faction.policyStatus[13].learned == 2)
                modifyamount -= 0.1;
        }
        if (fleet.faction == 4 && faction.policyStatus[20].learned == 2)
            modifyamount -= 0.1;
        if (fleet.faction == 5 && faction.policyStatus[3].learned == 2)
            modifyamount -= 0.05;
        if (fleet.faction == 6 && faction.policyStatus[12].learned == 2)
            modifyamount -= 0.1;
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 7 && faction.policyStatus[5].learned == 2)
                modifyamount -= 0.1;
        }
        if (this.type == 1)
        {
            if (fleet.faction == 8 && faction.policyStatus[5].learned == 2)
            modifyamount -= 0.1;
        }
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 9 && faction.policyStatus[19].learned == 2)
                modifyamount -= 0.1;
        }
        if (this.type == 1)
        {
            if (fleet.faction == 10 && faction.policyStatus[5].learned == 2)
                modifyamount -= 0.1;
        }
        // BuildSupply has no counterpart to this faction 11 type 1 discount.
        if (this.type == 1)
        {
            if (fleet.faction == 11 && faction.policyStatus[0].learned == 2)
                modifyamount -= 0.1;
        }
        if (fleet.faction == 13 && faction.policyStatus[3].learned == 2)
            modifyamount -= 0.05;
        if (fleet.faction == 15 && faction.policyStatus[17].learned == 2)
            modifyamount -= 0.1;
        // Commander-based discounts, including the faction-wide fleet loop, apply only when this
        // fleet has a commander id above 0.
        if (fleet.commander > 0)
        {
            var commander = Informations.Instance.GetCommander(fleet.commander);
            if (commander.talent == 2)
                modifyamount -= 0.3;
            // Every fleet of the faction is scanned, so each commander with talent 30 takes
            // another 0.1 off, and each with talent 32 takes 0.2 off type 1 units.
            foreach (var f in faction.fleets)
            {
                var com = Informations.Instance.GetCommander(f.commander);
                if (com.talent == 30)
                    modifyamount -= 0.1;
                else if (com.talent == 32)
                {
                    if (type == 1)
                        modifyamount -= 0.2;
                }
            }
            if (commander.SkillsContain(5))
                modifyamount -= 0.05;
        }
        // Features 9, 17 and 21 cut 0.1 for every type, while 14, 19 and 18 give 0.15 only to
        // certain types.
        int f1 = fleet.GetPlanetFeature();
        if (f1 == 9 || f1 == 17 || f1 == 21)
            modifyamount -= 0.1;
        if (f1 == 14 && this.type == 1)
            modifyamount -= 0.15;
        if (f1 == 19 && this.type == 1)
            modifyamount -= 0.15;
        if (f1 == 18)
        {
            if (this.type == 2 || this.type == 3 || this.type == 4)
                modifyamount -= 0.15;
        }
        // The cast truncates toward zero, e.g. 333 × 0.9 = 299.7 becomes 299.
        cost = (int)(cost * modifyamount);
        return cost;
    }

    /// <summary>
    /// Mirrors BuildGold's discounts against buildSupply, except the faction 11 type 1 rule.
    /// </summary>
    public int BuildSupply(Fleet fleet)
    {
        int cost = this.buildSupply;
        double modifyamount = 1.0;
        var faction = Informations.Instance.GetFaction(fleet.faction);
        if (this.type == 2 && fleet.faction == 2 && faction.policyStatus[13].learned == 2)
            modifyamount -= 0.15;
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 3 && faction.policyStatus[13].learned == 2)
                modifyamount -= 0.1;
        }
        if (fleet.faction == 4 && faction.policyStatus[20].learned == 2)
            modifyamount -= 0.1;
        if (fleet.faction == 5 && faction.policyStatus[3].learned == 2)
            modifyamount -= 0.05;
        if (fleet.faction == 6 && faction.policyStatus[12].learned == 2)
            modifyamount -= 0.1;
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 7 && faction.policyStatus[5].learned == 2)
                modifyamount -= 0.1;
        }
        if (this.type == 1)
        {
            if (fleet.faction == 8 && faction.policyStatus[5].learned == 2)
                modifyamount -= 0.1;
        }
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 9 && faction.policyStatus[19].learned == 2)
                modifyamount -= 0.1;
        }
        if (this.type == 1)
        {
            if (fleet.faction == 10 && faction.policyStatus[5].learned == 2)
                modifyamount -= 0.1;
        }
        if (fleet.faction == 13 && faction.policyStatus[3].learned == 2)
            modifyamount -= 0.05;
        if (fleet.faction == 15 && faction.policyStatus[17].learned == 2)
            modifyamount -= 0.1;
        if (fleet.commander > 0)
        {
            var commander = Informations.Instance.GetCommander(fleet.commander);
            if (commander.talent == 2)
                modifyamount -= 0.3;
            foreach (var f in faction.fleets)
            {
                var com = Informations.Instance.GetCommander(f.commander);
                if (com.talent == 30)
                    modifyamount -= 0.1;
                else if (com.talent == 32)
                {
                    if (type == 1)
                        modifyamount -= 0.2;
                }
            }
            if (commander.SkillsContain(5))
                modifyamount -= 0.05;
        }
        int f1 = fleet.GetPlanetFeature();
        if (f1 == 9 || f1 == 17 || f1 == 21)
            modifyamount -= 0.1;
        if (f1 == 14 && this.type == 1)
            modifyamount -= 0.15;
        if (f1 == 19 && this.type == 1)
            modifyamount -= 0.15;
        if (f1 == 18)
        {
            if (this.type == 2 || this.type == 3 || this.type == 4)
                modifyamount -= 0.15;
        }
        cost = (int)(cost * modifyamount);
        return cost;
    }

    /// <summary>
    /// Upkeep uses its own set of faction policies. One of them (faction 10, policy 12) raises the
    /// multiplier by 0.1 instead of lowering it.
    /// </summary>
    public int Maintenance(Fleet fleet)
    {
        int cost = this.maintenance;
        double modifyamount = 1.0;
        var faction = Informations.Instance.GetFaction(fleet.faction);
        if (this.type==3 && fleet.faction==2 && faction.policyStatus[19].learned == 2)
            modifyamount -= 0.1;
        if (fleet.faction == 5 && faction.policyStatus[5].learned == 2)
            modifyamount -= 0.1;
        if (this.type == 2 || this.type == 3 || this.type == 4)
        {
            if (fleet.faction == 7 && faction.policyStatus[3].learned == 2)
                modifyamount -= 0.1;
        }
        if (fleet.faction == 7 && faction.policyStatus[13].learned == 2)
            modifyamount -= 0.15;
        if (fleet.faction == 8 && faction.policyStatus[19].learned == 2)
            modifyamount -= 0.15;
        if (fleet.faction == 9 && faction.policyStatus[26].learned == 2)
            modifyamount -= 0.15;
        if (fleet.faction == 10 && faction.policyStatus[12].learned == 2)
            modifyamount += 0.1;
        if (fleet.faction == 11 && faction.policyStatus[11].learned == 2)
            modifyamount -= 0.1;
        if (fleet.faction == 12 && faction.policyStatus[19].learned == 2)
            modifyamount -= 0.15;
        if (fleet.faction == 13 && faction.policyStatus[10].learned == 2)
            modifyamount -= 0.1;
        var commander = Informations.Instance.GetCommander(fleet.commander);
        if (commander.talent == 17)
            modifyamount -= 0.2;
        // Each faction fleet whose commander has talent 36 cuts another 0.2 from type 1 upkeep.
        foreach(var f in faction.fleets)
        {
            var com = Informations.Instance.GetCommander(f.commander);
            if (com.talent == 36)
            {
                if (type == 1)
                    modifyamount -= 0.2;
            }
        }
        if (commander.SkillsContain(6))
            modifyamount -= 0.1;
        // Administer shifts upkeep by 1% per level, where level = administer / 2 − 10 using
        // integer division. Administer 60 gives level 20 (−0.2) and 41 gives 10, while 10 gives −5
        // and raises upkeep by 5%.
        int level = commander.administer / 2 - 10;
        modifyamount -= level * 0.01;
        cost = (int)(cost * modifyamount);
        return cost;
    }

    /// <summary>
    /// Builds a new six-entry array on every access, each threshold growing with value; value 100
    /// gives 1100, 3300, 6600, 11000, 16600 and 22400.
    /// </summary>
    public int[] UnitExpTable
    {
        get
        {
            return new int[] { value + 1000, value * 3 + 3000, value * 6 + 6000, value * 10 + 10000, value * 16 + 15000, value * 24 + 20000 };
        }
    }
}
