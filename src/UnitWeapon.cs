using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passive skill of the unit.
/// </summary>
public class UnitWeapon
{
    /// <summary>
    /// The id.
    /// </summary>
    public int id;

    /// <summary>
    /// An int, so the name is held as a number rather than as a string.
    /// </summary>
    public int name;

    /// <summary>
    /// Energy cost
    /// </summary>
    public int energy;

    /// <summary>
    /// Range type.
    /// </summary>
    public int rangeType;

    /// <summary>
    /// Determine the range.
    /// </summary>
    public int range;

    /// <summary>
    /// Damage range.
    /// </summary>
    public int damage;

    /// <summary>
    /// Type of damage.
    /// </summary>
    public int damageType;

    /// <summary>
    /// The hit ratio.
    /// </summary>
    public int hit;

    /// <summary>
    /// Type of target.
    /// </summary>
    public int target;

    /// <summary>
    /// Effect range.
    /// </summary>
    public int effectRange;

    /// <summary>
    /// Effect of attack.
    /// </summary>
    public int effect;

    /// <summary>
    /// Every field starts at zero; callers fill them in after construction.
    /// </summary>
    public UnitWeapon()
    {
    }

    /// <summary>
    /// Copies all eleven fields one by one; a field added to the class must also be added here or
    /// clones will drop it.
    /// </summary>
    public UnitWeapon(UnitWeapon copy)
    {
        id = copy.id;
        name = copy.name;
        energy = copy.energy;
        rangeType = copy.rangeType;
        range = copy.range;
        damage = copy.damage;
        damageType = copy.damageType;
        hit = copy.hit;
        target = copy.target;
        effectRange = copy.effectRange;
        effect = copy.effect;
    }
}
