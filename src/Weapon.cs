/// <summary>
/// A weapon slot of a troop: the unit's weapon row and how many shots it fires. Troop.Weapons
/// builds new Weapon objects on every read, so two Weapons are equal when they wrap the same slot
/// row of the unit; the count is left out because a team's count follows its power.
/// </summary>
public class Weapon
{
    public UnitWeapon ability;
    public int count;

    public Weapon(UnitWeapon ability, int count)
    {
        this.ability = ability;
        this.count = count;
    }

    public int Energy
    {
        get { return ability.energy; }
    }

    public int Effect
    {
        get { return ability.effect; }
    }

    public string Name
    {
        get { return LanguageCollect.Instance.GetMenuName(ability.name); }
    }

    public static bool operator ==(Weapon a, Weapon b)
    {
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return ReferenceEquals(a, b);
        }
        return ReferenceEquals(a.ability, b.ability);
    }

    public static bool operator !=(Weapon a, Weapon b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return this == obj as Weapon;
    }

    public override int GetHashCode()
    {
        return ability == null ? 0 : ability.GetHashCode();
    }
}
