using System.Collections.Generic;

/// <summary>
/// One ship (or fort) in a fleet: a unit type row plus its own power, energy and experience. Stats
/// come from the type row; faction, commander, status and lead values come from the fleet that
/// holds the unit.
/// </summary>
public class Unit
{
    public int power;
    public int energy;
    public bool flagShip;

    private UnitTypeData data;
    private Fleet fleet;
    private int exp;
    private UnitWeapon[] weapons = new UnitWeapon[2];
    private int[] weaponCounts = new int[2];
    private UnitWeapon shield;
    private List<int> ablityIds = new List<int>();
    private List<UnitAbility> ablitys = new List<UnitAbility>();

    /// <summary>
    /// A new unit starts at full power and energy. Each weapon slot gets its own copy of the weapon
    /// row, so the two slots stay apart even when they carry the same weapon. An id of 0 leaves a
    /// slot, the shield or an ability empty.
    /// </summary>
    public Unit(int unitType, int exp, Fleet fleet, bool flagShip)
    {
        data = Informations.Instance.GetUnitTypeData(unitType);
        this.exp = exp;
        this.fleet = fleet;
        this.flagShip = flagShip;
        for (int i = 0; i < 2; i++)
        {
            if (data.weapons[i, 0] > 0)
            {
                weapons[i] = new UnitWeapon(Informations.Instance.GetUnitWeapon(data.weapons[i, 0]));
                weaponCounts[i] = data.weapons[i, 1];
            }
        }
        if (data.shield > 0)
        {
            shield = Informations.Instance.GetUnitWeapon(data.shield);
        }
        for (int i = 0; i < 3; i++)
        {
            if (data.ablitys[i] > 0)
            {
                ablityIds.Add(data.ablitys[i]);
                ablitys.Add(Informations.Instance.GetUnitAbility(data.ablitys[i]));
            }
        }
        power = PowerMax;
        energy = EnergyMax;
    }

    public string Name { get { return LanguageCollect.Instance.GetMenuName(data.name); } }

    /// <summary>
    /// The unit type id; it also names the unit's sprites and fight prefab.
    /// </summary>
    public int Mold { get { return data.id; } }
    public int Type { get { return data.type; } }
    public bool Organism { get { return data.organism; } }
    public bool Team { get { return data.team; } }
    public int Cost { get { return data.cost; } }
    public int Limit { get { return data.limit; } }
    public int PowerMax { get { return data.power; } }
    public int EnergyMax { get { return data.energy; } }
    public int Agile { get { return data.agile; } }
    public int Vision { get { return data.vision; } }
    public int Move { get { return data.move; } }
    public int Assault { get { return data.assault; } }
    public int Bombing { get { return data.bombardment; } }
    public int DisbandSupply { get { return data.disbandSupply; } }

    /// <summary>
    /// Upkeep after the fleet's faction and commander modifiers (UnitTypeData.Maintenance).
    /// </summary>
    public int Upkeep { get { return data.Maintenance(fleet); } }

    public UnitWeapon[] Weapons { get { return weapons; } }
    public int[] WeaponCounts { get { return weaponCounts; } }
    public UnitWeapon Shield { get { return shield; } }
    public List<int> AblityIds { get { return ablityIds; } }
    public List<UnitAbility> Ablitys { get { return ablitys; } }

    public int Faction { get { return fleet.faction; } }
    public int FleetStatus { get { return fleet.status; } }
    public int LeadRange { get { return fleet.LeadRange; } }
    public int LeadRecover { get { return fleet.LeadRecover; } }

    /// <summary>
    /// The fleet's commander; null when the fleet's commander id is outside the table.
    /// </summary>
    public Commander Commander { get { return Informations.Instance.GetCommander(fleet.commander); } }

    /// <summary>
    /// What the unit is worth: the experience for destroying it, and the base of training.
    /// </summary>
    public int DestoryExp { get { return data.value; } }

    public int Exp { get { return exp; } }

    /// <summary>
    /// The number of UnitExpTable thresholds reached, 0 to 6. A recruit starting at
    /// UnitExpTable[n-1] is level n.
    /// </summary>
    public int Level
    {
        get
        {
            int level = 0;
            int[] table = data.UnitExpTable;
            while (level < table.Length && exp >= table[level])
            {
                level++;
            }
            return level;
        }
    }

    public void AddExp(int add)
    {
        exp += add;
    }

    /// <summary>
    /// Restores a recorded value, as a refight does.
    /// </summary>
    public void SetExp(int value)
    {
        exp = value;
    }

    public void SetFleet(Fleet fleet)
    {
        this.fleet = fleet;
    }

    // The Get*Exp methods only work out the experience earned; the caller adds it with AddExp
    // (Troop.CheckLevelUp), which compares the level before and after.

    public int GetDamageExp(int damage)
    {
        return damage;
    }

    public int GetActionExp(int energy)
    {
        return energy;
    }

    public int GetHealExp(int heal)
    {
        return heal;
    }

    public int GetSupplyExp(int supply)
    {
        return supply;
    }

    public int GetKillExp(Troop target)
    {
        return target.DestroyExp;
    }

    public int GetKillExp(TroopAuto target)
    {
        return target.DestroyExp;
    }

    public int GetTemptExp(Troop target)
    {
        return target.DestroyExp;
    }

    public int GetTemptExp(TroopAuto target)
    {
        return target.DestroyExp;
    }
}
